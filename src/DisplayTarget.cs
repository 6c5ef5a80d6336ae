/*
 * Each frame, shows the target voltage from ChangementValeur on the assigned Text, cut to five
 * characters.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayTarget : MonoBehaviour
{
	public Text Target;
    
    void Update()
    {
		// Cut to at most 5 characters.
		string voud = ChangementValeur.voud.ToString();
		Target.text = "Target Voltage = " + voud.Substring(0,System.Math.Min(5, voud.Length)) + "V";
    }
}
