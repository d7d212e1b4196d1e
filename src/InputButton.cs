using System;

/// <summary>
/// An Input Manager button and the names of the keys bound to it.
/// </summary>
[Serializable]
public class InputButton
{
    //name of the button in the Input Manager
    public string KeyName;

    //key names shown to the player, for example "H"
    public string ButtonNamesCombined;
}
