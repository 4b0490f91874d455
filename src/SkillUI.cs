/*
 * Fills an icon, a name text and a description text for one skill, taken either from a SkillBase
 * or from the three values given directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUI : MonoBehaviour
{
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Text _name;
    [SerializeField]
    private Text _desc;

    public void Init(SkillBase skill)
    {
        Init(skill.Icon, skill.name, skill.Desc);
    }

    public void Init(Sprite skillIcon, string skillName, string skillDecs)
    {
        _icon.sprite = skillIcon;
        _name.text = skillName;
        _desc.text = skillDecs;
    }
}
