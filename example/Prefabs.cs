using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay prefabs (player, enemies, boss, bullets, drops, effects, floating text), built in
/// code and registered at the Resources paths the data assets name.
/// </summary>
public static partial class Scenes
{
    // Fixed layers: what the project's Tags and Layers held.
    public const int PlayerLayer = 8, EnemyLayer = 9, WallLayer = 10, PlayerBulletLayer = 11, EnemyBulletLayer = 12, ItemLayer = 13;

    private static GameObject playerPrefab;

    /// <summary>
    /// The hero prefab (tag "Player", layer PlayerLayer): PlayerInfo, PlayerHp, PlayerMove,
    /// PlayerAttack, PlayerSearch, ActiveSkill, PassiveSkill, ReceiveDebuff, a Rigidbody2D and a
    /// solid circle collider. PlayerInfo.Start binds it to the scene's InputManager (and that one to
    /// CameraFollow), so a scene that instantiates it needs both.
    /// </summary>
    public static GameObject PlayerPrefab => playerPrefab ?? (playerPrefab = BuildPlayer());

    /// <summary>Builds and registers every gameplay prefab once (called by Register before any scene).</summary>
    public static void RegisterPrefabs()
    {
        _ = PlayerPrefab;
    }

    private static GameObject BuildPlayer()
    {
        GameObject go = Prefab("Player", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource),
            typeof(PlayerHp), typeof(PlayerMove), typeof(PlayerAttack), typeof(PlayerSearch), typeof(ActiveSkill),
            typeof(PassiveSkill), typeof(PlayerInfo));
        go.AddComponent<ReceiveDebuff>();
        go.tag = "Player";
        go.layer = PlayerLayer;
        go.GetComponent<CircleCollider2D>().radius = 0.4f;

        GameObject body = Child(go, "Body", typeof(SkeletonAnimator), typeof(Animator));
        GameObject hand = Child(body, "Hand", typeof(SkeletonAnimator), typeof(Animator));
        GameObject gun = Child(hand, "Gun");
        GameObject gunIcon = Child(gun, "GunIcon", typeof(SkeletonAnimator), typeof(Animator));
        GameObject melee = Child(gun, "MeleeIcon", typeof(SkeletonAnimator), typeof(Animator));
        Transform atkPoint = Child(gun, "AtkPoint").transform;
        atkPoint.localPosition = new Vector3(0f, 0.6f, 0f);
        var bodyAnim = body.GetComponent<Animator>();
        var handAnim = hand.GetComponent<Animator>();

        var info = go.GetComponent<PlayerInfo>();
        var hp = go.GetComponent<PlayerHp>();
        var move = go.GetComponent<PlayerMove>();
        var atk = go.GetComponent<PlayerAttack>();
        var search = go.GetComponent<PlayerSearch>();
        info.myHp = hp; info.myMove = move; info.atk = atk;
        info.activeSkillPlayer = go.GetComponent<ActiveSkill>();
        info.passivePlayer = go.GetComponent<PassiveSkill>();
        info.bodyAnim = body.GetComponent<SkeletonAnimator>(); info.bodyAnimator = bodyAnim;
        info.handAnim = hand.GetComponent<SkeletonAnimator>(); info.handAnimator = handAnim;

        hp.anim = bodyAnim;
        hp.armorRefillTime = 3f;
        move.anim = bodyAnim;
        move.bodyToFacing = body.transform;
        move.footStepAudio = go.GetComponent<AudioSource>();
        search.searchRange = 7f;
        search.layer = 1 << EnemyLayer;

        atk.anim = handAnim;
        atk.myMove = move;
        atk.atkPoint = atkPoint;
        atk.mySearch = search;
        atk.targetLayer = (1 << EnemyLayer) | (1 << WallLayer);
        atk.currAmmo = new int[4];
        atk.gun = gun;
        atk.gunIcon = gunIcon.GetComponent<SkeletonAnimator>(); atk.gunAnimator = gunIcon.GetComponent<Animator>();
        atk.meleeIcon = melee.GetComponent<SkeletonAnimator>(); atk.meleeAnimator = melee.GetComponent<Animator>();
        atk.handAnim = handAnim;
        atk.animShakeHand = handAnim;
        atk.changeWeaponSound = Art<AudioClip>("Change Weapon");
        atk.reloadSound = Art<AudioClip>("Reload");
        Transform bars = UI(go.transform, "Bars", typeof(Canvas)).transform;
        atk.powerSlider = UI(bars, "PowerSlider", typeof(Slider)).GetComponent<Slider>();
        atk.reloadSlider = UI(bars, "ReloadSlider", typeof(Slider)).GetComponent<Slider>();
        return go;
    }
}
