using UnityEngine;

public static partial class Scenes
{
    /// <summary>Scene 2 "Hall": the lobby. To be filled by the Hall builder.</summary>
    private static void BuildHall()
    {
        // TODO: built by the Hall/level scene builder.
    }
}
