/*
 * Runs the weapon panel, where a player picks one of two equip slots, views weapons from the
 * inventory, equips them into the current slot and pays gold to upgrade them. Two indices drive
 * it: _currentSlot and _viewingWeapon, which is -1 for none. Slot selection and inventory
 * selection both go through ViewWeapon, which refills the name, passives, upgrade panel and equip
 * button. Each change to equipment or level posts ON_MODIFY_WEAPON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponPickerUI : MonoBehaviour
{
    [SerializeField]
    private InventoryUI _inventory;

    [SerializeField]
    private UpgradeUI _upgrade;
    [SerializeField]
    private WeaponEffectUI _passive;
    [SerializeField]
    private WeaponEquipUI _equip;

    [SerializeField]
    private Text _weaponName;
    [SerializeField]
    private Button _buttonEquip;
    [SerializeField]
    private GameObject _tutorial;
    [SerializeField]
    private AudioClip _equipClip;

    [SerializeField]
    private DialogueData _dialogueData;

    private WeaponData _currentWeaponData;
    private PlayerResources _resources;
    private PlayerWeapons _player;
    private PanelActive _panel;

    private const string TUTORIAL = "Tutorial_Weapon";

    private int _currentSlot = -1;
    private int _viewingWeapon = -1;

    readonly PassiveInfo[] _nullPassive = new PassiveInfo[0];
    void Awake()
    {
        _panel = GetComponent<PanelActive>();

        _upgrade.RegisterButtonUpgrade(UpgradeWeapon);
        _buttonEquip.onClick.AddListener(EquipWeapon);

        _equip.RegisterSelectSlot(SelectSlot);

        _resources = PlayerResources.Instance;
        _player = PlayerWeapons.Instance;
    }

    void Start()
    {
        for (int i = 0; i < _player.Slots.Count; i++)
        {
            // A slot value below 0 means the slot is empty, and that slot gets the inventory's
            // null weapon data.
            _equip.Change(i, _player.Slots[i] >= 0 ? _inventory.GetWeapon(_player.Slots[i]) : _inventory.NullWeaponData);
        }
    }

    public void SetActive(bool active)
    {
        _panel.SetActive(active);
        _inventory.SetActive(active);

        if (active)
        {
            // Opening always starts on slot 0. The selection handler is subscribed only while the
            // panel is open and removed on close, so it is not added twice.
            SelectSlot(0);
            _inventory.SetTick(0, true);
            _inventory.SetTick(1, true);
            _inventory.OnSelectWeapon += OnSelectWeapon;

            // While the tutorial flag is unset, the dialogue plays first and the tutorial object
            // appears only when the dialogue ends.
            if(PlayerPrefs.GetInt(TUTORIAL, 0) == 0)
            {
                DialogueManager.Instance.RegisterOnEnd(() => 
                {
                    _tutorial.SetActive(true);
                });
                DialogueManager.Instance.Show(_dialogueData);
            }
        }
        else
        {
            _inventory.SetTick(0, false);
            _inventory.SetTick(1, false);
            _inventory.OnSelectWeapon -= OnSelectWeapon;
        }
    }

    private void OnSelectWeapon(int index)
    {
        ViewWeapon(index);
    }

    private int GetIndexSideSlot()
    {
        // Gives the other slot: 0 yields 1 and 1 yields 0.
        return Math.Abs(_currentSlot - 1);
    }

    private void SelectSlot(int slot)
    {
        _currentSlot = slot;
        _equip.SelectSlot(_currentSlot);
        // Views the weapon held in this slot, which is -1 when the slot is empty.
        ViewWeapon(_player.Slots[_currentSlot]);
        if (_viewingWeapon == _currentSlot)
        {
            SetUpgrade(_player.Infos[_viewingWeapon].Level, true);
        }
    }

    private void ViewWeapon(int index)
    {
        // Selecting the weapon already being viewed does nothing, so repeated inventory clicks
        // cause no redraw.
        if(_viewingWeapon == index)
        {
            return;
        }

        _viewingWeapon = index;
        
        if(_viewingWeapon < 0)
        {
            LoadNullWeapon();
        }
        else
        {
            _currentWeaponData = _inventory.GetWeapon(_viewingWeapon);
            _weaponName.text = _currentWeaponData.name;
            _passive.Init(_player.Infos[_viewingWeapon].Passives);
            SetUpgrade(_player.Infos[_viewingWeapon].Level, _viewingWeapon == _currentSlot);
            // Equip is hidden for a weapon carried in either slot.
            _buttonEquip.gameObject.SetActive(_viewingWeapon != _player.Slots[GetIndexSideSlot()] && _viewingWeapon != _player.Slots[_currentSlot]);
        }
    }

    private void LoadNullWeapon()
    {
        _viewingWeapon = -1;

        _weaponName.text = string.Empty;
        _equip.Change(_currentSlot, null);
        _upgrade.Init(_inventory.NullWeaponData, false);
        _passive.Init(_nullPassive);
        _buttonEquip.gameObject.SetActive(false);
    }

    private void EquipWeapon()
    {
        // The inventory performs the equip and returns the weapon data now in the slot; the viewed
        // index is then read back from the player's slots.
        _currentWeaponData = _inventory.EquipWeapon(_currentSlot, _viewingWeapon);
        _viewingWeapon = _player.Slots[_currentSlot];
        _equip.Change(_currentSlot, _currentWeaponData);
        _buttonEquip.gameObject.SetActive(false);
        _upgrade.Init(_currentWeaponData, true);
        this.postEvent(EventID.ON_MODIFY_WEAPON);
        SoundManager.Instance.Play(_equipClip);
    }

    private void UnequipWeapon()
    {
        // Slot 0 is never emptied, and a slot that is already empty is left as it is.
        if(_currentSlot == 0)
        {
            return;
        }

        if(_player.Slots[_currentSlot] < 0)
        {
            return;
        }

        _inventory.UnequipWeapon(_currentSlot);
        LoadNullWeapon();
        this.postEvent(EventID.ON_MODIFY_WEAPON);
    }

    private void SetUpgrade(int level, bool showUpgrade)
    {
        // Writes the level into the shared weapon data before Init, so the panel reads the new
        // level.
        _currentWeaponData.Level = level;
        _upgrade.Init(_currentWeaponData, showUpgrade);
        if (PlayerPrefs.GetInt(TUTORIAL, 0) == 0)
        {
            _upgrade.IsTutorial = true;
        }
    }

    private void UpgradeWeapon()
    {
        if(_currentWeaponData.Level >= 5)
        {
            return;
        }

        // The tutorial upgrade skips the gold charge; otherwise nothing is upgraded when Remove
        // returns false.
        if (_tutorial.activeSelf)
        {
            PlayerPrefs.SetInt(TUTORIAL, 1);
            _upgrade.IsTutorial = false;
            _tutorial.SetActive(false);
            this.postEvent(EventID.ON_COMPLETE_TUTORIAL_HALL);
            Analytics.Instance.TutorialComplete(6);
        }
        else if (!_resources.Remove(EResource.Gold, _currentWeaponData.GetPrices))
        {
            return;
        }

        // The new level from the player data is pushed to the inventory, the equip cell and the
        // upgrade panel, in that order.
        int level = _player.UpgradeWeapon(_viewingWeapon);
        _inventory.UpgradeWeapon(_viewingWeapon, level);
        _equip.UpgradeWeapon(_currentSlot, level);
        SetUpgrade(level, true);
        PlayerMissions.Instance.UpgradeWeapon();

        this.postEvent(EventID.ON_MODIFY_WEAPON);
    }
}
