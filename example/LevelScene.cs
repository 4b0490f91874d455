using UnityEngine;

public static partial class Scenes
{
    /// <summary>Scene 4 "Tutorial": the training level. To be filled by the level builder.</summary>
    private static void BuildTutorial()
    {
        // TODO: built by the Hall/level scene builder.
    }

    /// <summary>Scenes 5..19: level "1".."15". To be filled by the level builder.</summary>
    private static void BuildLevel(int level)
    {
        // TODO: built by the Hall/level scene builder.
    }
}
