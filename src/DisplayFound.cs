using UnityEngine;
using UnityEngine.UI;

public class DisplayFound : MonoBehaviour
{
    public Text Found;
    
    void Update()
    {
        // activate is set once the service's reply has come; val_R1 is set before it.
        if (PlugScript.activate == true)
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
