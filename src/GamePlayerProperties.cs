using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class GamePlayerProperties
{
    //string name of the player
    public string Name
    {
        get { return name; }
        set
        {
            name = value;
            //update the text field
            foreach (var inst in callbackInstances)
            {
                inst.Locator.TextName.text = value;
            }
        }
    }

    //score of the player
    public int Score
    {
        get { return score; }
        set
        {
            // Setting the same value does nothing, so no particle text and no scoreboard refresh.
            if (score != value)
            {
                int delta = value - score;
                score = value;
                foreach (var inst in callbackInstances)
                {
                    inst.Locator.TextScore.text = score.ToString();

                    //show a pop up showing how much they just earned or lost
                    string change = "+";
                    if (delta < 0)
                    {
                        change = "-";
                    }

                    // Example: going from 10 to 7 shows "-3" on each registered copy.
                    inst.Locator.ParticlesFromFontEmitter.ShowParticlesForText(change + Math.Abs(delta).ToString());
                }

                // Every score change re-sorts the scoreboard through the game controller.
                BaseGameController.Instance.RefreshHighScorePlayers();
            }
        }
    }

    //Position in the game 1-x
    public int Position
    {
        get { return position; }
        set
        {
            position = value;
            //update the text field
            foreach (var inst in callbackInstances)
            {
                inst.Locator.TextPosition.text = position.ToString();
            }
        }
    }

    public List<ActionBase> Actions = new List<ActionBase>();

    //whether or not someone has bought into this game
    public bool Spawned
    {
        get { return spawned; }
        set
        {
            spawned = value;

            foreach (var inst in callbackInstances)
            {
                inst.Locator.BackgroundSprite.enabled = value;
            }

        }
    }

    private string name;
    private int score;
    private int position;
    private bool spawned;

    //true if the game has started.  This is applicable for when the player is still flying into the arena
    public bool Started = false;

    //whether or not the player can collect points
    public bool IsActive { get { return Spawned && Started && GameOver == false && Killed == false; } }

    //this is the list of instances that need to be updated
    private List<GamePlayerInstance> callbackInstances = new List<GamePlayerInstance>();

    //whether or not the game is over
    public bool gameover;
    public bool GameOver
    {
        get { return gameover; }
        set
        {
            gameover = value;

            //if we don't show background sprite it'll just show like peoples detached heads and whatnot
            if (value)
            {
                foreach (var inst in callbackInstances)
                {
                    inst.Locator.BackgroundSprite.enabled = false;
                }
            }
        }
    }

    public bool Killed = false;

    //add an instance to the list of instances to be updated when this property changes
    public void AddInstance(GamePlayerInstance callback_instance)
    {
        callbackInstances.Add(callback_instance);
    }
}
