/*
 * Sends Firebase Analytics events for game milestones, building each event name by joining a fixed
 * prefix or format string with the caller's values. It is reached as a persistent singleton and
 * keeps no state beyond the fixed name table.
 */
using Firebase.Analytics;
using UnityEngine;

public class Analytics : AutoSingleton<Analytics>
{
    private const string CHAR_UNLOCK = "Char_unlock_";
    private const string CHAR_UPGRADE = "Char_upgrade_{0}_Lv{1}";
    private const string WEAPON_CARRY = "Weapon_";
    /// <summary>
    /// Example: StagePlay(2, 5) logs "Map2_Stage5_play", and StageDone with the same numbers logs
    /// the matching "_done" name.
    /// </summary>
    private const string STAGE_PLAY = "Map{0}_Stage{1}_play";
    private const string STAGE_DONE = "Map{0}_Stage{1}_done";
    private const string ITEM_USED = "Item_";
    private const string DAILY_GIFT = "Event_Daily_";

    private readonly string[] Tutorials = new string[]
    {
        "Tut_Move_Done",
        "Tut_Attack_Done",
        "Tut_Skill_Done",
        "Tut_Item_Done",
        "Tut_Change_Done",
        "Tut_UpgradeChar_Done",
        "Tut_UpgradeWeapon_Done",
        "Tut_Gacha_Done",
        "Tut_Fusion_Done",
    };

    private void Start()
    {
        // Keeps the analytics object alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }


    /// <summary>
    /// The id indexes Tutorials, so it must be 0 to 8; any other value throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void TutorialComplete(int id)
    {
        FirebaseAnalytics.LogEvent(Tutorials[id]);
    }

    public void CharacterUnlock(string heroName)
    {
        FirebaseAnalytics.LogEvent(CHAR_UNLOCK + heroName);
    }

    public void CharacterUpgrade(string heroName, int nextLevel)
    {
        FirebaseAnalytics.LogEvent(string.Format(CHAR_UPGRADE, heroName, nextLevel));
    }

    public void WeaponCarry(string weaponName)
    {
        FirebaseAnalytics.LogEvent(WEAPON_CARRY + weaponName);
    }

    public void StagePlay(int mapIndex, int stageIndex)
    {
        FirebaseAnalytics.LogEvent(string.Format(STAGE_PLAY, mapIndex, stageIndex));
    }

    public void StageDone(int mapIndex, int stageIndex)
    {
        FirebaseAnalytics.LogEvent(string.Format(STAGE_DONE, mapIndex, stageIndex));
    }

    public void ItemUsed(EItem itemType)
    {
        // Adding the enum to the string uses its member name, so the event is "Item_" followed by
        // that name.
        FirebaseAnalytics.LogEvent(ITEM_USED + itemType);
    }

    public void DailyGift(int day)
    {
        FirebaseAnalytics.LogEvent(DAILY_GIFT + day);
    }
}
