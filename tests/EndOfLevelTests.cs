using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The end of a level pays the run once, and a boss back from its split can be counted.</summary>
[Collection("Engine")]
public class EndOfLevelTests
{
    [Fact]
    public void PausedAndResumedLevelPaysItsRunOnceAtTheWin()
    {
        Play.Level("1");
        PlayerResources wallet = PlayerResources.Instance;
        int gold = wallet.Info.Gold, exp = wallet.Info.Exp;
        Play.Do(Play.IntoRoom);
        Play.Do("press Shoot", "wait 6", "release Shoot", "wait 3");
        Assert.True(GamePlayManager.instance.expAquired > 0);
        Play.Do("tap Pause", "tap Resume");
        Assert.Equal(exp, wallet.Info.Exp);
        Assert.Contains("[PanelWin]", Play.Do("stick 1 0", "wait 3"));
        Assert.Equal(gold + GamePlayManager.instance.goldAquirred, wallet.Info.Gold);
        Assert.Equal(exp + GamePlayManager.instance.expAquired, wallet.Info.Exp);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BossBackFromItsSplitCountsForItsRoomAndTheLevelIsWon()
    {
        // Level 5 with shields in the bag, past the boss's talk.
        MoreLevelJobTests.IntoBossRoom();
        PlayerItems.Instance.AddItem(EItem.Shield, 6);
        Play.Do("tap Next");
        EnemyInfo back = null;
        // The parts are shot down at the first split and again at the returned boss's next split.
        for (int split = 0; split < 2; split++)
        {
            for (int i = 0; i < 6 && SplitSkillManager.instance.splitedEnemies.Count == 0; i++)
                Play.Do("tap Shield", "wait 6");
            Assert.Equal(3, SplitSkillManager.instance.splitedEnemies.Count);
            foreach (GameObject part in SplitSkillManager.instance.splitedEnemies.ToArray())
                part.GetComponent<EnemyHP>().TakeDmgCalculate(100000, false);
            Play.Do("wait 0.1");
            back = Play.All<EnemyInfo>().Single();
            Assert.Equal(4, back.currLevel);
            Assert.True(back.isTalkOnDie);
        }
        back.GetComponent<EnemyHP>().TakeDmgCalculate(100000, false);
        string won = Play.Do("wait 6", "stick 0 1", "wait 0.1", "stick 1 0", "wait 3");
        Assert.Contains("[PanelWin]", won);
        Assert.Empty(EngineHost.Exceptions);
    }
}
