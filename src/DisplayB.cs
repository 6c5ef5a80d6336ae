/*
 * Each frame, fills the child Text with the supply voltage and the total current read from the
 * PlugScript on PlugColider, above a "Battery" label.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayB : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        float plugVoltage = 0.0f;
        string plugIntensity = string.Empty;
        string plugVoltageAsString = string.Empty;

        if (GameObject.Find("PlugColider") != null)
        {
            plugVoltage = GameObject.Find("PlugColider").GetComponent<PlugScript>().GetVi_Stage1();
            plugVoltageAsString = plugVoltage.ToString("0.00") + " V";
            // Current is kept in amperes, so 0.00227 A shows as "2.27 mA".
            plugIntensity = (GameObject.Find("PlugColider").GetComponent<PlugScript>().GetI_Stage1()*1000).ToString("F2") + " mA";
        }
        GetComponentInChildren<Text>().text = plugVoltageAsString + "\n " + plugIntensity + "\nBattery";
    }
}
