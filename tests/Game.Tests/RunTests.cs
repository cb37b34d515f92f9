using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class RunTests
{
    static float FromChick(Component c)
    {
        return Vector2.Distance(c.transform.position, PlayerMove.Instance.trPlayer.position);
    }

    [Fact]
    public void ATouchStartsARunWhereBoxesCloseInAndBallsBreakThem()
    {
        Play.Start();
        Play.StartRun();
        Play.Wait(1);

        Assert.True(PlayerMove.Instance.gameStarted);
        Assert.False(Play.Shown("logo"));
        Assert.False(Play.Shown("goBtnFireSpeed"));
        EnemyBoxMove box = EnemySpawnManager.Instance.enemyBoxList.First();
        box.SetHP(1000);
        float far = FromChick(box);
        Play.Wait(2);
        Assert.True(FromChick(box) < far);

        Play.Wait(10);
        Assert.True(GameDataManager.Instance.gameScore > 0);
        Assert.Equal(GameDataManager.Instance.gameScore.ToString("N0"), Play.Text("txtScore"));
        Assert.Equal(GameDataManager.Instance.gameCoin.ToString("N0"), Play.Text("txtCoin"));
        Assert.Contains("sound: woodhit", Play.Said);
        Assert.Contains("sound: woodExplosion", Play.Said);
    }

    [Fact]
    public void TheChickSpinsAtItsRotateSpeedAndFiresEveryFireInterval()
    {
        Play.Start();
        ObscuredPrefs.SetFloat("FireSpeedValue", 0.5f);
        Play.Restart();
        Play.StartRun();

        Play.Wait(0.35f);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
        Play.Wait(0.1f);
        Bullet ball = Assert.Single(Object.FindObjectsOfType<Bullet>());
        Assert.InRange(PlayerMove.Instance.myNeck.transform.rotation.eulerAngles.z, 20f * 0.5f, 20f * 0.55f);
        Vector2 facing = PlayerMove.Instance.shootingPos.position - PlayerMove.Instance.centerPos.position;
        Vector2 flying = ball.myRigidbody2D.velocity;
        facing.Normalize();
        flying.Normalize();
        Assert.True(Vector2.Distance(facing, flying) < 0.1f);
    }

    [Fact]
    public void BoxesThatMeetMergeIntoOneWithBothHitPoints()
    {
        Play.Start();
        Play.StartRun();
        Play.Wait(4);
        EnemyBoxMove a = EnemySpawnManager.Instance.enemyBoxList[0];
        EnemyBoxMove b = EnemySpawnManager.Instance.enemyBoxList[1];
        a.transform.position = new Vector2(0.8f, -1.2f);
        b.transform.position = new Vector2(1f, -1.2f);
        int hp = a.myHP + b.myHP;

        Play.Wait(0.2f);

        EnemyBoxMove merged = Assert.Single(EnemySpawnManager.Instance.enemyBoxList, e => Vector2.Distance(e.transform.position, new Vector2(0.8f, -1.2f)) < 0.3f);
        Assert.Equal(hp, merged.myHP);
        Assert.Equal(hp.ToString(), merged.hpText.text);
    }

    [Fact]
    public void BoxHitPointsGrowWithTime()
    {
        Play.Start();
        Play.StartRun();
        int first = GameDataManager.Instance.boxStartHP;

        Play.Wait(4);

        Assert.Equal(first + 1, GameDataManager.Instance.boxStartHP);
    }

    // An item made as ItemSpawnManager makes it, then the chick led onto it.
    static void PickUp(GameObject item, Vector2 at, EnemyBoxMove box, Vector2 boxAt)
    {
        Object.Instantiate(item, at, Quaternion.identity);
        Play.Wait(1.1f);
        box.transform.position = boxAt;
        Play.Touch(at);
        Play.WaitUntil(() => Vector2.Distance(PlayerMove.Instance.trPlayer.position, at) < 0.5f, 2);
        Play.Release();
    }

    static EnemyBoxMove RunWithABox(int hp)
    {
        Play.Start();
        Play.StartRun();
        Play.Wait(0.5f);
        EnemyBoxMove box = EnemySpawnManager.Instance.enemyBoxList[0];
        box.SetHP(hp);
        return box;
    }

    [Fact]
    public void TheEggBombBreaksTheBoxesNearItForTheirHitPoints()
    {
        EnemyBoxMove box = RunWithABox(40);
        int score = GameDataManager.Instance.gameScore;

        PickUp(ItemSpawnManager.Instance.goItemBomb, new Vector2(1.5f, 0), box, new Vector2(2.5f, 0));

        Assert.True(Play.WaitUntil(() => !box.gameObject.activeSelf, 0.5f));
        Assert.True(GameDataManager.Instance.gameScore >= score + 40);
        Assert.Contains("sound: explosion", Play.Said);
    }

    [Fact]
    public void TheLazerItemTurnsTheBeamOnAndItBreaksBoxesInIt()
    {
        EnemyBoxMove box = RunWithABox(10);

        PickUp(ItemSpawnManager.Instance.goItemElectronic, new Vector2(1.5f, 0), box, new Vector2(2.5f, 4.5f));
        Assert.True(PlayerMove.Instance.myLazor.activeSelf);
        Vector2 beam = PlayerMove.Instance.shootingPos.position - PlayerMove.Instance.centerPos.position;
        beam.Normalize();
        box.transform.position = (Vector2)PlayerMove.Instance.trPlayer.position + beam * 2;
        int score = GameDataManager.Instance.gameScore;

        Assert.True(Play.WaitUntil(() => !box.gameObject.activeSelf, 0.3f));
        Assert.True(GameDataManager.Instance.gameScore > score);
        Play.Wait(3);
        Assert.False(PlayerMove.Instance.myLazor.activeSelf);
    }

    [Fact]
    public void ThePushItemPushesNearBoxesAwayFromTheChick()
    {
        EnemyBoxMove box = RunWithABox(100);

        PickUp(ItemSpawnManager.Instance.goItemPush, new Vector2(1.5f, 0), box, new Vector2(1.5f, 4.5f));
        box.transform.position = (Vector2)PlayerMove.Instance.trPlayer.position + new Vector2(0, 1);
        Play.Wait(0.2f);

        Assert.True(FromChick(box) > 1.2f);
        Assert.True(box.gameObject.activeSelf);
    }

    [Fact]
    public void TheTripleItemMakesThreeBallsAShot()
    {
        EnemyBoxMove box = RunWithABox(100);

        PickUp(ItemSpawnManager.Instance.goItemTriple, new Vector2(1.5f, 0), box, new Vector2(-2.5f, 4.5f));

        Assert.True(Play.WaitUntil(() => Object.FindObjectsOfType<Bullet>().Count(b => FromChick(b) < 0.6f) == 3, 1));
    }

    [Fact]
    public void FollowingPetsFireLazerPushAndDropPooInARun()
    {
        Play.Start();
        string[] colors = { "White", "Yellow", "Brown", "Chocolate" };
        for (int i = 0; i < 4; i++)
        {
            ObscuredPrefs.SetInt("Pet" + colors[i] + "Ihave", 1);
            ObscuredPrefs.SetInt("PetSlot" + i + "Pet", i + 1);
        }
        Play.Restart();
        Play.StartRun();
        bool fired = false, lazer = false, pushed = false, poo = false;

        Play.WaitUntil(() =>
        {
            fired |= Object.FindObjectsOfType<PetBluetBullet>().Length > 0;
            lazer |= PetMoveYellow.Instance.myLazor.activeSelf;
            pushed |= PetMoveBrown.Instance.goCircleCol2d.activeSelf;
            poo |= Object.FindObjectsOfType<PetPooBomb>().Length > 0;
            return fired && lazer && pushed && poo;
        }, 15);

        Assert.True(fired && lazer && pushed && poo, $"fired {fired}, lazer {lazer}, pushed {pushed}, poo {poo}");
        Assert.True(Vector2.Distance(PetMoveWhite.Instance.transform.position, PlayerMove.Instance.petSlot[0].position) < 0.5f);
    }

    [Fact]
    public void TheYellowPetsLazerBreaksEveryBoxItKillsInOneFrame()
    {
        Play.Start();
        ObscuredPrefs.SetInt("PetYellowIhave", 1);
        ObscuredPrefs.SetInt("PetSlot0Pet", 2);
        ObscuredPrefs.SetFloat("PetYellowDuration", 1);
        Play.Restart();
        Play.StartRun();
        Assert.True(Play.WaitUntil(() => EnemySpawnManager.Instance.enemyBoxList.Count >= 2, 5));
        EnemyBoxMove[] boxes = EnemySpawnManager.Instance.enemyBoxList.Take(2).ToArray();
        Assert.True(Play.WaitUntil(() => PetMoveYellow.Instance.myLazor.activeSelf, 3));

        Vector2 neck = PetMoveYellow.Instance.myNeck.transform.position;
        Vector2 beam = (Vector2)PetMoveYellow.Instance.myLazor.transform.position - neck;
        beam.Normalize();
        for (int i = 0; i < 2; i++)
        {
            boxes[i].SetHP(1);
            boxes[i].transform.position = neck + beam * (1 + i * 0.5f);
        }
        Assert.True(Play.WaitUntil(() => boxes.Any(b => !b.gameObject.activeSelf), 0.2f));

        Assert.All(boxes, b => Assert.False(b.gameObject.activeSelf));
        Assert.Empty(PetMoveYellow.Instance.enemyDeathNoteByPet);
    }

    [Fact]
    public void APooBombHitsTheBoxItTouchesByPetPooPower()
    {
        EnemyBoxMove box = RunWithABox(10);
        GameObject poo = null;
        PetMoveChocolate.Instance.PetPooObjectPool.TryGetNextObject(new Vector2(-2, 0), Quaternion.identity, out poo);

        box.transform.position = new Vector2(-2, 0.2f);
        Play.Wait(1);

        // once for each of the box's two colliders
        Assert.Equal(10 - 2 * GameDataManager.Instance.petPooPower, box.myHP);
        Assert.False(poo.activeSelf);
    }

    [Fact]
    public void ABoxReachingTheChickShowsTheDeadScreenAndSavesTheBest()
    {
        Play.Start();
        Play.StartRun();
        Play.Wait(6);
        Play.Die();
        int score = GameDataManager.Instance.gameScore;

        Assert.True(Play.Shown("deadUILayout"));
        Assert.True(Play.Shown("txtContinue"));
        Assert.True(Play.Shown("btnDeadUIBOX"));
        Assert.True(score > 0);
        Assert.Equal(score, ObscuredPrefs.GetInt("GameScoreBest", -1));
        Assert.Equal(1, Play.Count("leaderboard 0: reported " + score));
        Play.Wait(3);
        Assert.InRange(UIManager.Instance.sliderDead.value, 0.1f, 4.5f);
    }

    [Fact]
    public void ContinueByTheAdClearsTheBoxesNearAndTheRunGoesOnOnce()
    {
        Play.Start();
        ObscuredPrefs.SetInt("PetWhiteIhave", 1);
        Play.Restart();
        Play.StartRun();
        Play.Wait(6);
        Play.Die();
        Vector2 deadAt = EnemySpawnManager.Instance.PlayerDeadAnimationPoint;
        int boxHP = GameDataManager.Instance.boxStartHP;
        Play.Wait(2);

        Play.Tap("btnDeadUIBOX");

        Assert.Equal(1, Play.Count("ads: rewarded video played to its end"));
        Assert.True(PlayerMove.Instance.playerLive);
        Assert.Equal(Vector2.zero, (Vector2)PlayerMove.Instance.trPlayer.position);
        Assert.DoesNotContain(EnemySpawnManager.Instance.enemyBoxList, b => Vector2.Distance(deadAt, b.transform.position) <= 5);
        int boxes = EnemySpawnManager.Instance.enemyBoxList.Count;
        Play.Wait(2);
        Assert.True(EnemySpawnManager.Instance.enemyBoxList.Count > boxes);
        // box hit points go on from where they were, the countdown is over
        Assert.Equal(boxHP, GameDataManager.Instance.boxStartHP);
        Play.Wait(3);
        Assert.False(Play.Shown("goTearsSliderL"));
        Assert.Equal(0, Play.Count("sound: gameoverclose"));

        Play.Die();
        Assert.True(Play.Shown("endingLayout"));
        Assert.False(Play.Shown("btnDeadUIBOX"));
    }

    [Fact]
    public void AContinueBeforeTheCountdownBeginsStopsItToo()
    {
        Play.Start();
        Play.StartRun();
        Play.Wait(6);
        Play.Die();

        Play.Tap("btnDeadUIBOX");
        Play.Wait(9);

        Assert.False(Play.Shown("goTearsSliderL"));
        Assert.Equal(0, Play.Count("sound: gameoverclose"));
    }

    static void ToEnding()
    {
        Play.StartRun();
        Play.Wait(6);
        Play.Die();
        Play.Tap("btnDeadClose");
        Play.Wait(1.5f);
    }

    [Fact]
    public void TheEndingShowsScoreBestAndRewardsTheCoinsOnceByTheAd()
    {
        Play.Start();
        ToEnding();
        int runCoins = GameDataManager.Instance.gameCoin;

        Assert.True(Play.Shown("endingLayout"));
        Assert.Equal("BEST  " + GameDataManager.Instance.gameScoreBest, Play.Text("bestScore"));
        Assert.Single(UIManager.Instance.foodImg, f => f.activeSelf);
        Assert.Equal("x10", Play.Text("txtRewardBOX"));
        Assert.Equal((runCoins * 10).ToString("N0"), Play.Text("txtRewardCoin"));

        Assert.True(Play.Tap("getCoinButton"));
        Play.WaitUntil(() => Play.Said.Contains("sound: getcoinfin"), 3);
        Assert.Equal(runCoins * 11, GameDataManager.Instance.gameCoin);
        Assert.Equal(runCoins * 11, ObscuredPrefs.GetInt("GameCoin", 0));
        Assert.False(Play.Tap("getCoinButton"));
    }

    [Fact]
    public void TheRewardIsGivenOnlyOnce()
    {
        Play.Start();
        ToEnding();
        int runCoins = GameDataManager.Instance.gameCoin;
        UnityEngine.UI.Button reward = GameObject.Find("getCoinButton").GetComponent<UnityEngine.UI.Button>();

        reward.onClick.Invoke();
        reward.onClick.Invoke();

        Assert.Equal(runCoins * 11, GameDataManager.Instance.gameCoin);
    }

    [Fact]
    public void BelowTheBestTheRewardBoxMultipliesTheRunCoinsAsItShows()
    {
        Play.Start();
        ObscuredPrefs.SetInt("GameScoreBest", 1000000);
        Play.Restart();
        ToEnding();
        int runCoins = GameDataManager.Instance.gameCoin;

        string box = UIManager.Instance.txtRewardBOX.text;
        int times = box == " " ? 5 : int.Parse(box.Substring(1));
        Assert.Contains(times, new[] { 5, 7, 10 });
        Assert.Equal((runCoins * times).ToString("N0"), Play.Text("txtRewardCoin"));
    }

    [Fact]
    public void InNoAdsModeTheRewardIsAddedAtOnce()
    {
        Play.Start();
        ObscuredPrefs.SetBool("IsNoadsMode", true);
        Play.Restart();
        ToEnding();
        int runCoins = GameDataManager.Instance.gameCoin;

        Play.WaitUntil(() => Play.Said.Contains("sound: getcoinfin"), 3);

        Assert.Equal(0, Play.Count("ads: rewarded video played to its end"));
        Assert.False(Play.Tap("getCoinButton"));
        Assert.Equal(runCoins * 6, GameDataManager.Instance.gameCoin);
    }

    [Fact]
    public void ReplayShowsTheInterstitialAndReloadsTheSceneWithTheDataKept()
    {
        Play.Start();
        ToEnding();
        UIManager ending = UIManager.Instance;
        int coins = GameDataManager.Instance.gameCoin;

        Play.Tap("ReplayButton");
        Play.Wait(2);

        Assert.Equal(1, Play.Count("ads: interstitial shown"));
        Assert.NotSame(ending, UIManager.Instance);
        Assert.False(PlayerMove.Instance.gameStarted);
        Assert.Equal(coins.ToString("N0"), Play.Text("txtCoin"));
        Assert.True(Play.Shown("goBtnFireSpeed"));
    }

    [Fact]
    public void TheEndingLinksOpenTheirPagesAndRankingShowsTheLeaderboard()
    {
        Play.Start();
        ToEnding();

        Play.Tap(Play.Shown("facebookButton") ? "facebookButton" : "YoutubeButton");
        Play.Tap("ratingButton");
        Play.Tap("RankingButton");

        Assert.Matches("open: https://www.(facebook|youtube).com/", Play.Said);
        Assert.Contains("open: https://play.google.com/store/apps/details?id=com.example.game", Play.Said);
        Assert.Contains("leaderboard 0: best ", Play.Said);
    }

    [Fact]
    public void TheRatePopupShowsOnceWhenTheBestReachesFiveThousand()
    {
        Play.Start();
        ObscuredPrefs.SetInt("GameScoreBest", 4999);
        Play.Restart();
        Assert.Equal(0, Play.Count("rate box shown"));

        ObscuredPrefs.SetInt("GameScoreBest", 5000);
        Play.Restart();
        Assert.Equal(1, Play.Count("rate box shown"));
        Play.Restart();
        Assert.Equal(0, Play.Count("rate box shown"));
    }
}
