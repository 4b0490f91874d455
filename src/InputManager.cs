/*
 * Connects the gameplay UI to the current player. BindPlayer hands the HUD sliders and joystick to
 * the player's health and movement components and points the camera at the player, and the button
 * handlers then forward presses to the attack and skill components.
 */
using PririVio.Core.Base;
using PririVio.Core.EventController;
using UnityEngine;
using UnityEngine.UI;
public class InputManager : MonoBehaviour
{
    PlayerAttack playerAtk;
    PlayerHp playerHp;
    ActiveSkill playerSkill;
    PlayerMove playerMove;
    public Slider hpSlider;
    public Slider armorSlider;
    public Joystick joystick;
    public static InputManager instance;
    public Image skillIcon;
    public Image skillCooldownIcon;
    public Text hpTxt;
    public Text armorTxt;
    public Text ammoTxt;
    public Image iconChangeWeapon;
    private void Awake()
    {
        // The last instance to wake becomes instance, and BindPlayer must run before any handler
        // because the player fields start null.
        instance = this;
    }

    public void BindPlayer(PlayerInfo playerInfo)
    {
        playerAtk = playerInfo.atk;
        playerHp = playerInfo.myHp;
        playerMove = playerInfo.myMove;
        playerHp.hpSlider = hpSlider;
        playerHp.armorSlider = armorSlider;
        playerMove.joystick = joystick;
        playerSkill = playerInfo.activeSkillPlayer;
        skillIcon.sprite = AssetSingleton<PlayerHeroes>.Instance.HeroData.Skill.Icon;
        CameraFollow.instance.target = playerInfo.transform;
    }

    public void ShootPress()
    {
        playerAtk.OnPress();
    }

    public void ShootRelease()
    {
        playerAtk.OnRelease();
    }

    public void ActiveSkill()
    {
        playerSkill.ActiveSkillBtn();
    }

    public void ChangeWeapon()
    {
        playerAtk.ChangeWeapon();
    }
}
