/*
 * Lets the player put three inventory weapons into fusion slots, shows the rarity odds for that
 * mix, and on start pays gold and hands the matching odds table to PlayerWeapons. The inventory
 * reports clicks to OnSelectWeapon, which fills the slots and calls CaculatingRate. CaculatingRate
 * sets _rateSlotIndex and _canFusion, and DisplayRate shows them on the start button and the odds
 * text. SetActive subscribes to the inventory and clears all slots on close. On the first visit,
 * tutorial hints change the flow and make the first fusion free.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a rarity with its chance in percent. Each odds table in FusionUI is an array of these, and
/// its percents add up to 100.
/// </summary>
public class FusionRate
{
    public ERare Rarelity;
    public int Percent;

    public FusionRate(ERare rarelity, int percent)
    {
        Rarelity = rarelity;
        Percent = percent;
    }
}

public class FusionUI : MonoBehaviour
{

    [SerializeField]
    private InventoryUI _inventory;
    [SerializeField]
    private WeaponCellData _cellImages;
    [SerializeField]
    private Text _decs;
    [SerializeField]
    private Text _price;
    [SerializeField]
    private Button _start;
    [SerializeField]
    private Animator _effectAnim;
    [SerializeField]
    private GameObject _tutorialSelect;
    [SerializeField]
    private GameObject _tutorialFusion;
    [SerializeField]
    private GameObject _backButton;
    [SerializeField]
    private DialogueData _dialogueData;
    [SerializeField]
    private AudioClip _fusionClip;

    [SerializeField]
    private int _priceFusion = 200;
    [SerializeField]
    private CellUI[] _slotUI;

    /// <summary>
    /// Inventory indices of the weapons in the three fusion slots, with -1 marking an empty slot.
    /// </summary>
    private int[] _slots;
    private int[] _weaponCarrying;
    private CellUI[] _carrying;
    /// <summary>
    /// Weapon data for each slot, at the same index as in _slots, and null when the slot is empty.
    /// </summary>
    private WeaponData[] _weapons;
    private PanelActive _canvas;
    private int _currentSlot;
    private int _lastCell;
    /// <summary>
    /// Index into both _fusionList and _fusionString, set by CaculatingRate.
    /// </summary>
    private int _rateSlotIndex;
    /// <summary>
    /// True once all three slots hold a weapon. GetCurrentSlot sets it, and emptying a slot clears
    /// it.
    /// </summary>
    private bool _isFullSlot;
    private bool _canFusion;

    private static readonly int FusionHash = Animator.StringToHash("StartFusion");
    private System.Collections.Generic.List<FusionRate[]> _fusionList;
    private string[] _fusionString;

    private const string DEFAULT = "0% Rare, 0% Epic, 0% Legend";
    private const string TUTORIAL_SELECT = "Tutorial_Select";
    private const string TUTORIAL_FUSION = "Tutorial_Fusion";

    public FusionUI()
    {
        _slots = new int[] { -1, -1, -1 };
        _weaponCarrying = new int[2];
        _carrying = new CellUI[2];
        _weapons = new WeaponData[3];
        _currentSlot = -1;
        _lastCell = -1;

        //Setup fusion list
        _fusionList =
            new System.Collections.Generic.List<FusionRate[]>();

        //100% Rare, 0% Epic, 0% Legend
        _fusionList.Add(new FusionRate[] { new FusionRate(ERare.RARE, 100) });

        //55% Rare, 45% Epic, 0% Legend
        _fusionList.Add(new FusionRate[] { new FusionRate(ERare.RARE, 55),
                            new FusionRate(ERare.EPIC, 45) });

        //30% Rare, 70% Epic, 0% Legend
        _fusionList.Add(new FusionRate[] { new FusionRate(ERare.RARE, 30),
                            new FusionRate(ERare.EPIC, 70) });

        //0% Rare, 100% Epic, 0% Legend
        _fusionList.Add(new FusionRate[] { new FusionRate(ERare.EPIC, 100) });

        //0% Rare, 55% Epic, 45% Legend
        _fusionList.Add(new FusionRate[] { new FusionRate(ERare.EPIC, 55), 
                            new FusionRate(ERare.LEGENDARY, 45) });

        //0% Rare, 30% Epic, 70% Legend
        _fusionList.Add(new FusionRate[] { new FusionRate(ERare.EPIC, 30), 
                            new FusionRate(ERare.LEGENDARY, 70) });

        //0% Rare, 65% Epic, 35% Legend
        _fusionList.Add(new FusionRate[] { new FusionRate(ERare.EPIC, 65),
                            new FusionRate(ERare.LEGENDARY, 35) });

        //0% Rare, 0% Epic, 100% Legend
        _fusionList.Add(new FusionRate[] { new FusionRate(ERare.LEGENDARY, 100) });

        // Must stay in the same order as _fusionList, because DisplayRate shows the text at the
        // same index whose odds FusionRoutine uses.
        _fusionString = new string[]
        {
            "100% Rare, 0% Epic, 0% Legend",
            "55% Rare, 45% Epic, 0% Legend",
            "30% Rare, 70% Epic, 0% Legend",
            "0% Rare, 100% Epic, 0% Legend",
            "0% Rare, 55% Epic, 45% Legend",
            "0% Rare, 30% Epic, 70% Legend",
            "0% Rare, 65% Epic, 35% Legend",
            "0% Rare, 0% Epic, 100% Legend",
        };
    }

    void Awake()
    {
        _canvas = GetComponent<PanelActive>();

        _price.text = _priceFusion.ToString();

        _start.onClick.AddListener(() => StartFusion());
        // Start stays disabled until a valid combination is chosen.
        _start.interactable = false;
        for (int i = 0; i < _slotUI.Length; i++)
        {
            // Copying i gives each lambda its own slot index. Capturing i directly would make
            // every slot button use the value left when the loop ends.
            int slotIndex = i;
            _slotUI[slotIndex].SetButton(() =>
                OnDeselectWeapon(slotIndex));
        }
    }

    public void SetActive(bool active)
    {
        _canvas.SetActive(active);
        _inventory.SetActive(active);

        if (active)
        {
            _inventory.OnSelectWeapon += OnSelectWeapon;
            // Cells 0 and 1 are greyed while the panel is open and set back to normal on close.
            _inventory.Cells[0].SetCantSelect();
            _inventory.Cells[1].SetCantSelect();

            // On the first visit the intro dialogue plays. When it ends, the selection hint shows
            // and the price reads 0, which matches the free tutorial fusion in StartFusion.
            if (PlayerPrefs.GetInt(TUTORIAL_SELECT, 0) == 0)
            {
                DialogueManager.Instance.RegisterOnEnd(() =>
                {
                    _tutorialSelect.SetActive(true);
                    _price.text = "0";
                });
                DialogueManager.Instance.Show(_dialogueData);
            }
        }
        else
        {
            _inventory.OnSelectWeapon -= OnSelectWeapon;
            _inventory.Cells[0].SetNormal();
            _inventory.Cells[1].SetNormal();
            // Clearing each slot unticks its weapon in the inventory and resets the slot visuals,
            // so nothing stays selected when the panel reopens.
            OnDeselectWeapon(0);
            OnDeselectWeapon(1);
            OnDeselectWeapon(2);
            if (_tutorialSelect.activeSelf)
            {
                _tutorialSelect.SetActive(false);
            }
        }
    }

    public void StartFusion()
    {
        // Also blocks repeat presses while a fusion runs, because FusionRoutine clears this flag
        // first.
        if (!_canFusion)
        {
            return;
        }

        // A visible fusion hint means this is the tutorial fusion. It costs no gold, marks both
        // tutorial steps done and restores the real price label.
        if (_tutorialFusion.activeSelf)
        {
            PlayerPrefs.SetInt(TUTORIAL_SELECT, 1);
            PlayerPrefs.SetInt(TUTORIAL_FUSION, 1);
            AutoSingleton<Analytics>.Instance.TutorialComplete(8);
            _tutorialFusion.SetActive(false);
            _price.text = _priceFusion.ToString();

            this.postEvent(EventID.ON_COMPLETE_TUTORIAL_HALL);
        }
        else if (!AssetSingleton<PlayerResources>.Instance.Remove(EResource.Gold, _priceFusion))
        {
            return;
        }
        StartCoroutine(FusionRoutine());
    }

    private IEnumerator FusionRoutine()
    {
        _canFusion = false;
        _backButton.SetActive(false);
        AutoSingleton<SoundManager>.Instance.Play(_fusionClip);
        _effectAnim.SetTrigger(FusionHash);
        // A real-time wait, so the effect plays for two seconds whatever the time scale is.
        yield return new WaitForSecondsRealtime(2f);
        for (int i = 0; i < _slots.Length; i++)
        {
            if (_slots[i] < 0)
            {
                continue;
            }
            _inventory.DeselectCell(_slots[i]);
            _slotUI[i].ResetCell(_cellImages.Common, _cellImages.Null);
        }
        // Receives the slot indices before they are cleared below, so it can tell which weapons to
        // remove.
        _inventory.RemoveFusionWeapon(_slots);

        _slots[0] = -1;
        _slots[1] = -1;
        _slots[2] = -1;
        System.Array.Clear(_weapons, 0, _weapons.Length);

        // _canFusion is false at this point, so this disables start and shows the zero-odds text.
        DisplayRate();

        _backButton.SetActive(true);

        yield return new WaitForEndOfFrame();

        // _rateSlotIndex still holds the value from the last CaculatingRate. The odds used
        // therefore match what the player saw, even though the slots are now empty.
        AssetSingleton<PlayerWeapons>.Instance.FusionWeapon(_fusionList[_rateSlotIndex]);
    }

    private void CaculatingRate()
    {
        _rateSlotIndex = 0;
        _canFusion = false;

        // A full set of three picks an odds table from its rarity mix. With fewer than three,
        // fusion is possible only when a slot holds a Legendary.
        if (_isFullSlot)
        {
            //Three weapons --> Sort rare to legend
            ERare[] rarelity = new ERare[_weapons.Length];
            for (int i = 0; i < _weapons.Length; i++)
            {
                rarelity[i] = _weapons[i].Rarelity;
            }
            // Sorting makes the checks below independent of slot order, so the same three rarities
            // in any order map to one table. For example, if COMMON sorts before RARE, slots Rare,
            // Common, Common become Common, Common, Rare and select index 1.
            System.Array.Sort(rarelity);

            //100% Rare, 0% Epic, 0% Legend
            if (rarelity[0] == ERare.COMMON
                && rarelity[1] == ERare.COMMON
                && rarelity[2] == ERare.COMMON)
            {
                _rateSlotIndex = 0;
            }
            //55% Rare, 45% Epic, 0% Legend
            else if (rarelity[0] == ERare.COMMON
                && rarelity[1] == ERare.COMMON
                && rarelity[2] == ERare.RARE)
            {
                _rateSlotIndex = 1;
            }
            //30% Rare, 70% Epic, 0% Legend
            else if (rarelity[0] == ERare.COMMON
                && rarelity[1] == ERare.RARE
                && rarelity[2] == ERare.RARE)
            {
                _rateSlotIndex = 2;
            }
            //0% Rare, 100% Epic, 0% Legend
            else if (rarelity[0] == ERare.RARE
                && rarelity[1] == ERare.RARE
                && rarelity[2] == ERare.RARE)
            {
                _rateSlotIndex = 3;
            }
            //0% Rare, 55% Epic, 45% Legend
            else if (rarelity[0] == ERare.RARE
                && rarelity[1] == ERare.RARE
                && rarelity[2] == ERare.EPIC)
            {
                _rateSlotIndex = 4;
            }
            //0% Rare, 30% Epic, 70% Legend
            else if (rarelity[0] == ERare.COMMON
                && rarelity[1] == ERare.COMMON
                && rarelity[2] == ERare.EPIC)
            {
                _rateSlotIndex = 5;
            }
            //0% Rare, 30% Epic, 70% Legend
            else if (rarelity[0] == ERare.RARE
                && rarelity[1] == ERare.EPIC
                && rarelity[2] == ERare.EPIC)
            {
                _rateSlotIndex = 5;
            }
            //0% Rare, 65% Epic, 35% Legend
            else if (rarelity[0] == ERare.COMMON
                && rarelity[1] == ERare.RARE
                && rarelity[2] == ERare.EPIC)
            {
                _rateSlotIndex = 6;
            }
            else
            {
                // Any mix not matched above gets the all-Legendary table. That includes any set
                // containing a Legendary, and three Epics.
                _rateSlotIndex = 7;
            }

            _canFusion = true;
        }
        else
        {
            for (int i = 0; i < _weapons.Length; i++)
            {
                if (_weapons[i] != null
                    && _weapons[i].Rarelity == ERare.LEGENDARY)
                {
                    _canFusion = true;
                    // Index 7 is the all-Legendary table, the same as the fallback for full slots.
                    _rateSlotIndex = _fusionList.Count - 1;
                }
            }
        }

        DisplayRate();
    }

    private void DisplayRate()
    {
        _start.interactable = _canFusion;
        if (_canFusion)
        {
            _decs.text = _fusionString[_rateSlotIndex];
        }
        else
        {
            _decs.text = DEFAULT;
        }
    }

    private void OnSelectWeapon(int index)
    {
        // A weapon the player is carrying, or one already in a slot, cannot be added.
        if (IsCarrying(index))
        {
            return;
        }
        if (IsSelecting(index))
        {
            return;
        }

        _currentSlot = GetCurrentSlot();

        // When all slots are full, GetCurrentSlot returns the last slot. The new pick replaces
        // slot 2, and the old weapon's index is kept so its tick can be cleared.
        if (_isFullSlot)
        {
            _lastCell = _slots[_currentSlot];
            _slots[_currentSlot] = index;
        }
        else
        {
            _lastCell = -1;
            _slots[_currentSlot] = index;
            // Called again only to refresh _isFullSlot, and its return value is not needed. For
            // example, slots {4, 7, -1} plus a pick of 9 give {4, 7, 9}, and this call marks the
            // set full so CaculatingRate computes the odds. A later pick of 12 then replaces 9 in
            // slot 2 and unticks 9.
            GetCurrentSlot();
        }
        _weapons[_currentSlot] = _inventory.GetWeapon(index);
        CellUI cell = _slotUI[_currentSlot];
        // The border comes from the inventory's sprite for the weapon's rarity.
        cell.SetBorder(_inventory.GetBorder(_weapons[_currentSlot].Rarelity));
        cell.SetIcon(_weapons[_currentSlot].Icon);
        cell.SetLevel(_weapons[_currentSlot].Level);

        if (_lastCell != -1)
        {
            _inventory.SetTick(_lastCell, false);
        }
        _inventory.SetTick(index, true);
        // Recomputed on every pick, so the odds text and start button always follow the current
        // slots.
        CaculatingRate();

        if (_isFullSlot)
        {
            if (_tutorialSelect.activeSelf)
            {
                _tutorialSelect.SetActive(false);
            }
            // The fusion hint shows whenever all three slots are full, unless that tutorial is
            // already done.
            _tutorialFusion.SetActive(PlayerPrefs.GetInt(TUTORIAL_FUSION, 0) == 0);
        }
    }

    private void OnDeselectWeapon(int slotIndex)
    {
        // Only a filled slot changes state and inventory ticks. An empty one still gets its
        // visuals reset and the fusion hint hidden below.
        if (_slots[slotIndex] != -1)
        {
            _isFullSlot = false;
            int invenIndex = _slots[slotIndex];          
            _slots[slotIndex] = -1;
            _weapons[slotIndex] = null;
            if (_currentSlot < _slots.Length)
            {
                // Points _currentSlot one before the freed slot.
                _currentSlot = slotIndex - 1;
            }
            _inventory.SetTick(invenIndex, false);
            _inventory.DeselectCell(invenIndex);
            if (slotIndex < _slots.Length)
            {
                // After a removal fewer than three weapons remain, so fusion is disabled unless a
                // Legendary is still in a slot.
                CaculatingRate();
            }
        }

        _slotUI[slotIndex].ResetCell(_cellImages.Common, _cellImages.Null);
        _tutorialFusion.SetActive(false);
    }

    /// <summary>
    /// Returns the first empty slot and marks the set not full. If no slot is empty, it marks the
    /// set full and returns the last slot, 2.
    /// </summary>
    private int GetCurrentSlot()
    {
        for (int i = 0; i < _slots.Length; i++)
        {
            if (_slots[i] == -1)
            {
                _isFullSlot = false;
                return i;
            }
        }

        _isFullSlot = true;
        return _slots.Length - 1;
    }

    private bool IsSelecting(int weaponIndex)
    {
        for (int i = 0; i < _slots.Length; i++)
        {
            if (weaponIndex == _slots[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reads the carried indices again on every check, so a change in carried weapons is seen at
    /// once. Negative entries are empty carry slots and never match.
    /// </summary>
    private bool IsCarrying(int inventoryIndex)
    {
        //Store the indexes of two weapons which is carrying
        _weaponCarrying = AssetSingleton<PlayerWeapons>.Instance.Slots.ToArray();

        for (int i = 0; i < _weaponCarrying.Length; i++)
        {
            if (_weaponCarrying[i] < 0)
            {
                continue;
            }
            if (_weaponCarrying[i] == inventoryIndex)
            {
                return true;
            }
        }
        return false; 
    }
}
