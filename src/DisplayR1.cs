/*
 * Each frame, shows the voltage across R1, its value and the total current on this object's Text.
 * It uses a PlugScript found lazily on PlugColider, and shows "????" until a measurement has been
 * applied.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayR1 : MonoBehaviour
{
    PlugScript generator;
    void Start()
    {
        if ( GameObject.Find("PlugColider")) {
            generator = GameObject.Find("PlugColider").GetComponent<PlugScript>();
        }
    }

    void Update()
    {
        // Retried every frame, so the display still works if PlugColider appears after Start;
        // until then nothing is drawn.
        if (generator == null ){
            if ( GameObject.Find("PlugColider")) {
                generator = GameObject.Find("PlugColider").GetComponent<PlugScript>();
            } else {
                return;
            }
        }

        if(PlugScript.activate == true)
        {		
            string R1Text = generator.GetR1_Stage1() + " ohms";
            string VoltageText;
            string R1Current = ((generator.GetI_Stage1()) * 1000d).ToString("F2") + " mA";

            if (generator.GetVout_Stage1() != -1)
            {
                // R1 takes the 5 V supply minus the divider output, e.g. 5 - 1.67 = 3.33 V; -1
                // marks that no reading has arrived yet.
                VoltageText = (5 - generator.GetVout_Stage1()).ToString("F2") + " V";
            }
            else
            {
                VoltageText = "0 V";
            }

            GetComponent<Text>().text = VoltageText + "\n"+ R1Text + "\n " + R1Current + "\nR1";
        }
        else
        {
            GetComponent<Text>().text = "????\nR1";
        }
    }
}
