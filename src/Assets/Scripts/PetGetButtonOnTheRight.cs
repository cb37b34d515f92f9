/*
 * Shop button for one pet, indexed by myPetDataNum into GameDataManager's petColorIhave, petPrice,
 * petLv and petUpgradePrice arrays, where petColorIhave 0 means not owned. CheckPetIhaveOrNot
 * reads ownership, and ButtonLayoutSetting then shows either the buy price or the level-up text.
 * GetButtonOnTheRight either buys the pet at level 1 or, below level 100, pays for one upgrade.
 * Coins are deducted in GameDataManager and written to "GameCoin" in ObscuredPrefs. Each of pets 0
 * to 3 has its own upgrade method that changes a timing value on that pet's PetMove singleton and
 * saves it with the new level.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class PetGetButtonOnTheRight : MonoBehaviour
{
    public int myPetDataNum;

    private bool iHaveThisPet;

    public GameObject goTxtTime;
    public GameObject goTxtPrice;
    public GameObject goTxtLv;
    public GameObject goTxtLvUpPrice;
    public GameObject myBtn;

    private void OnEnable()
    {
        CheckPetIhaveOrNot();

    }

    public void CheckPetIhaveOrNot()
    {
        if(GameDataManager.Instance.petColorIhave[myPetDataNum] == 0)
        {
            iHaveThisPet = false;
        }
        else
        {
            iHaveThisPet = true;
        }

        ButtonLayoutSetting();
    }

    void ButtonLayoutSetting()
    {
        // Reset on every redraw so a disabled state left by an earlier layout does not carry over.
        myBtn.GetComponent<Button>().interactable = true; //버튼을 일단 누를수 있게.

        if (iHaveThisPet == false) //없을때.
        {
            goTxtLv.SetActive(false);
            goTxtLvUpPrice.SetActive(false);
            goTxtTime.SetActive(true);
            goTxtPrice.SetActive(true);
            goTxtPrice.GetComponent<Text>().text = GameDataManager.Instance.petPrice[myPetDataNum].ToString("N0"); //pet가격 텍스트 업데이트.

            // The level text is reused for the free label and moved to y = 0 of its parent.
            if (GameDataManager.Instance.petPrice[myPetDataNum] == 0) //가격이 0 이면 free로 표시.
            {
                goTxtLv.SetActive(true);
                goTxtTime.SetActive(false);
                goTxtPrice.SetActive(false);
                goTxtLv.GetComponent<Text>().text = "GET FREE!";
                goTxtLv.GetComponent<RectTransform>().localPosition = new Vector3(goTxtLv.transform.localPosition.x, 0, 1);
            }
        }
        else       //가지고 있을떄.
        {
            if(GameDataManager.Instance.petLv[myPetDataNum] < 100)
            {
                goTxtLv.SetActive(true);
                goTxtLvUpPrice.SetActive(true);
                goTxtTime.SetActive(false);
                goTxtPrice.SetActive(false);
                string inputString = "Lv."; // "Lv.1"->"Lv.2"(MAX)
                // Builds "Lv.<current>->Lv.<next>" and adds "(MAX)" when the next level reaches
                // 100; level 99 gives "Lv.99->Lv.100(MAX)".
                int nextLv = GameDataManager.Instance.petLv[myPetDataNum] + 1;
                inputString = inputString.Insert(inputString.Length, GameDataManager.Instance.petLv[myPetDataNum].ToString());
                inputString = inputString.Insert(inputString.Length, "->Lv.");
                inputString = inputString.Insert(inputString.Length, nextLv.ToString());
                if(nextLv >= 100)
                {
                    inputString = inputString.Insert(inputString.Length, "(MAX)");
                }
                goTxtLv.GetComponent<Text>().text = inputString;
                goTxtLvUpPrice.GetComponent<Text>().text = GameDataManager.Instance.petUpgradePrice[myPetDataNum].ToString("N0");//업그레이드가격 텍스트.

                // The button is disabled while coins are below the upgrade price; the click
                // handler still checks the balance itself.
                if (GameDataManager.Instance.gameCoin < GameDataManager.Instance.petUpgradePrice[myPetDataNum])
                {
                    myBtn.GetComponent<Button>().interactable = false;
                }
            }

            // At level 100 or above, only "Lv.<level>(MAX)" is shown, and GetButtonOnTheRight
            // ignores clicks for that pet.
            if(GameDataManager.Instance.petLv[myPetDataNum] >= 100)
            {
                goTxtLv.SetActive(true);
                goTxtTime.SetActive(false);
                goTxtPrice.SetActive(false);
                string inputString = "Lv.";
                int lv = GameDataManager.Instance.petLv[myPetDataNum] ;
                inputString = inputString.Insert(inputString.Length, lv.ToString());
                inputString = inputString.Insert(inputString.Length, "(MAX)");
                goTxtLv.GetComponent<Text>().text = inputString;

            }
        }

    }

    public void GetButtonOnTheRight()
    {

        // The purchase branch pays petPrice, so a price of 0 succeeds with any non-negative
        // balance.
        if (iHaveThisPet == false) //없을때
        {
            if(GameDataManager.Instance.gameCoin >= GameDataManager.Instance.petPrice[myPetDataNum])
            {
                GameDataManager.Instance.gameCoin -= GameDataManager.Instance.petPrice[myPetDataNum];
                UIManager.Instance.UIUpdate();
                ObscuredPrefs.SetInt("GameCoin", GameDataManager.Instance.gameCoin);

                // PetUIManager's shared egg and chick images take this pet's sprites and screen
                // positions, and autoSetPetNum records which pet was bought.
                PetUIManager.Instance.goPetColorIcon.GetComponent<Image>().sprite = PetUIManager.Instance.petEggIcon[myPetDataNum].GetComponent<Image>().sprite;
                PetUIManager.Instance.goPetColorIcon.GetComponent<RectTransform>().position = PetUIManager.Instance.petEggIcon[myPetDataNum].GetComponent<RectTransform>().position;
                PetUIManager.Instance.autoSetPetNum = myPetDataNum;

                //투명도 0 > 255
                Color color = PetUIManager.Instance.goPetColorIcon.GetComponent<Image>().color;
                color.a = 1f;
                PetUIManager.Instance.goPetColorIcon.GetComponent<Image>().color = color;

                PetUIManager.Instance.goPetColorChick.GetComponent<Image>().sprite = PetUIManager.Instance.petChickIcon[myPetDataNum].GetComponent<Image>().sprite;
                PetUIManager.Instance.goPetColorChick.GetComponent<RectTransform>().position = PetUIManager.Instance.petChickIcon[myPetDataNum].GetComponent<RectTransform>().position;

                // Ownership and level are both set to 1 before saving; the upgrade branch below
                // requires ownership of exactly 1.
                GameDataManager.Instance.petColorIhave[myPetDataNum] = 1;
                GameDataManager.Instance.petLv[myPetDataNum] = 1;
                GameDataManager.Instance.PetDataSettingSave();
                PetUIManager.Instance.PetGotchaAnimation();
                UIManager.Instance.UIUpdate();
                AudioManager.Instance.PlayEffect("button");
            }
            else
            {
                AudioManager.Instance.PlayEffect("buttonnotworking");

            }

        }
        else //가지고 있을때 레벨 체크
        {
            // An upgrade needs petColorIhave equal to 1 and a level under 100; otherwise the click
            // does nothing and plays no sound.
            if(GameDataManager.Instance.petColorIhave[myPetDataNum] == 1 && GameDataManager.Instance.petLv[myPetDataNum] < 100)
            {
                if(GameDataManager.Instance.gameCoin >= GameDataManager.Instance.petUpgradePrice[myPetDataNum])
                {
                    GameDataManager.Instance.gameCoin -= GameDataManager.Instance.petUpgradePrice[myPetDataNum];
                    UIManager.Instance.UIUpdate();
                    ObscuredPrefs.SetInt("GameCoin", GameDataManager.Instance.gameCoin); //코인깍기.

                    // Only indices 0 to 3 have an upgrade step here. Each one reads its stored
                    // level and value, raises the level and writes it back into petLv.
                    if (myPetDataNum == 0)
                    {
                        UpgradePetWhiteFireSpeed();
                    }
                    if (myPetDataNum == 1)
                    {
                        UpgradePetYellowDuration();
                    }
                    if (myPetDataNum == 2)
                    {
                        UpgradePetBrownDuration();
                    }
                    if (myPetDataNum == 3)
                    {
                        UpgradePetChocolateDuration();
                    }

                    GameDataManager.Instance.PetDataSettingSave();
                    // Redraws the button with the new level and price before PetPool refreshes the
                    // pets.
                    ButtonLayoutSetting();
                    PetPool.Instance.PetRefresh();
                    AudioManager.Instance.PlayEffect("button");
                }
                else
                {
                    AudioManager.Instance.PlayEffect("buttonnotworking");
                }

            }
        }

    }

    /// <summary>
    /// The level and interval come from ObscuredPrefs, not petLv, and the method relies on
    /// PetMoveWhite.Instance having been set in that pet's OnEnable. Up to level 10 the fire
    /// interval shrinks by 5% per level, and after that by 3%. So 2.5 becomes 2.375 at level 2 and
    /// about 0.1 at level 100.
    /// </summary>
    void UpgradePetWhiteFireSpeed()
    {
        //업그레이드.
        PetMoveWhite.Instance.petWhiteFireSpeed = ObscuredPrefs.GetFloat("PetWhiteFireSpeed", 2.5f);
        PetMoveWhite.Instance.petLv0 = ObscuredPrefs.GetInt("Pet0Level", 1);
        PetMoveWhite.Instance.petLv0 += 1;

        // A level pushed past 100 is still saved, but the interval no longer changes.
        if (PetMoveWhite.Instance.petLv0 <= 100)
        {

            if (PetMoveWhite.Instance.petLv0 <= 10)
            {
                PetMoveWhite.Instance.petWhiteFireSpeed *= 0.95f;
            }
            if (PetMoveWhite.Instance.petLv0 > 10)
            {
                PetMoveWhite.Instance.petWhiteFireSpeed *= 0.97f;
            }
        }
        ObscuredPrefs.SetFloat("PetWhiteFireSpeed", PetMoveWhite.Instance.petWhiteFireSpeed);
        ObscuredPrefs.SetInt("Pet0Level", PetMoveWhite.Instance.petLv0);
        GameDataManager.Instance.petLv[0] = PetMoveWhite.Instance.petLv0;
    }

    /// <summary>
    /// Shortens the interval by 0.1 per level up to level 20 and by 0.05 after that, starting from
    /// 10. The 19 steps of 0.1 and 80 steps of 0.05 bring it to about 4.1 at level 100. Relies on
    /// PetMoveYellow.Instance being set.
    /// </summary>
    void UpgradePetYellowDuration() //노란색 강화.
    {
        PetMoveYellow.Instance.petYellowDuration = ObscuredPrefs.GetFloat("PetYellowDuration", 10f);
        PetMoveYellow.Instance.petLv1 = ObscuredPrefs.GetInt("Pet1Level", 1);
        PetMoveYellow.Instance.petLv1 += 1;

        if (PetMoveYellow.Instance.petLv1 <= 100)
        {

            if (PetMoveYellow.Instance.petLv1 <= 20)
            {
                PetMoveYellow.Instance.petYellowDuration -= 0.1f;
            }
            if (PetMoveYellow.Instance.petLv1 > 20)
            {
                PetMoveYellow.Instance.petYellowDuration -= 0.05f;
            }
        }
        ObscuredPrefs.SetFloat("PetYellowDuration", PetMoveYellow.Instance.petYellowDuration);
        ObscuredPrefs.SetInt("Pet1Level", PetMoveYellow.Instance.petLv1);
        GameDataManager.Instance.petLv[1] = PetMoveYellow.Instance.petLv1;
    }

    /// <summary>
    /// Uses the same steps as the yellow pet from a base of 13, reaching about 7.1 at level 100;
    /// relies on PetMoveBrown.Instance.
    /// </summary>
    void UpgradePetBrownDuration() //갈색 강화.
    {
        PetMoveBrown.Instance.petBrownPushDuration = ObscuredPrefs.GetFloat("PetBrownPushDuration", 13f);
        PetMoveBrown.Instance.petLv2 = ObscuredPrefs.GetInt("Pet2Level", 1);
        PetMoveBrown.Instance.petLv2 += 1;

        if (PetMoveBrown.Instance.petLv2 <= 100)
        {

            if (PetMoveBrown.Instance.petLv2 <= 20)
            {
                PetMoveBrown.Instance.petBrownPushDuration -= 0.1f;
            }
            if (PetMoveBrown.Instance.petLv2 > 20)
            {
                PetMoveBrown.Instance.petBrownPushDuration -= 0.05f;
            }

        }
        ObscuredPrefs.SetFloat("PetBrownPushDuration", PetMoveBrown.Instance.petBrownPushDuration);
        ObscuredPrefs.SetInt("Pet2Level", PetMoveBrown.Instance.petLv2);
        GameDataManager.Instance.petLv[2] = PetMoveBrown.Instance.petLv2;
    }

    /// <summary>
    /// Uses the same steps from a base of 10, reaching about 4.1 at level 100. The value is the
    /// time between PetMoveChocolate's drops.
    /// </summary>
    void UpgradePetChocolateDuration() //초코색 강화.
    {
        PetMoveChocolate.Instance.petChocolatePooDuration = ObscuredPrefs.GetFloat("PetChocolatePooDuration", 10f);
        PetMoveChocolate.Instance.petLv3 = ObscuredPrefs.GetInt("Pet3Level", 1);
        PetMoveChocolate.Instance.petLv3 += 1;
        if (PetMoveChocolate.Instance.petLv3 <= 100)
        {

            if (PetMoveChocolate.Instance.petLv3 <= 20)
            {
                PetMoveChocolate.Instance.petChocolatePooDuration -= 0.1f;
            }
            if (PetMoveChocolate.Instance.petLv3 > 20)
            {
                PetMoveChocolate.Instance.petChocolatePooDuration -= 0.05f;
            }

        }
        ObscuredPrefs.SetFloat("PetChocolatePooDuration", PetMoveChocolate.Instance.petChocolatePooDuration);
        ObscuredPrefs.SetInt("Pet3Level", PetMoveChocolate.Instance.petLv3);
        GameDataManager.Instance.petLv[3] = PetMoveChocolate.Instance.petLv3;
    }

}
