/*
 * Each frame, fills this object's Text with the voltage across R3, its resistance and its branch
 * current, taken from PlugScript on PlugColider and the static R3 value.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayR3 : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        float plugVoltage = 0.0f;
        string plugIntensity = string.Empty;
        string plugResistance = string.Empty;
        string plugVoltageAsString = string.Empty;

        if (GameObject.Find("PlugColider") != null)
        {
            plugVoltage = GameObject.Find("PlugColider").GetComponent<PlugScript>().GetVout_Stage1();

            // R3 is in parallel with R2, so it shows the same output voltage; the -1 held before
            // any measurement is clamped to 0.
            if (plugVoltage < 0) {
                plugVoltage = 0;
            }

            plugVoltageAsString = plugVoltage.ToString("0.00") + " V";
            plugResistance = SetColorR3.ValeurR.ToString() + " ohms";
            plugIntensity = (GameObject.Find("PlugColider").GetComponent<PlugScript>().GetI2_Stage1()*1000).ToString("F2") + " mA";
        }
        GetComponent<Text>().text = plugVoltageAsString + "\n " + plugResistance + "\n " + plugIntensity + "\nR3";
    }
}
