using UnityEngine;

/// <summary>
/// Current-flow visual of one branch: scrolls the texture of its LineRenderer at a pace
/// proportional to the current, so it stands still at 0 A.
/// </summary>
public class CircuitFlowCreator : MonoBehaviour
{
    // Currents are in amps: 1.42 mA scrolls 1.42 texture widths per second.
    public float speed = 1000;

    private float intensity;
    private LineRenderer lr;

    void Awake()
    {
        lr = GetComponent<LineRenderer>();
    }

    void Update()
    {
        Vector2 offset = lr.material.mainTextureOffset;
        lr.material.mainTextureOffset = new Vector2(offset.x - intensity * speed * Time.deltaTime, offset.y);
    }

    public void setIntensity(float i)
    {
        intensity = i;
    }
}
