/*
 * Moves this object once, at Start, to the main camera's top-left visible corner, shifted by
 * OffsetX and OffsetY, keeping its own z.
 */
using UnityEngine;
using UnityEngine.UI;

public class BindToScreenEdge : MonoBehaviour
{
    public float OffsetX;
    public float OffsetY;

    public void Start()
    {
        // This is the z distance from the camera, so the viewport corners are projected onto this
        // object's plane.
        float distance = (transform.position - Camera.main.transform.position).z;
        float leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;
        float topBorder = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, distance)).y;

        var position = new Vector3(leftBorder + OffsetX, topBorder + OffsetY, transform.position.z);
        transform.position = position;
    }
}
