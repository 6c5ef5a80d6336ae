/*
 * Each frame, shows the static R3 value in short kilo-ohm form on the assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayR3Curved : MonoBehaviour
{
    public Text R3;
    void Update()
    {
      R3.text = ConvertValue(SetColorR3.ValeurR.ToString());
    }

    string ConvertValue(string Value)
    {
        // Only the nine listed values map, e.g. 33000 to "33k"; any other value, including 0,
        // shows "???".
        switch(Value)
        {
            case "1000": return "1k";
            case "1500": return "1.5k";
            case "2200": return "2.2k";
            case "3300": return "3.3k";
            case "4700": return "4.7k";
            case "10000": return "10k";
            case "33000": return "33k";
            case "100000": return "100k";
            case "330000": return "330k";
        }
        return "???";
    }
}
