/*
 * Timer-driven door that alternates between a harmless closed state and a deadly open state, each
 * lasting a random time from its range. While the door is open, a player who touches it is hidden
 * and held. The next switch to deadly releases that player with an explosion and a kill.
 * TriggerDeadlyMode reschedules itself with Invoke, so Start begins a cycle that never stops on
 * its own.
 */
using UnityEngine;

public class HazardDoorController : MonoBehaviour
{
    private HazardDoorLocator Locator;

    private bool IsDeadly = false;

    public float SecondsDeadlyMax;
    public float SecondsDeadlyMin;

    public float SecondsToKeepPlayer;

    public float SecondsHarmlessMax;
    public float SecondsHarmlessMin;

    GamePlayerInstance playerToKill = null;

    BoxCollider2D BoxCollider2D;

    // Use this for initialization
    void Start()
    {
        Locator = gameObject.GetComponent<HazardDoorLocator>();

        BoxCollider2D = Locator.BackDoor.GetComponent<BoxCollider2D>();

        Invoke("TriggerDeadlyMode", Random.Range(SecondsHarmlessMin, SecondsHarmlessMax));
    }

    public void TriggerDeadlyMode()
    {
        if (IsDeadly == true)
        {
            BecomeHarmless();

            // While a player is held, the door reopens after SecondsToKeepPlayer instead of a
            // random harmless time.
            if (playerToKill != null)
            {
                Invoke("TriggerDeadlyMode", SecondsToKeepPlayer);
            }
            else
            {
                Invoke("TriggerDeadlyMode", Random.Range(SecondsHarmlessMin, SecondsHarmlessMax));
            }
        }
        else
        {
            BecomeDeadly();

            if (playerToKill != null)
            {
                // The player is shown again first so the exploding parts are visible.
                playerToKill.HidePlayer(false);
                playerToKill.KillAndBlowup();
                playerToKill = null;

                //reenable the collider
                BoxCollider2D.enabled = true;

                // Plays the door's effect only when a held player is released.
                Locator.ParticleSystem.Play();
            }

            Invoke("TriggerDeadlyMode", Random.Range(SecondsDeadlyMin, SecondsDeadlyMax));
        }
    }

    //called by logic once someone has touched the door.
    public void ConsumePlayer(GamePlayerInstance player)
    {
        // Contacts while the door is closed are ignored.
        if (IsDeadly)
        {
            // as soon as we consume this player, we stop collisions of the
            //backdoor and the player
            BoxCollider2D.enabled = false;
            player.HidePlayer(true);
            playerToKill = player;
        }
    }

    public void BecomeDeadly()
    {
        // These state names must match states in the door's Animator.
        Locator.Animator.Play("Opening State");
        Locator.DoorOpenAudioSource.Play();
        IsDeadly = true;
    }

    public void BecomeHarmless()
    {
        Locator.Animator.Play("Closing State");
        Locator.DoorCloseAudioSource.Play();
        IsDeadly = false;
    }
}
