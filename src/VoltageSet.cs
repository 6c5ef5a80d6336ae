using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a voltage on the Slider of its object.
/// </summary>
public class VoltageSet : MonoBehaviour
{
    public void setVoltage(float voltage)
    {
        GetComponent<Slider>().value = voltage;
    }
}
