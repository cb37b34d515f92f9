/*
 * Pause panel that freezes the game while enabled and lets the player switch music and sound
 * effects, keeping both flags in ObscuredPrefs under "BGMON" and "SFXON". After each toggle,
 * pauseSetting reloads the flags from storage and redraws the buttons, so the display follows what
 * was just saved.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class PauseSetting : MonoBehaviour
{

    public GameObject pauseLayoutGroup;
    public GameObject btnBGMOFF;
    public GameObject btnSFXOFF;
    public GameObject btnResume;


    private void OnEnable()
    {
        pauseLayoutGroup.SetActive(true);
        pauseSetting();

        // A time scale of 0 stops scaled time until OnDisable or GetButtonClose sets it back to 1.
        Time.timeScale = 0f;
    }

    private void OnDisable()
    {
        Time.timeScale = 1f;
    }

    void pauseSetting()
    {
        // Both are set to true first so that, when nothing is saved yet, the GetBool defaults
        // below leave both sounds on.
        AudioManager.Instance.isBGMOn = true;
        AudioManager.Instance.isEffectOn = true;

        // Resume is offered only once PlayerMove reports that the game has started.
        if (PlayerMove.Instance.gameStarted)
        {
            btnResume.SetActive(true);
        }
        else
        {
            btnResume.SetActive(false);
        }

        AudioManager.Instance.isBGMOn = ObscuredPrefs.GetBool("BGMON", AudioManager.Instance.isBGMOn);

        AudioManager.Instance.isEffectOn = ObscuredPrefs.GetBool("SFXON", AudioManager.Instance.isEffectOn);

        // Each OFF button is shown while its sound is off, so it marks the muted state.
        if (AudioManager.Instance.isBGMOn)
        {
            btnBGMOFF.SetActive(false);
        }
        else
        {
            btnBGMOFF.SetActive(true);
        }

        if (AudioManager.Instance.isEffectOn)
        {
            btnSFXOFF.SetActive(false);
        }
        else
        {
            btnSFXOFF.SetActive(true);
        }
    }

    public void GetButtonBGM()
    {
        AudioManager.Instance.PlayEffect("button");

        if (AudioManager.Instance.isBGMOn)
        {
            AudioManager.Instance.StopBGM(false, 1f);
            AudioManager.Instance.isBGMOn = false;
        }
        else
        {
            AudioManager.Instance.isBGMOn = true;
            AudioManager.Instance.SetBGM("bgm");
            AudioManager.Instance.PlayBGM(true, 5f);
        }

        ObscuredPrefs.SetBool("BGMON", AudioManager.Instance.isBGMOn);
        pauseSetting();
    }

    public void GetButtonSFX()
    {
        AudioManager.Instance.PlayEffect("button");
        
        if (AudioManager.Instance.isEffectOn)
        {
            AudioManager.Instance.isEffectOn = false;
        }
        else
        {
            AudioManager.Instance.isEffectOn = true;
        }

        ObscuredPrefs.SetBool("SFXON", AudioManager.Instance.isEffectOn);
        pauseSetting();
    }
    public void GetButtonClose()
    {
        AudioManager.Instance.PlayEffect("button");
        // Time is restored here directly rather than left to OnDisable, because closing only hides
        // pauseLayoutGroup.
        Time.timeScale = 1f;
        UIManager.Instance.goBlackFade.SetActive(false);
        pauseLayoutGroup.SetActive(false);
        UIManager.Instance.btnSetting.SetActive(true);
    }
    public void GetButtonRESUME()
    {
        GetButtonClose();
    }
}
