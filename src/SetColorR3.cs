using UnityEngine;

/// <summary>
/// R3, in parallel with R2; its value in ohms is shared with PlugScript and the panels.
/// </summary>
public class SetColorR3 : MonoBehaviour
{
    static public float ValeurR = 3300;
}
