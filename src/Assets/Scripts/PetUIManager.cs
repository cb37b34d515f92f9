/*
 * Drives the pet menu: it shows owned slots and egg or chick icons, counts down four timed pet
 * unlocks, and plays the egg-hatch sequence. OnEnable rebuilds the panel from GameDataManager,
 * then either stamps the four unlock deadlines into ObscuredPrefs on the first run or reads them
 * back. Update turns each deadline into a countdown label and zeroes that pet's price once it
 * passes. The hatch timeline ends by writing the new pet into the first empty slot, then waits for
 * the confirm button. Closing the popup resets the shared popup objects and rebuilds the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class PetUIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in OnEnable only when still null, so the first enabled instance stays the one other
    /// scripts reach.
    /// </summary>
    public static PetUIManager Instance;

    public GameObject iconChicketn;
    public GameObject iconAddSlot;
    public Image imgEmptySlot;
    /// <summary>
    /// The per-pet arrays below are read with the same index i; the loops run i up to
    /// petColorIhave.Length, so each array must be at least that long.
    /// </summary>
    public GameObject[] petSlot;
    public Text[] txtPetEmptySlot;
    public GameObject[] petIconSet;
    public GameObject[] petEggIcon;
    public GameObject[] petChickIcon;
    public GameObject[] petGetTimerBtn;
    public GameObject[] followBtn;
    public GameObject[] goPetNameTxt;
    public Text[] petTimeLeft;
    public GameObject[] onTheRightBtn;

    //back button
    public GameObject backBtn;

    //petGotcha
    public GameObject crackAnimationGroup;
    public GameObject crack_0;
    public GameObject crack_1;
    public GameObject whiteCircle;
    public Text gotchatxt;
    public GameObject petGetBtn;
    public GameObject goPetColorIcon;
    public GameObject goPetColorChick;
    /// <summary>
    /// Spliced into the hatch caption, so it must be set before PetGotchaAnimation runs.
    /// </summary>
    public string strPetColor;
    /// <summary>
    /// Zero-based pet index that SetPetSlotFirstTime stores as index + 1; OnEnable resets it to -1,
    /// so a valid index must be assigned before the hatch timeline finishes.
    /// </summary>
    public int autoSetPetNum = 0;


    DateTime firstTime;
    /// <summary>
    /// Absolute unlock deadlines for the four timed pets, kept in memory so Update can subtract the
    /// current time each frame.
    /// </summary>
    DateTime pet0Time;
    DateTime pet1Time;
    DateTime pet2Time;
    DateTime pet3Time;

    void OnEnable()
    {
        if (Instance == null)
            Instance = this;

        // Cleared on every enable so a stale pet index from an earlier hatch is not reused.
        autoSetPetNum = -1;
        PetDataSettingAndOn();

        //시작시간 처음이면 적용
        if (!GameDataManager.Instance.startDateSettingOnce)
        {
            // The deadlines are written only once; later enables take the TimeLoad branch and keep
            // counting toward the same moments.
            FirstTimeSetting();
        }
        else
        {
            TimeLoad();
        }
    }

    void FirstTimeSetting()
    {
        GameDataManager.Instance.startDateSettingOnce = true;
        // The flag is persisted under "SetStartTime" together with the deadlines.
        ObscuredPrefs.SetBool("SetStartTime", GameDataManager.Instance.startDateSettingOnce);
        
        firstTime = DateTime.Now;
        // Staggered unlocks: 30 minutes, 6 hours, 24 hours and 2 days after the first run.
        pet0Time = firstTime.AddMinutes(30);
        pet1Time = firstTime.AddHours(6);
        pet2Time = firstTime.AddHours(24);
        pet3Time = firstTime.AddDays(2);
        
        // DateTime.ToString uses the current culture format, and TimeLoad reads these strings back
        // with DateTime.Parse.
        ObscuredPrefs.SetString("Pet0Time", pet0Time.ToString());
        ObscuredPrefs.SetString("Pet1Time", pet1Time.ToString());
        ObscuredPrefs.SetString("Pet2Time", pet2Time.ToString());
        ObscuredPrefs.SetString("Pet3Time", pet3Time.ToString());
    }

    void TimeLoad()
    {
        
        // Requires the four keys written by FirstTimeSetting; DateTime.Parse throws if a stored
        // string is missing or unreadable.
        pet0Time = DateTime.Parse(ObscuredPrefs.GetString("Pet0Time"));
        pet1Time = DateTime.Parse(ObscuredPrefs.GetString("Pet1Time"));
        pet2Time = DateTime.Parse(ObscuredPrefs.GetString("Pet2Time"));
        pet3Time = DateTime.Parse(ObscuredPrefs.GetString("Pet3Time"));
    }

    void Update()
    {
        // Countdowns stop updating while a run is in progress.
        if(PlayerMove.Instance.gameStarted)
           return;

        // Slot 3's button is refreshed every frame, before any expiry check.
        onTheRightBtn[3].GetComponent<PetGetButtonOnTheRight>().CheckPetIhaveOrNot();

        //현재시간 계산.
        TimeSpan pet0LeftTime = pet0Time - DateTime.Now;
        // Components are not zero-padded: 1 hour 5 minutes 7 seconds shows as "1 : 5 : 7"; days
        // are left out for the first three pets.
        petTimeLeft[0].text = string.Format("{0} : {1} : {2}", pet0LeftTime.Hours, pet0LeftTime.Minutes, pet0LeftTime.Seconds);

        // TimeSpan components share the sign of the whole span, so this holds once less than one
        // second remains or the deadline has passed. With 90 seconds left, Minutes is 1 and the
        // test fails.
        if (pet0LeftTime.Days <= 0 && pet0LeftTime.Hours <= 0 && pet0LeftTime.Minutes <= 0 && pet0LeftTime.Seconds <= 0)
        {
            // A zero price is how a timed pet counts as unlocked; the button refresh that follows
            // reads it.
            GameDataManager.Instance.petPrice[0] = 0;
            petTimeLeft[0].text = " ";
            onTheRightBtn[0].GetComponent<PetGetButtonOnTheRight>().CheckPetIhaveOrNot();
        }
        //현재시간 계산.
        TimeSpan pet1LeftTime = pet1Time - DateTime.Now;
        petTimeLeft[1].text = string.Format("{0} : {1} : {2}", pet1LeftTime.Hours, pet1LeftTime.Minutes, pet1LeftTime.Seconds);

        if (pet1LeftTime.Days <= 0 && pet1LeftTime.Hours <= 0 && pet1LeftTime.Minutes <= 0 && pet1LeftTime.Seconds <= 0)
        {
            GameDataManager.Instance.petPrice[1] = 0;
            petTimeLeft[1].text = " ";
            onTheRightBtn[1].GetComponent<PetGetButtonOnTheRight>().CheckPetIhaveOrNot();
        }
        //현재시간 계산.
        TimeSpan pet2LeftTime = pet2Time - DateTime.Now;
        petTimeLeft[2].text = string.Format("{0} : {1} : {2}", pet2LeftTime.Hours, pet2LeftTime.Minutes, pet2LeftTime.Seconds);

        if (pet2LeftTime.Days <= 0 && pet2LeftTime.Hours <= 0 && pet2LeftTime.Minutes <= 0 && pet2LeftTime.Seconds <= 0)
        {
            GameDataManager.Instance.petPrice[2] = 0;
            petTimeLeft[2].text = " ";
            onTheRightBtn[2].GetComponent<PetGetButtonOnTheRight>().CheckPetIhaveOrNot();
        }
        //현재시간 계산.
        TimeSpan pet3LeftTime = pet3Time - DateTime.Now;
        // Only the 2-day pet shows a days field, because its span can exceed 24 hours.
        petTimeLeft[3].text = string.Format("{0} : {1} : {2} : {3}", pet3LeftTime.Days, pet3LeftTime.Hours, pet3LeftTime.Minutes, pet3LeftTime.Seconds);

        if (pet3LeftTime.Days <= 0 && pet3LeftTime.Hours <= 0 && pet3LeftTime.Minutes <= 0 && pet3LeftTime.Seconds <= 0)
        {
            GameDataManager.Instance.petPrice[3] = 0;
            petTimeLeft[3].text = " ";
            onTheRightBtn[3].GetComponent<PetGetButtonOnTheRight>().CheckPetIhaveOrNot();
        }
    }

    public void PetDataSettingAndOn()
    {
        backBtn.SetActive(true);

        iconChicketn.SetActive(true);
        iconAddSlot.SetActive(true);
        // Data is reloaded before the arrays below are read.
        GameDataManager.Instance.PetDataLoading();

        // Activates slots 0 to petNumIhave - 1; GetBtnPetSlotAdd keeps that count within
        // petSlot.Length.
        for (int i = 0; i < GameDataManager.Instance.petNumIhave; i++)
        {
            petSlot[i].SetActive(true);
        }

        //pet color seter
        for (int i = 0; i < GameDataManager.Instance.petColorIhave.Length; i++)
        {
            // petSlotData holds a 1-based pet index and 0 means empty. A value of 3 matches j = 2,
            // so the slot takes petChickIcon[2]'s sprite and the label "Lv." plus petLv[2].
            for (int j = 0; j < GameDataManager.Instance.petColorIhave.Length; j++)
            {
                if (GameDataManager.Instance.petSlotData[i] == 0)
                {
                    petSlot[i].GetComponent<Image>().sprite = imgEmptySlot.sprite;
                    txtPetEmptySlot[i].text = "Follow";
                }
                if (GameDataManager.Instance.petSlotData[i] == j + 1)
                {
                    petSlot[i].GetComponent<Image>().sprite = petChickIcon[j].GetComponent<Image>().sprite;
                    txtPetEmptySlot[i].text = "Lv." + GameDataManager.Instance.petLv[j];
                }
            }

            //pet name text
            goPetNameTxt[i].SetActive(true);
            petGetTimerBtn[i].GetComponent<PetGetButtonOnTheRight>().CheckPetIhaveOrNot();
            petGetTimerBtn[i].SetActive(true);

            //eggSetIcon
            if (GameDataManager.Instance.petColorIhave[i] == 0)
            {
                petEggIcon[i].SetActive(true);
                petChickIcon[i].SetActive(false);
                followBtn[i].SetActive(false);
            }

            //chickSetIcon
            if (GameDataManager.Instance.petColorIhave[i] == 1)
            {
                petChickIcon[i].SetActive(true);
                followBtn[i].GetComponent<FollowBtnWhite>().DataSetting();
                followBtn[i].SetActive(true);
                petEggIcon[i].SetActive(false);
            }
        }
    }

    public void GetBtnPetSlotAdd()
    {
        // Caps the slot count at the number of slot objects before the enter animation reveals the
        // new one.
        if(GameDataManager.Instance.petNumIhave < petSlot.Length)
        {
            GameDataManager.Instance.petNumIhave++;
            PetUIEnterAnimationOn();
        }
    }

    public void PetUIEnterAnimationOn()
    {
        // Slides the settings button off-screen and dims the background behind the pet menu.
        UIManager.Instance.btnSetting.GetComponent<RectTransform>().DOAnchorPosX(-800, 0.3f);
        UIManager.Instance.goBlackFade.GetComponent<Image>().DOFade(0.2f, 0.2f);

        //icon
        iconChicketn.SetActive(true);
        iconAddSlot.SetActive(true);

        //backBtn
        backBtn.GetComponent<RectTransform>().DOAnchorPosX(129, 0.8f);

        //petSlot
        for (int i = 0; i <= 3; i++)
        {
            if (GameDataManager.Instance.petNumIhave == i+1)
            {
                petSlot[i].SetActive(true);
            }
        }
        // Once all four slots exist, the row slides in with delays of 0.2 to 0.6 s and the
        // add-slot icon is hidden.
        if (GameDataManager.Instance.petNumIhave == 4)
        {
            iconChicketn.GetComponent<RectTransform>().DOAnchorPosX(-384, 0.8f).SetEase(Ease.OutBack).SetDelay(0.2f);
            petSlot[0].GetComponent<RectTransform>().DOAnchorPosX(-133, 0.8f).SetEase(Ease.OutBack).SetDelay(0.3f);
            petSlot[1].GetComponent<RectTransform>().DOAnchorPosX(60, 0.8f).SetEase(Ease.OutBack).SetDelay(0.4f);
            petSlot[2].GetComponent<RectTransform>().DOAnchorPosX(251, 0.8f).SetEase(Ease.OutBack).SetDelay(0.5f);
            petSlot[3].GetComponent<RectTransform>().DOAnchorPosX(437, 0.8f).SetEase(Ease.OutBack).SetDelay(0.6f);
            iconAddSlot.SetActive(false);
        }

        //petIconSet
        petIconSet[0].GetComponent<RectTransform>().DOAnchorPosY(562, 0.5f).SetEase(Ease.OutBack).SetDelay(0.3f);
        petIconSet[1].GetComponent<RectTransform>().DOAnchorPosY(311, 0.5f).SetEase(Ease.OutBack).SetDelay(0.4f);
        petIconSet[2].GetComponent<RectTransform>().DOAnchorPosY(88, 0.5f).SetEase(Ease.OutBack).SetDelay(0.5f);
        petIconSet[3].GetComponent<RectTransform>().DOAnchorPosY(-187, 0.5f).SetEase(Ease.OutBack).SetDelay(0.6f);
    }

    public void PetGotchaAnimation()
    {
        crackAnimationGroup.SetActive(true);
        UIManager.Instance.goBlackFade.SetActive(true);
        UIManager.Instance.goBlackFade.GetComponent<Image>().DOFade(0.9f, 1);

        //petPanel
        PetUIQuickOff();
        goPetColorIcon.SetActive(true);

        // Egg timeline: rise and grow to 1.5 from 0.5 s, swell to 1.7 at 2.2 s and to 2 at 3 s,
        // matching the two crack sounds and crack fades below.
        goPetColorIcon.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 2450), 0.8f).SetEase(Ease.OutBack).SetDelay(0.6f);
        goPetColorIcon.GetComponent<RectTransform>().DOScale(1.5f, 1f).SetDelay(0.5f);
        goPetColorIcon.GetComponent<RectTransform>().DOScale(1.7f, 0.5f).SetEase(Ease.OutBounce).SetDelay(2.2f);
        goPetColorIcon.GetComponent<RectTransform>().DOScale(2f, 0.5f).SetEase(Ease.OutBounce).SetDelay(3f);

        crack_0.SetActive(true);
        crack_1.SetActive(true);
        //crackGroup
        crack_0.GetComponent<RectTransform>().SetParent(goPetColorIcon.transform);
        crack_1.GetComponent<RectTransform>().SetParent(goPetColorIcon.transform);
        crack_0.GetComponent<RectTransform>().localPosition = new Vector2(-42, 48);
        crack_1.GetComponent<RectTransform>().localPosition = new Vector2(-3, 37);
        crack_0.GetComponent<Image>().DOFade(1, 0.1f).SetDelay(2.2f);
        crack_1.GetComponent<Image>().DOFade(1, 0.1f).SetDelay(3f);

        // From 3.1 s the egg shakes, then fades out from 3.7 s and pops to scale 3 at 3.8 s, while
        // the chick and white flash take over.
        goPetColorIcon.GetComponent<RectTransform>().DOShakeAnchorPos(0.6f, 20, 10, 90, false, true).SetDelay(3.1f);
        goPetColorIcon.GetComponent<RectTransform>().DOScale(3, 0.1f).SetDelay(3.8f);
        goPetColorIcon.GetComponent<Image>().DOFade(0 ,0.2f).SetDelay(3.7f);
        crack_0.GetComponent<Image>().DOFade(0, 0.2f).SetDelay(3.8f);
        crack_1.GetComponent<Image>().DOFade(0, 0.2f).SetDelay(3.8f);


        // Invoke finds these methods by name string, so renaming CrackSound, TadaSound or
        // ChickSound silently stops the sounds.
        Invoke("CrackSound", 2.2f);
        Invoke("CrackSound", 3f);
        Invoke("TadaSound", 4f);
        Invoke("ChickSound", 4.1f);
        Invoke("ChickSound", 4.3f);
        Invoke("ChickSound", 4.5f);
        Invoke("ChickSound", 4.6f);

        //whiteCircle
        whiteCircle.SetActive(true);
        // The zero-duration fades hide the flash at once and show it again exactly at 3.8 s; it
        // then grows to scale 150 and fades over 2 s from 4 s.
        whiteCircle.GetComponent<Image>().DOFade(0, 0);
        whiteCircle.GetComponent<Image>().DOFade(1, 0).SetDelay(3.8f);

        whiteCircle.GetComponent<RectTransform>().DOScale(150, 0.4f).SetDelay(3.8f);
        whiteCircle.GetComponent<Image>().DOFade(0, 2f).SetDelay(4f);

        //petPopup
        goPetColorChick.SetActive(true);
        goPetColorChick.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 2450), 0.1f);
        goPetColorChick.GetComponent<Image>().DOFade(0, 0);
        goPetColorChick.GetComponent<Image>().DOFade(1, 0.1f).SetDelay(3.7f);

        // The chick starts at scale 0 and pops to 1.5 at 3.8 s, just as the egg vanishes.
        goPetColorChick.GetComponent<RectTransform>().DOScale(0, 0f);
        goPetColorChick.GetComponent<RectTransform>().DOScale(1.5f, 0.7f).SetEase(Ease.OutBack).SetDelay(3.8f);

        string gotchaText = "What a beautiful \n";
        // Inserting at Length appends, so a colour of "Blue" gives "What a beautiful \nBlue
        // Chick!!!" on two lines.
        gotchaText = gotchaText.Insert(gotchaText.Length, strPetColor);
        gotchaText = gotchaText.Insert(gotchaText.Length, " Chick!!!");

        gotchatxt.text = gotchaText;

        gotchatxt.DOFade(0, 0);
        gotchatxt.DOFade(1, 0.1f).SetDelay(4);
        // The slot write and the confirm button wait for the caption tween to finish, at about 4.5
        // s.
        gotchatxt.GetComponent<RectTransform>().DOScale(1, 0.5f).SetEase(Ease.OutBack).SetDelay(4).OnComplete(() =>
        {

            SetPetSlotFirstTime();
            PetGetBtnGotchaPopup();
        });
    }

    void CrackSound()
    {
        AudioManager.Instance.PlayEffect("eggcrack");
    }
    void TadaSound()
    {
        AudioManager.Instance.PlayEffectMUST("tada");
    }
    void ChickSound()
    {
        AudioManager.Instance.PlayEffect("getchick");
    }
    void SetPetSlotFirstTime()
    {
        // Only owned slots are searched, and the first empty one takes the new pet; if none is
        // empty, nothing is written or spawned.
        for (int i = 0; i < GameDataManager.Instance.petNumIhave; i++)
        {

            if (GameDataManager.Instance.petSlotData[i] == 0)
            {
                GameDataManager.Instance.petSlotData[i] = autoSetPetNum + 1;
                GameDataManager.Instance.PetDataSettingSave();
                PetPool.Instance.PetObj[autoSetPetNum].SetActive(true);
                // The hatched pet appears at a random point in the square from -3 to 3 on each
                // axis.
                PetPool.Instance.PetObj[autoSetPetNum].transform.position = new Vector2(UnityEngine.Random.Range(-3f, 3f), UnityEngine.Random.Range(-3f, 3f));

                // Deactivating then reactivating every slotted pet re-runs Unity's OnDisable and
                // OnEnable on each. This loop indexes petSlotData up to petColorIhave.Length.
                for (int j = 0; j < GameDataManager.Instance.petColorIhave.Length; j++)
                {
                    if(GameDataManager.Instance.petSlotData[j] != 0)
                    {
                        PetPool.Instance.PetObj[GameDataManager.Instance.petSlotData[j] - 1].SetActive(false);
                        PetPool.Instance.PetObj[GameDataManager.Instance.petSlotData[j] - 1].SetActive(true);
                    }
                }
                break;
            }
        }
    }

    void PetGetBtnGotchaPopup()
    {
        petGetBtn.SetActive(true);
        petGetBtn.GetComponent<RectTransform>().DOScale(1, 0.5f).SetEase(Ease.OutBack);
    }

    public void GetBtnGotchaPopup()
    {
        AudioManager.Instance.PlayEffect("button");
        //off
        goPetColorChick.GetComponent<RectTransform>().DOScale(0, 0.3f).OnComplete(GetBackAfterGotcha);
        gotchatxt.GetComponent<RectTransform>().DOScale(3, 0.5f);
        gotchatxt.DOFade(0, 0.5f);
        UIManager.Instance.goBlackFade.GetComponent<Image>().DOFade(0, 0.3f);

        petGetBtn.SetActive(false);
    }

    void GetBackAfterGotcha()
    {
        AudioManager.Instance.PlayEffect("button");
        // Popup objects are reset before the panel is rebuilt from the newly saved slot data.
        PetMenuPositionInit();
        crackAnimationGroup.SetActive(false);
        UIManager.Instance.goBlackFade.SetActive(false);
        PetDataSettingAndOn();
    }

    //초기 조정
    void PetMenuPositionInit()
    {
        //Init
        goPetColorChick.GetComponent<RectTransform>().DOScale(1, 0);
        // Sprites are cleared here, so the egg and chick images need sprites assigned again before
        // the next hatch.
        goPetColorChick.GetComponent<Image>().sprite = null;

        goPetColorIcon.GetComponent<RectTransform>().DOScale(1, 0);
        goPetColorIcon.GetComponent<Image>().sprite = null;

        crack_0.GetComponent<RectTransform>().DOScale(1, 0);
        crack_1.GetComponent<RectTransform>().DOScale(1, 0);
        crack_0.transform.SetParent(crackAnimationGroup.transform);
        crack_1.transform.SetParent(crackAnimationGroup.transform);

    }

    void PetUIQuickOff()
    {
        // Deactivates without animation; used to clear the panel before a hatch and after the exit
        // slide.
        for (int i = 0; i < GameDataManager.Instance.petColorIhave.Length; i++)
        {
            petEggIcon[i].SetActive(false);
            petChickIcon[i].SetActive(false);
            petGetTimerBtn[i].SetActive(false);
            followBtn[i].SetActive(false);
            goPetNameTxt[i].SetActive(false);
            petSlot[i].SetActive(false);
        }
        iconChicketn.SetActive(false);
        iconAddSlot.SetActive(false);
        backBtn.SetActive(false);
    }

    public void GetBtnBack()
    {
        AudioManager.Instance.PlayEffect("button");
        PetUIExitAnimation();
        // The 0.3 s delay lets the exit tweens start before the title UI returns.
        Invoke("TitleUION", 0.3f);
    }
    void TitleUION()
    {
        UIManager.Instance.TitleUION();
    }

    void PetUIExitAnimation()
    {
        UIManager.Instance.goBlackFade.GetComponent<Image>().DOFade(0 , 0.5f);
        // Returns the settings button to its resting x of -497, which the enter animation moved to
        // -800.
        UIManager.Instance.btnSetting.GetComponent<RectTransform>().DOAnchorPosX(-497, 0.3f);
        //petIcon
        backBtn.GetComponent<RectTransform>().DOAnchorPosX(-300, 0.5f).SetDelay(0.2f);
        iconChicketn.GetComponent<RectTransform>().DOAnchorPosX(1288, 0.8f).SetDelay(0.2f);
        petSlot[0].GetComponent<RectTransform>().DOAnchorPosX(1550, 0.8f).SetDelay(0.3f);
        petSlot[1].GetComponent<RectTransform>().DOAnchorPosX(1550, 0.8f).SetDelay(0.4f);
        petSlot[2].GetComponent<RectTransform>().DOAnchorPosX(1550, 0.8f).SetDelay(0.5f);
        petSlot[3].GetComponent<RectTransform>().DOAnchorPosX(1550, 0.8f).SetDelay(0.6f);


        //petIconSet
        petIconSet[0].GetComponent<RectTransform>().DOAnchorPosY(-1300, 0.5f).SetEase(Ease.OutBack).SetDelay(0.3f);
        petIconSet[1].GetComponent<RectTransform>().DOAnchorPosY(-1300, 0.5f).SetEase(Ease.OutBack).SetDelay(0.4f);
        petIconSet[2].GetComponent<RectTransform>().DOAnchorPosY(-1300, 0.5f).SetEase(Ease.OutBack).SetDelay(0.5f);
        // The last tween ends at 1.1 s, and its completion deactivates the panel once everything
        // is off-screen.
        petIconSet[3].GetComponent<RectTransform>().DOAnchorPosY(-1300, 0.5f).SetEase(Ease.OutBack).SetDelay(0.6f).OnComplete(PetUIQuickOff);

    }
}
