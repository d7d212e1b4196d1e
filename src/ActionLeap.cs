/*
 * Turns off gravity on the physical player and pushes its torso with a random impulse. The push
 * repeats every LeapEveryOtherSecond seconds, and gravity returns to 1 on destroy.
 */
using System;
using UnityEngine;

public class ActionLeap : ActionBase
{
    //minumum force value to choose
    public float MinForceValue;

    //max force value to choose
    public float MaxForceValue;

    //every other second to leap
    public int LeapEveryOtherSecond;

    public override void Start()
    {
        base.Start();

        foreach (Rigidbody2D rb in Player.CreatedPhysicalObject.GetComponentsInChildren<Rigidbody2D>())
        {
            rb.gravityScale = 0.0f;
        }

        AnotherLeap();
    }

    public void AnotherLeap()
    {
        // A disabled component schedules no further leap, which ends the Invoke chain.
        if (enabled == true)
        {

            // Each axis is drawn separately from the same range; with a range of -5 to 5, the push
            // can point in any direction.
            Vector2 vector = new Vector2
            {
                x = UnityEngine.Random.Range(MinForceValue, MaxForceValue),
                y = UnityEngine.Random.Range(MinForceValue, MaxForceValue)
            };

            Player.CreatedPhysicalObject.Locator.TorsoRigidBody.AddForce(vector, ForceMode2D.Impulse);
            Invoke("AnotherLeap", LeapEveryOtherSecond);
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
