using System;
using DrabeNex;
using Pathfinding;
using Pathfinding.RVO;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay prefabs (player, enemies, boss and its parts, bullets, drops, effects, floating
/// text), built in code and registered at the Resources paths the data assets name.
/// </summary>
public static partial class Scenes
{
    // Fixed layers, as the project's Tags and Layers held them.
    public const int PlayerLayer = 8, EnemyLayer = 9, WallLayer = 10, PlayerBulletLayer = 11, EnemyBulletLayer = 12, ItemLayer = 13;
    private const int PlayerMask = 1 << PlayerLayer, EnemyMask = 1 << EnemyLayer, WallMask = 1 << WallLayer;

    /// <summary>
    /// The hero prefab (tag "Player", layer PlayerLayer): PlayerInfo, PlayerHp, PlayerMove,
    /// PlayerAttack, PlayerSearch, ActiveSkill, PassiveSkill, ReceiveDebuff, a Rigidbody2D and a
    /// solid circle collider. Its Start binds it to the scene's InputManager (and that one to
    /// CameraFollow); it also reaches AvatarPlayer, CanvasGamePlay, Preload and DisplayDamageManager.
    /// </summary>
    public static GameObject PlayerPrefab { get; private set; }

    /// <summary>Scene-side prefabs: what Preload and the level scenes hold.</summary>
    private static GameObject[] enemyPrefabs;
    private static GameObject bossPart, teleporter, dummy, smoke, deadBody, gold, exp, floatText, impact, spike, iconPrefab, blank;
    private static GameObject[] itemDrops;

    /// <summary>The status holder ReceiveDebuff puts on a character (Preload.contentStatusPrefab).</summary>
    internal static GameObject StatusPrefab { get; private set; }

    /// <summary>Builds and registers every gameplay prefab (called by Register before any scene or asset loads).</summary>
    public static void RegisterPrefabs()
    {
        PlayerPrefab = BuildPlayer();
        blank = Prefab("Effect", typeof(SpriteRenderer));
        GameObject boom = Timed(Prefab("Boom", typeof(SpriteRenderer)), 0.5f);
        GameObject enemyShot = EnemyBullet();

        // Player bullets (GunData.bulletPrefab), passives' spawns, hero skill effects.
        Reg("Prefabs/Bullets/Bullet", Mover(Shot("Bullet", PlayerBulletLayer, 0.2f, typeof(BulletDmg)), 12f, 1.5f));
        Reg("Prefabs/Bullets/Rocket", Mover(Shot("Rocket", PlayerBulletLayer, 0.3f, typeof(AOEBullet)), 8f, 2f))
            .GetComponent<AOEBullet>().Also(a => { a.radius = 1.5f; a.spawnOnHitPrefab = boom; });
        Reg("Prefabs/Bullets/Slash", Timed(Shot("Slash", PlayerBulletLayer, 0.8f, typeof(SlashDmg)), 0.25f));
        Reg("Prefabs/Bullets/Boomerang", Shot("Boomerang", PlayerBulletLayer, 0.4f, typeof(BoomerangMove), typeof(BoomerangDmg)))
            .GetComponent<BoomerangMove>().Also(b => { b.maxRange = 5f; b.speed = 8f; });
        Reg("Prefabs/Bullets/Beam", Prefab("Beam", typeof(BeamMove), typeof(BaseDealDmg))).GetComponent<BeamMove>().maxRange = 7f;
        Reg("Prefabs/Passives/Explosion", Area("Explosion", 2f, EnemyMask));
        Reg("Prefabs/Passives/Mine", Shot("Mine", PlayerBulletLayer, 0.5f, typeof(MineDmg)))
            .GetComponent<MineDmg>().Also(m => { m.radius = 2f; m.lifeTime = 10f; m.explosionObj = boom; m.layermask = EnemyMask; });
        Reg("Prefabs/Effects/AfterImage", Prefab("AfterImage", typeof(SpriteRenderer)));
        // Boss skills (EnemySkill.spawnOnSkill).
        Reg("Prefabs/EnemySkills/Boss Bullet", Mover(Shot("Boss Bullet", EnemyBulletLayer, 0.3f, typeof(BulletDmg)), 6f, 3f));
        Reg("Prefabs/EnemySkills/Aura", Area("Aura", 3f, PlayerMask));
        Reg("Prefabs/EnemySkills/Tornado", Prefab("Tornado", typeof(SpriteRenderer), typeof(EffectField)))
            .GetComponent<EffectField>().Also(f => { f.radius = 2f; f.dmg = 10; f.layermask = PlayerMask; });

        // Drops, effects and the things Preload hands out.
        gold = Drop("Gold", typeof(GoldDrop));
        exp = Drop("Exp", typeof(GoldDrop));
        exp.GetComponent<GoldDrop>().resource = EResource.Exp;
        itemDrops = new GameObject[3];
        foreach (EItem item in Enum.GetValues(typeof(EItem)))
            itemDrops[(int)item] = Drop(item + " Drop", typeof(ItemDrop)).Also(d => d.GetComponent<ItemDrop>().item = item);
        smoke = Timed(Prefab("Smoke", typeof(SpriteRenderer)), 0.5f);
        deadBody = Timed(Prefab("Dead Body", typeof(SkeletonAnimation)), 3f);
        StatusPrefab = Prefab("Status");
        iconPrefab = Prefab("Status Icon", typeof(RectTransform), typeof(Image), typeof(EffectStatus));
        impact = Prefab("Impact", typeof(SpriteRenderer));
        floatText = Prefab("Floating Text", typeof(TextMesh), typeof(Animator), typeof(DisplayFloatingDmg));
        floatText.GetComponent<DisplayFloatingDmg>().txt = floatText.GetComponent<TextMesh>();
        // Its default clip floats the number up and ends with Undisplay (back to the pool).
        floatText.GetComponent<Animator>().runtimeAnimatorController = Art<RuntimeAnimatorController>("Floating Text").Also(c => c.AddEntryEvent("Undisplay", 0.8f));
        teleporter = Prefab("Teleporter", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TelePortEndGame));
        // The project's physics settings: bullets pass through drops and the teleporter.
        teleporter.layer = ItemLayer;
        Physics2D.IgnoreLayerCollision(PlayerBulletLayer, ItemLayer);
        Physics2D.IgnoreLayerCollision(EnemyBulletLayer, ItemLayer);
        teleporter.GetComponent<BoxCollider2D>().Also(c => { c.isTrigger = true; c.size = new Vector2(1.5f, 1.5f); });
        spike = Prefab("Spike Trap", typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(SpikeTrap));
        spike.GetComponent<BoxCollider2D>().isTrigger = true;
        spike.GetComponent<SpikeTrap>().Also(s => { s.anim = spike.GetComponent<Animator>(); s.dmg = 5; s.layermask = PlayerMask; });

        // The monster table's rows (Preload.enemyPrefab[i] = row i), the boss's parts, the tutorial dummy.
        GameObject melee = Fighter("Enemy Melee", typeof(EnemyMeleeMove), typeof(EnemyMelee), typeof(EnemyAI), typeof(HitBoxClip));
        GameObject hitBox = Child(melee, "HitBox", typeof(BoxCollider2D), typeof(CollisionDmg));
        hitBox.GetComponent<BoxCollider2D>().Also(c => { c.isTrigger = true; c.size = new Vector2(2f, 2f); });
        hitBox.GetComponent<CollisionDmg>().Also(d => { d.dmg = 8; d.layermask = PlayerMask; });
        hitBox.SetActive(false);
        melee.GetComponent<HitBoxClip>().hitBox = hitBox;
        Events(melee, ("Attack1", "DoAttack", 0.3f), ("Attack1", "HitBoxOn", 0.3f), ("Attack1", "HitBoxOff", 0.5f));
        GameObject ranged = Fighter("Enemy Ranged", typeof(EnemyMeleeMove), typeof(EnemyRanged), typeof(EnemyAI));
        Events(ranged, ("Attack1", "DoAttack", 0.4f));
        ranged.GetComponent<EnemyInfo>().isRange = true;
        GameObject suicide = Fighter("Enemy Suicide", typeof(EnemyMeleeMove), typeof(EnemySuicideAttack), typeof(EnemyAI));
        Events(suicide, ("Attack1", "DoExplosion", 0.5f));
        suicide.GetComponent<BaseAtk>().bulletPrefab = Area("Blast", 1.5f, 0);
        ranged.GetComponent<BaseAtk>().bulletPrefab = enemyShot;
        enemyPrefabs = new[] { melee, ranged, suicide, Boss(enemyShot) };

        bossPart = Fighter("Boss Part", typeof(EnemyMeleeMove), typeof(BossAtk), typeof(SplitEnemyAI));
        Events(bossPart, ("Attack1", "DoAttack", 0.3f));
        Stats(bossPart, 60f, 6, 2f, 2.5f, 3f);
        bossPart.GetComponent<BaseAtk>().bulletPrefab = enemyShot;
        bossPart.GetComponent<EnemyInfo>().Also(i => { i.isSummon = true; i.goldGain = 5; i.expGain = 5; });
        bossPart.GetComponent<SplitEnemyAI>().Also(ai => { ai.chaseState = State<SplitChase>(0.2f); ai.patrolState = State<MergeState>(0f); });

        // The training dummy: stands still (BaseMove never steers its path agent) and shoots back
        // once the player is near; when it dies it leaves the teleporter that ends the tutorial.
        dummy = Fighter("Dummy", typeof(BaseMove), typeof(EnemyRanged), typeof(EnemyAI), typeof(TutorialByHp));
        Events(dummy, ("Attack1", "DoAttack", 0.4f));
        Stats(dummy, 150f, 5, 2.5f, 0f, 7f);
        dummy.GetComponent<BaseAtk>().bulletPrefab = enemyShot;
        dummy.GetComponent<EnemyInfo>().Also(i => { i.isSummon = true; i.goldGain = 10; i.expGain = 20; });
        dummy.GetComponent<BaseHp>().spawnOnDestroyList.Add(teleporter);
        var talks = new DialogueData[4];
        for (int i = 0; i < 4; i++)
            talks[i] = Load<DialogueData>("Dialogues/Dummy " + (i + 1));
        dummy.GetComponent<TutorialByHp>().dialogDatas = talks;
    }

    private static GameObject Reg(string path, GameObject prefab)
    {
        RegisterPrefab(path, prefab);
        return prefab;
    }

    private static T Also<T>(this T target, Action<T> set)
    {
        set(target);
        return target;
    }

    private static GameObject Timed(GameObject go, float seconds)
    {
        go.AddComponent<DestroyByTime>().time = seconds;
        return go;
    }

    // A projectile body: trigger circle and kinematic Rigidbody2D (trigger messages need a body on one side).
    private static GameObject Shot(string name, int layer, float radius, params Type[] parts)
    {
        GameObject go = Prefab(name, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D));
        go.layer = layer;
        go.GetComponent<Rigidbody2D>().isKinematic = true;
        go.GetComponent<CircleCollider2D>().Also(c => { c.isTrigger = true; c.radius = radius; });
        foreach (Type part in parts)
            go.AddComponent(part);
        return go;
    }

    // Flies along its local up (as SpawnBullet and ShotSkill turn it) and goes after a while.
    private static GameObject Mover(GameObject go, float speed, float life)
    {
        go.AddComponent<MoveByDirection>().speed = speed;
        return Timed(go, life);
    }

    // One-shot area hit around where it appears (explosions, aura).
    private static GameObject Area(string name, float radius, int mask)
    {
        GameObject go = Timed(Prefab(name, typeof(SpriteRenderer), typeof(AOEDmg)), 0.5f);
        go.GetComponent<AOEDmg>().Also(a => { a.radius = radius; a.layermask = mask; });
        return go;
    }

    // Enemy shot: EnemyRanged/BossAtk turn the root's local RIGHT at the target, so the moving hit
    // box is a child turned -90° (its local up = the root's right).
    private static GameObject EnemyBullet()
    {
        GameObject root = Timed(Prefab("Enemy Bullet"), 3f);
        GameObject body = Child(root, "Body", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BulletDmg), typeof(MoveByDirection));
        body.layer = EnemyBulletLayer;
        body.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
        body.GetComponent<Rigidbody2D>().isKinematic = true;
        body.GetComponent<CircleCollider2D>().Also(c => { c.isTrigger = true; c.radius = 0.3f; });
        body.GetComponent<MoveByDirection>().speed = 6f;
        return root;
    }

    private static GameObject Drop(string name, Type part)
    {
        GameObject go = Prefab(name, typeof(SpriteRenderer), typeof(CircleCollider2D), part);
        go.layer = ItemLayer;
        go.GetComponent<CircleCollider2D>().Also(c => { c.isTrigger = true; c.radius = 0.6f; });
        return go;
    }

    // The Animator's controller: its clips call these methods (animation events) after their trigger fires.
    private static void Events(GameObject go, params (string trigger, string method, float delay)[] events)
    {
        var controller = Art<RuntimeAnimatorController>(go.name + " Controller");
        foreach (var e in events)
            controller.AddClipEvent(e.trigger, e.method, e.delay);
        go.GetComponent<Animator>().runtimeAnimatorController = controller;
    }

    private static T State<T>(float scanRate) where T : BaseState
    {
        var state = ScriptableObject.CreateInstance<T>();
        state.name = typeof(T).Name;
        state.scanRate = scanRate;
        return state;
    }

    private static void Stats(GameObject go, float hp, int dmg, float atkRate, float speed, float range)
    {
        go.GetComponent<BaseHp>().maxHp = hp;
        go.GetComponent<BaseMove>().originalSpeed = speed;
        go.GetComponent<BaseAtk>().Also(a => { a.originalDmg = dmg; a.originalAtkRate = atkRate; a.atkRange = range; });
    }

    /// <summary>
    /// An enemy body on EnemyLayer: Spine skeleton and Animator (attack triggers, "Run", clip
    /// events) on the root, a trigger collider, the path agent, EnemyHP, EnemyInfo, EnemySearch,
    /// ReceiveDebuff with DisplayEffect's container, an "AtkPoint", plus these parts (move, attack,
    /// AI). Stats come from the monster table through Preload.LoadMonsterData.
    /// </summary>
    private static GameObject Fighter(string name, params Type[] parts)
    {
        GameObject go = Prefab(name, typeof(SkeletonAnimator), typeof(Animator), typeof(CircleCollider2D), typeof(AIPath), typeof(Seeker),
            typeof(RVOController), typeof(DisplayEffect), typeof(EnemyHP), typeof(EnemySearch), typeof(EnemyInfo));
        foreach (Type part in parts)
            go.AddComponent(part);
        var receiver = go.AddComponent<ReceiveDebuff>();
        go.layer = EnemyLayer;
        go.GetComponent<CircleCollider2D>().isTrigger = true;
        go.GetComponent<SkeletonAnimator>().Also(s => { s.skeletonDataAsset = Art<SkeletonDataAsset>(name + " Skeleton"); s.initialSkinName = "default"; });
        GameObject fx = Child(go, "Effects", typeof(AutoSortInRunTime));
        fx.GetComponent<AutoSortInRunTime>().objectCheck = fx.transform;
        Transform atkPoint = Child(go, "AtkPoint").transform;
        var anim = go.GetComponent<Animator>();
        var move = go.GetComponent<BaseMove>();
        move.anim = anim;
        move.aiAStar = go.GetComponent<AIPath>();
        go.GetComponent<BaseAtk>().Also(a => { a.anim = anim; a.myMove = move; a.atkPoint = atkPoint; a.targetLayer = PlayerMask | WallMask; });
        go.GetComponent<EnemySearch>().Also(s => { s.searchRange = 6f; s.layer = PlayerMask; });
        go.GetComponent<EnemyInfo>().receiver = receiver;
        EnemyAI ai = go.GetComponent<EnemyAI>();
        ai.chaseState = Load<BaseState>("States/Chase");
        ai.patrolState = Load<BaseState>("States/Patrol");
        return go;
    }

    // Row 3: the boss, with its skills (the data's three and the split into parts that
    // SplitSkillManager runs) and the talk for levels whose table row asks for it.
    private static GameObject Boss(GameObject shot)
    {
        GameObject go = Fighter("Boss", typeof(EnemyMeleeMove), typeof(BossAtk), typeof(EnemyAI), typeof(AttachSkill));
        go.GetComponent<CircleCollider2D>().radius = 1f;
        go.GetComponent<BaseAtk>().bulletPrefab = shot;
        go.GetComponent<EnemyHP>().isBoss = true;
        go.GetComponent<EnemyInfo>().Also(i =>
        {
            i.isBoss = true;
            i.conversationOnSpawn = new[] { Load<DialogueData>("Dialogues/Boss Spawn") };
            i.conversationOnDie = new[] { Load<DialogueData>("Dialogues/Boss Die") };
        });
        go.GetComponent<EnemyAI>().chaseState = Load<BaseState>("States/Boss Chase");
        var split = ScriptableObject.CreateInstance<SplitSkill>();
        split.name = "Split";
        split.cooldown = 12f;
        split.range = 3f;
        split.durationOfAnimation = 1f;
        var skills = go.GetComponent<AttachSkill>().listSkill;
        foreach (string skill in new[] { "Shot", "Aura", "Ice Cream" })
            skills.Add(Load<EnemySkill>("BossSkills/" + skill));
        skills.Add(split);
        Events(go, ("Attack1", "DoAttack", 0.3f));
        return go;
    }

    private static GameObject BuildPlayer()
    {
        GameObject go = Prefab("Player", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource), typeof(DisplayEffect),
            typeof(PlayerHp), typeof(PlayerMove), typeof(PlayerAttack), typeof(PlayerSearch), typeof(ActiveSkill),
            typeof(PassiveSkill), typeof(PlayerInfo));
        go.AddComponent<ReceiveDebuff>();
        go.tag = "Player";
        go.layer = PlayerLayer;
        go.GetComponent<CircleCollider2D>().radius = 0.4f;

        // Body first: SpeedUpSkill puts its after-image under the mover's first child.
        GameObject body = Child(go, "Body", typeof(SkeletonAnimator), typeof(Animator), typeof(AutoSortInRunTime));
        body.GetComponent<AutoSortInRunTime>().objectCheck = body.transform;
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
        info.myHp = hp;
        info.myMove = move;
        info.atk = atk;
        info.activeSkillPlayer = go.GetComponent<ActiveSkill>();
        info.passivePlayer = go.GetComponent<PassiveSkill>();
        info.bodyAnim = body.GetComponent<SkeletonAnimator>();
        info.bodyAnimator = bodyAnim;
        info.handAnim = hand.GetComponent<SkeletonAnimator>();
        info.handAnimator = handAnim;

        hp.anim = bodyAnim;
        hp.armorRefillTime = 3f;
        move.anim = bodyAnim;
        move.bodyToFacing = body.transform;
        move.footStepAudio = go.GetComponent<AudioSource>();
        search.searchRange = 7f;
        search.layer = EnemyMask;

        atk.anim = handAnim;
        atk.myMove = move;
        atk.atkPoint = atkPoint;
        atk.mySearch = search;
        atk.targetLayer = EnemyMask | WallMask;
        atk.currAmmo = new int[2];
        atk.gun = gun;
        atk.gunIcon = gunIcon.GetComponent<SkeletonAnimator>();
        atk.gunAnimator = gunIcon.GetComponent<Animator>();
        atk.meleeIcon = melee.GetComponent<SkeletonAnimator>();
        atk.meleeAnimator = melee.GetComponent<Animator>();
        atk.handAnim = handAnim;
        atk.animShakeHand = handAnim;
        atk.changeWeaponSound = Art<AudioClip>("Change Weapon");
        atk.reloadSound = Art<AudioClip>("Reload");
        Transform bars = UI(go.transform, "Bars").transform;
        atk.powerSlider = UI<Slider>(bars, "PowerSlider");
        atk.reloadSlider = UI<Slider>(bars, "ReloadSlider");
        atk.powerSlider.gameObject.SetActive(false);
        atk.reloadSlider.gameObject.SetActive(false);
        return go;
    }

    /// <summary>
    /// Preload as a level scene holds it: the enemy prefabs with the monster table (LoadMonsterData
    /// run on them, as its editor menu did), drops, effects, icons and masks.
    /// </summary>
    private static Preload Preload()
    {
        var preload = Add<Preload>(null, "Preload");
        preload.enemyPrefab = enemyPrefabs;
        preload.monsterData = Table("Monsters.csv");
        preload.LoadMonsterData();
        preload.itemsDrop = itemDrops;
        preload.goldObj = gold;
        preload.expObj = exp;
        preload.starFill = Art<Sprite>("Star Fill");
        preload.starNotFill = Art<Sprite>("Star Empty");
        preload.deadBodyPrefab = deadBody;
        preload.enemyMask = EnemyMask;
        preload.playerMask = PlayerMask;
        preload.triggerLayer = PlayerMask;
        preload.targetPointPrefab = blank;
        preload.smokeSpawnPrefab = smoke;
        preload.shadowPrefab = blank;
        preload.statusIconPrefab = iconPrefab;
        preload.contentStatusPrefab = StatusPrefab;
        preload.addItemEffectprefab = blank;
        preload.countdownSound = Art<AudioClip>("Countdown");
        preload.opacityColor = new Color(1f, 1f, 1f, 0.5f);
        preload.normalColor = Color.white;
        preload.effectStatusIcon = new EffectStatusIcon();
        preload.effectPrefab = new EffectGameobject();
        foreach (var field in typeof(EffectStatusIcon).GetFields())
            field.SetValue(preload.effectStatusIcon, Art<Sprite>(field.Name));
        foreach (var field in typeof(EffectGameobject).GetFields())
            field.SetValue(preload.effectPrefab, blank);
        return preload;
    }

    /// <summary>DisplayDamageManager with the EasyObjectPool pools it takes from ("DisplayDmg", "ImpactBullet").</summary>
    private static void DamageNumbers()
    {
        GameObject go = Obj("DisplayDamageManager", null, typeof(EasyObjectPool), typeof(DisplayDamageManager));
        go.GetComponent<EasyObjectPool>().allPoolInfo = new[]
        {
            new PoolInfo { poolName = DisplayDamageManager.POOL_DISPLAY_DMG_NAME, prefab = floatText, poolSize = 10 },
            new PoolInfo { poolName = DisplayDamageManager.POOL_DISPLAY_IMPACT_NAME, prefab = impact, poolSize = 10 },
        };
        go.GetComponent<DisplayDamageManager>().Also(d =>
        {
            d.takeDmgColor = Color.red;
            d.dealDmgColor = Color.white;
            d.healColor = Color.green;
            d.critDmgColor = new Color(1f, 0.9f, 0f);
            d.collectGoldColor = new Color(1f, 0.9f, 0f);
            d.collectExpColor = new Color(0f, 1f, 1f);
        });
    }
}

/// <summary>
/// What a melee enemy's "Attack1" clip does with its curves: the hit box (a CollisionDmg trigger)
/// is switched on for the swing and off after it. Called as the clip's animation events.
/// </summary>
public class HitBoxClip : MonoBehaviour
{
    public GameObject hitBox;

    public void HitBoxOn()
    {
        hitBox.SetActive(true);
    }

    public void HitBoxOff()
    {
        hitBox.SetActive(false);
    }
}
