/*
 * Fills this panel at Start with one title Text and one description Text per chat command: join
 * and leave come first, then every action in BaseGameController.Instance.Actions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PopulateActions : MonoBehaviour
{
    public Text TitlePanelPrefab;
    public Text DescriptionPanelPrefab;

    private string command_prefix;

    void Start()
    {
        command_prefix = SettingsController.GetValue<string>(SettingsNames.SettingName.Gameplay_CommandPrefix);

        // Negating the cost sorts from highest to lowest, so costs 5, 20 and 10 are listed as 20,
        // 10, 5.
        var actions = BaseGameController.Instance.Actions.OrderBy(x => -x.PointsCost);

        AddCommand("join", "joins a game, while in the lobby", 0, 0);
        AddCommand("leave", "leaves a game, while in the lobby", 0, 1);

        for (int i=0; i< actions.Count(); i++)
        {
            var current = actions.ElementAt(i);

            // The offset is i+2 because rows 0 and 1 are taken by join and leave.
            AddCommand(current.ActionTwitchCommand, current.ActionDescription, current.PointsCost, i+2);
        }
    }

    /// <summary>
    /// Adds a new command to a panel
    /// </summary>
    /// <param name="command"></param>
    /// <param name="description"></param>
    /// <param name="cost"></param>
    /// <param name="position"></param>
    private void AddCommand(string command, string description, int cost, int position)
    {
        var title = Instantiate(TitlePanelPrefab, this.gameObject.transform);
        var desc = Instantiate(DescriptionPanelPrefab, this.gameObject.transform);

        // For example, prefix "!", command join and cost 0 give "!join, 0".
        title.text = string.Format("{0}{1}, {2}", command_prefix, command, cost);
        desc.text = " - " + description;

        // Each row sits 70 units lower per position, below the prefab's own placement.
        title.rectTransform.position = new Vector2(title.rectTransform.position.x, title.rectTransform.position.y - (70 * position));
        desc.rectTransform.position = new Vector2(desc.rectTransform.position.x, desc.rectTransform.position.y - (70 * position));
    }
}
