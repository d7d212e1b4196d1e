/*
 * Collectible that grants Points to a tagged player part entering its trigger, plays a sound and
 * hides PointsObject. While hidden it gives nothing. Enable, Disable and IsEnabled let other code
 * bring it back and check it.
 */
using UnityEngine;

public class PointsPickup : MonoBehaviour
{
    public string TagCollider;
    public AudioSource AudioSource;
    public GameObject PointsObject;
    public int Points;

    private void OnTriggerEnter2D(Collider2D other)
    {
    	//if it's disabled, the update function is still checking for collisions
        if (PointsObject.activeSelf && other.gameObject.CompareTag(TagCollider))
        {
            GamePlayerInstance player = other.gameObject.GetComponentInParent<GamePlayerInstance>();
            // A false return means the player is not active, so the pickup stays for someone else.
            if (player.PickupPoints(Points))
            {
                AudioSource.Play();
                Disable();
            }
        }
    }

    public void Enable()
    {
        PointsObject.SetActive(true);

    }

    public void Disable()
    {
        PointsObject.SetActive(false);
    }

    public bool IsEnabled()
    {
        return PointsObject.activeSelf;
    }
}
