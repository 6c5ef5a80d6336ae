using UnityEngine;
using UnityEngine.UI;

public class DisplayTarget : MonoBehaviour
{
	public Text Target;
    
    void Update()
    {
		// The string must be at least 5 characters long, or Substring throws.
		Target.text = "Target Voltage = " + ChangementValeur.voud.ToString().Substring(0,5) + "V";
    }
}
