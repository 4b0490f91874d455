using UnityEngine;

/// <summary>
/// A hero's active skill as shown in the hero panel; Skill is the asset that runs it.
/// </summary>
[CreateAssetMenu(menuName = "Data/Skill")]
public class SkillBase : ScriptableObject
{
    public Sprite Icon;
    [TextArea]
    public string Desc;
    public SkillSO Skill;
}
