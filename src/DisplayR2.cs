/*
 * Each frame, fills this object's Text with the voltage across R2, its resistance and its branch
 * current, taken from PlugScript on PlugColider and the static R2 value.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayR2 : MonoBehaviour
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

            // The output is -1 before any measurement, so negative values are shown as 0.00 V.
            if (plugVoltage < 0) {
                plugVoltage = 0;
            }

            plugVoltageAsString = plugVoltage.ToString("0.00") + " V";
            plugResistance = setColor.ValeurR2.ToString() + " ohms";
            plugIntensity = (GameObject.Find("PlugColider").GetComponent<PlugScript>().GetI1_Stage1()*1000).ToString("F2") + " mA";
        }
        GetComponent<Text>().text = plugVoltageAsString + "\n " + plugResistance + "\n " + plugIntensity + "\nR2";
    }
}
