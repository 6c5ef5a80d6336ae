using UnityEngine;

/// <summary>
/// R2 of the lower leg; its value in ohms is shared with PlugScript and the panels.
/// </summary>
public class setColor : MonoBehaviour
{
    static public float ValeurR2 = 2200;
}
