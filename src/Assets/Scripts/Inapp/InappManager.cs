/*
 * Drives the in-app store panel: each time it is enabled it plays a staged entrance animation,
 * refreshes the three upgrade labels and picks which ad-free mode button to show. Purchase buttons
 * hand off to IapManager, while the mode toggle, coin grants and upgrade buttons change
 * GameDataManager state directly, save it with ObscuredPrefs, and then ask UIManager, PlayerMove
 * and GameDataManager to reapply it. Awake gives IapManager the LoadingOn/LoadingOff callbacks so
 * it can show or hide the loading blocker during purchases, which means IapManager.Instance must
 * already be set when this Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System.Collections;

public class InappManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to whichever instance woke last, with no duplicate check.
    /// </summary>
    public static InappManager Instance;
    public GameObject inappLayoutGroup;
    public RectTransform logo0;
    public RectTransform logo1;
    public RectTransform logo2;
    public RectTransform logo3;
    public RectTransform btnBack;
    public RectTransform inappYellowChickenMode;
    public RectTransform inappChicks1;
    public RectTransform inappChicks2;
    public RectTransform inappChicks3;
    public RectTransform inappFireSpeed;
    public RectTransform inappBallPower;
    public RectTransform inappRotateSpeed;
    public Text txtFireLv;
    public Text txtBallLv;
    public Text txtRotateLv;
    public GameObject goBtnSetYellowBUY;
    public GameObject goBtnSetYellowMode;
    public GameObject goBtnSetWhiteMode;
    public GameObject ModeGroup;
    public GameObject loadingObj;
    public Image uiCoin;
    private void Awake()
    {
      Instance = this;
        // IAP 로딩 블럭 Action 할당.
        IapManager.Instance.loadingBlockOn = LoadingOn;
        IapManager.Instance.loadingBlockOff = LoadingOff;
    }
    private void OnEnable()
    {
        // Snaps the panel back to its local origin on every enable, before the entrance tweens
        // move the children from their offscreen starting points.
        transform.localPosition = new Vector3(0, 0, 1);
        InappOpenAnimation();
        // Labels and mode buttons are rebuilt on every open, so they reflect levels and flags
        // changed since the panel was last shown.
        UpgradeButtonSetting();
        NoadsModeSetting();
    }
    //InApp Block 로딩 On.
    public void LoadingOn()
    {
        loadingObj.SetActive(true);
    }

    public void LoadingOff()
    {
        loadingObj.SetActive(false);
    }

    //무광고 모드 세팅
    private void NoadsModeSetting()
    {
        // All three buttons are hidden first so exactly one ends up visible: the buy button when
        // not ad-free, otherwise the button for the mode not currently active (White while yellow
        // is on, Yellow otherwise).
        goBtnSetWhiteMode.SetActive(false);
        goBtnSetYellowBUY.SetActive(false);
        goBtnSetYellowMode.SetActive(false);

        if (GameDataManager.Instance.isNoadsMode)
        {
            if (GameDataManager.Instance.isYellowMode)
            {
                goBtnSetWhiteMode.SetActive(true);
            }
            else
            {
                goBtnSetYellowMode.SetActive(true);
            }
        }
        else
        {
            goBtnSetYellowBUY.SetActive(true);
        }
    }
    private void InappOpenAnimation()
    {
        // Running fades are killed and alpha is set to 0 instantly (duration 0) before activation,
        // so the 1.5 s fade to 0.7 always starts from transparent even if an earlier fade was
        // interrupted.
        UIManager.Instance.goBlackFade.GetComponent<Image>().DOKill();
        UIManager.Instance.goBlackFade.GetComponent<Image>().DOFade(0, 0);
        UIManager.Instance.goBlackFade.SetActive(true);
        UIManager.Instance.goBlackFade.GetComponent<Image>().DOFade(0.7f, 1.5f);

        // Logos start at zero scale and pop in over 0.5 s each with staggered delays: logo3 at 0.1
        // s, logo1 at 0.3 s, logo2 at 0.4 s, logo0 at 0.6 s.
        logo0.localScale = Vector2.zero;
        logo1.localScale = Vector2.zero;
        logo2.localScale = Vector2.zero;
        logo3.localScale = Vector2.zero;

        logo0.DOScale(1, 0.5f).SetEase(Ease.OutCirc).SetDelay(0.6f);
        logo1.DOScale(1, 0.5f).SetEase(Ease.OutCirc).SetDelay(0.3f);
        logo2.DOScale(1, 0.5f).SetEase(Ease.OutCirc).SetDelay(0.4f);
        logo3.DOScale(1, 0.5f).SetEase(Ease.OutCirc).SetDelay(0.1f);
        // The mode group and the three chick rows start 1600 units to the right and slide to x 0
        // at 0.2 s intervals from 0.6 s to 1.2 s, so the last one lands at 2.0 s.
        ModeGroup.GetComponent<RectTransform>().localPosition = new Vector3(1600, 469, 1);
        inappChicks1.localPosition = new Vector3(1600, 201, 1);
        inappChicks2.localPosition = new Vector3(1600, -45, 1);
        inappChicks3.localPosition = new Vector3(1600, -294, 1);
        ModeGroup.GetComponent<RectTransform>().DOAnchorPosX(0, 0.8f).SetEase(Ease.OutCirc).SetDelay(0.6f);
        inappChicks1.DOAnchorPosX(0, 0.8f).SetEase(Ease.OutCirc).SetDelay(0.8f);
        inappChicks2.DOAnchorPosX(0, 0.8f).SetEase(Ease.OutCirc).SetDelay(1.0f);
        inappChicks3.DOAnchorPosX(0, 0.8f).SetEase(Ease.OutCirc).SetDelay(1.2f);
        // The three upgrade cards start below the screen at y -1510 and rise to -695 with delays
        // of 0.8, 1.0 and 1.2 s.
        inappFireSpeed.localPosition = new Vector3(-391, -1510, 1);
        inappBallPower.localPosition = new Vector3(0, -1510, 1);
        inappRotateSpeed.localPosition = new Vector3(391, -1510, 1);
        inappFireSpeed.DOAnchorPosY(-695, 0.7f).SetEase(Ease.OutCirc).SetDelay(0.8f);
        inappBallPower.DOAnchorPosY(-695, 0.7f).SetEase(Ease.OutCirc).SetDelay(1.0f);
        inappRotateSpeed.DOAnchorPosY(-695, 0.7f).SetEase(Ease.OutCirc).SetDelay(1.2f);
        btnBack.DOAnchorPosX(-474, 0.5f).SetDelay(1.2f);
    }
    public void GetbtnClose()
    {
        // UI and title are restored first; the layout group is deactivated only in the tween's
        // completion callback, so it stays active during its 0.8 s slide.
        UIManager.Instance.UIUpdate();
        UIManager.Instance.goBlackFade.SetActive(false);
        UIManager.Instance.TitleUION();
        
        inappLayoutGroup.transform.DOMoveX(10f, 0.8f).OnComplete(() =>
        {
            inappLayoutGroup.SetActive(false);
        });
    }

    public void GetButtonYellowChickenMode()
    {
    
       // First press while not ad-free turns ad-free mode on with yellow as the default and saves
       // both flags; every later press only flips the yellow/white flag and saves that one.
       if(GameDataManager.Instance.isNoadsMode == false)
       {
            //구매했으면 경로 2개
            GameDataManager.Instance.isNoadsMode = true;
            // 옐로우 모드 세팅 Yellow가 default로 설정 됨.
            GameDataManager.Instance.isYellowMode = true;
            ObscuredPrefs.SetBool("IsNoadsMode", GameDataManager.Instance.isNoadsMode);
            ObscuredPrefs.SetBool("IsYellowMode",GameDataManager.Instance.isYellowMode);
       }
       else
       {
            //Noad모드
            if (GameDataManager.Instance.isYellowMode)
            {
                //그렇다면 이제 White로 변경하기
                GameDataManager.Instance.isYellowMode = false;
            }
            else
            {
                //그게 아니라면 Yellow로 변경
                GameDataManager.Instance.isYellowMode = true;
            }
            ObscuredPrefs.SetBool("IsYellowMode", GameDataManager.Instance.isYellowMode);
       }
       AudioManager.Instance.PlayEffect("inappbtn");
       // Buttons are refreshed after the flags change so the visible button matches the new mode,
       // and PlayerMove reapplies the mode.
       NoadsModeSetting();
       PlayerMove.Instance.ModeSetting();
       
    }
    /// <summary>
    /// Each Buy method forwards straight to IapManager; granting the purchase is left to it.
    /// </summary>
    public void BuyCoin1()
    {
        IapManager.Instance.BuyCoin1();
    }
    public void BuyCoin2()
    {
        IapManager.Instance.BuyCoin2();
    }
    public void BuyCoin3()
    {
        IapManager.Instance.BuyCoin3();
    }
    public void BuyNoADS()
    {
        IapManager.Instance.BuyNoADS();
    }
    public void BuyBallPower()
    {
        IapManager.Instance.BuyBallPower();
    }
    public void BuyFireSpeed()
    {
        IapManager.Instance.BuyFireSpeed();
    }

    public void BuyRotateSpeed()
    {
        IapManager.Instance.BuyRotateSpeed();
    }
    //팝업에서 치킨세개 받는다 -> 무료로 받아요~ 의 컨셉으로
    public void GetBUttonChick1()
    {
        // Coins are added and saved immediately; the animation started next is only visual.
        GameDataManager.Instance.gameCoin += 10000;
        ObscuredPrefs.SetInt("GameCoin", GameDataManager.Instance.gameCoin);
      
        StartCoroutine(CoinGetAnimation());
        AudioManager.Instance.PlayEffect("inappbtn");
    }
    public void GetButtonChick2()
    {
        GameDataManager.Instance.gameCoin += 100000;
        ObscuredPrefs.SetInt("GameCoin", GameDataManager.Instance.gameCoin);
       
        StartCoroutine(CoinGetAnimation());
        AudioManager.Instance.PlayEffect("inappbtn");
    }
    public void GetButtonChick3()
    {
        GameDataManager.Instance.gameCoin += 1000000;
        ObscuredPrefs.SetInt("GameCoin", GameDataManager.Instance.gameCoin);
      
        StartCoroutine(CoinGetAnimation());
        AudioManager.Instance.PlayEffect("inappbtn");
    }
    //업그레이드 버튼 설정
    private void UpgradeButtonSetting()
    {
        // Shows the current level and the level after one purchase, which always adds 5: level 12
        // gives "Lv.12-> Lv.17"; inserting at Length just appends.
        int fireNextLv = GameDataManager.Instance.fireSpeedLv+5;
        string fireText = "Lv."+GameDataManager.Instance.fireSpeedLv.ToString();
        fireText = fireText.Insert(fireText.Length,"-> Lv."+fireNextLv.ToString());
        txtFireLv.text = fireText;

        int ballNextLv = GameDataManager.Instance.ballPower+5;
        string ballText = "Lv." + GameDataManager.Instance.ballPower.ToString();
        ballText = ballText.Insert(ballText.Length, "-> Lv." + ballNextLv.ToString());
        txtBallLv.text = ballText;

        int rotateNextLv = GameDataManager.Instance.rotateSpeedLv+5;
        string rotateText = "Lv." + GameDataManager.Instance.rotateSpeedLv.ToString();
        rotateText = rotateText.Insert(rotateText.Length, "-> Lv." + rotateNextLv.ToString());
        txtRotateLv.text = rotateText;
       
       // These checks run after the labels are built, so at level 100 or more they overwrite the
       // text with "MAX!".
       if(GameDataManager.Instance.fireSpeedLv >= 100)
        {
            txtFireLv.text = "MAX!";
        }
       if(GameDataManager.Instance.ballPower >= 100)
        {
            txtBallLv.text = "MAX!";
        }
       if(GameDataManager.Instance.rotateSpeedLv >= 100)
        {
            txtRotateLv.text = "MAX!";
        }
       
    }

    public void GetButtonFireUP()
    {
        // Only acts while below 100; one press adds five levels, so a level of 98 becomes 103.
        if (GameDataManager.Instance.fireSpeedLv < 100)
        {
            AudioManager.Instance.PlayEffect("inappbtn");
            // Reloads all three values from ObscuredPrefs, falling back to the in-memory value
            // when a key is missing, so the saved copy takes precedence.
            GameDataManager.Instance.fireSpeedLv = ObscuredPrefs.GetInt("FireSpeedLv", GameDataManager.Instance.fireSpeedLv);
            GameDataManager.Instance.fireSpeedValue = ObscuredPrefs.GetFloat("FireSpeedValue", GameDataManager.Instance.fireSpeedValue);
            GameDataManager.Instance.EnemyBoxSpawnSpeed = ObscuredPrefs.GetFloat("EnemySpawnSpeed", GameDataManager.Instance.EnemyBoxSpawnSpeed);

            // Each of the five steps raises the level by one and then applies the multiplier for
            // the new level's band: 0.80 up to 5, 0.92 to 10, 0.95 to 20, 0.96 to 40, 0.98 above;
            // from level 0 one press leaves 0.8^5 ≈ 0.33 of the starting value.
            for (int i = 0; i < 5; i++)
            {
                GameDataManager.Instance.fireSpeedLv++;

                // The spawn interval drops by 0.01 per level only while it is at least 0.23, so it
                // stops shrinking once it falls below that.
                if (GameDataManager.Instance.EnemyBoxSpawnSpeed >= 0.23)
                {
                    GameDataManager.Instance.EnemyBoxSpawnSpeed -= 0.01f;
                }
                if (GameDataManager.Instance.fireSpeedLv <= 5)
                {
                    GameDataManager.Instance.fireSpeedValue *= 0.80f;
                }
                if (GameDataManager.Instance.fireSpeedLv > 5 && GameDataManager.Instance.fireSpeedLv <= 10)
                {
                    GameDataManager.Instance.fireSpeedValue *= 0.92f;
                }
                if (GameDataManager.Instance.fireSpeedLv > 10 && GameDataManager.Instance.fireSpeedLv <= 20)
                {
                    GameDataManager.Instance.fireSpeedValue *= 0.95f;
                }
                if (GameDataManager.Instance.fireSpeedLv > 20 && GameDataManager.Instance.fireSpeedLv <= 40)
                {
                    GameDataManager.Instance.fireSpeedValue *= 0.96f;
                }
                if (GameDataManager.Instance.fireSpeedLv > 40)
                {
                    GameDataManager.Instance.fireSpeedValue *= 0.98f;
                }
            }
          
            ObscuredPrefs.SetInt("FireSpeedLv", GameDataManager.Instance.fireSpeedLv);
            ObscuredPrefs.SetFloat("FireSpeedValue", GameDataManager.Instance.fireSpeedValue);
            ObscuredPrefs.SetFloat("EnemySpawnSpeed", GameDataManager.Instance.EnemyBoxSpawnSpeed);
            // After saving, UI, player and game data reapply the new values; the label refresh
            // after the block runs even when the level is already at the cap.
            UIManager.Instance.UpgradeSetting();
            PlayerMove.Instance.GameDataUpgradeSetting();
            GameDataManager.Instance.GameDataSetting();
        }
        UpgradeButtonSetting();
    }
    public void GetBUttonBallPowerUp()
    {
        
        if(GameDataManager.Instance.ballPower < 100)
        {
            AudioManager.Instance.PlayEffect("inappbtn");
            GameDataManager.Instance.ballPower = ObscuredPrefs.GetInt("BallPower", GameDataManager.Instance.ballPower);
            // Ball power has no curve: the saved value is reloaded and raised by a flat 5 per
            // press.
            GameDataManager.Instance.ballPower += 5;
         
            ObscuredPrefs.SetInt("BallPower", GameDataManager.Instance.ballPower);
            UIManager.Instance.UpgradeSetting();
            GameDataManager.Instance.GameDataSetting();
        }
        UpgradeButtonSetting();
    }
    public void GetButtonRotateSpped()
    {
        if(GameDataManager.Instance.rotateSpeedLv < 100)
        {
            AudioManager.Instance.PlayEffect("inappbtn");
            GameDataManager.Instance.rotateSpeedLv = ObscuredPrefs.GetInt("RotateSpeedLv", GameDataManager.Instance.rotateSpeedLv);
            GameDataManager.Instance.rotateSpeed = ObscuredPrefs.GetFloat("RotateSpeed", GameDataManager.Instance.rotateSpeed);

            // The level is raised by five before the loop, so all five increments use the band of
            // the final level: going from 18 to 23 adds 5 × 0.5 = 2.5.
            GameDataManager.Instance.rotateSpeedLv += 5;

            for (int i = 0; i < 5; i++)
            {
                // Per-step increments by final level: +2.5 up to 5, +2 to 10, +1 to 20, +0.5 to
                // 70, +0.3 above 70.
                if (GameDataManager.Instance.rotateSpeedLv <= 5)
                {
                    GameDataManager.Instance.rotateSpeed += 2.5f;
                }
                if (GameDataManager.Instance.rotateSpeedLv > 5 && GameDataManager.Instance.rotateSpeedLv <= 10)
                {
                    GameDataManager.Instance.rotateSpeed += 2f;
                }
                if (GameDataManager.Instance.rotateSpeedLv > 10 && GameDataManager.Instance.rotateSpeedLv <= 20)
                {
                    GameDataManager.Instance.rotateSpeed += 1f;
                }
                if (GameDataManager.Instance.rotateSpeedLv > 20 && GameDataManager.Instance.rotateSpeedLv <= 70)
                {
                    GameDataManager.Instance.rotateSpeed += 0.5f;
                }
                if (GameDataManager.Instance.rotateSpeedLv > 70)
                {
                    GameDataManager.Instance.rotateSpeed += 0.3f;
                }
            }

            ObscuredPrefs.SetInt("RotateSpeedLv", GameDataManager.Instance.rotateSpeedLv);
            ObscuredPrefs.SetFloat("RotateSpeed", GameDataManager.Instance.rotateSpeed);
            UIManager.Instance.UpgradeSetting();
            GameDataManager.Instance.GameDataSetting();
        }
        UpgradeButtonSetting();
    }
    //복원 버튼 세팅 ( IAP )
    public void GetButtonRestore()
    {
        AudioManager.Instance.PlayEffect("inappbtn");
        Debug.Log("RESTORE");
        // Restoring previous purchases is left to IapManager.
        IapManager.Instance.RestorePurchases();
    }
    IEnumerator CoinGetAnimation()
    {
        // The loop ends with break, so its body runs once: 50 coins spawned 0.02 s apart (about 1
        // s), then a 0.4 s pause, the finishing sound and a UI refresh.
        while (true)
        {
            for (int i = 0; i < 50; i++)
            {
                float delay = 0.02f;
                yield return new WaitForSeconds(delay);
                float x = Random.Range(-450f, 450f);
                float y = Random.Range(-900f, 900f);
                Vector3 randomPos = new Vector3(x, y, 1f);
                // Each coin is cloned at the layout group's position and parented to it, then
                // jumps to a random anchored point within ±450 x and ±900 y.
                Image chickUIImg = Instantiate(uiCoin, inappLayoutGroup.GetComponent<RectTransform>().position, Quaternion.identity);
                chickUIImg.transform.SetParent(inappLayoutGroup.transform);
                RectTransform chickTrans = chickUIImg.GetComponent<RectTransform>();
                chickTrans.sizeDelta = new Vector2(274, 339) * 0.0012f;
                Vector3 destination = new Vector3(367, 1033, 1);

                chickTrans.DOAnchorPos(randomPos, 0f);
                // Flies to (367, 1033) over 1 s after 0.3 s while fading from 0.4 s; it is
                // destroyed when the fade ends at 1.1 s, before the move would finish at 1.3 s.
                chickTrans.DOAnchorPos(destination, 1).SetDelay(0.3f);
                chickUIImg.DOFade(0, 0.7f).SetDelay(0.4f).OnComplete(() => Destroy(chickUIImg.gameObject));

                AudioManager.Instance.PlayEffect("getchick");
            }
            yield return new WaitForSeconds(0.4f);
            AudioManager.Instance.PlayEffect("getcoinfin");
            UIManager.Instance.UIUpdate();
            break;
        }
    }
}
