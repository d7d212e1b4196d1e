using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers each setting with its storage type, default and range.
/// </summary>
public class SettingsNames
{

    /// <summary>
    /// Use this enum to load/save it from PlayerPrefs
    /// </summary>
    public enum SettingName
    {
        //Sounds!
        SoundVolume,
        /// <summary>
        /// Members are stored under their names, so renaming one loses its saved value, while
        /// reordering does not.
        /// </summary>
        MusicVolume,

        //TwitchConfiguration
        Twitch_Channel,
        Twitch_OAuthID,
        Gameplay_CommandPrefix,
        Gameplay_DefaultAsSinglePlayer
    };

    public static void Load()
    {
        //Sounds!
        SettingsController.AddSetting
        (
            new SettingValue()
            {
                Name = SettingName.MusicVolume,
                type = typeof(float),
                MinValue = 0f,
                DefaultValue = 0.5f, //Default value! Set default value in case something went wrong!,
                MaxValue = 1f
            }
        );
        SettingsController.AddSetting
        (
            new SettingValue()
            {
                Name = SettingName.SoundVolume,
                type = typeof(float),
                MinValue = 0f,
                DefaultValue = 0.7f, //Default value! Set default value in case something went wrong!,
                MaxValue = 1f
            }
        );

        //Twitch configuration
        SettingsController.AddSetting
        (
            new SettingValue()
            {
                Name = SettingName.Twitch_Channel,
                type = typeof(string),
            }
        );

        SettingsController.AddSetting
        (
            new SettingValue()
            {
                Name = SettingName.Twitch_OAuthID,
                type = typeof(string),
            }
        );

        SettingsController.AddSetting
        (
            new SettingValue()
            {
                Name = SettingName.Gameplay_CommandPrefix,
                type = typeof(string),
                DefaultValue = "!",
            }
        );

        // There is no DefaultValue, so Get<bool> returns false while Value is null.
        SettingsController.AddSetting
        (
            new SettingValue()
            {
                Name = SettingName.Gameplay_DefaultAsSinglePlayer,
                type = typeof(bool),
                
            }
        );
    }
}

/// <summary>
/// This class is used for loading/saving values from PlayerPrefs
/// </summary>
public class SettingValue
{
    /// <summary>
    /// SettingName to save/load
    /// When creating instance please remember to set this value!
    /// </summary>
    public SettingsNames.SettingName Name;

    /// <summary>
    /// Type of the SettingValue
    /// When creating instance please remember to set this value!
    /// </summary>
    public System.Type type;

    /// <summary>
    /// Current value of a setting
    /// </summary>
    public object Value;

    /// <summary>
    /// [Optional]Default value of a setting
    /// </summary>
    public object DefaultValue;

    /// <summary>
    /// [Optional]Minimum value of a setting
    /// </summary>
    public object MinValue;

    /// <summary>
    /// [Optional]Max value of a setting
    /// </summary>
    public object MaxValue;

    /// <summary>
    /// Saves value to PlayerPrefs, depending on type
    /// </summary>
    public void Save()
    {
        // The PlayerPrefs key is the enum member name. Only int, string, float and bool are
        // supported; any other type throws.
        if (type == typeof(System.Int32))
        {
            PlayerPrefs.SetInt(Enum.GetName(typeof(SettingsNames.SettingName), Name), (int)System.Convert.ChangeType(Value, typeof(System.Int32)));
        }
        else if (type == typeof(System.String))
        {
            PlayerPrefs.SetString(Enum.GetName(typeof(SettingsNames.SettingName), Name), (string)System.Convert.ChangeType(Value, typeof(System.String)));
        }
        else if (type == typeof(System.Single))
        {
            PlayerPrefs.SetFloat(Enum.GetName(typeof(SettingsNames.SettingName), Name), (float)System.Convert.ChangeType(Value, typeof(System.Single)));
        }
        else if (type == typeof(System.Boolean))
        {
            // bool is stored as an int: true as 1, false as 0.
            PlayerPrefs.SetInt(Enum.GetName(typeof(SettingsNames.SettingName), Name), (int)System.Convert.ChangeType(Value, typeof(System.Int32)));
        }
        else
        {
            throw new System.Exception("Unknown setting type " + type.Name);
        }
    }


    /// <summary>
    /// Loads setting, depending on type , or null if PlayerPrefs does not contain it
    /// </summary>
    /// <returns></returns>
    public void Load()
    {
        if (type == typeof(System.Int32))
        {
            // DefaultValue must be boxed as the exact type, because (int) and (float) unbox and
            // throw on any other boxed type. With no default and no stored key, the result is
            // int.MinValue or float.MinValue.
            Value = System.Convert.ChangeType(PlayerPrefs.GetInt(Enum.GetName(typeof(SettingsNames.SettingName), Name), DefaultValue == null ? int.MinValue : (int)DefaultValue), type);
        }
        else if (type == typeof(System.String))
        {
            Value = System.Convert.ChangeType(PlayerPrefs.GetString(Enum.GetName(typeof(SettingsNames.SettingName), Name), (string)DefaultValue), type);
        }
        else if (type == typeof(System.Single))
        {
            Value = System.Convert.ChangeType(PlayerPrefs.GetFloat(Enum.GetName(typeof(SettingsNames.SettingName), Name), DefaultValue == null ? float.MinValue : (float)DefaultValue), type);
        }
        else if (type == typeof(System.Boolean))
        {
            // A bool setting's DefaultValue must be a boxed int. On reading back, 0 becomes false
            // and any other int becomes true; with no default and no stored key it is false.
            Value = System.Convert.ChangeType(PlayerPrefs.GetInt(Enum.GetName(typeof(SettingsNames.SettingName), Name), DefaultValue == null? 0 : (int)DefaultValue), type);
        }
        else
        {
            throw new System.Exception("Unknown setting type " + type.Name);
        }
    }

    /// <summary>
    /// Sets current setting value (does not save it)
    /// </summary>
    /// <param name="value"></param>
    public void Set(object value)
    {
        // The value is neither converted nor range-checked here.
        Value = value;
    }

    /// <summary>
    /// Returns setting, DefaultValue or null
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T Get<T>()
    {
        // Falls back to DefaultValue, then to default(T). Both pass through Convert.ChangeType, so
        // T must be convertible from the stored type.
        if (Value == null)
        {
            if(DefaultValue == null)
                return default(T);

            return (T)System.Convert.ChangeType(DefaultValue, typeof(T));
        }
        return (T)System.Convert.ChangeType(Value, typeof(T));
    }
}

/// <summary>
/// Holds every setting registered by SettingsNames.Load, loaded from PlayerPrefs on first use.
/// </summary>
public static class SettingsController
{
    private static System.Collections.Generic.Dictionary<SettingsNames.SettingName, SettingValue> settings;

    static SettingsController()
    {
        settings = new System.Collections.Generic.Dictionary<SettingsNames.SettingName, SettingValue>();
        SettingsNames.Load();
        LoadFromDisk();
    }

    public static void AddSetting(SettingValue setting)
    {
        settings[setting.Name] = setting;
    }

    public static T GetValue<T>(SettingsNames.SettingName name)
    {
        return settings[name].Get<T>();
    }

    /// <summary>
    /// Sets the value in memory only; SaveToDisk stores it.
    /// </summary>
    public static void SetValue<T>(SettingsNames.SettingName name, T value)
    {
        settings[name].Set(value);
    }

    public static void LoadFromDisk()
    {
        foreach (var setting in settings.Values)
        {
            setting.Load();
        }
    }

    public static void SaveToDisk()
    {
        foreach (var setting in settings.Values)
        {
            setting.Save();
        }

        PlayerPrefs.Save();
    }

    public static void OnSettingChanged(SettingsNames.SettingName name, object value)
    {
        settings[name].Set(value);
    }

    /// <summary>
    /// Shows the stored value on the object's Slider (in the setting's range) or InputField.
    /// </summary>
    public static void OnSettingLoad(SettingsNames.SettingName name, GameObject gameObject)
    {
        var setting = settings[name];

        var slider = gameObject.GetComponent<Slider>();
        if (slider != null)
        {
            slider.minValue = System.Convert.ToSingle(setting.MinValue);
            slider.maxValue = System.Convert.ToSingle(setting.MaxValue);
            slider.value = setting.Get<float>();
        }

        var inputField = gameObject.GetComponent<InputField>();
        if (inputField != null)
        {
            inputField.text = setting.Get<string>();
        }
    }
}
