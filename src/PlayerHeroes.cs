/*
 * Persists the heroes the player owns and which one is chosen. HeroInfo entries are stored in a
 * list file, and the chosen list position is stored in a separate Choose.dat. After each load or
 * first save, the chosen hero's HeroData asset is looked up by name and given its level and skin.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;

[System.Serializable]
public class HeroInfo
{
    public int Index;
    public int Level;
    public string Name;

    public HeroInfo(int index, string name)
    {
        Index = index;
        Name = name;
        Level = 0;
    }
}

public class PlayerHeroes : AssetSingleton<PlayerHeroes>
{
    private HeroData _heroData;
    private int _currentHero;
    [SerializeField] private List<HeroInfo> _infos = new List<HeroInfo>(1);

    protected override void SaveLoadData(bool isLoadData)
    {
        if (isLoadData)
        {
            _infos = SaveLoad.LoadList<HeroInfo>(SavePath);
            _currentHero = SaveLoad.LoadInt(ChoosePath);
        }
        else
        {
            SaveLoad.SaveList(SavePath, Infos);
            SaveLoad.SaveInt(ChoosePath, _currentHero);
        }
        _heroData = CreateInstance<HeroData>();
        _heroData = GetHeroData(_infos[_currentHero].Name);
        _heroData.Level = GetHeroLevel(CurrentHero);
        // Skin follows level: below 5 gives 0, 5 to 9 gives 1, and 10 and up gives 2; e.g. level 7
        // gives skin 1.
        _heroData.SkinIndex = _heroData.Level >= 5 ? (_heroData.Level >= 10 ? 2 : 1) : 0;
    }

    private static string ChoosePath =>
     Path.Combine(Application.persistentDataPath, "Choose.dat");

    public HeroData HeroData
    {
        get { return _heroData; }
        set { _heroData = value; }
    }

    public List<HeroInfo> Infos => _infos;

    public int CurrentHero => _currentHero;

    public int GetHeroLevel(int index)
    {
        return !IsHeroUnlocked(index)
            ? 0 : _infos[index].Level;
    }

    public bool IsHeroUnlocked(int index)
    {
        // Unlocked means the position exists in the owned list, so indices here are list
        // positions, not HeroInfo.Index.
        return index < _infos.Count;
    }

    public bool IsBoughtHero(string heroName)
    {
        for (int i = 0; i < _infos.Count; i++)
            if (_infos[i].Name.Equals(heroName))
                return true;
        return false;
    }

    public int UnlockHero(int index, string heroName)
    {
        _infos.Add(new HeroInfo(index, heroName));
        SaveLoad.SaveList(SavePath, _infos);
        // Returns the new list position, which ChooseHero can take.
        return _infos.Count - 1;
    }

    public void ChooseHero(int index)
    {
        _currentHero = index;
        SaveLoad.SaveInt(ChoosePath, _currentHero);
    }

    public int UpgradeHero()
    {
        _infos[_currentHero].Level++;
        SaveLoad.SaveList(SavePath, _infos);
        return _infos[_currentHero].Level;
    }

    public HeroData GetHeroData(string heroName)
    {
        // First throws if no asset under Resources/Heroes has this name.
        return Resources.LoadAll<HeroData>("Heroes")
            .First(x => x.HeroName.Equals(heroName));
    }
}
