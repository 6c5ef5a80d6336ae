/*
 * Draws a two-point line from obj1 to obj2 with the LineRenderer on this object, cached in Awake.
 * plug only moves the ends, while draw also sets colour and width and shows or hides the line.
 */
using UnityEngine;

public class WireVisual : MonoBehaviour
{
    public GameObject obj1;
    public GameObject obj2;
    public Color color;
    public float width;

    private LineRenderer lr;

    void Awake() 
    {
        lr = GetComponent<LineRenderer>();
    }

    public void plug()
    {
        lr.SetPosition(0, obj1.transform.position);
        lr.SetPosition(1, obj2.transform.position);
    }

    public void draw(bool visible)
    {
        if (visible == false)
        {
            lr.enabled = false;
        }
        else
        {
            lr.SetPosition(0, obj1.transform.position);
            lr.SetPosition(1, obj2.transform.position);
            lr.SetColors(color, color);
            lr.SetWidth(width, width);
            lr.enabled = true;
        }
    }
}
