using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EZObjectPools;
using Percent.Event;

//씬 "main". 에디터의 씬 파일 대신 코드로 만든다: 오브젝트, 컴포넌트, 인스펙터 값, 태그, 버튼 연결.
//오브젝트 이름은 그 오브젝트를 가진 필드 이름.
public static class MainScene
{
    public static void Build()
    {
        //Audio
        GameObject audio = Root("AudioManager");
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        audioManager.bgmChannel = World("bgmChannel", audio).AddComponent<AudioSource>();
        audioManager.effectChannel = new List<AudioSource>();
        for (int i = 0; i < 5; i++)
        {
            audioManager.effectChannel.Add(World("effectChannel" + i, audio).AddComponent<AudioSource>());
        }
        audioManager.mustPLAY = World("mustPLAY", audio).AddComponent<AudioSource>();
        audioManager.playToFin = World("playToFin", audio).AddComponent<AudioSource>();
        audioManager.isBGMOn = true;
        audioManager.isEffectOn = true;

        //IAP
        GameObject iap = Root("IapManager");
        iap.AddComponent<PercentTracker>();
        IapManager iapManager = iap.AddComponent<IapManager>();
        iapManager.inapp_no_ads = "com.example.game.noads";
        iapManager.inapp_coin_1 = "com.example.game.coin1";
        iapManager.inapp_coin_2 = "com.example.game.coin2";
        iapManager.inapp_coin_3 = "com.example.game.coin3";
        iapManager.inapp_fireSpeed = "com.example.game.firespeed";
        iapManager.inapp_ballPower = "com.example.game.ballpower";
        iapManager.inapp_rotateSpeed = "com.example.game.rotatespeed";

        //Camera
        GameObject cam = Root("myCamera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        Camera myCamera = cam.AddComponent<Camera>();
        myCamera.orthographicSize = 5;

        //Prefabs: 비활성 루트 아래의 원본들.
        GameObject prefabs = Root("Prefabs");

        GameObject box = World("enemyBox", prefabs);
        box.tag = "Enemy";
        EnemyBoxMove boxMove = box.AddComponent<EnemyBoxMove>();
        boxMove.myBoxCol = box.AddComponent<BoxCollider2D>();
        boxMove.myBoxCol.size = new Vector2(0.4f, 0.4f);
        boxMove.myTriggerCol = Circle(box, 0.3f, true);
        boxMove.goBoxImg = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            boxMove.goBoxImg[i] = Sprite("goBoxImg" + i, box);
        }
        boxMove.myBoxImg = boxMove.goBoxImg[0].GetComponent<SpriteRenderer>();
        boxMove.hpText = World("hpText", box).AddComponent<TextMesh>();

        GameObject explosion = World("explosion", prefabs);
        explosion.AddComponent<ParticleSystem>();

        GameObject coin = Sprite("coin", prefabs);
        coin.AddComponent<CoinGet>().img = coin.GetComponent<SpriteRenderer>();

        GameObject ball = Sprite("ball", prefabs);
        ball.tag = "Bullet";
        Circle(ball, 0.1f, false);
        Bullet bullet = ball.AddComponent<Bullet>();
        bullet.myRigidbody2D = ball.AddComponent<Rigidbody2D>();
        bullet.goBall = ball;
        bullet.Yellow = new Color(1, 0.85f, 0.1f);
        Inspector(bullet, "ballSpeed", 400f);

        GameObject petBall = Sprite("petBall", prefabs);
        petBall.tag = "Bullet";
        Circle(petBall, 0.1f, false);
        PetBluetBullet petBullet = petBall.AddComponent<PetBluetBullet>();
        petBullet.myRigidbody2D = petBall.AddComponent<Rigidbody2D>();
        Inspector(petBullet, "ballSpeed", 400f);

        GameObject poo = World("poo", prefabs);
        poo.tag = "PetPooBomb";
        PetPooBomb pooBomb = poo.AddComponent<PetPooBomb>();
        pooBomb.myRigidbody2d = poo.AddComponent<Rigidbody2D>();
        pooBomb.myCircleCol2d = Circle(poo, 0.3f, true);
        pooBomb.pooIcon = Sprite("pooIcon", poo);
        pooBomb.pooBomb = Sprite("pooBomb", poo);
        pooBomb.pooBomb.transform.localScale = Vector3.zero;
        pooBomb.pooBomb.SetActive(false);

        GameObject itemBomb = World("goItemBomb", prefabs);
        ItemEggBomb eggBomb = itemBomb.AddComponent<ItemEggBomb>();
        eggBomb.myCircleCol = Circle(itemBomb, 0.3f, true);
        eggBomb.icon = Sprite("icon", itemBomb).GetComponent<SpriteRenderer>();
        eggBomb.myParticle = World("myParticle", itemBomb).AddComponent<ParticleSystem>();
        eggBomb.eggBg = Sprite("eggBg", itemBomb).GetComponent<SpriteRenderer>();
        eggBomb.eggBg.tag = "ItemBomb";
        eggBomb.bombCol = Circle(eggBomb.eggBg.gameObject, 3f, true);
        eggBomb.eggYellow = Sprite("eggYellow", itemBomb).GetComponent<SpriteRenderer>();
        eggBomb.eggChick = Sprite("eggChick", itemBomb).GetComponent<SpriteRenderer>();

        GameObject itemElectronic = World("goItemElectronic", prefabs);
        ItemLazor itemLazor = itemElectronic.AddComponent<ItemLazor>();
        itemLazor.myCircleCol = Circle(itemElectronic, 0.3f, true);
        itemLazor.icon = Sprite("icon", itemElectronic).GetComponent<SpriteRenderer>();
        itemLazor.myParticle = World("myParticle", itemElectronic).AddComponent<ParticleSystem>();

        GameObject itemPushObj = World("goItemPush", prefabs);
        ItemPush itemPush = itemPushObj.AddComponent<ItemPush>();
        itemPush.myCircleCol = Circle(itemPushObj, 0.3f, true);
        GameObject pushItemCol = World("pushItemCol", itemPushObj);
        pushItemCol.tag = "ItemPush";
        itemPush.pushItemCol = Circle(pushItemCol, 1.5f, true);
        itemPush.pushItemCol.enabled = false;
        itemPush.icon = Sprite("icon", itemPushObj).GetComponent<SpriteRenderer>();
        itemPush.myParticle = World("myParticle", itemPushObj).AddComponent<ParticleSystem>();

        GameObject itemTripleObj = World("goItemTriple", prefabs);
        ItemTriple triple = itemTripleObj.AddComponent<ItemTriple>();
        triple.myCircleCol = Circle(itemTripleObj, 0.3f, true);
        triple.icon = Sprite("icon", itemTripleObj).GetComponent<SpriteRenderer>();
        triple.myParticle = World("myParticle", itemTripleObj).AddComponent<ParticleSystem>();

        GameObject tutorial = Sprite("goTutorial", prefabs);

        Image uiCoin = UI("uiCoin", prefabs).AddComponent<Image>();

        //Pools
        GameObject poolGroup = Root("poolGroup");
        EnemySpawnManager spawnManager = poolGroup.AddComponent<EnemySpawnManager>();
        spawnManager.enemyObjectPool = Pool("enemyObjectPool", poolGroup, box);
        spawnManager.particleObjectPool = Pool("particleObjectPool", poolGroup, explosion);
        spawnManager.CoinParticleObjectPool = Pool("CoinParticleObjectPool", poolGroup, coin);
        EZObjectPool bulletPool = Pool("BulletObjectPool", poolGroup, ball);
        EZObjectPool petBulletPool = Pool("PetBulletObjectPool", poolGroup, petBall);
        EZObjectPool pooPool = Pool("PetPooObjectPool", poolGroup, poo);

        //Items
        GameObject itemSpawn = Root("goItemSpawnScript");
        ItemSpawnManager itemSpawnManager = itemSpawn.AddComponent<ItemSpawnManager>();
        itemSpawnManager.goItemBomb = itemBomb;
        itemSpawnManager.goItemElectronic = itemElectronic;
        itemSpawnManager.goItemPush = itemPushObj;
        itemSpawnManager.goItemTriple = itemTripleObj;
        itemSpawnManager.goTutorial = tutorial;

        //Player
        GameObject player = Root("player");
        player.tag = "Player";
        Circle(player, 0.3f, true);
        PlayerMove playerMove = player.AddComponent<PlayerMove>();
        playerMove.myCamera = myCamera;
        playerMove.trPlayer = player.transform;
        playerMove.BulletObjectPool = bulletPool;
        playerMove.myNeck = World("myNeck", player);
        playerMove.centerPos = playerMove.myNeck.transform;
        playerMove.chickWhite = Sprite("chickWhite", playerMove.myNeck);
        playerMove.chickYellow = Sprite("chickYellow", playerMove.myNeck);
        playerMove.shootingPos = World("shootingPos", playerMove.myNeck, 0, 0.35f).transform;
        playerMove.myLazor = Lazor("myLazor", playerMove.myNeck, "ItemLazor");
        playerMove.myLazor.AddComponent<LazorShooting>();
        World("pushPoint", player).AddComponent<PushPoint>();
        playerMove.petSlot = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            playerMove.petSlot[i] = World("petSlot" + i, player).transform;
        }

        //Pets
        GameObject petPool = Root("petPool");
        PetPool pets = petPool.AddComponent<PetPool>();
        pets.PetObj = new GameObject[4];

        GameObject petWhite = Pet("petWhite", petPool, out GameObject whiteNeck);
        PetMoveWhite moveWhite = petWhite.AddComponent<PetMoveWhite>();
        Inspector(moveWhite, "myPetNum", 1);
        moveWhite.myNeck = whiteNeck;
        moveWhite.centerPos = whiteNeck.transform;
        moveWhite.shootingPos = World("shootingPos", whiteNeck, 0, 0.3f).transform;
        moveWhite.PetBulletObjectPool = petBulletPool;
        pets.PetObj[0] = petWhite;

        GameObject petYellow = Pet("petYellow", petPool, out GameObject yellowNeck);
        PetMoveYellow moveYellow = petYellow.AddComponent<PetMoveYellow>();
        Inspector(moveYellow, "myPetNum", 2);
        moveYellow.myNeck = yellowNeck;
        moveYellow.myLazor = Lazor("myLazor", yellowNeck, "PetLazor");
        moveYellow.myLazorHead = Sprite("myLazorHead", yellowNeck, 0, 0.3f);
        pets.PetObj[1] = petYellow;

        GameObject petBrown = Pet("petBrown", petPool, out GameObject brownNeck);
        PetMoveBrown moveBrown = petBrown.AddComponent<PetMoveBrown>();
        Inspector(moveBrown, "myPetNum", 3);
        moveBrown.myNeck = brownNeck;
        moveBrown.myParticle = World("myParticle", petBrown).AddComponent<ParticleSystem>();
        moveBrown.goCircleCol2d = World("goCircleCol2d", petBrown);
        moveBrown.goCircleCol2d.tag = "ItemPush";
        Circle(moveBrown.goCircleCol2d, 1.5f, true);
        pets.PetObj[2] = petBrown;

        GameObject petChocolate = Pet("petChocolate", petPool, out GameObject chocolateNeck);
        PetMoveChocolate moveChocolate = petChocolate.AddComponent<PetMoveChocolate>();
        Inspector(moveChocolate, "myPetNum", 4);
        moveChocolate.myNeck = chocolateNeck;
        moveChocolate.myRigidbody = petChocolate.AddComponent<Rigidbody2D>();
        moveChocolate.myRigidbody.isKinematic = true;
        moveChocolate.myCircleCol = Circle(petChocolate, 0.2f, true);
        moveChocolate.PetPooObjectPool = pooPool;
        pets.PetObj[3] = petChocolate;

        //UI: 카메라 캔버스. 월드 1 = 192 픽셀.
        GameObject canvas = UI("Canvas", null);
        canvas.SetActive(false);
        canvas.transform.localScale = Vector3.one * (10f / 1920f);
        Canvas uiCanvas = canvas.AddComponent<Canvas>();
        uiCanvas.renderMode = RenderMode.ScreenSpaceCamera;
        uiCanvas.worldCamera = myCamera;
        canvas.AddComponent<GraphicRaycaster>();
        new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
        UIManager ui = canvas.AddComponent<UIManager>();

        PlayerUpgradeManager upgrade = UI("playerUpgradeMgr", canvas).AddComponent<PlayerUpgradeManager>();
        ui.playerUpgradeMgr = upgrade;

        ui.touchPannel = UI("touchPannel", canvas);
        ui.touchPannel.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        ui.goBlackFade = UI("goBlackFade", canvas);
        ui.goBlackFade.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        ui.whiteCircle = UI("whiteCircle", canvas);
        ui.whiteCircle.AddComponent<Image>();

        ui.txtScore = Label("txtScore", canvas, "", 0, 800);
        ui.txtCoin = Label("txtCoin", canvas, "0", 367, 880);
        ui.uiCoin = uiCoin;

        //Title
        ui.logo = Sprite("logo", canvas);
        ui.logo.transform.position = new Vector3(0, 9, 0);
        ui.logo1 = Sprite("logo1", ui.logo);
        ui.logo2 = Sprite("logo2", ui.logo);
        ui.logo3 = Sprite("logo3", ui.logo);
        ui.logo4 = Sprite("logo4", ui.logo);
        ui.logo5 = Sprite("logo5", ui.logo);
        ui.logo6 = Sprite("logo6", ui.logo);
        ui.logo7 = Sprite("logo7", ui.logo);
        ui.goTutorialHandle = Label("goTutorialHandle", canvas, "TOUCH TO START", 0, -300).gameObject;

        ui.btnSetting = Button("btnSetting", canvas, "SETTING", ui.GetBtnSetting, -497, 880);
        ui.btnInapp = Button("btnInapp", canvas, "SHOP", ui.GetButtonInapp, 400, -450);
        ui.imgBtnInapp = ui.btnInapp.GetComponent<Image>();
        ui.goPetBtn = Button("goPetBtn", canvas, "PET", ui.GetBtnPet, -400, -450);
        ui.imgBtnPet = ui.goPetBtn.GetComponent<Image>();

        ui.goBtnFireSpeed = Button("goBtnFireSpeed", canvas, "FIRE SPEED", upgrade.FireSpeedUpgrade, -391, -1500);
        ui.imgBtnFireSpd = ui.goBtnFireSpeed.GetComponent<Image>();
        ui.fireSpeedLevel = Label("fireSpeedLevel", ui.goBtnFireSpeed, "", 0, 40);
        ui.fireSpeedLevelPrice = Label("fireSpeedLevelPrice", ui.goBtnFireSpeed, "", 0, -40);
        ui.goBtnBallPower = Button("goBtnBallPower", canvas, "BALL POWER", upgrade.BallPowerUp, 0, -1500);
        ui.imgBtnBallPU = ui.goBtnBallPower.GetComponent<Image>();
        ui.ballPowerLevel = Label("ballPowerLevel", ui.goBtnBallPower, "", 0, 40);
        ui.ballPowerLevelIcon = Label("ballPowerLevelIcon", ui.goBtnBallPower, "", 0, 0);
        ui.ballPowerLevelPrice = Label("ballPowerLevelPrice", ui.goBtnBallPower, "", 0, -40);
        ui.goBtnRotateSpeed = Button("goBtnRotateSpeed", canvas, "ROTATE SPEED", upgrade.RotateSpeedUp, 391, -1500);
        ui.imgBtnRotSpd = ui.goBtnRotateSpeed.GetComponent<Image>();
        ui.rotateSpeedLevel = Label("rotateSpeedLevel", ui.goBtnRotateSpeed, "", 0, 40);
        ui.rotateSpeedLevelPrice = Label("rotateSpeedLevelPrice", ui.goBtnRotateSpeed, "", 0, -40);

        upgrade.btnFire = ui.goBtnFireSpeed;
        upgrade.btnBall = ui.goBtnBallPower;
        upgrade.btnRot = ui.goBtnRotateSpeed;
        upgrade.txtFireSpeedPrice = ui.fireSpeedLevelPrice;
        upgrade.txtPowerUpPrice = ui.ballPowerLevelPrice;
        upgrade.txtRotateSpeedPrice = ui.rotateSpeedLevelPrice;

        //Dead UI
        ui.deadUILayout = UI("deadUILayout", canvas);
        ui.deadUILayout.SetActive(false);
        ui.DeadParticle = UI("DeadParticle", ui.deadUILayout).AddComponent<ParticleSystem>();
        ui.deadCharacter = Sprite("deadCharacter", ui.deadUILayout);
        ui.btnDeadUIBOX = Button("btnDeadUIBOX", ui.deadUILayout, "CONTINUE", ui.GetBtnContinue, 0, -200);
        ui.iconAds = UI("iconAds", ui.deadUILayout, 150, -200);
        ui.iconAds.AddComponent<Image>();
        ui.txtContinue = Label("txtContinue", ui.deadUILayout, "Continue?", 0, 200).gameObject;
        ui.goSliderDead = UI("goSliderDead", ui.deadUILayout, 0, -350);
        ui.sliderDead = ui.goSliderDead.AddComponent<Slider>();
        ui.sliderDead.maxValue = 5;
        ui.sliderDead.value = 5;
        ui.goTearsSliderL = UI("goTearsSliderL", ui.deadUILayout, -100, 0);
        ui.tearsSliderLeft = ui.goTearsSliderL.AddComponent<Slider>();
        ui.goTearsSliderR = UI("goTearsSliderR", ui.deadUILayout, 100, 0);
        ui.tearsSliderRight = ui.goTearsSliderR.AddComponent<Slider>();
        ui.btnDeadClose = Button("btnDeadClose", ui.deadUILayout, "X", ui.DeadUIOFF, 400, 600);

        //Ending UI
        ui.endingLayout = UI("endingLayout", canvas);
        ui.endingLayout.SetActive(false);
        ui.textEndingColor = new Color(1, 0.8f, 0.2f);
        ui.scoreText = Label("scoreText", ui.endingLayout, "SCORE", 0, 500).gameObject;
        ui.goBestScore = UI("goBestScore", ui.endingLayout, 0, 250);
        ui.bestScore = Label("bestScore", ui.goBestScore, "", 0, 0);
        ui.goIMGRewardBG = UI("goIMGRewardBG", ui.endingLayout, 250, -200);
        ui.goIMGRewardBG.AddComponent<Image>();
        ui.txtRewardBOX = Label("txtRewardBOX", ui.goIMGRewardBG, "", 0, 0);
        ui.getCoinButton = Button("getCoinButton", ui.endingLayout, "GET COINS (AD)", ui.GetButtonReward, 0, -200);
        ui.txtRewardCoin = Label("txtRewardCoin", ui.getCoinButton, "", 0, -40);
        ui.endingFoodImg = World("endingFoodImg", ui.endingLayout);
        ui.foodImg = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            ui.foodImg[i] = Sprite("foodImg" + i, ui.endingFoodImg);
        }
        ui.facebookButton = Button("facebookButton", ui.endingLayout, "FACEBOOK", ui.OnFacebookButton, -300, -500);
        ui.YoutubeButton = Button("YoutubeButton", ui.endingLayout, "YOUTUBE", ui.OnYoutubeButton, -300, -500);
        ui.ratingButton = Button("ratingButton", ui.endingLayout, "RATE", ui.OnRateButton, -100, -500);
        ui.RankingButton = Button("RankingButton", ui.endingLayout, "RANKING", ui.OnRankingButton, 100, -500);
        ui.ReplayButton = Button("ReplayButton", ui.endingLayout, "REPLAY", ui.GetButtonReplay, 300, -500);

        //Setting UI
        ui.settingLayout = UI("settingLayout", canvas);
        ui.settingLayout.SetActive(false);
        PauseSetting pause = ui.settingLayout.AddComponent<PauseSetting>();
        pause.pauseLayoutGroup = ui.settingLayout;
        GameObject btnBGM = Button("btnBGM", ui.settingLayout, "MUSIC", pause.GetButtonBGM, -150, 100);
        pause.btnBGMOFF = Label("btnBGMOFF", btnBGM, "OFF", 0, -40).gameObject;
        GameObject btnSFX = Button("btnSFX", ui.settingLayout, "SOUND", pause.GetButtonSFX, 150, 100);
        pause.btnSFXOFF = Label("btnSFXOFF", btnSFX, "OFF", 0, -40).gameObject;
        pause.btnResume = Button("btnResume", ui.settingLayout, "RESUME", pause.GetButtonRESUME, 0, -100);
        Button("btnClose", ui.settingLayout, "CLOSE", pause.GetButtonClose, 0, -250);

        //Pet UI
        ui.petLayout = UI("petLayout", canvas);
        PetUIManager petUI = ui.petLayout.AddComponent<PetUIManager>();
        BuildPetUI(petUI, ui);

        //Inapp UI
        ui.inappLayout = UI("inappLayout", canvas);
        ui.inappLayout.SetActive(false);
        InappManager inapp = ui.inappLayout.AddComponent<InappManager>();
        BuildInappUI(inapp, uiCoin);

        //Game data
        GameObject gameData = Root("GameDataManager");
        GameDataManager data = gameData.AddComponent<GameDataManager>();
        data.player = player;
        data.goItemSpawnScript = itemSpawn;
        data.poolGroup = poolGroup;
        data.petUIScritp = ui.petLayout;
        data.petPool = petPool;
        data.ballPower = 1;
        data.EnemyBoxSpawnSpeed = 0.5f;
        data.petPooPower = 3;
        data.petColorIhave = new int[4];
        data.petLv = new int[4];
        data.petSlotData = new int[4];
        data.petPrice = new int[4];
        data.petUpgradePrice = new int[4];

        //깨어나는 순서: GameDataManager가 UIManager보다 먼저.
        audio.SetActive(true);
        iap.SetActive(true);
        cam.SetActive(true);
        gameData.SetActive(true);
        canvas.SetActive(true);
    }

    static void BuildPetUI(PetUIManager petUI, UIManager ui)
    {
        GameObject layout = petUI.gameObject;
        string[] names = { "White", "Yellow", "Brown", "Chocolate" };

        petUI.backBtn = Button("backBtn", layout, "BACK", petUI.GetBtnBack, -300, 880);
        petUI.iconChicketn = UI("iconChicketn", layout, 1288, 700);
        petUI.iconChicketn.AddComponent<Image>();
        petUI.iconAddSlot = Button("iconAddSlot", layout, "+", petUI.GetBtnPetSlotAdd, 437, 700);
        petUI.imgEmptySlot = UI("imgEmptySlot", layout).AddComponent<Image>();
        petUI.imgEmptySlot.sprite = new Sprite { name = "emptySlot" };
        petUI.imgEmptySlot.gameObject.SetActive(false);

        petUI.petSlot = new GameObject[4];
        petUI.txtPetEmptySlot = new Text[4];
        petUI.petIconSet = new GameObject[4];
        petUI.petEggIcon = new GameObject[4];
        petUI.petChickIcon = new GameObject[4];
        petUI.petGetTimerBtn = new GameObject[4];
        petUI.onTheRightBtn = petUI.petGetTimerBtn;
        petUI.followBtn = new GameObject[4];
        petUI.goPetNameTxt = new GameObject[4];
        petUI.petTimeLeft = new Text[4];

        for (int i = 0; i < 4; i++)
        {
            petUI.petSlot[i] = UI("petSlot" + i, layout, 1550, 700);
            petUI.petSlot[i].AddComponent<Image>();
            petUI.txtPetEmptySlot[i] = Label("txtPetEmptySlot" + i, petUI.petSlot[i], "Follow", 0, -60);

            GameObject set = UI("petIconSet" + i, layout, 0, -1300);
            petUI.petIconSet[i] = set;
            petUI.petEggIcon[i] = UI("petEggIcon" + i, set, -400, 0);
            petUI.petEggIcon[i].AddComponent<Image>().sprite = new Sprite { name = "egg" + names[i] };
            petUI.petChickIcon[i] = UI("petChickIcon" + i, set, -400, 0);
            petUI.petChickIcon[i].AddComponent<Image>().sprite = new Sprite { name = "chick" + names[i] };
            petUI.goPetNameTxt[i] = Label("goPetNameTxt" + i, set, names[i], -152, 52).gameObject;

            PetGetButtonOnTheRight onTheRight = Button("petGetTimerBtn" + i, set, "", null, 300, 0).AddComponent<PetGetButtonOnTheRight>();
            onTheRight.GetComponent<Button>().onClick.AddListener(onTheRight.GetButtonOnTheRight);
            onTheRight.myPetDataNum = i;
            onTheRight.myBtn = onTheRight.gameObject;
            petUI.petTimeLeft[i] = Label("petTimeLeft" + i, onTheRight.gameObject, "", 0, 40);
            onTheRight.goTxtTime = petUI.petTimeLeft[i].gameObject;
            onTheRight.goTxtPrice = Label("goTxtPrice" + i, onTheRight.gameObject, "", 0, -40).gameObject;
            onTheRight.goTxtLv = Label("goTxtLv" + i, onTheRight.gameObject, "", 0, 40).gameObject;
            onTheRight.goTxtLvUpPrice = Label("goTxtLvUpPrice" + i, onTheRight.gameObject, "", 0, -40).gameObject;
            petUI.petGetTimerBtn[i] = onTheRight.gameObject;

            FollowBtnWhite follow = Button("followBtn" + i, set, "", null, 0, -44).AddComponent<FollowBtnWhite>();
            follow.GetComponent<Button>().onClick.AddListener(follow.GetBtnFollow);
            follow.myPetNUM = i + 1;
            follow.btnBorder = UI("btnBorder" + i, follow.gameObject);
            follow.arrow = UI("arrow" + i, follow.gameObject);
            follow.follow = Label("follow" + i, follow.gameObject, "Follow", 0, 0);
            follow.goPetName = petUI.goPetNameTxt[i];
            petUI.followBtn[i] = follow.gameObject;
        }

        petUI.whiteCircle = ui.whiteCircle;
        petUI.crackAnimationGroup = UI("crackAnimationGroup", layout);
        petUI.crackAnimationGroup.SetActive(false);
        petUI.goPetColorIcon = UI("goPetColorIcon", petUI.crackAnimationGroup);
        petUI.goPetColorIcon.AddComponent<Image>();
        petUI.goPetColorIcon.SetActive(false);
        petUI.goPetColorChick = UI("goPetColorChick", petUI.crackAnimationGroup);
        petUI.goPetColorChick.AddComponent<Image>();
        petUI.goPetColorChick.SetActive(false);
        petUI.crack_0 = UI("crack_0", petUI.crackAnimationGroup);
        petUI.crack_0.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        petUI.crack_1 = UI("crack_1", petUI.crackAnimationGroup);
        petUI.crack_1.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        petUI.gotchatxt = Label("gotchatxt", petUI.crackAnimationGroup, "", 0, 600);
        petUI.petGetBtn = Button("petGetBtn", petUI.crackAnimationGroup, "OK", petUI.GetBtnGotchaPopup, 0, -600);
        petUI.petGetBtn.SetActive(false);
        petUI.strPetColor = "little";
    }

    static void BuildInappUI(InappManager inapp, Image uiCoin)
    {
        GameObject layout = inapp.gameObject;
        inapp.inappLayoutGroup = layout;
        inapp.uiCoin = uiCoin;
        inapp.logo0 = UI("logo0", layout, -300, 800).GetComponent<RectTransform>();
        inapp.logo1 = UI("logo1", layout, -100, 800).GetComponent<RectTransform>();
        inapp.logo2 = UI("logo2", layout, 100, 800).GetComponent<RectTransform>();
        inapp.logo3 = UI("logo3", layout, 300, 800).GetComponent<RectTransform>();
        inapp.btnBack = Button("btnBack", layout, "CLOSE", inapp.GetbtnClose, -1000, 880).GetComponent<RectTransform>();
        Button("btnRestore", layout, "RESTORE", inapp.GetButtonRestore, 400, 880);

        inapp.ModeGroup = UI("ModeGroup", layout, 1600, 469);
        inapp.goBtnSetYellowBUY = Button("goBtnSetYellowBUY", inapp.ModeGroup, "NO ADS + YELLOW CHICK", inapp.BuyNoADS, 0, 0);
        inapp.goBtnSetYellowMode = Button("goBtnSetYellowMode", inapp.ModeGroup, "YELLOW MODE", inapp.GetButtonYellowChickenMode, 0, 0);
        inapp.goBtnSetWhiteMode = Button("goBtnSetWhiteMode", inapp.ModeGroup, "WHITE MODE", inapp.GetButtonYellowChickenMode, 0, 0);

        inapp.inappYellowChickenMode = UI("inappYellowChickenMode", layout, 0, 469).GetComponent<RectTransform>();
        InappAnimation animation = inapp.inappYellowChickenMode.gameObject.AddComponent<InappAnimation>();
        animation.thisGO = animation.gameObject;
        animation.chick0 = UI("chick0", animation.gameObject, -200, 0).GetComponent<RectTransform>();
        animation.chick1 = UI("chick1", animation.gameObject, 0, 0).GetComponent<RectTransform>();
        animation.chicken = UI("chicken", animation.gameObject, 200, 0).GetComponent<RectTransform>();

        inapp.inappChicks1 = Button("inappChicks1", layout, "10,000 COINS", inapp.BuyCoin1, 1600, 201).GetComponent<RectTransform>();
        inapp.inappChicks2 = Button("inappChicks2", layout, "100,000 COINS", inapp.BuyCoin2, 1600, -45).GetComponent<RectTransform>();
        inapp.inappChicks3 = Button("inappChicks3", layout, "1,000,000 COINS", inapp.BuyCoin3, 1600, -294).GetComponent<RectTransform>();
        inapp.inappFireSpeed = Button("inappFireSpeed", layout, "FIRE SPEED +5", inapp.BuyFireSpeed, -391, -1510).GetComponent<RectTransform>();
        inapp.txtFireLv = Label("txtFireLv", inapp.inappFireSpeed.gameObject, "", 0, -40);
        inapp.inappBallPower = Button("inappBallPower", layout, "BALL POWER +5", inapp.BuyBallPower, 0, -1510).GetComponent<RectTransform>();
        inapp.txtBallLv = Label("txtBallLv", inapp.inappBallPower.gameObject, "", 0, -40);
        inapp.inappRotateSpeed = Button("inappRotateSpeed", layout, "ROTATE SPEED +5", inapp.BuyRotateSpeed, 391, -1510).GetComponent<RectTransform>();
        inapp.txtRotateLv = Label("txtRotateLv", inapp.inappRotateSpeed.gameObject, "", 0, -40);

        inapp.loadingObj = Label("loadingObj", layout, "LOADING...", 0, 0).gameObject;
        inapp.loadingObj.SetActive(false);
    }

    //비활성 루트: 다 만든 뒤 순서대로 켠다.
    static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject World(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject UI(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        return go;
    }

    static GameObject Sprite(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = World(name, parent, x, y);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return go;
    }

    static Text Label(string name, GameObject parent, string text, float x, float y)
    {
        Text label = UI(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Button(string name, GameObject parent, string caption, UnityAction onClick, float x, float y)
    {
        GameObject go = UI(name, parent, x, y);
        go.AddComponent<Image>();
        Label(name, go, caption, 0, 0);
        Button button = go.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return go;
    }

    static CircleCollider2D Circle(GameObject go, float radius, bool isTrigger)
    {
        CircleCollider2D col = go.AddComponent<CircleCollider2D>();
        col.radius = radius;
        col.isTrigger = isTrigger;
        return col;
    }

    static GameObject Lazor(string name, GameObject neck, string tag)
    {
        GameObject lazor = Sprite(name, neck, 0, 5.3f);
        lazor.tag = tag;
        BoxCollider2D col = lazor.AddComponent<BoxCollider2D>();
        col.size = new Vector2(0.3f, 10f);
        col.isTrigger = true;
        return lazor;
    }

    static GameObject Pet(string name, GameObject petPool, out GameObject neck)
    {
        GameObject pet = Sprite(name, petPool);
        neck = World("myNeck", pet);
        return pet;
    }

    static EZObjectPool Pool(string name, GameObject parent, GameObject template)
    {
        EZObjectPool pool = World(name, parent).AddComponent<EZObjectPool>();
        pool.Template = template;
        return pool;
    }

    //인스펙터의 [SerializeField] private 값.
    static void Inspector(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
