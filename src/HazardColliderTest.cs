/*
 * Trigger that disables one random hinge joint on each tagged object entering it, cutting a limb
 * loose. Objects with no joints are left alone, and the integer Range keeps the index in bounds.
 */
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
            var joints = other.gameObject.GetComponents<HingeJoint2D>();

            if (joints.Length > 0)
            {
                int toDelete = Random.Range(0, joints.Length);
                joints[toDelete].enabled = false;
            }
        }
    }
}
