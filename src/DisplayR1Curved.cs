/*
 * Each frame, shows the R1 value last chosen by PlugScript, in short kilo-ohm form, on the
 * assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayR1Curved : MonoBehaviour
{
    public Text R1;
    void Update()
    {
      R1.text = ConvertValue(PlugScript.val_R1);
    }

    string ConvertValue(string Value)
    {
        // Only the nine listed values map, e.g. "2200" to "2.2k"; anything else, including the
        // initial "???", shows "???".
        switch(Value)
        {
            case "1000": return "1k";
            case "1500": return "1.5k";
            case "2200": return "2.2k";
            case "3300": return "3.3k";
            case "4700": return "4.7k";
            case "10000": return "10k";
            case "33000": return "33k";
            case "100000": return "100k";
            case "330000": return "330k";
        }
        return "???";
    }
}
