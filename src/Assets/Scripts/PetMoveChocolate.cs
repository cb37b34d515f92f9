/*
 * Chocolate pet that follows its slot on PlayerMove like the other pets. Once the game has
 * started, it spawns an object from PetPooObjectPool at its position every petChocolatePooDuration
 * seconds. The interval is read from ObscuredPrefs on each enable and defaults to 10.
 */
using UnityEngine;
using EZObjectPools;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class PetMoveChocolate : MonoBehaviour
{
    public static PetMoveChocolate Instance;

    public Rigidbody2D myRigidbody;
    public CircleCollider2D myCircleCol;

    public EZObjectPool PetPooObjectPool;

    private float moveSpeed = 1.6f;
    [SerializeField]
    private float rotateSpeed = 150f;

    private Transform myTarget;

    [SerializeField]
    private int myPetNum;

    public GameObject myNeck;

    public float petChocolatePooDuration;

    [SerializeField]
    private float total;
    public int petLv3;

    private void OnEnable()
    {
        if(Instance == null)
        {
            Instance = this;
        }

        transform.parent = null;
        transform.localScale = Vector2.zero;
        transform.DOScale(1, 0.4f).SetEase(Ease.OutBack);
        GameDataManager.Instance.PetDataLoading();
        MyPositionSetting();

        petLv3 = ObscuredPrefs.GetInt("Pet3Level", 1);
        petChocolatePooDuration = ObscuredPrefs.GetFloat("PetChocolatePooDuration", 10f);

        total = 0;
    }

    /// <summary>
    /// The last matching slot wins; with no match myTarget is left as it was, and FixedUpdate
    /// treats a still-null target as having no slot.
    /// </summary>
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
        if (PlayerMove.Instance.playerLive == false)
        {
            return;
        }
        //내가 있는 동물이 아니면.
        if (GameDataManager.Instance.petColorIhave[3] == 0)
        {
            // Index 3 of petColorIhave is this pet; if it is not owned, the pet switches itself
            // off.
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

        transform.position = Vector2.Lerp(transform.position,
            myTarget.position, Time.deltaTime * moveSpeed);

        myNeck.transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * rotateSpeed);

        // Following and the neck spin continue before the game starts, but the drop timer counts
        // only once it has.
        if(PlayerMove.Instance.gameStarted == false)
        {
            return;
        }

        total += Time.deltaTime;

        if (total >= petChocolatePooDuration)
        {
            PetPooObjectPool.TryGetNextObject(transform.position, Quaternion.identity); //똥 생성.
            // The timer resets after each attempt, whatever the pool returned.
            total = 0;
        }
    }

}
