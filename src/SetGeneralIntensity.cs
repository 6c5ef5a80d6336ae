/*
 * Keeps one static instance that PlugScript reaches through getInstance, and forwards the total
 * circuit current to the CircuitFlowCreator on the same object.
 */
using UnityEngine;

public class SetGeneralIntensity : MonoBehaviour
{
    private static SetGeneralIntensity instance; 
	private CircuitFlowCreator circuit;

    void Start()
    {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(this);
        }
		circuit = GetComponent<CircuitFlowCreator>();
    }

	public void setIntensity(float i)
	{
		circuit.setIntensity(i);
	}

	public static SetGeneralIntensity getInstance()
    {
        return instance;
    }
}
