/*
 * Runs an upgrade shop for three player stats: fire speed, rotate speed and ball power.
 * PriceSetting works out each price from the current level in GameDataManager, shows it in the
 * text fields and turns off any button whose price is more than the coin balance. Each upgrade
 * method takes the cached price from the coins and saves the balance with ObscuredPrefs. It then
 * reloads and raises the stat, saves it, refreshes the other managers and calls PriceSetting so
 * that prices and buttons match the new state.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class PlayerUpgradeManager : MonoBehaviour
{
    public Text txtFireSpeedPrice;
    public Text txtRotateSpeedPrice;
    public Text txtPowerUpPrice;
    public GameObject btnFire;
    public GameObject btnBall;
    public GameObject btnRot;

    /// <summary>
    /// Cached prices set by PriceSetting and checked by the upgrade methods, so they must be
    /// refreshed whenever a level or the coin count changes.
    /// </summary>
    int firePrice;
    int rotatePrice;
    int ballPowerPrice;

    void OnEable()
    {
        PriceSetting();
    }

    /// <summary>
    /// Prices grow with the square of the level: fire and rotate cost level² × 100 and ball power
    /// costs level² × 1000. For example, fire level 3 costs 900 and ball power 2 costs 4,000.
    /// </summary>
    public void PriceSetting()
    {
        firePrice = GameDataManager.Instance.fireSpeedLv * GameDataManager.Instance.fireSpeedLv*100;
        rotatePrice = GameDataManager.Instance.rotateSpeedLv * GameDataManager.Instance.rotateSpeedLv*100;
        ballPowerPrice = GameDataManager.Instance.ballPower * GameDataManager.Instance.ballPower*1000;

        txtFireSpeedPrice.text = firePrice.ToString("N0");
        txtRotateSpeedPrice.text = rotatePrice.ToString("N0");
        txtPowerUpPrice.text = ballPowerPrice.ToString("N0");

        // "MAX" replaces the formatted price from level 100 upward, the same cap the upgrade
        // methods check.
        if(GameDataManager.Instance.fireSpeedLv >= 100)
        {
            txtFireSpeedPrice.text = "MAX";
        }
        if (GameDataManager.Instance.rotateSpeedLv >= 100)
        {
            txtRotateSpeedPrice.text = "MAX" ;
        }
        if (GameDataManager.Instance.ballPower >= 100)
        {
            txtPowerUpPrice.text = "MAX";
        }

       
        // All three buttons are turned back on before the checks, so a button that was off becomes
        // usable again once the balance covers its price.
        btnFire.GetComponent<Button>().interactable = true;
        btnBall.GetComponent<Button>().interactable = true;
        btnRot.GetComponent<Button>().interactable = true;
        // A price equal to the coin balance leaves the button on, which matches the >= test in the
        // upgrade methods.
        if (firePrice > GameDataManager.Instance.gameCoin)
        {
            btnFire.GetComponent<Button>().interactable = false;
        }
        if(ballPowerPrice > GameDataManager.Instance.gameCoin)
        {
            btnBall.GetComponent<Button>().interactable = false;
        }
        if(rotatePrice > GameDataManager.Instance.gameCoin)
        {
            btnRot.GetComponent<Button>().interactable = false;
        }
    }

    public void FireSpeedUpgrade()
    {
        // Does nothing at level 100 or above, so there is no sound and no charge.
        if (GameDataManager.Instance.fireSpeedLv < 100) { 
            if (GameDataManager.Instance.gameCoin >= firePrice)
            {
                AudioManager.Instance.PlayEffect("upgrade");
                // The coins are taken and saved before the level changes, so the cached firePrice
                // still refers to the old level.
                GameDataManager.Instance.gameCoin -= firePrice;
                
                UIManager.Instance.UIUpdate();
                ObscuredPrefs.SetInt("GameCoin", GameDataManager.Instance.gameCoin);

                // Reloads the saved values and falls back to the values in memory, so the
                // increments below build on the persisted state.
                GameDataManager.Instance.fireSpeedLv = ObscuredPrefs.GetInt("FireSpeedLv", GameDataManager.Instance.fireSpeedLv);
                GameDataManager.Instance.fireSpeedValue = ObscuredPrefs.GetFloat("FireSpeedValue", GameDataManager.Instance.fireSpeedValue);
                GameDataManager.Instance.EnemyBoxSpawnSpeed = ObscuredPrefs.GetFloat("EnemySpawnSpeed", GameDataManager.Instance.EnemyBoxSpawnSpeed);

                GameDataManager.Instance.fireSpeedLv++;
                // Enemy spawn speed drops by 0.01 per upgrade only while it is at least 0.23. For
                // example, 0.23 becomes 0.22 and then stays there.
                if(GameDataManager.Instance.EnemyBoxSpawnSpeed >= 0.23)
                {
                    GameDataManager.Instance.EnemyBoxSpawnSpeed -= 0.01f;
                }
                // The multiplier depends on the level after the increment: 0.8 for levels 1 to 5,
                // 0.92 for 6 to 10, 0.95 for 11 to 20, 0.96 for 21 to 40 and 0.98 above that.
                // Upgrading from 5 to 6 therefore scales fireSpeedValue by 0.92. The ranges do not
                // overlap, so exactly one multiplier applies.
                if (GameDataManager.Instance.fireSpeedLv <= 5)
                {
                    GameDataManager.Instance.fireSpeedValue *= 0.8f;

                }
                if(GameDataManager.Instance.fireSpeedLv > 5 && GameDataManager.Instance.fireSpeedLv <= 10)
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
                if(GameDataManager.Instance.fireSpeedLv > 40)
                {
                    GameDataManager.Instance.fireSpeedValue *= 0.98f;
                }
                ObscuredPrefs.SetInt("FireSpeedLv", GameDataManager.Instance.fireSpeedLv);
                ObscuredPrefs.SetFloat("FireSpeedValue", GameDataManager.Instance.fireSpeedValue);
                ObscuredPrefs.SetFloat("EnemySpawnSpeed", GameDataManager.Instance.EnemyBoxSpawnSpeed);

                // Only this path also calls PlayerMove.GameDataUpgradeSetting. PriceSetting runs
                // last so that the new level and balance set the next price and button state.
                UIManager.Instance.UpgradeSetting();
                PlayerMove.Instance.GameDataUpgradeSetting();
                GameDataManager.Instance.GameDataSetting();
                PlayerMove.Instance.CharacterUpgradeAnimation();
                PriceSetting();
                GoogleAnalyticsV3.instance.LogEvent("LevelUp", "LevelUp", "FireSpeed", 1);

            }
            else
            {
                // Not enough coins: plays a rejection sound and changes nothing.
                AudioManager.Instance.PlayEffect("gameoverclose");
            }
        }
    }

    public void RotateSpeedUp()
    {
        if (GameDataManager.Instance.rotateSpeedLv < 100)
        {
            if (GameDataManager.Instance.gameCoin >= rotatePrice)
            {
                AudioManager.Instance.PlayEffect("upgrade");
                GameDataManager.Instance.gameCoin -= rotatePrice;
                
                UIManager.Instance.UIUpdate();
                ObscuredPrefs.SetInt("GameCoin", GameDataManager.Instance.gameCoin);

                GameDataManager.Instance.rotateSpeedLv = ObscuredPrefs.GetInt("RotateSpeedLv", GameDataManager.Instance.rotateSpeedLv);
                GameDataManager.Instance.rotateSpeed = ObscuredPrefs.GetFloat("RotateSpeed", GameDataManager.Instance.rotateSpeed);

                // The added amount depends on the new level: +2.5 for levels 1 to 5, +2 for 6 to
                // 10, +1 for 11 to 20, +0.5 for 21 to 70 and +0.3 above 70. For example, going
                // from 20 to 21 adds 0.5.
                GameDataManager.Instance.rotateSpeedLv++;

                if (GameDataManager.Instance.rotateSpeedLv <= 5)
                {
                    GameDataManager.Instance.rotateSpeed += 2.5f;
                }
                if(GameDataManager.Instance.rotateSpeedLv > 5 && GameDataManager.Instance.rotateSpeedLv <= 10)
                {
                    GameDataManager.Instance.rotateSpeed += 2;
                }
                if(GameDataManager.Instance.rotateSpeedLv > 10 && GameDataManager.Instance.rotateSpeedLv <= 20)
                {
                    GameDataManager.Instance.rotateSpeed += 1.0f;
                }
                if(GameDataManager.Instance.rotateSpeedLv > 20 && GameDataManager.Instance.rotateSpeedLv <= 70)
                {
                    GameDataManager.Instance.rotateSpeed += 0.5f;
                }
                if(GameDataManager.Instance.rotateSpeedLv > 70)
                {
                    GameDataManager.Instance.rotateSpeed += 0.3f;
                }
              
                // Saves the level and speed only after the increment, so the saved values always
                // come as a pair.
                ObscuredPrefs.SetInt("RotateSpeedLv", GameDataManager.Instance.rotateSpeedLv);
                ObscuredPrefs.SetFloat("RotateSpeed", GameDataManager.Instance.rotateSpeed);

                UIManager.Instance.UpgradeSetting();
                GameDataManager.Instance.GameDataSetting();
                PlayerMove.Instance.CharacterUpgradeAnimation();
                PriceSetting();
                GoogleAnalyticsV3.instance.LogEvent("LevelUp", "LevelUp", "RotateSpeed", 1);

            }
            else
            {
                AudioManager.Instance.PlayEffect("gameoverclose");
            }
        }
    }

    public void BallPowerUp()
    {
        if (GameDataManager.Instance.ballPower < 100)
        {
            if (GameDataManager.Instance.gameCoin >= ballPowerPrice)
            {
                AudioManager.Instance.PlayEffect("upgrade");
                GameDataManager.Instance.gameCoin -= ballPowerPrice;
             
                UIManager.Instance.UIUpdate();
                ObscuredPrefs.SetInt("GameCoin", GameDataManager.Instance.gameCoin);

                // Ball power is the level itself, with no separate value to scale. Each upgrade
                // adds one, and the next price is recalculated from the new value.
                GameDataManager.Instance.ballPower = ObscuredPrefs.GetInt("BallPower", GameDataManager.Instance.ballPower);
               
                GameDataManager.Instance.ballPower++;

                ObscuredPrefs.SetInt("BallPower", GameDataManager.Instance.ballPower);

                UIManager.Instance.UpgradeSetting();
                GameDataManager.Instance.GameDataSetting();
                PlayerMove.Instance.CharacterUpgradeAnimation();
                // Refreshing after the purchase lets the button turn off when the remaining coins
                // no longer cover the higher price.
                PriceSetting();
                GoogleAnalyticsV3.instance.LogEvent("LevelUp", "LevelUp", "BallPower", 1);

            }
            else
            {
                AudioManager.Instance.PlayEffect("gameoverclose");
            }
        }
    }
}
