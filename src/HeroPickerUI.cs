using UnityEngine;

/// <summary>
/// The hero panel: the hero strip, the viewed hero with its skill and stats, buying a gold hero,
/// choosing an owned hero and upgrading the chosen one with exp. Hero indexes are positions in
/// Resources "Heroes"; owned heroes are looked up in PlayerHeroes by name, since its list keeps
/// them in unlock order.
/// </summary>
public class HeroPickerUI : MonoBehaviour
{
    private const string HEROES_PATH = "Heroes";
    private const string TUTORIAL = "Tutorial_Hero";
    private const int MAX_LEVEL = 10;

    [SerializeField]
    private ChooseHeroUI _chooseHero;
    [SerializeField]
    private SelectHeroUI _selectHero;
    [SerializeField]
    private UpgradeUI _upgrade;
    [SerializeField]
    private SkillUI _skill;
    [SerializeField]
    private GameObject _tutorial;
    [SerializeField]
    private DialogueData _dialogueData;

    private HeroData[] _heroes;
    private PlayerHeroes _player;
    private PanelActive _panel;
    private int _viewingHero;
    private int _choosingHero;

    private void Awake()
    {
        _panel = GetComponent<PanelActive>();
        _player = PlayerHeroes.Instance;

        _chooseHero.RegisterButtonChoose(OnChoose);
        _upgrade.RegisterButtonUpgrade(UpgradeHero);
    }

    private void Start()
    {
        _heroes = Resources.LoadAll<HeroData>(HEROES_PATH);
        RefreshHeroes();
        _selectHero.Init(_heroes, ShowHero, _choosingHero);
        ShowHero(_choosingHero);
    }

    public void SetActive(bool active)
    {
        _panel.SetActive(active);

        if (active)
        {
            // Heroes may have been unlocked elsewhere (chests, gifts) since the last visit.
            RefreshHeroes();
            _selectHero.Refresh(_heroes, ShowHero, _choosingHero);
            ShowHero(_choosingHero);

            // First visit: after the dialogue the overlay shows and the next upgrade is free.
            if (PlayerPrefs.GetInt(TUTORIAL, 0) == 0)
            {
                DialogueManager.Instance.RegisterOnEnd(() =>
                {
                    _tutorial.SetActive(true);
                    ShowHero(_viewingHero);
                });
                DialogueManager.Instance.Show(_dialogueData);
            }
        }
        else
        {
            _tutorial.SetActive(false);
        }
    }

    /// <summary>
    /// Called after the starter pack unlocked a hero; index is its position in PlayerHeroes.Infos,
    /// as UnlockHero returns it. The panel then views that hero.
    /// </summary>
    public void RefreshUnlockHero(int index)
    {
        RefreshHeroes();
        _selectHero.Refresh(_heroes, ShowHero, _choosingHero);
        ShowHero(FindHero(_player.Infos[index].Name));
    }

    /// <summary>
    /// Copies the saved levels into the hero assets, as PlayerHeroes does for the chosen one, and
    /// finds the chosen hero.
    /// </summary>
    private void RefreshHeroes()
    {
        for (int i = 0; i < _heroes.Length; i++)
        {
            int infoIndex = FindInfo(_heroes[i].HeroName);
            SetLevel(_heroes[i], infoIndex < 0 ? 0 : _player.Infos[infoIndex].Level);
        }
        _choosingHero = FindHero(_player.Infos[_player.CurrentHero].Name);
    }

    private void ShowHero(int index)
    {
        _viewingHero = index;
        HeroData hero = _heroes[index];
        bool isChoosing = index == _choosingHero;
        bool isUnlocked = _player.IsBoughtHero(hero.HeroName);

        _selectHero.ViewHero(index);
        _chooseHero.Init(hero);
        _chooseHero.SetUnlock(isUnlocked, isChoosing);
        if (!isUnlocked)
        {
            _chooseHero.SetCondition(hero.UnlockCondition);
        }
        else if (!isChoosing)
        {
            _chooseHero.SetCondition();
        }
        _skill.Init(hero.Skill);

        _upgrade.IsTutorial = _tutorial.activeSelf;
        _upgrade.Init(hero, isChoosing);
    }

    /// <summary>
    /// The buy and choose buttons share this handler: an owned hero is chosen, a gold hero is
    /// bought, and a day hero waits for its day.
    /// </summary>
    private void OnChoose()
    {
        HeroData hero = _heroes[_viewingHero];
        if (_player.IsBoughtHero(hero.HeroName))
        {
            ChooseHero(hero);
            return;
        }

        if (hero.UnlockCondition.Type != UnlockType.Gold)
        {
            return;
        }
        // A refused payment shows the not-enough-money popup from PlayerResources.
        if (!PlayerResources.Instance.Remove(EResource.Gold, hero.UnlockCondition.Value))
        {
            return;
        }
        _player.UnlockHero(_viewingHero, hero.HeroName);
        Analytics.Instance.CharacterUnlock(hero.HeroName);
        ShowHero(_viewingHero);
    }

    private void ChooseHero(HeroData hero)
    {
        _player.ChooseHero(FindInfo(hero.HeroName));
        _player.HeroData = hero;
        _choosingHero = _viewingHero;
        _selectHero.ChooseHero(_choosingHero);
        ShowHero(_viewingHero);

        this.postEvent(EventID.ON_MODIFY_HERO);
    }

    /// <summary>
    /// Upgrades the chosen hero for the price UpgradeUI shows, in exp; the tutorial upgrade is
    /// free.
    /// </summary>
    private void UpgradeHero()
    {
        HeroData hero = _heroes[_choosingHero];
        if (hero.Level >= MAX_LEVEL)
        {
            return;
        }

        if (_tutorial.activeSelf)
        {
            PlayerPrefs.SetInt(TUTORIAL, 1);
            _tutorial.SetActive(false);
            this.postEvent(EventID.ON_COMPLETE_TUTORIAL_HALL);
            Analytics.Instance.TutorialComplete(5);
        }
        else if (!PlayerResources.Instance.Remove(EResource.Exp, hero.PricesPerLV[hero.Level]))
        {
            PopupMessages.Instance.NotEnoughExp();
            return;
        }

        int level = _player.UpgradeHero();
        SetLevel(hero, level);
        _player.HeroData = hero;
        Analytics.Instance.CharacterUpgrade(hero.HeroName, level);

        _selectHero.SetLevel(_choosingHero, level);
        _chooseHero.RefreshSkin(level);
        _upgrade.IsTutorial = false;
        _upgrade.Init(hero, true);

        this.postEvent(EventID.ON_MODIFY_HERO);
    }

    private static void SetLevel(HeroData hero, int level)
    {
        hero.Level = level;
        // Same skins as PlayerHeroes: 0-4 gives 0, 5-9 gives 1, 10 gives 2.
        hero.SkinIndex = level >= 5 ? (level >= 10 ? 2 : 1) : 0;
    }

    private int FindHero(string heroName)
    {
        return System.Array.FindIndex(_heroes, x => x.HeroName.Equals(heroName));
    }

    private int FindInfo(string heroName)
    {
        return _player.Infos.FindIndex(x => x.Name.Equals(heroName));
    }
}
