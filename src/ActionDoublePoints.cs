/*
 * Adds the picked-up points a second time, so each pickup counts double while this action runs.
 */
using UnityEngine;

public class ActionDoublePoints : ActionBase
{
    public override void OnPointsPickup(GamePlayer player, int points)
    {
        player.PropertiesInstance.Score += points;
    }
}
