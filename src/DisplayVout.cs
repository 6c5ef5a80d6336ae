using UnityEngine;
using UnityEngine.UI;

public class DisplayVout : MonoBehaviour
{
    public Text Vout;
    
    void Update()
    {
        if(PlugScript.activate == true )
        {      
            // The string must be at least 5 characters long, or Substring throws.
            Vout.text = "Theoretical \nValue = \n" + PlugScript.voutFind.ToString().Substring(0,5) + "V";
        }
        else
        {
            Vout.text = string.Empty;
        }
    }
}
