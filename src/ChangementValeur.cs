using UnityEngine;

/// <summary>
/// Picks the output voltage the player must reach: the divider output for one of the four
/// plug-in resistors, so exactly one of them reaches it.
/// </summary>
public class ChangementValeur : MonoBehaviour
{
    static public float voud;

    void Start()
    {
        // Same values and order as val in PlugScript.SEND.
        float[] R1 = { 2200, 3300, 1000, 1500 };
        float Req = (SetColorR3.ValeurR*setColor.ValeurR2) / (SetColorR3.ValeurR+setColor.ValeurR2);
        voud = 5*Req/(R1[Random.Range(0, R1.Length)]+Req);
    }
}
