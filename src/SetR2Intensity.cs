/*
 * Holds the one R2 branch instance: PlugScript fetches it with getInstance and passes the R2
 * current to the CircuitFlowCreator beside it.
 */
using UnityEngine;

public class SetR2Intensity : MonoBehaviour
{
    private static SetR2Intensity instance; 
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

	public static SetR2Intensity getInstance()
    {
        return instance;
    }
}
