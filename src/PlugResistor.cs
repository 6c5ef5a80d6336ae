/*
 * Colours every Vcc pin and ground pin when an object with one of the four resistor tags enters
 * this trigger. The pins are found by tag once, at Start.
 */
using UnityEngine;
using VRTK;

public class PlugResistor : MonoBehaviour
{
    public Color VccColor;
    public Color GroundColor;

    private GameObject[] VccPin;
    private GameObject[] GroundPin;

    // Start is called before the first frame update
    void Start()
    {
        // Pins are cached here, so pins tagged after Start are not recoloured.
        VccPin = GameObject.FindGameObjectsWithTag("VccPin");
        GroundPin = GameObject.FindGameObjectsWithTag("GroundPin");
    }

    void Update()
    {
    }

    /// <summary>
    /// The pins keep these colours after the resistor leaves, because nothing here resets them.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "resistance1" || other.tag == "resistance2" || other.tag == "resistance3" || other.tag == "resistance4")
        {
            for (int i = 0; i < VccPin.Length; i++)
            {
                VccPin[i].GetComponent<MeshRenderer>().material.color = VccColor;
            }
            for (int i = 0; i < GroundPin.Length; i++)
            {
                GroundPin[i].GetComponent<MeshRenderer>().material.color = GroundColor;
            }
        }
    }
}
