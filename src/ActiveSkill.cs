/*
 * Holds the character's active skill and fires it from a button, with a cooldown coroutine that
 * drains the shared cooldown icon from full to empty. InitSkill must run first so the skill has
 * its owner and has done its start-up setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActiveSkill : BaseCharacter
{
    public bool onCooldown;
    public SkillSO skill;

    void Start()
    {

    }

    public void InitSkill(SkillSO skillSo)
    {
        skill = skillSo;
        skill.SetOwner(this);
        skill.OnStart();
    }

    public void ActiveSkillBtn()
    {
        // Fires only while the character is active and off cooldown. StartCoroutine runs
        // CoolDownIE up to its first yield, so onCooldown is already true when the skill
        // activates.
        if (isOnActive)
        if (!onCooldown)
        {
            AssetSingleton<PlayerMissions>.Instance.UseSkill();
            StartCoroutine(CoolDownIE(skill.coolDownTime));
            skill.Active(null);
            this.postEvent(EventID.ON_CHARACTER_SKILL);
        }
    }

    IEnumerator CoolDownIE(float time)
    {
        onCooldown = true;
        InputManager.instance.skillCooldownIcon.fillAmount = 1;
        // Fill steps down by 0.025 from 1 to 0. With an 8 s cooldown, each step waits 0.2 s.
        float waitTime = time / 40;
        for (int i = 40; i >= 0; i--)
        {
            InputManager.instance.skillCooldownIcon.fillAmount = 0.025f * i;
            yield return new WaitForSeconds(waitTime);
        }
        onCooldown = false;
    }
}
