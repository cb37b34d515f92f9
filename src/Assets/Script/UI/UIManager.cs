/*
 * Drives the game's screen flow from one scene object: the title screen with logo and upgrade
 * buttons, the death screen with a timed continue offer, and the ending screen with score, a coin
 * reward multiplier and share buttons. Awake hides every element through UISetting and then plays
 * the title entrance. TitleUIOff or TitleResume slide the title away, DeadUION opens the death
 * screen, and from there ContinueSuccess resumes play or DeadUIOFF leads on to EndingUION. Almost
 * every transition is a DOTween animation, so elements are switched on before they animate and
 * switched off only in tween OnComplete callbacks or Invoke timers. Scores and coins are read from
 * and written to GameDataManager.Instance, and replay reloads the "main" scene, which rebuilds all
 * of this state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

using PaperPlaneTools;

using Facebook.Unity;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so the most recently awakened UIManager is the one
    /// other scripts reach.
    /// </summary>
    public static UIManager Instance;


    //FadeIN 결과창 page
    public GameObject goBlackFade;
    //Touch Disable Panel
    public GameObject touchPannel; 
    //White Circle Animation target
    public GameObject whiteCircle;   
    //point get once
    bool isStartCoinSet;
    //////
   
    [Header("Title UI")]
    //Start Setting button
    public GameObject btnSetting;
    //settingLayout
    public GameObject settingLayout;
    //inappLayout
    public GameObject inappLayout;
    //dead UI
    public GameObject deadUILayout;
    //Pet UI
    public GameObject petLayout;
    //title UI
    public GameObject titleLayout;
    //inapp button
    public GameObject btnInapp;
	 //upgrade manager script
    public PlayerUpgradeManager playerUpgradeMgr;
	//start logo logo obj
    public GameObject logo;
	//start Logo obj
	public GameObject logo1;
	//start Logo obj
	public GameObject logo2;
	//start Logo obj
	public GameObject logo3;
	//start Logo obj
	public GameObject logo4;
	//start Logo obj
	public GameObject logo5;
	//start Logo obj
	public GameObject logo6;
	//start Logo obj
	public GameObject logo7;
    //fireSpeedBtn
    public GameObject goBtnFireSpeed;
    //ballPower 
    public GameObject goBtnBallPower;
    //rotateSpeed
    public GameObject goBtnRotateSpeed;
    //PetBtn
    public GameObject goPetBtn;


    //Status Text
    //start box UI fireSpeed Level
    public Text fireSpeedLevel;
    //start box UI fireSpeed Price
    public Text fireSpeedLevelPrice;
    //ball Power text
    public Text ballPowerLevel;
    //ball Power text cond form
    public Text ballPowerLevelIcon;
    //ball Power price text cond form
    public Text ballPowerLevelPrice;
    //rotateSpeedLevel
    public Text rotateSpeedLevel;
    //rotateSpeedLevelPrice
    public Text rotateSpeedLevelPrice;

    //튜토리얼 점점점
    public GameObject goTutorialHandle;

    //Quick button images
    public Image imgBtnInapp;
    /// <summary>
    /// Together with imgBtnInapp, these images are switched off as a group by QuickBtnOFF.
    /// </summary>
    public Image imgBtnPet;
    public Image imgBtnFireSpd;
    public Image imgBtnBallPU;
    public Image imgBtnRotSpd;

    /// <summary>
    /// Elements of the continue offer shown by DeadUION; each one starts inactive after UISetting
    /// and is scaled in from zero.
    /// </summary>
    [Header("Dead UI")]
    //btnDeadUIBOX
    public GameObject btnDeadUIBOX;
    //deadCharacter
    public GameObject deadCharacter;
    //btnDeadClose
    public GameObject btnDeadClose;
    //iconAds
    public GameObject iconAds;
    //txtContinue
    public GameObject txtContinue;
    //goSliderDead
    public GameObject goSliderDead;
    // Continue Time KeepSlider Deac
    public Slider sliderDead; 
    //goTearsSliderL
    public GameObject goTearsSliderL;
    //goTearsSliderR
    public GameObject goTearsSliderR;
    // Dead Character buTearsLeft
    public Slider tearsSliderLeft; 
    // Dead Character buTearsRight
    public Slider tearsSliderRight; 
    //Dead Particle
    public ParticleSystem DeadParticle; 

    /// <summary>
    /// Elements filled in and animated by EndingUION once the run is over.
    /// </summary>
    [Header("Ending UI")]
    //Ending 
    public GameObject endingLayout;
    //goIMGRewardBG
    public GameObject goIMGRewardBG;
    //txtRewardBOX
    public Text txtRewardBOX;
    //EndingScoreText
    public GameObject scoreText; 
    //ending Score Prop
    public Color textEndingColor;
    /// <summary>
    /// Filled with "BEST  " followed by gameScoreBest, then stretched in from zero X scale.
    /// </summary>
    public Text bestScore;
    /// <summary>
    /// Shows rewardCoin, the coins earned this run multiplied by the reward box multiplier.
    /// </summary>
    public Text txtRewardCoin;
    // best score box
    public GameObject goBestScore;
    // ending food image
    public GameObject endingFoodImg;
    // food image array
    public GameObject[] foodImg;
    /// <summary>
    /// Its Button is disabled when there is nothing to claim and after coins are granted, so a
    /// reward cannot be taken twice from one ending.
    /// </summary>
    public GameObject getCoinButton;
    /// <summary>
    /// Only one of facebookButton and YoutubeButton is active on each ending; FacebookOrYoutube
    /// makes the choice.
    /// </summary>
    public GameObject facebookButton;
    public GameObject YoutubeButton;
    public GameObject ratingButton;
    public GameObject RankingButton;
    public GameObject ReplayButton;

    /// <summary>
    /// Elements shown during play and used by the coin fly-in animation.
    /// </summary>
    [Header("Score UI")]
    //point Image UI
    public Image uiCoin;
    // inGame Score TEXT
    public Text txtScore; 
    // inGame Coin TEXT
    public Text txtCoin;  
    // StartCoin
    public int startCoin; 
    //rewardCoin;
    private int rewardCoin;
    /// <summary>
    /// Reset to false on each EndingUION; CoinRewardSuccess sets it so repeated ad callbacks grant
    /// the reward only once.
    /// </summary>
    private bool watchRewardAdsOnce;
    //Continue Ads Once
    public bool RevivalOnce;
    //Rate Ask once
    bool askOnce;

    /// <summary>
    /// Instance is assigned first so code called from the following steps can already reach this
    /// manager. AudioManager.Instance must already be set when this runs, or the BGM calls fail.
    /// </summary>
    private void Awake()
    {


        Instance = this;
        // UISetting must run before TitleUION: it hides every element and collapses the pet and
        // shop buttons to scale zero, and the title entrance then animates them back in.
        UISetting();
        TitleUION();
        // UpgradeButtonOn also runs inside TitleUION; each call kills the running button tweens
        // before starting new ones, so the repeat only restarts the slide-in.
        UpgradeButtonOn();

        AudioManager.Instance.SetBGM("bgm");
        // Starts the "bgm" track set one line above; the meaning of the arguments lies in
        // AudioManager.
        AudioManager.Instance.PlayBGM(true, 5);

        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Runs each time this object is enabled, so the level labels show the current GameDataManager
    /// values whenever the UI comes back.
    /// </summary>
    private void OnEnable()
    {
        UpgradeSetting();
    }

    /// <summary>
    /// The "RateAskOnce" flag is stored in ObscuredPrefs, so once the best score reaches 5000 the
    /// rating popup appears a single time across all sessions. Example: gameScoreBest 5200 with the
    /// flag unset shows the popup and saves true; the next launch reads true and skips it.
    /// </summary>
    private void AskRateOnce()
    {
        askOnce = ObscuredPrefs.GetBool("RateAskOnce", false);
        if (GameDataManager.Instance.gameScoreBest >= 5000 && !askOnce)
        {
            RatePopup();
            askOnce = true;
            ObscuredPrefs.SetBool("RateAskOnce", askOnce);
        }
    }

    /// <summary>
    /// Cross-promotion ads are queued only outside no-ads mode, while the privacy window call runs
    /// in both modes.
    /// </summary>
    private void Start()
    {
        //크로스프로모션
        if(!GameDataManager.Instance.isNoadsMode)
        {
            Percent.CrossPromotion.addShowAdsToQueue();
        }
        Percent.CrossPromotion.showPrivacyWindow(true);
    }

    /// <summary>
    /// UI Setting Function
    /// </summary>

    private void UISetting()
    {
        // The rate check runs here, during Awake, so it uses the best score that was already
        // loaded and not the one from the run about to start.
        AskRateOnce();

        if (!goTutorialHandle.activeSelf)
        {
            // The tutorial hint is forced active so UpgradeButtonOn can scale it in from zero.
            goTutorialHandle.SetActive(true);
        }
        //setting UI Active Once
        settingLayout.SetActive(true);
        // Switching the layout on and straight off lets its components run their first activation
        // (Awake and OnEnable) during setup, without the panel ever being shown.
        settingLayout.SetActive(false);

        //upgrade manager Setting
        playerUpgradeMgr.PriceSetting();

        //Text Score Setting
        txtScore.text = string.Empty;
        // "N0" formats with group separators and no decimals, following the current culture; for
        // example 12345 becomes "12,345".
        txtCoin.text = GameDataManager.Instance.gameCoin.ToString("N0");

        //Touch Disable
        touchPannel.SetActive(true);

        //BlackImg false in InGame
        goBlackFade.SetActive(false);

        //whiteCircle false in InGame
        whiteCircle.SetActive(false);

        //petBtn
        goPetBtn.GetComponent<RectTransform>().DOScale(0, 0);

        //btnInapp
        btnInapp.GetComponent<RectTransform>().DOScale(0, 0);

        //settingLayout
        settingLayout.SetActive(false);

        //btnDeadUIBOX
        btnDeadUIBOX.SetActive(false);

        //deadCharacter
        deadCharacter.SetActive(false);

        //btnDeadClose
        btnDeadClose.SetActive(false);

        //iconAds
        iconAds.SetActive(false);

        //txtContinue
        txtContinue.SetActive(false);

        //goSliderDead
        goSliderDead.SetActive(false);

        //goTearsSliderL
        goTearsSliderL.SetActive(false);

        //goTearsSliderR
        goTearsSliderR.SetActive(false);

        //goBestScore
        goBestScore.SetActive(false);

        //getCoinButton
        getCoinButton.SetActive(false);

        //facebook || youtube
        facebookButton.SetActive(false);
        // From here on UISetting deactivates every button, logo and ending element, and
        // StartUISetActiveTrue or the dead and ending methods switch them back on as needed.
        YoutubeButton.SetActive(false);

        //ratingButton
        ratingButton.SetActive(false);

        //RankingButton
        RankingButton.SetActive(false);

        //ReplayButton
        ReplayButton.SetActive(false);

        //logo
        logo.SetActive(false);

        //logo1
        logo1.SetActive(false);

        //logo2
        logo2.SetActive(false);

        //logo3
        logo3.SetActive(false);

        //logo4
        logo4.SetActive(false);

        //logo5
        logo5.SetActive(false);

        //logo6
        logo6.SetActive(false);

        //logo7
        logo7.SetActive(false);

        //isStartCoin
        isStartCoinSet = false;

        //RevivalOnce
        RevivalOnce = false;

    }
    /// <summary>
    /// InGame UI Update
    /// </summary>
    public void UIUpdate()
    {
        //point score Update
        txtScore.text = GameDataManager.Instance.gameScore.ToString("N0");
        //point coin update;
        txtCoin.text = GameDataManager.Instance.gameCoin.ToString("N0");
    }

    /// <summary>
    /// upgrade Setting
    /// </summary>
    public void UpgradeSetting()
    {
        // Prices are refreshed before the level labels are written, so both show the same upgrade
        // state.
        playerUpgradeMgr.PriceSetting();
        //fireSPeedLevel TEXT
        fireSpeedLevel.text = "Lv." + GameDataManager.Instance.fireSpeedLv.ToString("N0");

        //ballPowerlevelIcon Text;
        ballPowerLevelIcon.text = GameDataManager.Instance.ballPower.ToString("N0");

        //ballPowerlevel Text;
        ballPowerLevel.text = "Lv." + GameDataManager.Instance.ballPower.ToString("N0");

        //rotateSpeedLevel
        rotateSpeedLevel.text = "Lv." + GameDataManager.Instance.rotateSpeedLv.ToString("N0");
    }



    /// <summary>
    /// Title UI ON Layout OFF
    /// </summary>
    public void TitleUION()
    {
        // The objects are activated before any tween starts, because LogoAnimationON and
        // UpgradeButtonOn animate their transforms.
        StartUISetActiveTrue();
        LogoAnimationON();
        UpgradeButtonOn();
        //Touch Enable
        touchPannel.SetActive(true);
    }

    /// <summary>
    /// Slides the title away; the buttons and logos are deactivated only after the pet button
    /// finishes scaling out, in StartUISetActiveFalse.
    /// </summary>
    public void TitleUIOff()
    {
        LogoAnimationOff();
        UpgradeButtonOff();
    }


    /// <summary>
    /// Same slide-out as TitleUIOff, except that the completion step leaves petLayout and
    /// inappLayout alone, so a panel opened just before (the pet or shop screen) stays visible.
    /// </summary>
    public void TitleResume()
    {
        LogoAnimationOff();
        StartUIResume();
    }

    /// <summary>
    /// Every logo tween is killed first so a fly-out from LogoAnimationOff cannot keep running
    /// against the entrance.
    /// </summary>
    public void LogoAnimationON() //시작 애니매이션
    {
        logo.transform.DOKill();
        logo1.transform.DOKill();
        logo2.transform.DOKill();
        logo3.transform.DOKill();
        logo4.transform.DOKill();
        logo5.transform.DOKill();
        logo6.transform.DOKill();
        logo7.transform.DOKill();

        logo.SetActive(true);
        // The main logo moves to world Y 2.7. The letters then pop in from zero scale with delays
        // between 0.5 and 1.2 seconds, and each letter's animation lasts 0.5 seconds, so the whole
        // entrance finishes about 1.7 seconds after the call.
        logo.transform.DOMoveY(2.7f, 0.5f).SetEase(Ease.OutBack);

        //electricity
        logo1.SetActive(true);
        logo1.transform.localScale = Vector2.zero;
        logo1.transform.DOScale(1, 0.5f)
            .SetDelay(0.5f)
            .SetEase(Ease.OutBounce);

        //E
        logo2.SetActive(true);
        logo2.transform.localScale = Vector2.zero;
        logo2.transform.DOScale(1, 0.5f)
            .SetDelay(0.7f)
            .SetEase(Ease.OutBounce);

        //L
        logo3.SetActive(true);
        logo3.transform.localScale = Vector2.zero;
        logo3.transform.DOScale(1, 0.5f)
            .SetDelay(0.9f)
            .SetEase(Ease.OutBounce);

        //E
        logo4.SetActive(true);
        logo4.transform.localScale = Vector2.zero;
        logo4.transform.DOScale(1, 0.5f)
            .SetDelay(1.1f)
            .SetEase(Ease.OutBounce);

        //C
        logo5.SetActive(true);
        logo5.transform.localScale = Vector2.zero;
        logo5.transform.DOScale(1, 0.5f)
            .SetDelay(0.9f)
            .SetEase(Ease.OutBounce);

        //trick
        logo6.SetActive(true);
        logo6.transform.localScale = Vector2.zero;
        logo6.transform.DOScale(1, 0.5f)
            .SetDelay(1.2f)
            .SetEase(Ease.OutBounce);

        logo7.SetActive(true);
        logo7.transform.localScale = Vector2.zero;
        logo7.transform.DOScale(1, 0.5f)
            .SetDelay(0.7f)
            .SetEase(Ease.OutBounce);
    }

    /// <summary>
    /// The logo grows to 1.2 and flies up to world Y 9, starting 0.25 seconds in. The letter tweens
    /// are only killed here; the logo objects are deactivated later in StartUISetActiveFalse or
    /// StartUIResume.
    /// </summary>
    public void LogoAnimationOff()
    {
        logo.transform.DOKill();
        logo1.transform.DOKill();
        logo2.transform.DOKill();
        logo3.transform.DOKill();
        logo4.transform.DOKill();
        logo5.transform.DOKill();
        logo6.transform.DOKill();
        logo7.transform.DOKill();

        logo.transform.DOScale(1.2f, 0.5f);
        logo.transform.DOMoveY(9f, 0.5f)
            .SetDelay(0.25f);
    }

    /// <summary>
    /// Shared by Awake and TitleUION to animate the title controls in. The tutorial hint grows from
    /// zero after 0.3 seconds.
    /// </summary>
    private void UpgradeButtonOn()
    {
        goTutorialHandle.transform.localScale = Vector2.zero;

        goTutorialHandle.transform.DOScale(1, 0.5f).SetDelay(0.3f);

        // Tweens still running from a slide-off are killed before the upgrade buttons rise to
        // anchored Y -737, so the two animations never fight over the same RectTransform.
        playerUpgradeMgr.PriceSetting();
        //SetDelay
        goBtnFireSpeed.GetComponent<RectTransform>().DOKill();
        goBtnBallPower.GetComponent<RectTransform>().DOKill();
        goBtnRotateSpeed.GetComponent<RectTransform>().DOKill();

        //uiButton
        goBtnFireSpeed.GetComponent<RectTransform>().DOAnchorPosY(-737, 0.5f)
            .SetEase(Ease.OutBack).SetDelay(0.5f);
        // The buttons start with delays of 0.5, 0.7 and 0.9 seconds, so they arrive one after
        // another from left to right.
        goBtnBallPower.GetComponent<RectTransform>().DOAnchorPosY(-737, 0.5f)
            .SetEase(Ease.OutBack).SetDelay(0.7f);
        goBtnRotateSpeed.GetComponent<RectTransform>().DOAnchorPosY(-737, 0.5f)
            .SetEase(Ease.OutBack).SetDelay(0.9f);

        goPetBtn.GetComponent<RectTransform>()
            .DOScale(1, 0.5f).SetEase(Ease.OutBack).SetDelay(0.5f);

        btnInapp.GetComponent<RectTransform>().DOScale(1, 0.5f)
            .SetEase(Ease.OutBack).SetDelay(0.6f);

        // Brings the settings button back to anchored X 92, the opposite of the move to -930 in
        // GetButtonInapp.
        btnSetting.GetComponent<RectTransform>().DOAnchorPosX(92, 0.3f);
    }

    /// <summary>
    /// Upgrade buttons drop to anchored Y -1500 in 0.3 seconds, and the pet and shop buttons shrink
    /// over 0.5 seconds.
    /// </summary>
    private void UpgradeButtonOff()
    {
        goTutorialHandle.transform.DOScale(0, 0.5f).SetDelay(0.2f);

        goBtnFireSpeed.GetComponent<RectTransform>().DOKill();
        goBtnBallPower.GetComponent<RectTransform>().DOKill();
        goBtnRotateSpeed.GetComponent<RectTransform>().DOKill();

        goBtnFireSpeed.GetComponent<RectTransform>().DOAnchorPosY(-1500, 0.3f);
        goBtnBallPower.GetComponent<RectTransform>().DOAnchorPosY(-1500, 0.3f);
        goBtnRotateSpeed.GetComponent<RectTransform>().DOAnchorPosY(-1500, 0.3f);

        btnInapp.GetComponent<RectTransform>().DOScale(0, 0.5f);

        // StartUISetActiveFalse runs only when this 0.5 second scale-out completes, so the objects
        // stay active long enough for the exit animation to be seen.
        goPetBtn.GetComponent<RectTransform>().DOScale(0, 0.5f).
            OnComplete(StartUISetActiveFalse);
    }

    /// <summary>
    /// Switches all title objects on and closes the pet panel. Objects that must grow from zero get
    /// their starting scale from UpgradeButtonOn or LogoAnimationON.
    /// </summary>
    private void StartUISetActiveTrue()
    {
        //touchPanel
        touchPannel.SetActive(true);

        //fireSpeedBtn
        goBtnFireSpeed.SetActive(true);

        //ballPowerBtn
        goBtnBallPower.SetActive(true);

        //rotateSpeedBtn
        goBtnRotateSpeed.SetActive(true);

        goPetBtn.SetActive(true);
        
        //SettingBtn
        btnSetting.SetActive(true);

        //InappBTn
        btnInapp.SetActive(true);

        //logo
        logo.SetActive(true);
        logo1.SetActive(true);
        logo2.SetActive(true);
        logo3.SetActive(true);
        logo4.SetActive(true);
        logo5.SetActive(true);
        logo6.SetActive(true);
        logo7.SetActive(true);

        //petLayout
        petLayout.SetActive(false);

        goTutorialHandle.SetActive(true);
    }

    /// <summary>
    /// Matches UpgradeButtonOff, but the completion closes only the ending and dead layouts and the
    /// title objects. petLayout and inappLayout stay as the caller left them, because GetBtnPet
    /// opens the pet panel before calling TitleResume.
    /// </summary>
    private void StartUIResume()
    {
        goBtnFireSpeed.GetComponent<RectTransform>().DOKill();
        goBtnBallPower.GetComponent<RectTransform>().DOKill();
        goBtnRotateSpeed.GetComponent<RectTransform>().DOKill();

        goBtnFireSpeed.GetComponent<RectTransform>().DOAnchorPosY(-1500, 0.3f);
        goBtnBallPower.GetComponent<RectTransform>().DOAnchorPosY(-1500, 0.3f);
        goBtnRotateSpeed.GetComponent<RectTransform>().DOAnchorPosY(-1500, 0.3f);

        btnInapp.GetComponent<RectTransform>().DOScale(0, 0.5f);

        // The deactivation waits until the pet button has shrunk to zero over 0.5 seconds.
        goPetBtn.GetComponent<RectTransform>().DOScale(0, 0.5f)
            .OnComplete(() =>
        {
            endingLayout.SetActive(false);
            deadUILayout.SetActive(false);

            //fireSpeedBtn
            goBtnFireSpeed.SetActive(false);

            //ballPowerBtn
            goBtnBallPower.SetActive(false);

            //rotateSpeedBtn
            goBtnRotateSpeed.SetActive(false);

            goPetBtn.SetActive(false);

            //InappBTn
            btnInapp.SetActive(false);

            //logo
            logo.SetActive(false);
            logo1.SetActive(false);
            logo2.SetActive(false);
            logo3.SetActive(false);
            logo4.SetActive(false);
            logo5.SetActive(false);
            logo6.SetActive(false);
            logo7.SetActive(false);
        });
    }

    /// <summary>
    /// Completion step of UpgradeButtonOff: unlike StartUIResume, it also closes the pet and shop
    /// panels, because play is starting.
    /// </summary>
    private void StartUISetActiveFalse()
    {
        petLayout.SetActive(false);
        inappLayout.SetActive(false);
        endingLayout.SetActive(false);
        deadUILayout.SetActive(false);

        //fireSpeedBtn
        goBtnFireSpeed.SetActive(false);

        //ballPowerBtn
        goBtnBallPower.SetActive(false);

        //rotateSpeedBtn
        goBtnRotateSpeed.SetActive(false);

        goPetBtn.SetActive(false);

        //InappBTn
        btnInapp.SetActive(false);

        //logo
        logo.SetActive(false);
        logo1.SetActive(false);
        logo2.SetActive(false);
        logo3.SetActive(false);
        logo4.SetActive(false);
        logo5.SetActive(false);
        logo6.SetActive(false);
        logo7.SetActive(false);
    }

    /// <summary>
    /// 고양이 스킬하러 가실까?
    /// </summary>
    public void GetBtnPet()
    {
        // The pet panel is opened and the touch panel disabled before TitleResume starts, so the
        // pet screen is already up while the title controls slide away.
        goTutorialHandle.SetActive(false);

        petLayout.SetActive(true);
        touchPannel.SetActive(false);

        TitleResume();

        // PetUIManager fills in its data before its entrance animation plays.
        PetUIManager.Instance.PetDataSettingAndOn();

        //팝팝, 애니매이션은 controll page에서
        PetUIManager.Instance.PetUIEnterAnimationOn();

        AudioManager.Instance.PlayEffect("button");
    }
    ////////////////////////////////////////////////////////////////////////버튼 함수 끝↑



    ///////////////////////////////////////////////////////////////////// Dead UI
    ///////////////////////////////////////////////////////////////////// 




    public void DeadUION()
    {
        //deadUILayout
        AudioManager.Instance.PlayEffect("popup");
        // The dead layout and sound appear on every death. RevivalOnce decides what follows: on
        // the first death the continue offer is shown, and after one revival the player goes
        // straight to the ending.
        deadUILayout.SetActive(true);

        //btnSetting
        btnSetting.SetActive(false);

        //only once Start when playerDead
        if (!RevivalOnce)
        {
            //ending point data setting
            GameDataManager.Instance.EndingDataSetting();
            // Ending data is prepared on both branches, before any screen that shows scores.
            touchPannel.SetActive(false);

            DeadParticle.Play();

            // black UI Setting
            goBlackFade.GetComponent<Image>().DOFade(0, 0);
            // A zero-length fade sets the alpha to 0 before the fade panel is shown, so it darkens
            // from clear to 0.6 over 0.6 seconds instead of flashing at its previous alpha.
            goBlackFade.SetActive(true);
            goBlackFade.GetComponent<Image>().DOFade(0.6f, 0.6f);

            //Out BOX Setting
            btnDeadUIBOX.transform.localScale = new Vector2(5, 5);
            // The box starts at five times its size and shrinks to 1, so it seems to fall onto the
            // screen.
            btnDeadUIBOX.SetActive(true);
            btnDeadUIBOX.transform.DOScale(1, 0.6f)
                .SetEase(Ease.OutBack);

            //deadCharacter Img Setting
            deadCharacter.transform.localScale = Vector2.zero;
            deadCharacter.SetActive(true);
            // The timing runs: box 0–0.6 s, character 0.3–0.8 s, ad icon 0.5–0.9 s, continue text
            // 0.7–1.1 s, slider 0.9–1.3 s, close button 1.2–1.6 s.
            deadCharacter.transform.DOScale(1, 0.5f)
                .SetEase(Ease.OutBack).SetDelay(0.3f);

            //iconAds Img Setting
            iconAds.transform.localScale = Vector2.zero;
            iconAds.SetActive(true);
            iconAds.transform.DOScale(1, 0.4f)
                .SetEase(Ease.OutBack).SetDelay(0.5f);

            //txt Continue
            txtContinue.transform.localScale = Vector2.zero;
            txtContinue.SetActive(true);
            txtContinue.transform.DOScale(1, 0.4f)
                .SetEase(Ease.OutBack).SetDelay(0.7f);

            //goSliderDead
            goSliderDead.transform.localScale = Vector2.zero;
            goSliderDead.SetActive(true);
            goSliderDead.transform.DOScale(1, 0.4f)
                .SetEase(Ease.OutBack).SetDelay(0.9f)
                .OnComplete(() =>
                {
                    // The countdown starts only once the slider has fully scaled in.
                    // ContinueSuccess kills this tween so the callback cannot start a countdown
                    // after the player has already continued.
                    StartCoroutine(ContinueValueDown());
                });

            btnDeadClose.transform.localScale = Vector2.zero;
            btnDeadClose.SetActive(true);
            btnDeadClose.transform.DOScale(1, 0.4f)
                .SetEase(Ease.OutBack).SetDelay(1.2f);
        }
        else
        {
            //ending point data setting
            GameDataManager.Instance.EndingDataSetting();
            // With the revival used up, the fade and particles still play, but the continue offer
            // is skipped.
            touchPannel.SetActive(false);

            // black UI Setting
            DeadParticle.Play();
            goBlackFade.GetComponent<Image>().DOFade(0, 0);
            goBlackFade.SetActive(true);
            goBlackFade.GetComponent<Image>().DOFade(0.6f, 0.6f);

            //Ending page
            EndingUION();
        }
    }

    /// <summary>
    /// The slider drops by one unit for each second of scaled game time, starting from whatever
    /// value it holds. Example: a value of 5 empties in about 5 seconds after the 0.2 second wait.
    /// When it reaches zero, the crying animation starts.
    /// </summary>
    IEnumerator ContinueValueDown()
    {
        yield return new WaitForSeconds(0.2f);

        float continueValue = sliderDead.value;

        while (true)
        {
            continueValue -= Time.deltaTime;
            sliderDead.value = continueValue;
            if (continueValue <= 0)
            {
                StartCoroutine(CharacterTearsAnim());
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Both tear sliders fill from 0 at one unit per second up to the left slider's maxValue; with
    /// a maxValue of 1 that takes about one second. The closing sound plays once, when the fill is
    /// complete.
    /// </summary>
    IEnumerator CharacterTearsAnim()
    {
        goTearsSliderL.SetActive(true);
        goTearsSliderR.SetActive(true);

        float tearsValue = 0;
        float tearsMaxValue = tearsSliderLeft.maxValue;

        while (true)
        {
            tearsValue += Time.deltaTime;
            tearsSliderLeft.value = tearsValue;
            tearsSliderRight.value = tearsValue;
            if (tearsValue >= tearsMaxValue)
            {
                AudioManager.Instance.PlayEffect("gameoverclose");
                break;
            }
            yield return null;
        }
    }

    //광고 보기 및 목숨추가 Continue
    public void GetBtnContinue()
    {
        AudioManager.Instance.PlayEffect("button");

        // In no-ads mode the continue is granted at once; otherwise ContinueSuccess runs as the
        // rewarded video callback.
        if (!GameDataManager.Instance.isNoadsMode)
        {
            //Rewarded Ads
            MoPubAdManager.Instance.ShowRewardedVideo(ContinueSuccess);
        }
        else
        {
            ContinueSuccess();
        }
    }

    //Ads Success Callback Function => Continue
    void ContinueSuccess()
    {
        // Undoes the death screen and resumes play.
        btnSetting.SetActive(true);

        //continue countdown X
        StopAllCoroutines();
        // Killing the slider tween without completing it also drops its OnComplete, so a continue
        // pressed before the slider finishes scaling in does not start the countdown again.
        goSliderDead.transform.DOKill();

        //ContinueOnce
        RevivalOnce = true;

        //blackFade X
        goBlackFade.SetActive(false);

        //btnDeadClose X
        btnDeadClose.SetActive(false);

        //btnDeadUIBOX X
        btnDeadUIBOX.SetActive(false);

        //iconAds X
        iconAds.SetActive(false);

        //txtContinue X
        txtContinue.SetActive(false);

        //goSliderDead X
        goSliderDead.SetActive(false);

        // 상승하고 죽음 X

        deadCharacter.transform.DOMoveY(20, 0.5f)
            .SetDelay(0.5f)
            .OnComplete(() =>
            {
                // Touch input comes back only after the character has floated up to world Y 20.
                touchPannel.SetActive(true);
            });

        // Camera returns to orthographic size 5 at (0, 0, -10) over 0.3 seconds.
        PlayerMove.Instance.myCamera.DOOrthoSize(5, 0.3f);
        PlayerMove.Instance.myCamera.transform.DOMove(new Vector3(0, 0, -10), 0.3f);

        // EnemySpawnManager prepares the field for the revived run.
        EnemySpawnManager.Instance.ContinueSetting();

        //Log Analytics
        GoogleAnalyticsV3.instance.LogEvent("Ad", "Ad", "continue", 1);
    }


    //Ending Page//X광고 시청Call 버튼&자동호출
    public void DeadUIOFF()
    {
        //Down Animation
        btnDeadClose.transform.DOScale(0, 0.5f);
        // Declining the continue sends the offer elements down to world Y -20 and shrinks the
        // close button.
        btnDeadUIBOX.transform.DOMoveY(-20, 0.5f);
        iconAds.transform.DOMoveY(-20, 0.5f);
        txtContinue.transform.DOMoveY(-20, 0.5f);
        goSliderDead.transform.DOMoveY(-20, 0.5f);

        // The countdown is stopped and the tears are restarted from zero, so they play in full
        // even if the countdown had already started them.
        StopAllCoroutines();
        StartCoroutine(CharacterTearsAnim());

        deadCharacter.transform.DOMoveY(20, 0.5f)
            .SetDelay(0.5f);

        AudioManager.Instance.PlayEffect("button");
        // Invoke looks the method up by name, so renaming EndingUION stops the ending from
        // opening. The one second delay lets the slide-down finish first.
        Invoke("EndingUION", 1f);
    }
    ///////////////////////////////////////////////////////////////////// Dead UI END
    ///////////////////////////////////////////////////////////////////// 




    public void startCoinSettingOnce()
    {
        // Records the coin count when the run begins, once per scene load. SetGetReward multiplies
        // the coins gained since then, so this must be called before the run collects any coins.
        if (!isStartCoinSet)
        {
            AudioManager.Instance.PlayEffect("start"); // start sound;
            startCoin = GameDataManager.Instance.gameCoin;
            isStartCoinSet = true;
        }
    }

    /////////////////////////////////////////////////////////////////////Ending UI
    /////////////////////////////////////////////////////////////////////



    //BOX Coin Reward set Function
    void SetGetReward()
    {
        // Picks the reward multiplier for the ending. Outside no-ads mode it is random: below 0.3
        // gives x5, 0.3 to under 0.8 gives x7, and 0.8 or more gives x10.
        if (!GameDataManager.Instance.isNoadsMode)
        {
            //BOX Setting
            int getBoxNum = 5;

            float getBoxRand = Random.value;

            // A run whose score equals the stored best is forced to 0.9, which always gives the
            // x10 tier.
            if (GameDataManager.Instance.gameScore == GameDataManager.Instance.gameScoreBest)
            {
                getBoxRand = 0.9f;
            }
            if (getBoxRand < 0.3f)
            {
                getBoxNum = 5;
            }
            if (getBoxRand >= 0.3f && getBoxRand < 0.8f)
            {
                getBoxNum = 7;
                txtRewardBOX.fontSize = 120;
            }
            if (getBoxRand >= 0.8f)
            {
                getBoxNum = 10;
                txtRewardBOX.fontSize = 200;
            }

            txtRewardBOX.text = "x" + getBoxNum;
            // Example: gameCoin 1200 and startCoin 1000 with x7 gives rewardCoin (1200 − 1000) × 7
            // = 1400. If no coins were gained, the result is 0 in every tier.
            rewardCoin = (GameDataManager.Instance.gameCoin - startCoin) * getBoxNum;

            // The base x5 tier hides the reward badge and shows a blank multiplier.
            if (getBoxNum == 5)
            {
                goIMGRewardBG.SetActive(false);
                txtRewardBOX.text = " ";
            }

            if (getBoxNum == 7)
            {
                // The badge grows from zero size to 220 by 210 after 0.6 seconds, then pulses
                // forever (SetLoops(-1)).
                goIMGRewardBG.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
                goIMGRewardBG.GetComponent<RectTransform>().
                    DOSizeDelta(new Vector3(220, 210, 1), 0.6f)
                    .SetEase(Ease.OutBack).SetDelay(0.6f);

                goIMGRewardBG.GetComponent<RectTransform>().
                    DOPunchScale(Vector3.one * 0.1f, 1.5f, 5, 0.5f)
                    .SetLoops(-1);
            }

            if (getBoxNum == 10)
            {
                // The x10 tier uses a larger 350 by 320 badge with the same endless pulse.
                goIMGRewardBG.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
                goIMGRewardBG.GetComponent<RectTransform>().
                    DOSizeDelta(new Vector3(350, 320, 1), 0.6f)
                    .SetEase(Ease.OutBack).SetDelay(0.6f);

                goIMGRewardBG.GetComponent<RectTransform>().
                    DOPunchScale(Vector3.one * 0.1f, 1.5f, 5, 0.5f)
                    .SetLoops(-1);
            }
        }
        else
        {
            // No-ads mode always uses x5 and hides the badge.
            rewardCoin = (GameDataManager.Instance.gameCoin - startCoin) * 5;
            goIMGRewardBG.SetActive(false);
            txtRewardBOX.text = " ";
        }
    }


    //FoodImg SetRandom
    void EndingFoodIMGSET()
    {
        // All food images are hidden first so that exactly one is shown. The ranges below need
        // foodImg to hold at least 7 entries.
        for (int i = 0; i < foodImg.Length; i++)
        {
            foodImg[i].SetActive(false);
        }

        // The chances are 15% each for indexes 0, 1, 2 and 5, 10% each for 3 and 4, and 20% for 6.
        // Example: 0.5 falls in 0.45 to 0.55 and shows foodImg[3].
        float getRand = Random.value;

        if (getRand < 0.15f)
        {
            foodImg[0].SetActive(true);
        }
        if (getRand >= 0.15f && getRand < 0.3f)
        {
            foodImg[1].SetActive(true);
        }
        if (getRand >= 0.3f && getRand < 0.45f)
        {
            foodImg[2].SetActive(true);
        }
        if (getRand >= 0.45f && getRand < 0.55f)
        {
            foodImg[3].SetActive(true);
        }
        if (getRand >= 0.55f && getRand < 0.65f)
        {
            foodImg[4].SetActive(true);
        }
        if (getRand >= 0.65f && getRand < 0.8f)
        {
            foodImg[5].SetActive(true);
        }
        if (getRand >= 0.8f)
        {
            foodImg[6].SetActive(true);
        }
    }

    void FacebookOrYoutube()
    {
        float rand = Random.value;

        // A value above 0.3, roughly 70% of cases, shows the YouTube button; otherwise the
        // Facebook button is shown.
        if (rand > 0.3)//7/10 확률로 유투브 띄움
        {
            facebookButton.SetActive(false);
            YoutubeButton.SetActive(true);
        }
        else//3/10 페이스북 띄움
        {
            facebookButton.SetActive(true);
            YoutubeButton.SetActive(false);
        }
    }

    /// <summary>
    /// Builds and animates the ending screen, reached from DeadUION after a revival or from
    /// DeadUIOFF.
    /// </summary>
    void EndingUION()
    {
        //ad off
        if (!GameDataManager.Instance.isNoadsMode)
        {
            // Outside no-ads mode the coins are only shown here. The player claims them through
            // GetButtonReward and the rewarded video.
            SetGetReward();
            //check AD Button Interactable or not
            if (rewardCoin == 0)
            {
                // A run with no coins gained has nothing to multiply, so the claim button is
                // disabled.
                getCoinButton.GetComponent<Button>().interactable = false;
            }

            // Cleared here so one ad reward can be granted for this ending.
            watchRewardAdsOnce = false;
            txtRewardCoin.text = rewardCoin.ToString("N0");
            getCoinButton.SetActive(true);
            getCoinButton.transform.localScale = Vector2.zero;
            getCoinButton.transform.DOScale(1, 0.5f).SetDelay(0.4f)
                .SetEase(Ease.OutBack);
        }
        else
        {
            SetGetReward();
            // In no-ads mode the reward is recomputed at x5 and granted automatically by
            // CoinGetAnimation once the button has scaled in. The button stays non-interactive
            // because there is nothing left to claim.
            rewardCoin = (GameDataManager.Instance.gameCoin - startCoin) * 5;

            txtRewardCoin.text = rewardCoin.ToString("N0");
            getCoinButton.SetActive(true);
            getCoinButton.transform.localScale = Vector2.zero;
            getCoinButton.transform.DOScale(1, 0.5f).SetDelay(0.4f)
                .SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                    StartCoroutine(CoinGetAnimation());
                });
            getCoinButton.GetComponent<Button>().interactable = false;
        }

        //food image
        EndingFoodIMGSET();

        // 페이스북 bannber or Youtube banner
        FacebookOrYoutube();

        //EndingIMG
        endingLayout.SetActive(true);
        // The settings button is hidden while the ending is shown.
        btnSetting.SetActive(false);

        // Fade
        goBlackFade.GetComponent<Image>().DOFade(0.8f, 0.5f);

        // Ending Text Anim

        scoreText.transform.DOMoveY(3.8f, 0.5f)
            .SetEase(Ease.OutBack).SetDelay(0.2f);

        // The in-game score text becomes the ending score: it moves to anchored Y -345, doubles in
        // size and fades to textEndingColor.
        txtScore.GetComponent<RectTransform>().DOAnchorPosY(-345, 0.5f)
            .SetEase(Ease.OutBack).SetDelay(0.2f);

        txtScore.transform.DOScale(2, 0.5f)
            .SetEase(Ease.OutBack);

        txtScore.DOColor(textEndingColor, 0.7f);

        // 베스트 스코어 박스 //ending record page
        goBestScore.SetActive(true);

        //scale X
        bestScore.transform.localScale = new Vector2(0, 1);

        // Only the X scale starts at zero, so the best score box stretches open sideways.
        bestScore.text = "BEST  " + GameDataManager.Instance.gameScoreBest;

        bestScore.transform.DOScaleX(1, 0.5f)
            .SetEase(Ease.OutBack).SetDelay(0.2f);

        //하단의 기록 인벤 보도블럭 Dotween
        endingFoodImg.SetActive(true);
        // RotateMode.FastBeyond360 makes 360 × 3 produce three full turns in 0.5 seconds instead
        // of being treated as a rotation of zero.
        endingFoodImg.transform.DOMoveY(0.8f, 0.5f)
            .SetEase(Ease.OutBack).SetDelay(0.3f);

        endingFoodImg.transform.DORotate(
            new Vector3(0, 0, 360 * 3), 0.5f,
            RotateMode.FastBeyond360).SetDelay(0.3f);

        // Relies on FacebookOrYoutube having run earlier in this method, so only the chosen button
        // is animated.
        if (facebookButton.activeSelf)
        {
            facebookButton.transform.localScale = Vector2.zero;
            facebookButton.transform.DOScale(1, 0.5f)
                .SetEase(Ease.OutBack).SetDelay(0.6f);
        }

        if (YoutubeButton.activeSelf)
        {
            YoutubeButton.transform.localScale = Vector2.zero;
            YoutubeButton.transform.DOScale(1, 0.5f)
                .SetEase(Ease.OutBack).SetDelay(0.6f);
        }

        // The rating, ranking and replay buttons appear in turn at 0.8, 1.0 and 1.2 seconds.
        ratingButton.SetActive(true);
        ratingButton.transform.localScale = Vector2.zero;
        ratingButton.transform.DOScale(1, 0.5f)
            .SetEase(Ease.OutBack).SetDelay(0.8f);

        RankingButton.SetActive(true);
        RankingButton.transform.localScale = Vector2.zero;
        RankingButton.transform.DOScale(1, 0.5f)
            .SetEase(Ease.OutBack).SetDelay(1f);

        ReplayButton.SetActive(true);
        ReplayButton.transform.localScale = Vector2.zero;
        ReplayButton.transform.DOScale(1, 0.5f)
            .SetEase(Ease.OutBack).SetDelay(1.2f);

        // The sounds are timed by method name: a fanfare at 0.3 seconds and paper sounds at 0.5,
        // 0.65 and 0.75 seconds, matching the food image spin.
        Invoke("TadaSound", 0.3f);
        Invoke("PaperSound", 0.5f);
        Invoke("PaperSound", 0.65f);
        Invoke("PaperSound", 0.75f);
    }

    void TadaSound()
    {
        AudioManager.Instance.PlayEffect("tada");
    }

    void PaperSound()
    {
        AudioManager.Instance.PlayEffect("paper");
    }

    //// 재시작버튼 엔딩페이지
    public void GetButtonReplay()
    {
        //interstitial ad
        MoPubAdManager.Instance.ShowInterstitialAd();
        AudioManager.Instance.PlayEffect("button");
        // Reloading the scene recreates this manager, so Awake and UISetting reset RevivalOnce,
        // isStartCoinSet and every panel for the next run.
        SceneManager.LoadScene("main");
    }

    ////보상버튼 엔딩페이지
    public void GetButtonReward()
    {
        //Reward Video Ad
        MoPubAdManager.Instance.ShowRewardedVideo(CoinRewardSuccess);
        // CoinRewardSuccess runs as the rewarded video callback.
        AudioManager.Instance.PlayEffect("button");
    }

    void CoinRewardSuccess()
    {
        // Repeated callbacks for the same ending are ignored, so the coins are added only once.
        if (!watchRewardAdsOnce)//reward only once
        {
            watchRewardAdsOnce = true;
            StartCoroutine(CoinGetAnimation());

            //Log Analytics
            GoogleAnalyticsV3.instance.LogEvent("Ad", "Ad", "coin", 1);
        }
    }

    IEnumerator CoinGetAnimation()
    {
        // Coins are added and saved before any animation, so the reward is kept even if the
        // animation is cut short.
        GameDataManager.Instance.gameCoin += rewardCoin;
        ObscuredPrefs.SetInt("GameCoin", GameDataManager.Instance.gameCoin);

        getCoinButton.GetComponent<Button>().interactable = false;
        // The while loop runs once; the break after the final sound ends it.
        while (true)
        {
            // Fifty coin images are spawned 0.02 seconds apart, about one second in all, followed
            // by a 0.4 second pause before the final sound and the label refresh.
            for (int i = 0; i < 50; i++)
            {
                float delay = 0.02f;
                // Each coin gets a random start within 450 units horizontally and 900 vertically
                // of its anchor.
                yield return new WaitForSeconds(delay);
                float x = Random.Range(-450f, 450f);
                float y = Random.Range(-900f, 900f);

                Vector3 randomPos = new Vector3(x, y, 1);

                // 얘는 생성됬다가 지워질 UI, Canvas의 자식으로 생성
                Image chickUIImg = Instantiate(uiCoin,
                    endingLayout.GetComponent<RectTransform>().position, Quaternion.identity);

                // Parenting the coin to endingLayout makes it render with the ending screen and
                // places its anchored position in that layout's space.
                chickUIImg.transform.SetParent(endingLayout.transform);

                RectTransform chickTrans = chickUIImg.GetComponent<RectTransform>();
                // The original 274 by 339 size scaled by 0.0012 gives about 0.33 by 0.41 units.
                chickTrans.sizeDelta = new Vector2(274, 339) * 0.0012f;

                Vector3 destination = new Vector3(367f, 1033f, 1);

                // A zero-length tween places the coin at its random start. After 0.3 seconds it
                // flies to anchored (367, 1033) over one second and fades out from 0.4 seconds on.
                chickTrans.DOAnchorPos(randomPos, 0f);

                chickTrans.DOAnchorPos(destination, 1f)
                    .SetDelay(0.3f);

                chickUIImg.DOFade(0, 0.7f)
                    .SetDelay(0.4f);
                AudioManager.Instance.PlayEffect("getchick");
            } //50결정

            yield return new WaitForSeconds(0.4f);
            AudioManager.Instance.PlayEffect("getcoinfin");
            // The coin label shows the new total only after the fly-in ends.
            UIUpdate();
            break;
        }
    }

    /// <summary>
    /// Opens the settings panel and hides its button while the panel is open.
    /// </summary>
    public void GetBtnSetting()
    {
        AudioManager.Instance.PlayEffect("button");
        settingLayout.SetActive(true);
        btnSetting.SetActive(false);
    }

    public void GetButtonInapp()
    {
        AudioManager.Instance.PlayEffect("button");
        // The title slides away and the settings button moves to anchored X -930, out of the way
        // of the shop panel.
        TitleResume();
        //setting Move - > 90 -930
        btnSetting.GetComponent<RectTransform>().DOAnchorPosX(-930, 0.3f);
        // The 0.6 second delay lets the 0.5 second scale-out of the title buttons finish before
        // the shop opens; inappOpen is found by name.
        Invoke("inappOpen", 0.6f);
    }

    /// <summary>
    /// Opens the shop panel, closes the pet panel and removes the tutorial hint.
    /// </summary>
    private void inappOpen()
    {
        goTutorialHandle.SetActive(false);
        inappLayout.SetActive(true);
        petLayout.SetActive(false);
    }

    ///Ending button
    //Facebook Move :)
    public void OnFacebookButton()
    {
        Application.OpenURL("https://www.facebook.com/examplegamestudio/?fref=ts");
    }

    public void OnYoutubeButton()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
    }

    //Rating Move :)
    public void OnRateButton()
    {

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");

    }

    //Ranking Move :)
    public void OnRankingButton()
    {
        // Opens the leaderboard through SocialPlatformManager.
        SocialPlatformManager.Instance.ShowLeaderBoard();
    }

    /// <summary>
    /// Reached only from AskRateOnce, which makes sure the popup is shown at most once.
    /// </summary>
    private void RatePopup()
    {
        Debug.Log("RATE PP");
        RateBox.Instance.Show();
    }

    ////Quick btn add////
    public void QuickBtnOFF()
    {
        // Only the Image components are disabled; their GameObjects and any other components on
        // them stay active.
        imgBtnInapp.enabled = false;
        imgBtnPet.enabled = false;
        imgBtnFireSpd.enabled = false;
        imgBtnBallPU.enabled = false;
        imgBtnRotSpd.enabled = false;
    }
    ////Quick btn add////
}
