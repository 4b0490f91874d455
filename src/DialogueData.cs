using UnityEngine;

/// <summary>
/// One speaker's turn in a conversation: who talks and the lines shown one after another.
/// </summary>
[CreateAssetMenu(menuName = "Data/Dialogue")]
public class DialogueData : ScriptableObject
{
    public ETalker Talker;
    [TextArea]
    public string[] Lines = new string[0];
}
