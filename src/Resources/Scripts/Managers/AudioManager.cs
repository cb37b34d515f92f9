/*
 * Plays background music and sound effects using clips loaded by name from Resources at startup.
 * SetBGM picks a clip, and PlayBGM and StopBGM start and end it with optional DOTween fades.
 * Effects go to the first idle source in a pool, while PlayEffectMUST uses one dedicated source.
 * The isBGMOn and isEffectOn flags gate these calls, and the OnIs...Change handlers adjust the
 * channels when a setting is toggled.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first AudioManager to wake; later ones are not reachable through it.
    /// </summary>
    public static AudioManager Instance { get; private set; }
    public AudioSource bgmChannel;

    /// <summary>
    /// Pool of sources for PlayEffect; its size limits how many effects can overlap.
    /// </summary>
    public List<AudioSource> effectChannel;

    public AudioSource mustPLAY;
    public AudioSource playToFin;



    public Dictionary<string, AudioClip> bgmDic;
    public Dictionary<string, AudioClip> effectDic;

    public bool isEffectOn;
    public bool isBGMOn;


    private void Awake()
    {
       if(Instance == null)
        {
            Instance = this;
        }

        bgmDic = new Dictionary<string, AudioClip>();
        effectDic = new Dictionary<string, AudioClip>();

        // Clips are keyed by asset name, so two clips with the same name in one folder make
        // Dictionary.Add throw and end Awake early.
        AudioClip[] bgms = Resources.LoadAll<AudioClip>("Sounds/BGM/");
        AudioClip[] effects = Resources.LoadAll<AudioClip>("Sounds/Effects/");

        for (int i = 0; i < bgms.Length; i++)
        {
            bgmDic.Add(bgms[i].name, bgms[i]);
        }

        for (int i = 0; i < effects.Length; i++)
        {
            effectDic.Add(effects[i].name, effects[i]);
        }
    }




    /// <summary>
    /// Uses the indexer without a ContainsKey check, so an unknown key throws KeyNotFoundException.
    /// With music off it returns false and leaves the channel unchanged.
    /// </summary>
    public bool SetBGM (string _keyName)
    {
        if(!isBGMOn)
            return false;
        

        bgmChannel.clip = bgmDic[_keyName];
        bgmChannel.Stop();

        return true;
    }

    public void PlayBGM(bool _isFade = true, float _sec = 5f)
    {
        if (_isFade)
        {
            bgmChannel.Play();
            bgmChannel.volume = 0f;
            bgmChannel.DOFade(1, _sec);
        }
        else
        {
            bgmChannel.volume = 1;
            bgmChannel.Play();
        }

        // With music off the clip still plays, but the fade tween is killed and the volume is held
        // at 0.
        if (!isBGMOn)
        {
            bgmChannel.DOKill();
            bgmChannel.volume = 0;
        }

    }

    public void StopBGM(bool _isFade = false, float _sec = 1f)
    {
        if (_isFade)
        {
            // The fade always starts from full volume, and Stop runs only once the tween
            // completes.
            bgmChannel.volume = 1;
            bgmChannel.DOFade(0, _sec).OnComplete(() => { bgmChannel.Stop(); });
        }
        else
        {
            bgmChannel.Stop();
        }

        
    }

    public bool PlayEffect(string _keyName)
    {
        if (!isEffectOn )
        {
            return false;
        }

        if (!effectDic.ContainsKey(_keyName))
        {
            return false;
        }

        // Takes the first idle source. If every source is busy nothing plays, yet the method still
        // returns true.
        for (int i = 0; i < effectChannel.Count; i++)
        {
            if (!effectChannel[i].isPlaying)
            {
                effectChannel[i].clip = effectDic[_keyName];
                effectChannel[i].Play();

                break;
            }
        }

        return true;
    }


    public bool PlayEffectMUST(string _keyName)
    {
        if (!isEffectOn)
        {
            return false;
        }

        if (!effectDic.ContainsKey(_keyName))
        {
            return false;
        }

        
        
            // Plays on the dedicated source even when every pooled channel is busy, and restarts
            // that source with the new clip.
            mustPLAY.clip = effectDic[_keyName];
            mustPLAY.Play();


        

        return true;
    }


    public bool StopEffectMUST(string _keyName)
    {
        if (!isEffectOn)
        {
            return false;
        }

        if (!effectDic.ContainsKey(_keyName))
        {
            return false;
        }



        mustPLAY.clip = effectDic[_keyName];
        mustPLAY.Stop();




        return true;
    }

    /// <summary>
    /// Effect channels always take _volume. The music channel takes it only while isBGMOn is set
    /// and is kept at 0 otherwise. mustPLAY and playToFin are not changed.
    /// </summary>
    public void SetVolume(float _volume)
    {
        if (!isBGMOn)
        {
            bgmChannel.volume = 0;
        }
        else
        {
            bgmChannel.volume = _volume;
        }

        for (int i = 0; i < effectChannel.Count; i++)
        {
            effectChannel[i].volume = _volume;
        }

    }

    /// <summary>
    /// Only adjusts the channel; the isBGMOn flag is not written here.
    /// </summary>
    public void OnIsBGMChange(bool _value)
    {

        if (_value == true)
        {

            bgmChannel.Play();
            bgmChannel.volume = 1f;


        }
        else
        {

            bgmChannel.Pause();
            bgmChannel.volume = 0f;

        }
    }

    public void OnIsEffectChange(bool _value)
    {
        // Turning effects on needs no work here. Turning them off stops every pooled channel and
        // clears its clip, and leaves mustPLAY untouched.
        if (_value == false)
        {
            for (int i = 0; i < effectChannel.Count; i++)
            {
                effectChannel[i].Stop();
                effectChannel[i].clip = null;

            }
        }

    }
}
