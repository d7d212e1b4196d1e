/*
 * Adds a ConstantForce2D to the torso that applies Vector and Torque on every physics step while
 * the action lasts. OnDestroy removes it, so the push and spin stop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionSpin : ActionBase
{
    private ConstantForce2D ConstantForce;
    public float Torque;
    public Vector2 Vector;
    public override void Start()
    {
        base.Start();

        ConstantForce = Player.CreatedPhysicalObject.Locator.Torso.AddComponent<ConstantForce2D>();
        ConstantForce.force = Vector;
        ConstantForce.torque = Torque;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Destroy(ConstantForce);
        ConstantForce = null;
    }
}
