/*
 * Owns one player's two GamePlayerInstance copies, the simulated body and a non-simulated
 * scoreboard copy, plus the properties both display. CreateInstance must run before Spawn,
 * ShowMessage or AddAction, since they all use the copies. AddAction(Type) finds a template in the
 * game controller's list, and AddAction(ActionBase) charges its cost and clones it.
 */
using System;
using UnityEngine;

[Serializable]
public class GamePlayer : MonoBehaviour
{
    public GameObject PrefabToCreateFrom;
    public Color InitialColor;

    //this is the physical game
    public GamePlayerInstance CreatedPhysicalObject;

    //this is how we keep track of the high score values
    public GamePlayerInstance CreatedHighScoreObject;

    public GamePlayerProperties PropertiesInstance = new GamePlayerProperties();

    public void CreateInstance(Vector3 physicsPosition, Vector3 highScorePosition)
    {
        CreatedPhysicalObject = GamePlayerInstance.CreateInstance(PrefabToCreateFrom, physicsPosition, this);
        CreatedHighScoreObject = GamePlayerInstance.CreateInstance(PrefabToCreateFrom, highScorePosition, this);

        //turn them off for the hishscore one
        CreatedHighScoreObject.ChangeAllRigidBodyTypeTo(RigidbodyType2D.Kinematic, false);
        // Position and score texts stay visible only on the scoreboard copy.
        CreatedPhysicalObject.ShowHideExtraText(false);

        //hide them until they spawn
        CreatedPhysicalObject.Object.SetActive(false);

        //used to initialize all the texts
        this.PropertiesInstance.Name = PropertiesInstance.Name;
        this.PropertiesInstance.Position = PropertiesInstance.Position;
        this.PropertiesInstance.Score = PropertiesInstance.Score;
    }

    internal bool AddAction(int points, Type actionType)
    {
        return AddAction(actionType);
    }

    public void Spawn()
    {
        CreatedPhysicalObject.Object.SetActive(true);

        PropertiesInstance.Spawned = true;
    }

    public void ShowMessage(string message, float time)
    {
        if (PropertiesInstance.Spawned)
        {
            // After game over the body copy gets no message, but the scoreboard copy still does.
            if (PropertiesInstance.GameOver == false)
            {
                CreatedPhysicalObject.ShowMessage(message, time);
            }

            CreatedHighScoreObject.ShowMessage(message, time);
        }
    }

    public bool AddAction(ActionBase action)
    {
        // Buying needs at least the cost in score and no running action. E.g. score 30 with cost
        // 30 succeeds and leaves 0; a second purchase fails until the first action destroys
        // itself.
        if (PropertiesInstance.Score >= action.PointsCost)
        {
            if (PropertiesInstance.Actions.Count == 0)
            {
                // The cost is taken from the score.
                PropertiesInstance.Score -= action.PointsCost;
                // Clones the template, so the template in the controller's list is never started
                // or destroyed.
                ActionBase obj = Instantiate(action);
                // Set before the clone's Start runs on a later frame, because Start reads Player.
                obj.Player = this;
                PropertiesInstance.Actions.Add(obj);

                CreatedPhysicalObject.ShowAction(true);
                CreatedHighScoreObject.ShowAction(true);
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;

    }

    public bool AddAction(Type type)
    {
        // Inactive players cannot buy. The first template whose exact runtime type matches is
        // used; subclasses do not match.
        if (PropertiesInstance.IsActive)
        {
            foreach (ActionBase action in BaseGameController.Instance.Actions)
            {
                if (action.GetType() == type)
                {
                    return AddAction(action);
                }
            }
        }

        return false;
    }
}
