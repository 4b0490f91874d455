/*
 * Runs the player's weapons. After a short delay it clones every carried WeaponData, along with
 * each weapon's attack type and passives. It keeps one ammo count per slot and cycles weapons in a
 * ring. Space key press, hold and release are forwarded to the current weapon's attack type, and
 * the gun is aimed at a target found by mySearch, or along the movement direction when there is
 * none. weaponDatas and currAmmo are both indexed by currSelectedWeapon. Reloads run as a
 * coroutine that a weapon change cancels.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerAttack : BaseAtk
{
    public WeaponData currGunData;
    public bool isHold;
    public Vector2 direction;
    [HideInInspector]
    public int currSelectedWeapon;
    public PlayerSearch mySearch;
    public List<WeaponData> weaponDatas = new List<WeaponData>();
    public List<BaseGunPassive> listPassive = new List<BaseGunPassive>();
    public float reloadTime;
    public int maxAmmo;
    /// <summary>
    /// Holds one clip count per weapon slot, so it needs at least as many entries as weaponDatas;
    /// it is not allocated here.
    /// </summary>
    public int[] currAmmo;
    bool canFire;
    public GameObject gun;
    public SkeletonAnimator gunIcon;
    public Animator gunAnimator;
    public SkeletonAnimator meleeIcon;
    public Animator meleeAnimator;
    public Animator currWeaponAnimator;
    public Animator handAnim;
    public Slider powerSlider;
    public Slider reloadSlider;
    bool isMeele;
    public Animator animShakeHand;
    public AudioClip changeWeaponSound;
    public AudioClip reloadSound;
    public bool isDouble;
    private void Awake()
    {
    }
    /// <summary>
    /// Unity runs this Start as a coroutine, so the weapons are set up 0.3 seconds after the object
    /// starts.
    /// </summary>
    IEnumerator Start()
    {
        // Releasing on focus loss keeps a held attack from staying held.
        this.registerListener(EventID.ON_LOSE_FOCUS, (sender, param) =>
        {
            OnRelease();
        });
        var temp = AssetSingleton<PlayerWeapons>.Instance.WeaponCarry;
        yield return new WaitForSeconds(0.3f);
        UpdateWeapon();
        powerSlider.maxValue = Constant.maxChargeTime;
        powerSlider.gameObject.SetActive(false);
        reloadSlider.gameObject.SetActive(false);
    }
    public override void SetOnActive(bool active)
    {
        base.SetOnActive(active);
        // Ends any hold so the attack type gets its release call when activity changes.
        OnRelease();
    }
    void UpdateWeapon()
    {
        weaponDatas.Clear();
        for (int i = 0; i < AssetSingleton<PlayerWeapons>.Instance.WeaponCarry.Count; i++)
        {
            // The carried assets are cloned so that the attack types and passives replaced below
            // change only these copies.
            weaponDatas.Add(Instantiate(AssetSingleton<PlayerWeapons>.Instance.WeaponCarry[i]));
        }

        for (int i = 0; i < weaponDatas.Count; i++)
        {
            InitGunData(i, true);
            this.postEvent(EventID.TRACK_WEAPON, weaponDatas[i].Id);
        }
        // Clips start full once every passive is applied; later switches keep each slot's ammo.
        for (int i = 0; i < weaponDatas.Count; i++)
        {
            currAmmo[i] = weaponDatas[i].TotalAmmo;
        }
        // Switching in slot 0 without the init path calls OnSwitchTo on its passives and leaves it
        // as the current weapon. The other slots' passives stay applied but not switched in until
        // they are selected.
        InitGunData(0, false);
    }
    public bool IsNeedReload()
    {
        // True at zero or below.
        return (currAmmo[currSelectedWeapon] <= 0);
    }
    public void Reload()
    {
        if (!enabled)
        {
            return;
        }
        
        // A non-null ReloadCoroutine acts as the busy flag, so a second reload request is ignored
        // until the first finishes.
        if (ReloadCoroutine != null)
        {
            return;
        }

        AutoSingleton<SoundManager>.Instance.Play(reloadSound);
        currWeaponAnimator.SetBool("Fire", false);
        ReloadCoroutine = ReloadIE();
        StartCoroutine(ReloadCoroutine);
    }
    IEnumerator ReloadCoroutine;
    IEnumerator ReloadIE()
    {
        this.postEvent(EventID.PLAYER_RELOAD_AMMO);
        reloadSlider.gameObject.SetActive(true);
        reloadSlider.maxValue = reloadTime;
        float currTime = reloadTime;
        // Counts the remaining time down by each frame's delta while the slider shows what is
        // left. For example, reloadTime 1.5 at 60 fps takes about 90 frames.
        while(currTime >= 0)
        {   
            yield return new WaitForEndOfFrame();
            currTime -= Time.deltaTime;
            reloadSlider.value = currTime;
        }

        // Refills whichever slot is selected when the timer ends. ChangeWeapon stops this
        // coroutine, so the slot cannot change partway through.
        currAmmo[currSelectedWeapon] = maxAmmo;
        ReloadCoroutine = null;
        reloadSlider.gameObject.SetActive(false);
        DisplayAmmo();
    }
    public void ChangeWeapon()
    {
        if (!enabled)
        {
            return;
        }
        reloadSlider.gameObject.SetActive(false);
        // A reload in progress is dropped, so the slot being left keeps whatever ammo it had.
        if (ReloadCoroutine != null)
        {
            StopCoroutine(ReloadCoroutine);
            ReloadCoroutine = null;
        }

        // Advances through the slots in a ring: with three weapons, 2 wraps back to 0.
        if (currSelectedWeapon < weaponDatas.Count - 1)
        {
            currSelectedWeapon++;

        }
        else
        {
            currSelectedWeapon = 0;
        }
        AutoSingleton<SoundManager>.Instance.Play(changeWeaponSound);
        // currGunData still points to the old weapon here, so its passives are switched out before
        // InitGunData switches the new one's in.
        SwitchPassiveGun(currGunData, false); 
        InitGunData(currSelectedWeapon);
        // The event's sender is this PlayerAttack and its parameter is the new WeaponData.
        this.postEvent(EventID.ON_CHANGE_WEAPON, currGunData);
    }
    public void InitGunData(int index, bool isInit = false)
    {
        if (isInit)
        {
            // Each slot gets its own attack-type copy, owned by this attacker.
            weaponDatas[index].GunData.attackType = Instantiate(weaponDatas[index].GunData.attackType);
            weaponDatas[index].GunData.attackType.SetOwner(this);
            for (int i = 0; i < weaponDatas[index].Passives.Count; i++)
            {
                var passive = weaponDatas[index].Passives[i];
                var newPassive = Instantiate(passive);
                newPassive.SetOwner(this);
                newPassive.SetWeapon(weaponDatas[index]);
                newPassive.Apply();

                // The clone replaces the asset in the slot's list, so later OnSwitchTo and
                // OnSwitchOut calls reach the applied instance.
                weaponDatas[index].Passives[i] = newPassive;
                listPassive.Add(newPassive);
            }
        }
        else
        {
            SwitchPassiveGun(weaponDatas[index], true);
        }
        currSelectedWeapon = index;
        currGunData = weaponDatas[index];
        // Copies the selected weapon's stats into the attacker fields used for firing and
        // reloading.
        originalAtkRate = currGunData.AttackSpeed;
        maxAmmo = currGunData.TotalAmmo;
        DisplayAmmo();
        bulletPrefab = currGunData.GunData.bulletPrefab;
        originalDmg = currGunData.TotalDamage;
        reloadTime = currGunData.TotalReloadSpeed;
        isMeele = currGunData.isMeele;
        if (isMeele)
        {
            meleeIcon.skeletonDataAsset = currGunData.GunData.dataAssets;
            meleeIcon.Initialize(true);
        }
        else
        {
            gunIcon.skeletonDataAsset = currGunData.GunData.dataAssets;
            gunIcon.Initialize(true);
        }
        SwitchWeaponIcon();
        Binding();

        // Finds the slot ChangeWeapon would pick next, so its mini icon can be shown. With one
        // weapon this is the current slot itself.
        int nextWeapon = currSelectedWeapon;
        if (currSelectedWeapon < weaponDatas.Count - 1)
        {
            nextWeapon++;
        }
        else
        {
            nextWeapon = 0;
        }
        InputManager.instance.iconChangeWeapon.sprite = weaponDatas[nextWeapon].GunData.miniIcon;
    }
    void SwitchWeaponIcon()
    {
        if (isMeele)
        {
            gunIcon.gameObject.SetActive(false);
            meleeIcon.gameObject.SetActive(true);
            // Reload and DecreaseAmmo drive whichever animator is selected here.
            currWeaponAnimator = meleeAnimator;
        }
        else
        {
            gunIcon.gameObject.SetActive(true);
            meleeIcon.gameObject.SetActive(false);
            currWeaponAnimator = gunAnimator;
        }
    }
    void SwitchPassiveGun(WeaponData weaponData, bool switchTo)
    {       
        for (int j = 0; j < weaponData.Passives.Count; j++)
        {
            var passiveWeapon = weaponData.Passives[j];
            if (switchTo)
            {
                passiveWeapon.OnSwitchTo();
            }
            else
            {
                passiveWeapon.OnSwitchOut();
            }

        }
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            OnPress();
        }
        if (Input.GetKeyUp(KeyCode.Space))
        {
            OnRelease();
        }
        if (reAtkTime > 0)
        {
            reAtkTime -= Time.deltaTime;
        }
        // While Space is held, the attack type receives OnHold every frame.
        if (isHold)
            OnHold();
        if (currTarget != null)
        {           
            // A target beyond searchRange is dropped. Otherwise the aim is the unit vector toward
            // it, with z dropped when stored in the Vector2.
            if (Vector2.Distance(transform.position, currTarget.transform.position) > mySearch.searchRange)
            {
                currTarget = null;
            }
            else
            {
                var toTarget = currTarget.transform.position - transform.position;
                float magnitude = toTarget.magnitude;
                direction = toTarget / magnitude;
                RotateGun();
            }
        }
        else
        {
            direction = myMove.direction;
            currTarget = mySearch.Search();
        }

        if (direction.x > 0)
        {
            myMove.Facing(true);
            RotateGun();
        }
        // The else pairs only with the x < 0 test. So whenever x is zero or positive, direction is
        // reset to the gun's up axis after any rotation. For a melee weapon facing right, that is
        // (1, 0).
        if (direction.x < 0)
        {
            myMove.Facing(false);
            RotateGun();
        }
        else
        {
            direction = gun.transform.rotation * Vector2.up;
        }
    }
    void RotateGun()
    {
        // A melee weapon only flips between pointing right (-90°) and left (90°). At x == 0 its
        // rotation is left unchanged.
        if (isMeele)
        {
            if (direction.x > 0)
            {
                gun.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            }
            if (direction.x < 0)
            {
                gun.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
            }
        }
        else
        {
            // Subtracting 90 turns the gun's up axis toward direction. Example: (1, 0) gives angle
            // 0 and rotation -90, and (0, 1) gives rotation 0.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            gun.transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
        }
    }
    public void OnHold()
    {
        if (isHold)
        {
            currGunData.GunData.attackType.OnHold();
        }
    }
    public void StartCharge()
    {
        
    }
    public void OnPress()
    {
        // Presses are ignored while the attacker is not active.
        if (!isOnActive)
        {
            return;
        }
        isHold = true;
        currGunData.GunData.attackType.OnPress();
    }
    public void OnRelease()
    {
        isHold = false;
        // Release is also reached from focus loss and SetOnActive, so it hides the power slider
        // whether or not a press began.
        powerSlider.gameObject.SetActive(false);
        currGunData.GunData.attackType.OnRelease();
    }

    public int GetCurrAmmo()
    {
        return currAmmo[currSelectedWeapon];
    }
    public void DecreaseAmmo()
    {
        if (!isMeele)
        {
            animShakeHand.SetTrigger("Shake");
        }
        currWeaponAnimator.SetTrigger("Fire2");
        // Decrements only the selected slot's clip and then refreshes the text.
        currAmmo[currSelectedWeapon]--;
        DisplayAmmo();
    }
    public void DisplayAmmo()
    {
        // Shows the selected clip over the current weapon's maxAmmo, for example "7 / 12".
        InputManager.instance.ammoTxt.text = currAmmo[currSelectedWeapon].ToString() + " / " + maxAmmo;
    }
}
