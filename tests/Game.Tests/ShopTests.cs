using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    static void OpenShop()
    {
        Play.Tap("btnInapp");
        Play.Wait(2);
    }

    [Fact]
    public void TheStoreAnswersUnpaidAndNothingIsGranted()
    {
        Play.Start(coins: 500);
        OpenShop();
        Assert.Equal("Lv.1-> Lv.6", Play.Text("txtFireLv"));
        Assert.True(Play.Shown("goBtnSetYellowBUY"));
        Assert.False(Play.Shown("goBtnSetYellowMode"));
        bool loading = false;
        System.Action on = IapManager.Instance.loadingBlockOn;
        IapManager.Instance.loadingBlockOn = () => { on(); loading = Play.Shown("loadingObj"); };

        Play.Tap("inappChicks1");
        Play.Tap("goBtnSetYellowBUY");
        Play.Wait(1);

        Assert.True(loading);
        Assert.False(Play.Shown("loadingObj"));
        Assert.Contains("store: purchase of com.example.game.coin1 not paid", Play.Said);
        Assert.Equal(500, GameDataManager.Instance.gameCoin);
        Assert.False(GameDataManager.Instance.isNoadsMode);

        Play.Tap("btnRestore");
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Play.Said);
        Play.Tap("btnBack");
        Play.Wait(1);
        Assert.False(Play.Shown("inappLayout"));
        Assert.True(Play.Shown("goBtnFireSpeed"));
    }

    [Fact]
    public void APaidPurchaseGrantsCoinsLevelsAndNoAdsWithTheYellowChick()
    {
        Play.Start(coins: 500);
        OpenShop();
        UnityPurchasing.payForTest = true;
        try
        {
            Play.Tap("inappChicks1");
            Play.Tap("inappFireSpeed");
            Play.Tap("goBtnSetYellowBUY");
            Play.Wait(0.2f);
        }
        finally
        {
            UnityPurchasing.payForTest = false;
        }

        Assert.Equal(10500, GameDataManager.Instance.gameCoin);
        Assert.Equal(6, GameDataManager.Instance.fireSpeedLv);
        Assert.Equal("Lv.6-> Lv.11", Play.Text("txtFireLv"));
        Assert.True(GameDataManager.Instance.isNoadsMode);
        Assert.True(PlayerMove.Instance.chickYellow.activeSelf);
        Assert.False(Play.Shown("goBtnSetYellowBUY"));

        Play.Tap("goBtnSetWhiteMode");
        Assert.False(GameDataManager.Instance.isYellowMode);
        Assert.True(PlayerMove.Instance.chickWhite.activeSelf);
        Assert.True(Play.Shown("goBtnSetYellowMode"));
    }
}
