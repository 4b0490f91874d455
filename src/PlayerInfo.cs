/*
 * Sets up the player at start from the selected hero data. It registers with InputManager, then
 * takes a fresh copy of the hero data and passes its hp, speed, crit, active skill, passives and
 * Spine skins to the player's components. Other code reaches it through the static instance set in
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
public class PlayerInfo : MonoBehaviour
{
    public HeroData myDataTransport;
    public PlayerHp myHp;
    public PlayerMove myMove;
    public PlayerAttack atk;
    public static PlayerInfo instance;
    public ActiveSkill activeSkillPlayer;

    public PassiveSkill passivePlayer;
    public SkeletonAnimator bodyAnim, handAnim;
    public Animator bodyAnimator;
    public Animator handAnimator;
    public void Binding() {
        // The hero asset, the skill asset and each passive asset are instantiated, so the player
        // works on copies and runtime changes leave the shared assets untouched.
        myDataTransport = Instantiate(AssetSingleton<PlayerHeroes>.Instance.HeroData);
        myHp.InitHp(myDataTransport);
        myMove.originalSpeed = myDataTransport.Speed;
        myMove.ResetSpeed(false);
           
        activeSkillPlayer.InitSkill(Instantiate(myDataTransport.Skill.Skill));
        List<BasePassive> allPassive = new List<BasePassive>();
        
        for (int i = 0; i < myDataTransport.Passives.Count; i++) {
            var bPassive = Instantiate(myDataTransport.Passives[i].Skill);
            allPassive.Add(bPassive);
        }
        // Crit is truncated to an int, so 12.7 becomes 12.
        atk.critRate = (int)myDataTransport.TotalCrit;
        passivePlayer.InitListPassive(allPassive);
        BindingAnimator(ref bodyAnimator, myDataTransport.AnimController, ref bodyAnim, myDataTransport.Body, myDataTransport.Skins[myDataTransport.SkinIndex]);
        BindingAnimator(ref handAnimator, myDataTransport.HandAnimController, ref handAnim, myDataTransport.Hand, myDataTransport.Skins[myDataTransport.SkinIndex]);
        print(bodyAnim.initialSkinName);
    }
    private void Start()
    {
        InputManager.instance.BindPlayer(this);
        Binding();
    }
    /// <summary>
    /// Swaps the Spine data asset and rebuilds the skeleton. It then applies the named skin and
    /// resets the slots to setup pose so the skin's attachments show, and finally sets the animator
    /// controller.
    /// </summary>
    void BindingAnimator(ref Animator anim, RuntimeAnimatorController runtimeAnim, ref SkeletonAnimator skeAnim, SkeletonDataAsset dataAsset, string skinName) {
        skeAnim.skeletonDataAsset = dataAsset;
        skeAnim.Initialize(true);
        skeAnim.skeleton.SetSkin(skinName);
        skeAnim.skeleton.SetSlotsToSetupPose();
        anim.runtimeAnimatorController = runtimeAnim;
    }
    void Awake()
    {
        instance = this;
    }
}
