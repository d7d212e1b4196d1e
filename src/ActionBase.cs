/*
 * Timed power-up component. Start sets the countdown from Duration and writes the action name on
 * both player copies. Each frame, Update shrinks the remaining-time bar on both copies; when time
 * runs out it hides the action display and destroys itself. OnDestroy then drops it from the
 * player's action list, which frees the slot that GamePlayer.AddAction checks. Subclasses override
 * Start, OnDestroy and OnPointsPickup to apply their effect.
 */
using System;
using UnityEngine;

public class ActionBase : MonoBehaviour
{
    public GamePlayer Player;

    // Request to the game to be activated !<action=jump>
    public string ActionTwitchCommand;
    public string ActionName;
    public string ActionDescription;
    protected float scale;
    public int Duration;
    public int PointsCost;
    public float ElapsedTime;
    public float RemainingTime;

    public virtual void Start()
    {
        RemainingTime = Duration;
        // Maps seconds to bar width so the full duration spans 100 units; e.g. Duration 20 gives
        // scale 5, and 4 seconds left draws a width of 20.
        scale = 100f / Duration;
        Player.CreatedPhysicalObject.Locator.TextAction.text = ActionName;
        Player.CreatedHighScoreObject.Locator.TextAction.text = ActionName;
    }

    private void Update()
    {

        ElapsedTime += Time.deltaTime;
        RemainingTime -= Time.deltaTime;

        // Max clamps the width at zero on the last frame, when RemainingTime has gone slightly
        // negative.
        Vector2 loc = new Vector2(Math.Max(RemainingTime * scale, 0), Player.CreatedPhysicalObject.Locator.RemainingPanelTransform.sizeDelta.y);

        Player.CreatedPhysicalObject.Locator.RemainingPanelTransform.sizeDelta = loc;
        Player.CreatedHighScoreObject.Locator.RemainingPanelTransform.sizeDelta = loc;

        if (RemainingTime < 0)
        {
            Player.CreatedPhysicalObject.ShowAction(false);
            Player.CreatedHighScoreObject.ShowAction(false);
            // Removes only this component, not the game object, and triggers OnDestroy.
            Destroy(this);
        }
    }

    public virtual void OnDestroy()
    {
        Player.PropertiesInstance.Actions.Remove(this);
    }

    /// <summary>
    /// No-op by default; called by PickupPoints after the base points are added.
    /// </summary>
    public virtual void OnPointsPickup(GamePlayer player, int points)
    {

    }
}
