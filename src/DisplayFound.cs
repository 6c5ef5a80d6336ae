using UnityEngine;
using UnityEngine.UI;

public class DisplayFound : MonoBehaviour
{
    public Text Found;
    
    void Update()
    {
        // "???" is the reset value of val_R1, meaning no resistor is plugged.
        if (PlugScript.val_R1 != "???")
        {
            // Takes 5 characters after a 3-character prefix of the service reply, so a shorter
            // reply throws.
            Found.text = "Actual Value = " + PlugScript.Vout.Substring(3,5) + "V";
        }
        else
        {
            Found.text = string.Empty;
        }
    }
}
