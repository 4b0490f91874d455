/*
 * Lists a weapon's passive effects in four text slots, one for each rarity from common to
 * legendary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponEffectUI : MonoBehaviour
{
    [SerializeField]
    private List<Text> _effects;

    private const string None = "None";

    public void Init(PassiveInfo[] passives)
    {
        // Every slot is cleared first so that text from a previously shown weapon does not linger.
        for (int i = 0; i < _effects.Count; i++)
        {
            _effects[i].text = string.Empty;
        }

        // With no passives, only the first slot shows None.
        if(passives.Length == 0)
        {
            _effects[0].text = None;
            return;
        }

        for (int i = 0; i< passives.Length; i++)
        {
            // Passives go to the slot for their rarity, so a later passive of the same rarity
            // replaces an earlier one.
            switch (passives[i].Type)
            {
                case ERare.COMMON:
                    _effects[0].text = passives[i].Decs;
                    break;
                case ERare.RARE:
                    _effects[1].text = passives[i].Decs;
                    break;
                case ERare.EPIC:
                    _effects[2].text = passives[i].Decs;
                    break;
                case ERare.LEGENDARY:
                    _effects[3].text = passives[i].Decs;
                    break;
            }
        }
    }
}
