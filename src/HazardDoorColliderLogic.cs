/*
 * Trigger on the door that hands a tagged player part to the HazardDoorController found on this
 * object or a parent. Players whose game is over are skipped; the controller itself decides
 * whether the door takes them.
 */
using UnityEngine;

public class HazardDoorColliderLogic : MonoBehaviour
{
	private HazardDoorController Controller;

    public string TagCollider;

    // Use this for initialization
    void Start()
    {
	    Controller = gameObject.GetComponentInParent<HazardDoorController>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag(TagCollider))
        {
            var player = other.gameObject.GetComponentInParent(typeof(GamePlayerInstance)) as GamePlayerInstance;

            if (player != null)
            {
                if (player.Player.PropertiesInstance.GameOver == false)
                {
                    Controller.ConsumePlayer(player);
                }
            }
        }
    }
}
