// Stand-in for Unity's UI widgets: a widget only keeps the value it shows.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}
