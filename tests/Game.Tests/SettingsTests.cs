using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void TheSettingsPanelStopsTimeSwitchesMusicAndSoundAndGivesTimeBack()
    {
        Play.Start();

        Play.Tap("btnSetting");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Shown("settingLayout"));
        Assert.False(Play.Shown("btnResume"));
        Assert.False(Play.Shown("btnBGMOFF"));
        Assert.False(Play.Shown("btnSFXOFF"));

        Play.Tap("btnBGM");
        Play.Tap("btnSFX");
        Assert.True(Play.Shown("btnBGMOFF"));
        Assert.True(Play.Shown("btnSFXOFF"));
        Assert.False(ObscuredPrefs.GetBool("BGMON", true));
        Assert.False(ObscuredPrefs.GetBool("SFXON", true));

        Play.Tap("btnClose");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Shown("settingLayout"));
        Assert.True(Play.Shown("btnSetting"));

        // Music switched on after a start with music off plays.
        Play.Restart();
        Assert.Equal(0, Play.Count("sound: bgm"));
        Play.Wait(4);
        Assert.Equal(0f, AudioManager.Instance.bgmChannel.volume);
        Play.Tap("btnSetting");
        Play.Tap("btnBGM");
        Assert.Equal(1, Play.Count("sound: bgm"));
        Assert.True(ObscuredPrefs.GetBool("BGMON", false));
    }

    [Fact]
    public void InARunTheSettingsPanelPausesItAndResumeGoesOn()
    {
        Play.Start();
        Play.StartRun();
        Play.Wait(1);
        Transform box = EnemySpawnManager.Instance.enemyBoxList[0].transform;

        Play.Tap("btnSetting");
        Vector3 at = box.position;
        Play.Wait(1);
        Assert.Equal(at, box.position);

        Assert.True(Play.Tap("btnResume"));
        Play.Wait(0.5f);
        Assert.NotEqual(at, box.position);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EffectsAndMusicPlayByNameAndNotWhenSwitchedOff()
    {
        Play.Start(coins: 1000);
        Assert.Equal(1, Play.Count("sound: bgm"));
        Play.Tap("goBtnFireSpeed");
        Assert.Equal(1, Play.Count("sound: upgrade"));
        Assert.False(AudioManager.Instance.PlayEffect("nothing"));

        ObscuredPrefs.SetBool("BGMON", false);
        ObscuredPrefs.SetBool("SFXON", false);
        Play.Restart();
        Play.Tap("goBtnFireSpeed");

        Assert.Equal(0, Play.Count("sound: bgm"));
        Assert.Equal(0, Play.Count("sound: upgrade"));
        Assert.Equal("Lv.3", Play.Text("fireSpeedLevel"));
    }

    [Fact]
    public void AnEffectNeedsAFreeChannel()
    {
        Play.Start();

        for (int i = 0; i < 6; i++)
        {
            AudioManager.Instance.PlayEffect("woodhit");
        }
        Assert.Equal(5, Play.Count("sound: woodhit"));
        Play.Wait(0.2f);
        AudioManager.Instance.PlayEffect("woodhit");
        Assert.Equal(6, Play.Count("sound: woodhit"));
    }

    [Fact]
    public void CoinsLevelsAndTheBestScoreAreThereAfterAStartAgain()
    {
        Play.Start(coins: 1000);
        Play.Tap("goBtnFireSpeed");
        Play.StartRun();
        Play.Wait(6);
        Play.Die();
        int best = GameDataManager.Instance.gameScoreBest;
        int coins = GameDataManager.Instance.gameCoin;

        Play.Restart();

        Assert.Equal("Lv.2", Play.Text("fireSpeedLevel"));
        Assert.Equal(coins.ToString("N0"), Play.Text("txtCoin"));
        Assert.True(best > 0);
        Assert.Equal(best, GameDataManager.Instance.gameScoreBest);
    }
}
