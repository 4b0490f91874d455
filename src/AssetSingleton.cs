/*
 * Provides one lazily created, persisted instance for each ScriptableObject subtype. Instance
 * reuses a loaded object if there is one. Otherwise it loads a Resources template, and Init either
 * restores the subtype's saved file or clones the template and writes it out, both through the
 * SaveLoadData override.
 */
using UnityEngine;

/// <summary>
/// Generic singleton ScriptableObject.
/// </summary>
public class AssetSingleton<T> : ScriptableObject where T : AssetSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<T>();
            if (_instance == null)
            {
                // The Resources asset name is the type name with spaces added, e.g. PlayerMissions
                // loads "Player Missions".
                var template = Resources.Load<T>(AddSpacesToSentence(typeof(T).Name));
                Init(template);
            }
            return _instance;
        }
    }

    private static string AddSpacesToSentence(string text)
    {
        // Inserts a space before an uppercase letter that follows a lowercase one, or before one
        // that begins a new capitalised word away from the start of the string.
        return System.Text.RegularExpressions.Regex.Replace(text,
            "((?<=\\p{Ll})\\p{Lu})|((?!\\A)\\p{Lu}(?>\\p{Ll}))", " $0");
    }

    protected static void Init(T template)
    {
        if (_instance != null)
            DestroyImmediate(_instance);
        // if there was data then load instead of creating new
        if (System.IO.File.Exists(SavePath))
        {
            _instance = CreateInstance<T>();
            _instance.hideFlags = HideFlags.HideAndDontSave;
            _instance.SaveLoadData(true);
        }
        else
        {
            // With no save file, the template is cloned and SaveLoadData(false) writes its values
            // out as the first save.
            _instance = Instantiate(template);
            _instance.hideFlags = HideFlags.HideAndDontSave;
            _instance.SaveLoadData(false);
        }
    }

    protected virtual void SaveLoadData(bool isLoadData) { }

    protected static string SavePath =>
     System.IO.Path.Combine(Application.persistentDataPath, typeof(T).Name + ".dat");
}
