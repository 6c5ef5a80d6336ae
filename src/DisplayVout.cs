/*
 * Each frame, shows the theoretical divider output computed by PlugScript, cut to five characters,
 * while a measurement is active, and blanks the Text otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayVout : MonoBehaviour
{
    public Text Vout;
    
    void Update()
    {
        if(PlugScript.activate == true )
        {      
            // Cut to at most 5 characters.
            string voutFind = PlugScript.voutFind.ToString();
            Vout.text = "Theoretical \nValue = \n" + voutFind.Substring(0,System.Math.Min(5, voutFind.Length)) + "V";
        }
        else
        {
            Vout.text = string.Empty;
        }
    }
}
