using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class HazardColliderTest : MonoBehaviour
{
    public string TagCollider;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag(TagCollider))
        {
            // Joints are looked up only on the touched part itself, not its children.
            var otherGame = other.gameObject.GetComponents<HingeJoint2D>();

            if (otherGame.Length > 0)
            {
                // The integer Range excludes the top, so every joint index can be picked.
                int toDelete = Random.Range(0, otherGame.Length);
                otherGame[toDelete].enabled = false;
            }
        }
    }
}
