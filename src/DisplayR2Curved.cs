/*
 * Each frame, shows the static R2 value in short kilo-ohm form on the assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayR2Curved : MonoBehaviour
{
    public Text R2;
    void Update()
    {
      R2.text = ConvertValue(setColor.ValeurR2.ToString());
    }

    string ConvertValue(string Value)
    {
        // Matching is on the exact decimal text, so 4700 becomes "4.7k"; any unlisted value shows
        // "???".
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
