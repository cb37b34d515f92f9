/*
 * Holds saved progress and run settings in public fields, loaded from and written back to
 * ObscuredPrefs. On enable it reads the general values and the pet data. If the stored reset flag
 * is still false, it also schedules ResetData to overwrite everything with defaults once.
 * GameStarted begins a coroutine that raises boxStartHP and shortens EnemyBoxSpawnSpeed over time
 * until the player dies. EndingDataSetting then saves the best score and the coins.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameDataManager : MonoBehaviour
{
    /// <summary>
    /// Assigned on every OnEnable, so the last enabled instance wins.
    /// </summary>
    public static GameDataManager Instance;

    public GameObject player;

    public GameObject goItemSpawnScript;

    public GameObject poolGroup;

    public int boxStartHP;
    /// <summary>
    /// Written only by the first-life ramp and read only by BoxHpSettingAgain, so a revived run can
    /// resume at the HP reached before death.
    /// </summary>
    private int lastBoxHP;
    /// <summary>
    /// Seconds between timed spawns in EnemySpawnManager. The ramps lower it, and GameStarted does
    /// not reload it from prefs.
    /// </summary>
    public float EnemyBoxSpawnSpeed;

    public int ballPower;

    public int gameScore;

    public int gameScoreBest;

    public int gameCoin;

    public int fireSpeedLv = 1;
    public float fireSpeedValue = 0.8f;

    public int rotateSpeedLv = 1;
    public float rotateSpeed = 25;

    public GameObject petUIScritp;
    public GameObject petPool;
    public int petNumIhave = 1;
    /// <summary>
    /// Per pet colour, 1 means owned, because the HP bonus checks for exactly 1. PetDataLoading and
    /// ResetData index 0 to 3, so these pet arrays need at least four elements.
    /// </summary>
    public int[] petColorIhave;

    public int[] petLv;

    /// <summary>
    /// One pet id per slot; 0 counts as an empty slot.
    /// </summary>
    public int[] petSlotData;

    public int[] petPrice;
    public int[] petUpgradePrice;

    public int petSlotFilledCount;

    public int petPooPower;

    public bool startDateSettingOnce;

    public bool isNoadsMode;
    public bool isYellowMode;

    private bool isResetOnce = false;     //RESET용









    //게임 시작하면 풀링 기능 온.
    //정보 불러오기. #먼저 data 초기화해주고 만들어야함.
    private void OnEnable()
    {
        // Set before GameDataSetting, which reads its own rotate speed fields through Instance.
        Instance = this;
        GameDataSetting();
        PetDataLoading();

        isResetOnce = ObscuredPrefs.GetBool("IsResetOnce", false);






        if (!isResetOnce)
        {
            // ResetData stores the flag as true, so this reset runs only once per saved data set.
            Invoke("ResetData", 0f);        //#RESET CODE: 씬의 모든 오브젝트가 깨어난 뒤
        }
    }

    /// <summary>
    /// Each pref read falls back to the field's current value, so inspector values apply for keys
    /// never saved. gameScore always starts at 0, and boxStartHP starts equal to ballPower.
    /// </summary>
    public void GameDataSetting()
    {
        

        isNoadsMode = ObscuredPrefs.GetBool("IsNoadsMode", isNoadsMode);
        isYellowMode = ObscuredPrefs.GetBool("IsYellowMode", isYellowMode);
        startDateSettingOnce = ObscuredPrefs.GetBool("SetStartTime", startDateSettingOnce);

        gameScore = 0;
        gameScoreBest = ObscuredPrefs.GetInt("GameScoreBest", gameScoreBest);
        gameCoin = ObscuredPrefs.GetInt("GameCoin", gameCoin);

        fireSpeedLv = ObscuredPrefs.GetInt("FireSpeedLv", fireSpeedLv);
        fireSpeedValue = ObscuredPrefs.GetFloat("FireSpeedValue", fireSpeedValue);

        rotateSpeedLv = ObscuredPrefs.GetInt("RotateSpeedLv", GameDataManager.Instance.rotateSpeedLv);
        rotateSpeed = ObscuredPrefs.GetFloat("RotateSpeed", GameDataManager.Instance.rotateSpeed);

        ballPower = ObscuredPrefs.GetInt("BallPower", ballPower);

        boxStartHP = ballPower;
        EnemyBoxSpawnSpeed = ObscuredPrefs.GetFloat("EnemySpawnSpeed", EnemyBoxSpawnSpeed);


        poolGroup.SetActive(true);

    }


    /// <summary>
    /// Writes the pet fields and then reloads them through PetDataLoading, so the slot count,
    /// prices and pet objects follow the saved values.
    /// </summary>
    public void PetDataSettingSave()
    {
        
        ObscuredPrefs.SetInt("PetNumIhave", petNumIhave);
        ObscuredPrefs.SetInt("PetWhiteIhave", petColorIhave[0]);
        ObscuredPrefs.SetInt("PetYellowIhave", petColorIhave[1]);
        ObscuredPrefs.SetInt("PetBrownIhave", petColorIhave[2]);
        ObscuredPrefs.SetInt("PetChocolateIhave", petColorIhave[3]);

        ObscuredPrefs.SetInt("PetSlot0Pet", petSlotData[0]);
        ObscuredPrefs.SetInt("PetSlot1Pet", petSlotData[1]);
        ObscuredPrefs.SetInt("PetSlot2Pet", petSlotData[2]);
        ObscuredPrefs.SetInt("PetSlot3Pet", petSlotData[3]);

        ObscuredPrefs.SetInt("Pet0Level", petLv[0]);
        ObscuredPrefs.SetInt("Pet1Level", petLv[1]);
        ObscuredPrefs.SetInt("Pet2Level", petLv[2]);
        ObscuredPrefs.SetInt("Pet3Level", petLv[3]);

        PetDataLoading();
    }



    public void PetDataLoading()
    {
        // Forced to 4, whatever was saved under PetNumIhave.
        petNumIhave = 4;
        petLv[0] = ObscuredPrefs.GetInt("Pet0Level", 1);
        petLv[1] = ObscuredPrefs.GetInt("Pet1Level", 1);
        petLv[2] = ObscuredPrefs.GetInt("Pet2Level", 1);
        petLv[3] = ObscuredPrefs.GetInt("Pet3Level", 1);

        petColorIhave[0] = ObscuredPrefs.GetInt("PetWhiteIhave", 0);
        petColorIhave[1] = ObscuredPrefs.GetInt("PetYellowIhave", 0);
        petColorIhave[2] = ObscuredPrefs.GetInt("PetBrownIhave", 0);
        petColorIhave[3] = ObscuredPrefs.GetInt("PetChocolateIhave", 0);

        // Slots fall back to the values already in the array. Levels default to 1 and ownership
        // defaults to 0.
        petSlotData[0] = ObscuredPrefs.GetInt("PetSlot0Pet",petSlotData[0]);
        petSlotData[1] = ObscuredPrefs.GetInt("PetSlot1Pet", petSlotData[1]);
        petSlotData[2] = ObscuredPrefs.GetInt("PetSlot2Pet", petSlotData[2]);
        petSlotData[3] = ObscuredPrefs.GetInt("PetSlot3Pet", petSlotData[3]);

        // Counts slots holding a nonzero id; slots {2,0,3,0} give 2.
        petSlotFilledCount = 0;
        for (int i = 0; i < petSlotData.Length; ++i)
        {
            if(petSlotData[i] != 0)
            {
                petSlotFilledCount++;
            }

        }

        petPrice[0] = 9900;
        petPrice[1] = 99000;
        petPrice[2] = 990000;
        petPrice[3] = 9900000;

        // Upgrade cost grows with the square of the level; pet 1 at level 3 costs 3 * 3 * 1000 =
        // 9000.
        petUpgradePrice[0] = petLv[0] * petLv[0] * 500;
        petUpgradePrice[1] = petLv[1] * petLv[1] * 1000;
        petUpgradePrice[2] = petLv[2] * petLv[2] * 2000;
        petUpgradePrice[3] = petLv[3] * petLv[3] * 3000;


        // The player object is activated before PlayerMove.Instance is used for slot setup.
        player.SetActive(true);
        PlayerMove.Instance.PetSlotSetting();



        petUIScritp.SetActive(true);


        // Turning the pool off and on again runs OnDisable and OnEnable once more on its active
        // components.
        petPool.SetActive(false);

        petPool.SetActive(true);
    }


    /// <summary>
    /// Overwrites every saved value with its default, storing IsResetOnce first.
    /// UIManager.UpgradeSetting runs after the coin, fire speed, spawn speed and ball power values
    /// are reset but before rotate speed is. PetDataLoading runs only after all the pet keys are
    /// written.
    /// </summary>
    public void ResetData() //### RESET - CODE
    {
        isResetOnce = true;
        ObscuredPrefs.SetBool("IsResetOnce", isResetOnce);


        Debug.Log("RESET : DATA");

        isNoadsMode = false;
        isYellowMode = false;

        ObscuredPrefs.SetBool("IsNoadsMode", isNoadsMode);
        ObscuredPrefs.SetBool("IsYellowMode", isYellowMode);

        startDateSettingOnce = false;
        ObscuredPrefs.SetBool("SetStartTime", startDateSettingOnce);

        petPrice[0] = 9900;
        petPrice[1] = 99000;
        petPrice[2] = 990000;
        petPrice[3] = 9900000;

        // ### player  point&level reset
        fireSpeedLv = 1;
        fireSpeedValue = 0.8f;

        ObscuredPrefs.SetFloat("FireSpeedValue", fireSpeedValue);
        ObscuredPrefs.SetInt("FireSpeedLv", fireSpeedLv);

        gameCoin = 0;
        ObscuredPrefs.SetInt("GameCoin", gameCoin);

        gameScoreBest = 0;
        ObscuredPrefs.SetInt("GameScoreBest", gameScoreBest);

        EnemyBoxSpawnSpeed = 0.5f;
        ObscuredPrefs.SetFloat("EnemySpawnSpeed", EnemyBoxSpawnSpeed);

        ballPower = 1;
        ObscuredPrefs.SetInt("BallPower", ballPower);

        UIManager.Instance.UpgradeSetting();

        rotateSpeedLv = 1;
        rotateSpeed = 20;

        ObscuredPrefs.SetInt("RotateSpeedLv", rotateSpeedLv);
        ObscuredPrefs.SetFloat("RotateSpeed", rotateSpeed);

        
        petNumIhave = 4;
        ObscuredPrefs.SetInt("PetNumIhave", petNumIhave);


        petColorIhave[0] = 0;
        ObscuredPrefs.SetInt("PetWhiteIhave", petColorIhave[0]);
        petColorIhave[1] = 0;
        ObscuredPrefs.SetInt("PetYellowIhave", petColorIhave[1]);
        petColorIhave[2] = 0;
        ObscuredPrefs.SetInt("PetBrownIhave", petColorIhave[2]);
        petColorIhave[3] = 0;
        ObscuredPrefs.SetInt("PetChocolateIhave", petColorIhave[3]);

        petSlotData[0] = 0;
        ObscuredPrefs.SetInt("PetSlot0Pet", petSlotData[0]);
        petSlotData[1] = 0;
        ObscuredPrefs.SetInt("PetSlot1Pet", petSlotData[1]);
        petSlotData[2] = 0;
        ObscuredPrefs.SetInt("PetSlot2Pet", petSlotData[2]);
        petSlotData[3] = 0;
        ObscuredPrefs.SetInt("PetSlot3Pet", petSlotData[3]);

        // Pet 0's level is written to the pref and to PetMoveWhite. petLv[0] itself becomes 1 when
        // PetDataLoading reads Pet0Level below.
        PetMoveWhite.Instance.petLv0 = 1;
        ObscuredPrefs.SetInt("Pet0Level",1);
        petLv[1] = 1;
        ObscuredPrefs.SetInt("Pet1Level", petLv[1]);
        petLv[2] = 1;
        ObscuredPrefs.SetInt("Pet2Level", petLv[2]);
        petLv[3] = 1;
        ObscuredPrefs.SetInt("Pet3Level", petLv[3]);

        //레벨 리셋!
        PetMoveWhite.Instance.petWhiteFireSpeed = 2.5f;
        // Each pet's tuning value is reset both on its live Instance and under its own pref key.
        ObscuredPrefs.SetFloat("PetWhiteFireSpeed", 2.5f);

        PetMoveYellow.Instance.petYellowDuration = 10f;
        ObscuredPrefs.SetFloat("PetYellowDuration", 10f);

        PetMoveBrown.Instance.petBrownPushDuration = 13f;
        ObscuredPrefs.SetFloat("PetBrownPushDuration", 13f);

        PetMoveChocolate.Instance.petChocolatePooDuration = 10f;
        ObscuredPrefs.SetFloat("PetChocolatePooDuration", 10f);

        PetDataLoading();

        UIManager.Instance.GetButtonReplay();
    
    }



    public void EndingDataSetting()
    {
        // Only a new best is saved and reported to the leaderboard, while coins are saved every
        // time.
        if(gameScore > gameScoreBest)
        {
            gameScoreBest = gameScore;
            ObscuredPrefs.SetInt("GameScoreBest", gameScoreBest);
            SocialPlatformManager.Instance.LeaderBoardReport(gameScoreBest, 0);
        }

        ObscuredPrefs.SetInt("GameCoin", gameCoin);
    }


    //게임시작을 위한 초기화.
    public void GameStarted()
    {
        goItemSpawnScript.SetActive(true);

        UIManager.Instance.petLayout.SetActive(false);
        UIManager.Instance.QuickBtnOFF();

        // Exactly one ramp starts: BoxHpSetting on the first life, or BoxHpSettingAgain once
        // UIManager.RevivalOnce is set.
        if (!UIManager.Instance.RevivalOnce)
        {
            StartCoroutine(BoxHpSetting());
        }

        if(UIManager.Instance.RevivalOnce)
        {
            StartCoroutine(BoxHpSettingAgain());
        }

    }

    IEnumerator BoxHpSetting()          //박스 HP 설정은 GameDataManager에서 하는걸로 하자.
    {

        // Base HP comes from the saved BallPower, with the field as fallback.
        boxStartHP = ObscuredPrefs.GetInt("BallPower", ballPower);

        float total = 0f;
        float addTimer = 3.8f;
        float addTimerMinimum = 2.5f;

        int petAdded0 = 0;
        int petAdded1 = 0;
        int petAdded2 = 0;
        int petAdded3 = 0;

        // Each owned pet adds level / 3 + 3 using integer division, so a level 5 pet adds 4.
        if (petColorIhave[0] == 1)
        {
            petAdded0 = petLv[0] / 3 + 3;
        }
        if (petColorIhave[1] == 1)
        {
            petAdded1 = petLv[1] / 3 + 3;
        }
        if (petColorIhave[2] == 1)
        {
            petAdded2 = petLv[2] / 3 + 3;
        }
        if (petColorIhave[3] == 1)
        {
            petAdded3 = petLv[3] / 3 + 3;
        }
        // A fire speed level of 3 or more multiplies the base before pet bonuses are added. For
        // example, BallPower 2, fireSpeedLv 7 and one owned level 5 pet give 2 * 2 + 4 = 8.
        int ballPowerAddedByFireSpeed = fireSpeedLv / 3;
        if (ballPowerAddedByFireSpeed >= 1)
        {
            boxStartHP = boxStartHP * ballPowerAddedByFireSpeed;
        }


        boxStartHP = boxStartHP + petAdded0 + petAdded1 + petAdded2 + petAdded3;

        while (true)
        {
            total += Time.deltaTime;

            // Every addTimer seconds, boxes get 1 more HP. addTimer shrinks by 0.1 from 3.8 until
            // it falls below 2.5, ending near 2.4. The spawn interval shrinks by 0.01 until it
            // falls below 0.25.
            if (total >= addTimer)
            {
                boxStartHP++;
                if (addTimer >= addTimerMinimum)
                    addTimer = addTimer - 0.1f;
                if (EnemyBoxSpawnSpeed >= 0.25)
                    EnemyBoxSpawnSpeed = EnemyBoxSpawnSpeed - 0.01f;
                total = 0f;
                // Recorded after each step so a revived run can resume from it.
                lastBoxHP = boxStartHP;
            }

            // The ramp ends when the player dies, leaving boxStartHP and EnemyBoxSpawnSpeed at
            // their last values.
            if (!PlayerMove.Instance.playerLive)
                yield break;



            yield return null;
        }
    }



    /// <summary>
    /// Ramp for a revived run. If the recorded lastBoxHP is above 1, it resumes there and skips the
    /// fire speed multiplier and pet bonuses, which that value already includes. Otherwise it
    /// rebuilds the HP from the ballPower field the way BoxHpSetting does.
    /// </summary>
    IEnumerator BoxHpSettingAgain()          
    {

        if(lastBoxHP > 1)
        {
            boxStartHP = lastBoxHP;
        }
        else
        {
            boxStartHP = ballPower;
        }


        float total = 0f;
        float addTimer = 3.8f;
        float addTimerMinimum = 2.5f;

        int petAdded0 = 0;
        int petAdded1 = 0;
        int petAdded2 = 0;
        int petAdded3 = 0;

        if (petColorIhave[0] == 1)
        {
            petAdded0 = petLv[0] / 3 + 3;
        }
        if (petColorIhave[1] == 1)
        {
            petAdded1 = petLv[1] / 3 + 3;
        }
        if (petColorIhave[2] == 1)
        {
            petAdded2 = petLv[2] / 3 + 3;
        }
        if (petColorIhave[3] == 1)
        {
            petAdded3 = petLv[3] / 3 + 3;
        }
        int ballPowerAddedByFireSpeed = fireSpeedLv / 3;
        if (ballPowerAddedByFireSpeed >= 1 && lastBoxHP <= 1)
        {
            boxStartHP = boxStartHP * ballPowerAddedByFireSpeed;
        }

        if (lastBoxHP <= 1)
            boxStartHP = boxStartHP + petAdded0 + petAdded1 + petAdded2 + petAdded3;

        while (true)
        {
            total += Time.deltaTime;

            // Same step as BoxHpSetting, except that lastBoxHP is not updated here.
            if (total >= addTimer)
            {
                boxStartHP++;
                if (addTimer >= addTimerMinimum)
                    addTimer = addTimer - 0.1f;
                if (EnemyBoxSpawnSpeed >= 0.25)
                    EnemyBoxSpawnSpeed = EnemyBoxSpawnSpeed - 0.01f;
                total = 0f;
            }

            if (!PlayerMove.Instance.playerLive)
                yield break;



            yield return null;
        }
    }
}
