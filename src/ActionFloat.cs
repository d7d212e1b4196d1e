/*
 * Sets gravity to zero on every rigidbody of the physical player while the action runs, and sets
 * it back to 1 when the action is destroyed.
 */
using UnityEngine;

public class ActionFloat : ActionBase
{
    public float ForceX;
    public float ForceY;
    public override void Start()
    {
        base.Start();

        foreach(Rigidbody2D rb in Player.CreatedPhysicalObject.GetComponentsInChildren<Rigidbody2D>())
        {
            rb.gravityScale = 0.0f;            
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        foreach (Rigidbody2D rb in Player.CreatedPhysicalObject.GetComponentsInChildren<Rigidbody2D>())
        {
            rb.gravityScale = 1.0f;
        }
    }

}
