using UnityEngine;

public class TeleportPoint : MonoBehaviour
{
    public string TagCollider;
    public GameObject Destination;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag(TagCollider))
        {
            // Teleport starts the player, who then becomes active in the arena.
            var player = other.gameObject.GetComponentInParent(typeof(GamePlayerInstance)) as GamePlayerInstance;

            if (player != null)
            {
                player.Teleport(Destination.transform.position);
            }
        }
    }
}
