/*
 * Trigger zone that kills the player whose tagged part enters it. It finds the GamePlayerInstance
 * on that part or a parent; other objects are ignored.
 */
using UnityEngine;

public class GameOverPoint : MonoBehaviour
{
    public string TagCollider;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag(TagCollider))
        {
            var player = other.gameObject.GetComponentInParent(typeof(GamePlayerInstance)) as GamePlayerInstance;

            if (player != null)
            {
                player.Kill();
            }
        }
    }
}
