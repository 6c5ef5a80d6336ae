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
            // Takes up to 5 characters after a 3-character prefix of the service reply.
            string vout = PlugScript.Vout.Substring(3);
            Found.text = "Actual Value = " + vout.Substring(0,System.Math.Min(5, vout.Length)) + "V";
        }
        else
        {
            Found.text = string.Empty;
        }
    }
}
