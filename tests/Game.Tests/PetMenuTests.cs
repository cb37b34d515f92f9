using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class PetMenuTests
{
    static void Own(int pet, int slot)
    {
        string[] colors = { "White", "Yellow", "Brown", "Chocolate" };
        ObscuredPrefs.SetInt("Pet" + colors[pet] + "Ihave", 1);
        ObscuredPrefs.SetInt("PetSlot" + slot + "Pet", pet + 1);
    }

    static void OpenMenu()
    {
        Play.Tap("goPetBtn");
        Play.Wait(1);
    }

    [Fact]
    public void BuyingAPetHatchesItAndItFollowsTheChick()
    {
        Play.Start(coins: 10000);
        OpenMenu();
        Assert.Equal("9,900", Play.Text("goTxtPrice0"));

        Play.Tap("petGetTimerBtn0");
        Assert.Equal(100, GameDataManager.Instance.gameCoin);
        Play.Wait(5);
        Assert.Equal(2, Play.Count("sound: eggcrack"));
        Assert.Equal(1, GameDataManager.Instance.petSlotData[0]);
        Assert.True(PetPool.Instance.PetObj[0].activeSelf);

        Play.Tap("petGetBtn");
        Play.Wait(1);
        Assert.Equal("Lv.1", Play.Text("txtPetEmptySlot0"));
        Assert.Equal("UnFollow", Play.Text("follow0"));
        Assert.Equal("Lv.1->Lv.2", Play.Text("goTxtLv0"));
        Assert.Equal("500", Play.Text("goTxtLvUpPrice0"));

        Play.Tap("backBtn");
        Play.Wait(3);
        Assert.True(Play.Shown("goBtnFireSpeed"));
        Assert.False(Play.Shown("backBtn"));
        Assert.True(Vector2.Distance(PetPool.Instance.PetObj[0].transform.position, PlayerMove.Instance.petSlot[0].position) < 0.5f);
    }

    [Fact]
    public void APetCostsItsPriceAndWithTooFewCoinsNothingIsBought()
    {
        Play.Start(coins: 9899);
        OpenMenu();
        Assert.Equal("99,000", Play.Text("goTxtPrice1"));
        Assert.Equal("990,000", Play.Text("goTxtPrice2"));
        Assert.Equal("9,900,000", Play.Text("goTxtPrice3"));

        Play.Tap("petGetTimerBtn0");

        Assert.Equal(1, Play.Count("sound: buttonnotworking"));
        Assert.Equal(0, GameDataManager.Instance.petColorIhave[0]);
        Assert.Equal(9899, GameDataManager.Instance.gameCoin);
        Assert.False(Play.Shown("crackAnimationGroup"));
    }

    [Fact]
    public void APetWhoseTimerHasRunOutIsFree()
    {
        Play.Start(coins: 10);
        ObscuredPrefs.SetString("Pet0Time", DateTime.Now.AddMinutes(-1).ToString());
        Play.Restart();
        OpenMenu();
        Assert.StartsWith("5 : 59 : ", Play.Text("petTimeLeft1"));
        Assert.Equal("GET FREE!", Play.Text("goTxtLv0"));

        Play.Tap("petGetTimerBtn0");

        Assert.Equal(1, GameDataManager.Instance.petColorIhave[0]);
        Assert.Equal(10, GameDataManager.Instance.gameCoin);
    }

    [Fact]
    public void UpgradingAPetTakesLevelSquaredTimesItsRateAndRaisesItsLevel()
    {
        Play.Start(coins: 10000);
        Own(0, 0);
        Own(1, 1);
        Own(3, 2);
        ObscuredPrefs.SetInt("Pet1Level", 3);
        Play.Restart();
        OpenMenu();
        Assert.Equal("9,000", Play.Text("goTxtLvUpPrice1"));

        Play.Tap("petGetTimerBtn0");

        Assert.Equal(9500, GameDataManager.Instance.gameCoin);
        Assert.Equal(2, GameDataManager.Instance.petLv[0]);
        Assert.Equal(2.5f * 0.95f, PetMoveWhite.Instance.petWhiteFireSpeed, 3);
        Assert.Equal("Lv.2->Lv.3", Play.Text("goTxtLv0"));
        Assert.Equal("2,000", Play.Text("goTxtLvUpPrice0"));
        // the chocolate pet's poo comes 0.1 s sooner a level
        GameDataManager.Instance.gameCoin = 3000;
        GameObject.Find("petGetTimerBtn3").GetComponent<PetGetButtonOnTheRight>().CheckPetIhaveOrNot();
        Play.Tap("petGetTimerBtn3");
        Assert.Equal(9.9f, PetMoveChocolate.Instance.petChocolatePooDuration, 3);
        GameDataManager.Instance.gameCoin = 1000;
        GameObject.Find("petGetTimerBtn1").GetComponent<PetGetButtonOnTheRight>().CheckPetIhaveOrNot();
        Assert.False(Play.Tap("petGetTimerBtn1"));
    }

    static float FromSlot(int pet, int slot)
    {
        return Vector2.Distance(PetPool.Instance.PetObj[pet].transform.position, PlayerMove.Instance.petSlot[slot].position);
    }

    [Fact]
    public void UnfollowClosesUpTheSlotsAndFollowTakesTheFirstFreeOne()
    {
        Play.Start();
        Own(0, 0);
        Own(1, 1);
        Own(2, 2);
        Play.Restart();
        OpenMenu();

        Play.Tap("followBtn0");
        Assert.Equal(new[] { 2, 3, 0, 0 }, GameDataManager.Instance.petSlotData);
        Assert.Equal("Follow", Play.Text("follow0"));
        Assert.Equal("Follow", Play.Text("txtPetEmptySlot2"));
        Play.Wait(2);
        Play.Tap("followBtn1");
        Assert.Equal(new[] { 3, 0, 0, 0 }, GameDataManager.Instance.petSlotData);
        Play.Wait(6);
        Assert.False(PetPool.Instance.PetObj[0].activeSelf);
        Assert.False(PetPool.Instance.PetObj[1].activeSelf);
        Assert.True(FromSlot(2, 0) < 0.3f);

        Play.Tap("followBtn0");
        Assert.Equal(new[] { 3, 1, 0, 0 }, GameDataManager.Instance.petSlotData);
        Assert.Equal("UnFollow", Play.Text("follow0"));
        Assert.True(PetPool.Instance.PetObj[0].activeSelf);
        Assert.Equal(1, ObscuredPrefs.GetInt("PetSlot1Pet", 0));
    }

    [Fact]
    public void AnOwnedPetThatDoesNotFollowStaysAwayAfterAStartAgain()
    {
        Play.Start();
        Own(0, 0);
        Own(1, 1);
        Play.Restart();
        OpenMenu();
        Play.Tap("followBtn0");

        Play.Restart();

        Assert.False(PetPool.Instance.PetObj[0].activeSelf);
        Assert.True(PetPool.Instance.PetObj[1].activeSelf);
        Assert.DoesNotContain("exception", Play.Said);
    }
}
