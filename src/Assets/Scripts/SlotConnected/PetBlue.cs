/*
 * Spawns a blue pet that pops in, follows a player slot, spins its neck and fires pooled bullets
 * outward from the neck at a fixed interval. Start detaches the pet from its parent and resolves
 * the slot through MyPositionSetting, then launches the BallShooting coroutine. FixedUpdate and
 * BallShooting both read PlayerMove.Instance.playerLive. While the player is dead, the neck stops
 * rotating and the fire timer pauses, and the coroutine exits at that point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using EZObjectPools;
using DG.Tweening;


public class PetBlue : MonoBehaviour
{
    public Rigidbody2D myRigidbody;
    public CircleCollider2D myCircleCol;

    
    float moveSpeed = 1.2f;
    Transform myTarget;
    
    [SerializeField]
    float rotateSpeed = 150f;
    
    [SerializeField]
    int myPetNum;
    public GameObject myNeck;

    float startTime;
    float Length;
    public Transform shootingPos;
    public Transform centerPos;
    
    public EZObjectPool PetBulletObjectPool;
    public float shootingDuration = 1f;

    private void Start()
    {
        if (myRigidbody == null)
        {
            myRigidbody = GetComponent<Rigidbody2D>();
        }

        if (myCircleCol == null)
        {
            myCircleCol = GetComponent<CircleCollider2D>();
        }

        // Unparenting makes the pet move in world space instead of with its old parent. Zero scale
        // lets the tween grow it to full size.
        transform.parent = null;
        transform.localScale = Vector2.zero;

        transform.DOScale(1, 0.4f).SetEase(Ease.OutBack);
        
        MyPositionSetting();
        
        StartCoroutine(BallShooting());
    }

    void MyPositionSetting()
    {
        // The last slot whose stored pet number equals myPetNum wins. If no slot matches, myTarget
        // keeps its previous value.
        for (int i = 0; i < GameDataManager.Instance.petSlotData.Length; i++)
        {
            if (GameDataManager.Instance.petSlotData[i] == myPetNum)
            {
                myTarget = PlayerMove.Instance.petSlot[i];
            }
        }
    }

    void DoAnimation()
    {
        Vector2 scaleSize = new Vector2(0.5f, 0.5f);
        myNeck.transform.DOPunchScale(scaleSize, 1f, 6, 0.9f).SetLoops(-1, LoopType.Yoyo);
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step. With 0.02 s, the pet closes 0.02 ×
        // 1.2 = 2.4% of the remaining gap each step, so it eases in near the slot.
        transform.position = Vector2.Lerp(transform.position, myTarget.position, Time.deltaTime * moveSpeed);

        if (PlayerMove.Instance.playerLive)
        {
            myNeck.transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * rotateSpeed);
        }
        
    }

    IEnumerator BallShooting()
    {
        // Starting at half the duration makes the first shot come after 0.5 s when
        // shootingDuration is 1.
        float shootingTotal = shootingDuration * 0.5F;

        while (true)
        {
            if (PlayerMove.Instance.playerLive)
            {
                shootingTotal += Time.deltaTime;
            }

            myNeck.transform.DOScale(0.4f, shootingDuration);
            
            if (shootingTotal >= shootingDuration)
            {
                GameObject petBullet = null;
                PetBulletObjectPool.TryGetNextObject(shootingPos.position, Quaternion.identity, out petBullet);
                if (petBullet)
                {
                    // The vector from center to muzzle points along the rotating neck. The bullet
                    // normalizes it, so only its direction matters.
                    Vector2 moveDir = shootingPos.position - centerPos.position;
                    petBullet.GetComponent<PetBluetBullet>().PetShootingAddForce(moveDir);
                    myNeck.transform.localScale = new Vector2(0.5f, 0.5f);

                }

                shootingTotal = 0;
            }

            if (!PlayerMove.Instance.playerLive)
            {
                break;
            }

            yield return null;
        }
    }
    

}
