using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void FirstStartResetsTheDataOnceAndShowsTheTitle()
    {
        Play.FirstStart();

        Assert.Equal(1, Play.Count("RESET : DATA"));
        Assert.True(ObscuredPrefs.GetBool("IsResetOnce", false));
        Assert.Equal(2.7f, GameObject.Find("logo").transform.position.y, 2);
        Assert.Equal("Lv.1", Play.Text("fireSpeedLevel"));
        Assert.Equal("100", Play.Text("fireSpeedLevelPrice"));
        Assert.Equal("Lv.1", Play.Text("ballPowerLevel"));
        Assert.Equal("1,000", Play.Text("ballPowerLevelPrice"));
        Assert.Equal("Lv.1", Play.Text("rotateSpeedLevel"));
        Assert.Equal("100", Play.Text("rotateSpeedLevelPrice"));
        Assert.Equal("0", Play.Text("txtCoin"));
        Assert.True(Play.Count("sound: bgm") >= 1);

        Play.Restart();
        Assert.Equal(0, Play.Count("RESET : DATA"));
        Assert.Equal("Lv.1", Play.Text("fireSpeedLevel"));
    }

    [Fact]
    public void FireSpeedUpgradeTakesLevelSquaredTimesHundredAndShortensTheInterval()
    {
        Play.Start(coins: 1000);

        Assert.True(Play.Tap("goBtnFireSpeed"));

        Assert.Equal("900", Play.Text("txtCoin"));
        Assert.Equal("Lv.2", Play.Text("fireSpeedLevel"));
        Assert.Equal("400", Play.Text("fireSpeedLevelPrice"));
        Assert.Equal(0.64f, GameDataManager.Instance.fireSpeedValue, 3);
        Assert.Equal(2, ObscuredPrefs.GetInt("FireSpeedLv", 0));
        Assert.Equal(1, Play.Count("sound: upgrade"));
    }

    [Fact]
    public void RotateSpeedUpgradeTakesLevelSquaredTimesHundredAndSpinsFaster()
    {
        Play.Start(coins: 1000);

        Assert.True(Play.Tap("goBtnRotateSpeed"));

        Assert.Equal("900", Play.Text("txtCoin"));
        Assert.Equal("Lv.2", Play.Text("rotateSpeedLevel"));
        Assert.Equal("400", Play.Text("rotateSpeedLevelPrice"));
        Assert.Equal(22.5f, GameDataManager.Instance.rotateSpeed, 3);
        Assert.Equal(22.5f, ObscuredPrefs.GetFloat("RotateSpeed", 0), 3);
    }

    [Fact]
    public void BallPowerUpgradeTakesLevelSquaredTimesThousand()
    {
        Play.Start(coins: 1500);

        Assert.True(Play.Tap("goBtnBallPower"));

        Assert.Equal("500", Play.Text("txtCoin"));
        Assert.Equal("Lv.2", Play.Text("ballPowerLevel"));
        Assert.Equal("2", Play.Text("ballPowerLevelIcon"));
        Assert.Equal("4,000", Play.Text("ballPowerLevelPrice"));
        Assert.Equal(2, GameDataManager.Instance.ballPower);
    }

    [Fact]
    public void UpgradesWithTooFewCoinsAreRefused()
    {
        Play.Start(coins: 150);
        Assert.False(Play.Tap("goBtnBallPower"));

        // the price was set while the coins were enough: the upgrade itself refuses
        GameDataManager.Instance.gameCoin = 50;
        GameObject.Find("goBtnFireSpeed").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        GameObject.Find("goBtnRotateSpeed").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

        Assert.Equal(2, Play.Count("sound: gameoverclose"));
        Assert.Equal(1, GameDataManager.Instance.fireSpeedLv);
        Assert.Equal(1, GameDataManager.Instance.rotateSpeedLv);
        Assert.Equal(1, GameDataManager.Instance.ballPower);
        Assert.Equal(50, GameDataManager.Instance.gameCoin);
    }

    [Fact]
    public void AtLevelHundredThePriceSaysMaxAndNothingIsBought()
    {
        Play.Start(coins: 100000000);
        ObscuredPrefs.SetInt("FireSpeedLv", 100);
        ObscuredPrefs.SetInt("RotateSpeedLv", 100);
        ObscuredPrefs.SetInt("BallPower", 100);
        Play.Restart();

        Assert.Equal("MAX", Play.Text("fireSpeedLevelPrice"));
        Assert.Equal("MAX", Play.Text("rotateSpeedLevelPrice"));
        Assert.Equal("MAX", Play.Text("ballPowerLevelPrice"));
        Play.Tap("goBtnFireSpeed");
        Play.Tap("goBtnRotateSpeed");
        Play.Tap("goBtnBallPower");
        Assert.Equal(100000000, GameDataManager.Instance.gameCoin);
        Assert.Equal("Lv.100", Play.Text("fireSpeedLevel"));
    }
}
