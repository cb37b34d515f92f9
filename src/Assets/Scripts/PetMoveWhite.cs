/*
 * White pet that follows its slot on PlayerMove and fires a pooled bullet every petWhiteFireSpeed
 * seconds; PetGetButtonOnTheRight lowers that interval with each upgrade. Each shot gets a short
 * scale pulse, and PetBluetBullet.PetShootingAddForce pushes it along the line from centerPos to
 * shootingPos.
 */
using EZObjectPools;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class PetMoveWhite : MonoBehaviour {
    public static PetMoveWhite Instance;

    private Coroutine shootingCor;

    private Transform myTarget;

    private float moveSpeed = 1f;
    [SerializeField]
    private float rotateSpeed = 150f;

    [SerializeField]
    private int myPetNum;

    public GameObject myNeck;

    public Transform shootingPos;
    public Transform centerPos;

    private float total;
    public float petWhiteFireSpeed;
    public int petLv0;

    public EZObjectPool PetBulletObjectPool;

    private void OnEnable()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        transform.parent = null;

        MyPositionSetting();

        //공속.
        petLv0 = ObscuredPrefs.GetInt("Pet0Level", 1);
        // Both values are re-read on every enable, and the upgrade code also writes them straight
        // into Instance.
        petWhiteFireSpeed = ObscuredPrefs.GetFloat("PetWhiteFireSpeed", 2.5f);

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

    void FixedUpdate()
    {
        if(PlayerMove.Instance.playerLive == false)
        {
            return;
        }
        //내가 있는 동물이 아니면.
        if(GameDataManager.Instance.petColorIhave[0] == 0)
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

        // The Lerp factor is moveSpeed 1 times the fixed step, e.g. 2% of the gap per 0.02 s step.
        transform.position = Vector2.Lerp(transform.position,
            myTarget.position, Time.deltaTime * moveSpeed);

        myNeck.transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * rotateSpeed);

        total += Time.deltaTime;

        if (total >= petWhiteFireSpeed)
        {
            GameObject petBullet = null;
            PetBulletObjectPool.TryGetNextObject(shootingPos.position, Quaternion.identity , out petBullet);

            if (petBullet)
            {
                //발사후 뒤로 빠지는 모션. (Scaling으로 대체)
                transform.DOScale(1.2f, 0.1f).OnComplete(() => {
                    transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);

                });

                // The direction is not normalized, so its length equals the distance between the
                // two points.
                Vector2 shootingDirection = shootingPos.position - centerPos.position;

                petBullet.GetComponent<PetBluetBullet>().PetShootingAddForce(shootingDirection);
            }

            // The timer resets even when the pool gives no bullet, so a failed shot waits a full
            // interval.
            total = 0;
        }




    }
}
