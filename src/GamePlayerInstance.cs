/*
 * Component added to each spawned copy of a player prefab, linking the copy to its GamePlayer and
 * to the locator of its parts. FixedUpdate compares torso speed between physics steps to detect
 * hard impacts and play hurt sounds. Kill and KillAndBlowup end the player through the properties
 * and the game controller, and LateUpdate freezes the body once it settles after game over.
 * PickupPoints adds score and then lets each running action react.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class GamePlayerInstance : MonoBehaviour
{
    /// <summary>
    /// Given as a speed but squared in Start, so it is compared with squared speeds; 5 becomes 25.
    /// </summary>
    public float crashThreshold = 5;

    //this is where we keep the locator
    public GamePlayerLocator Locator;

    public GameObject Object;
    public GamePlayer Player;

    /// <summary>
    /// Squared torso speed at the previous physics step.
    /// </summary>
    private float oldVelocity = 0;

    public static GamePlayerInstance CreateInstance(GameObject prefab_to_create_from, Vector3 position, GamePlayer player)
    {
        GameObject copy = Instantiate(prefab_to_create_from, position, Quaternion.identity);

        GamePlayerInstance inst = copy.AddComponent<GamePlayerInstance>();
        inst.Object = copy;
        inst.Player = player;
        // Registering lets the property setters update this copy's texts.
        player.PropertiesInstance.AddInstance(inst);

        inst.Locator = copy.GetComponent<GamePlayerLocator>();
        // The action bar starts hidden until AddAction shows it.
        inst.ShowAction(false);

        return inst;
    }

    internal void StartGame()
    {
        Player.PropertiesInstance.Started = true;
    }

    internal void Teleport(Vector3 position)
    {
        // Each part is shifted by the torso's local offset so the torso lands at the local origin.
        // The figure keeps its shape when the root moves to position.
        Vector3 localPosition = Locator.Torso.transform.localPosition;

        foreach (Rigidbody2D rb in Object.GetComponentsInChildren<Rigidbody2D>())
        {
            // Zeroing velocities keeps the figure from carrying momentum through the move.
            rb.velocity = new Vector3(0f, 0f, 0f);
            rb.angularVelocity = 0;
            rb.transform.localPosition = rb.transform.localPosition - localPosition;
        }

        Locator.gameObject.transform.position = position;
        StartGame();
    }

    public void Start()
    {
        oldVelocity = Locator.TorsoRigidBody.velocity.sqrMagnitude;
        crashThreshold *= crashThreshold;

        //force the color we'll be emulating
        Locator.BackgroundSprite.color = Player.InitialColor;
    }

    /// <summary>
    /// velocity is a change in squared speed, and threshold is the already-squared crashThreshold.
    /// </summary>
    public void OnCollideWithSomething(float velocity, float threshold)
    {
        if (Player.PropertiesInstance.IsActive)
        {
            bool crash = false;
            // With threshold 25, a change above 625 always crashes and one below 50 never does.
            // Between them, a random draw from 25 to 625 must not exceed the change, so bigger
            // jolts crash more often.
            if (velocity > threshold * threshold)
            {
                crash = true;
            }
            else if (velocity < threshold * 2)
            {
                crash = false;
            }
            else
            {
                //this is a chance of crashing based on the velocity
                crash = (UnityEngine.Random.Range(threshold, threshold * crashThreshold) <= velocity);
            }

            if (crash)
            {
                // Only one hurt sound plays at a time; a random clip is picked when none is
                // playing.
                if (!Locator.HurtAudioSources.Any(a => a.isPlaying))
                {
                    Locator.HurtAudioSources[UnityEngine.Random.Range(0, Locator.HurtAudioSources.Length)].Play();
                }
            }
        }


    }

    public void ChangeAllRigidBodyTypeTo(RigidbodyType2D type, bool simulated = true)
    {
        foreach (Rigidbody2D rb in Object.GetComponentsInChildren<Rigidbody2D>())
        {
            rb.bodyType = type;
            // With simulated false, the bodies take no part in physics at all.
            rb.simulated = simulated;
        }
    }

    public bool IsSleeping()
    {
        // Stays true only if every rigidbody sleeps; a copy with no rigidbodies counts as
        // sleeping.
        bool sleeping = true;
        foreach (Rigidbody2D rb in Object.GetComponentsInChildren<Rigidbody2D>())
        {
            if (rb.IsSleeping() == false)
            {
                sleeping = false;
            }
        }

        return sleeping;
    }

    public void ShowHideExtraText(bool enabled)
    {
        Locator.TextPosition.enabled = enabled;
        Locator.TextScore.enabled = enabled;
    }

    public void HidePlayer(bool hide)
    {
        Locator.TextName.enabled = !hide;

        if (hide)
        {
            // Hiding also hides the action display; showing again leaves it as it was.
            ShowAction(!hide);
        }

        Locator.Body.SetActive(!hide);

    }

    public void KillAndBlowup()
    {
        //disable all the joints so we can blow them up

        foreach (HingeJoint2D joint in Locator.Torso.GetComponents<HingeJoint2D>())
        {
            joint.enabled = false;
        }

        // Only awake parts get gravity and a random impulse. The integer Range excludes its
        // maximum, so each axis gets -2 to 1.
        foreach (Rigidbody2D rb in Object.GetComponentsInChildren<Rigidbody2D>())
        {
            if (rb.IsSleeping() == false)
            {
                rb.gravityScale = 1.0f;
                Vector2 vector = new Vector2(UnityEngine.Random.Range(-2, 2), UnityEngine.Random.Range(-2, 2));
                rb.AddForce(vector, ForceMode2D.Impulse);
            }
        }

        foreach (ParticleSystem system in Locator.Particles)
        {
            system.Play();
        }

        // The explosion and particles happen even if Kill then does nothing.
        Kill();
    }

    public void Kill()
    {
        // Kill sets GameOver, which makes IsActive false, so its effects run at most once.
        if (Player.PropertiesInstance.IsActive)
        {
            Locator.DeathAudioSource.Play();

            Player.PropertiesInstance.GameOver = true;
            Locator.TextName.enabled = false;

            BaseGameController.Instance.SpawnNextPlayerOrGameOver();
        }
    }

    //returns false if you SHOULD NOT collect that point (e.g. it's not active)
    public bool PickupPoints(int points)
    {
        // Points count only while active; a false return tells the pickup to stay in place.
        if (Player.PropertiesInstance.IsActive)
        {
            Player.PropertiesInstance.Score += points;

            // Actions run after the base add, so ActionDoublePoints brings a pickup of 10 to 20 in
            // total.
            foreach (var action in Player.PropertiesInstance.Actions)
            {
                action.OnPointsPickup(Player, points);
            }

            return true;
        }

        return false;
    }

    public void LateUpdate()
    {
        // The physical body is frozen only after game over and once every part has come to rest,
        // and only once. The scoreboard copy is never simulated, so it takes no part.
        if (this == Player.CreatedPhysicalObject && Player.PropertiesInstance.Killed == false && Player.PropertiesInstance.GameOver == true && IsSleeping())
        {
            Player.PropertiesInstance.Killed = true;
            ChangeAllRigidBodyTypeTo(RigidbodyType2D.Kinematic, false);
        }
    }

    public void FixedUpdate()
    {
        if (Player.PropertiesInstance.IsActive)
        {
            // Takes the absolute change in squared speed, so sudden stops and sudden launches both
            // count; e.g. 10 to 2 gives 100 - 4 = 96.
            float otherSqrVelocity = Math.Abs(oldVelocity - Locator.TorsoRigidBody.velocity.sqrMagnitude);

            if (otherSqrVelocity > crashThreshold)
            {
                OnCollideWithSomething(otherSqrVelocity, crashThreshold);
            }

            oldVelocity = Locator.TorsoRigidBody.velocity.sqrMagnitude;
        }
    }

    public void ShowAction(bool value)
    {
        Locator.TextAction.enabled = value;
        Locator.RemainingPanel.SetActive(value);
    }

    public void ShowMessage(string message, float time)
    {
        Locator.PlayerMessage.ShowMessage(message, time);
    }
}
