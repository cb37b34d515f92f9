/*
 * Runs the yellow pet, which follows its player slot, spins its neck and fires a short laser every
 * petYellowDuration seconds. OnEnable resets the laser and timer and reloads level and interval
 * from ObscuredPrefs. FixedUpdate advances the timer. When the timer fills, it calls LazorOn for
 * the visuals and starts EnemyLazorShooting for damage. For about half a second, every enemy in
 * petLazorEnemyHashSet loses petLv[1] HP per frame, then each entry in enemyDeathNoteByPet is
 * processed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class PetMoveYellow : MonoBehaviour
{
    public static PetMoveYellow Instance;
    
    float moveSpeed = 1.3f;
    
    Transform myTarget;
    [SerializeField]
    float rotateSpeed = 150f;
    [SerializeField]
    int myPetNum;

    public GameObject myLazor;
    public GameObject myLazorHead;
    
    public GameObject myNeck;

    bool isLazorShooting;
    public int petLv1;
    float total;

    public float petYellowDuration;

    public HashSet<EnemyBoxMove> petLazorEnemyHashSet = new HashSet<EnemyBoxMove>();
    public List<EnemyBoxMove> enemyDeathNoteByPet = new List<EnemyBoxMove>();

    private void OnEnable()
    {
        // Only the first enabled instance becomes Instance; later ones leave it unchanged.
        if (PetMoveYellow.Instance == null)
        {
            PetMoveYellow.Instance = this;
        }

        transform.parent = null;
        transform.localScale = Vector2.zero;

        transform.DOScale(1, 0.4f).SetEase(Ease.OutBack);

        MyPositionSetting();
        
        isLazorShooting = false;
        myLazor.SetActive(false);
        myLazorHead.SetActive(false);

        petLv1 = ObscuredPrefs.GetInt("Pet1Level", 1);
        // When nothing is stored, the defaults are level 1 and a 10 second interval.
        petYellowDuration = ObscuredPrefs.GetFloat("PetYellowDuration",10);
        total = 0;
    }

    void MyPositionSetting()
    {
        for (int i = 0; i < GameDataManager.Instance.petSlotData.Length; i++)
        {
            if (GameDataManager.Instance.petSlotData[i] == myPetNum)
            {
                myTarget = PlayerMove.Instance.petSlot[i];
            }
        }
    }

    private void FixedUpdate()
    {
        // This early return stops following, spinning and the laser timer, so dead time never
        // counts toward the next shot.
        if (!PlayerMove.Instance.playerLive)
        {
            return;
        }

        if (GameDataManager.Instance.petColorIhave[1] == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        if (myTarget == null)
        {
            MyPositionSetting();
            if (myTarget == null) //따라갈 슬롯이 없으면.
            {
                gameObject.SetActive(false);
                return;
            }
        }
        
        transform.position = Vector2.Lerp(transform.position, myTarget.position, Time.deltaTime * moveSpeed);
        
        myNeck.transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * rotateSpeed);
        
        total += Time.deltaTime;

        if (total >= petYellowDuration)
        {
            LazorOn();
            StartCoroutine(EnemyLazorShooting());
            total = 0;
        }
       
    }

    void LazorOn()
    {
        isLazorShooting = true;
        
        myLazor.SetActive(true);
        myLazorHead.SetActive(true);

        // The beam fades out from 0.2 s to 0.8 s and narrows to zero width from 0.3 s to 0.8 s.
        // When the fade completes, it calls LazorOff.
        myLazor.GetComponent<SpriteRenderer>().DOFade(0, 0.6f).SetDelay(0.2f).OnComplete(LazorOff);
        myLazorHead.GetComponent<SpriteRenderer>().DOFade(0, 0.6f).SetDelay(0.2f);
        myLazor.transform.DOScaleX(0, 0.5f).SetDelay(0.3f);
    }

    void LazorOff()
    {
        isLazorShooting = false;
        // Zero-length tweens restore full scale and alpha at once, so the next LazorOn starts from
        // a visible beam.
        myLazor.transform.DOScale(new Vector2(1,1), 0f);
        myLazor.GetComponent<SpriteRenderer>().DOFade(1, 0f);
        myLazorHead.GetComponent<SpriteRenderer>().DOFade(1, 0f);
        
        myLazor.SetActive(false);
        myLazorHead.SetActive(false);
    }

    IEnumerator EnemyLazorShooting()
    {
        float lzTotal = 0;

        while (true)
        {
            lzTotal += Time.deltaTime;

            EnemyHitLazorByPet();
            
            
            // Damage is applied once per frame for about 0.5 s, so the total dealt grows with the
            // number of frames in that window.
            if (lzTotal >= 0.5f || !PlayerMove.Instance.playerLive)
            {
                break;
            }

            yield return null;
        }
        
    }

    void EnemyHitLazorByPet()
    {
        foreach (EnemyBoxMove enemy in petLazorEnemyHashSet)
        {
            enemy.myHP -= GameDataManager.Instance.petLv[1];
            enemy.PetLazorHitedUpdate();
        }

        // Walking backwards keeps the indices valid if a call removes its own entry from the list.
        for (int i = enemyDeathNoteByPet.Count - 1; i >= 0; i--)
        {
            enemyDeathNoteByPet[i].LazorDeathNoteByPet();
            
        }
    }
    
    
}
