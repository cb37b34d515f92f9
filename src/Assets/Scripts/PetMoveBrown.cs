/*
 * Brown pet that eases toward its assigned slot transform on PlayerMove and spins its neck. At a
 * fixed interval it moves PushPoint to its own position, plays a particle burst and briefly
 * enables a circle collider there. The interval and level are read from ObscuredPrefs on every
 * enable, so saved upgrades apply once the pet is enabled again. Instance holds the first instance
 * enabled.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class PetMoveBrown : MonoBehaviour
{
    public static PetMoveBrown Instance;

    private float moveSpeed = 1.2f;
    [SerializeField]
    private float rotateSpeed = 150f;

    public ParticleSystem myParticle;
    public GameObject goCircleCol2d;
    private Transform myTarget;

    [SerializeField]
    private int myPetNum;

    public GameObject myNeck;

    private float total;
    public int petLv2;
    public float petBrownPushDuration;

    private void OnEnable()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        transform.parent = null;
        transform.localScale = Vector2.zero;
        transform.DOScale(1, 0.4f).SetEase(Ease.OutBack);
        MyPositionSetting();

        GameDataManager.Instance.PetDataLoading();

        if (myParticle == null)
        {
            myParticle = GetComponentInChildren<ParticleSystem>();
        }
        goCircleCol2d.SetActive(false);

        petLv2 = ObscuredPrefs.GetInt("Pet2Level", 1);
        petBrownPushDuration = ObscuredPrefs.GetFloat("PetBrownPushDuration", 13f);

        total = 0;
    }

    /// <summary>
    /// The last slot holding myPetNum wins; if none does, myTarget keeps its previous value.
    /// </summary>
    void MyPositionSetting()
    {
        for (int i = 0; i < GameDataManager.Instance.petSlotData.Length ; i++)
        {
            if (GameDataManager.Instance.petSlotData[i] == myPetNum)
            {
                myTarget = PlayerMove.Instance.petSlot[i];
            }

        }
    }

    private void FixedUpdate()
    {
        if(PlayerMove.Instance.playerLive == false)
        {
            return;
        }
        //내가 있는 동물이 아니면.
        if (GameDataManager.Instance.petColorIhave[2] == 0)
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

        // In FixedUpdate deltaTime is the fixed step, so at 0.02 s the pet covers 1.2 * 0.02 =
        // 2.4% of the remaining gap each step.
        transform.position = Vector2.Lerp(transform.position,
            myTarget.position, Time.deltaTime * moveSpeed);


        myNeck.transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime *
            rotateSpeed);

        total += Time.deltaTime;

        #region Petsmall
        if (total >= petBrownPushDuration)
        {
            myParticle.Play();
            PushPoint.Instance.transform.position = transform.position; //밀칠 위치 설정.
            goCircleCol2d.SetActive(true); //콜라이더 온.
            // The collider stays on for 0.1 s before CircleColOff turns it off, and the timer
            // reset puts the next push a full interval later.
            Invoke("CircleColOff", 0.1f); //콜라이더 Off.
            total = 0; //시간 초기화.

        }

        #endregion
    }

    void CircleColOff()
    {
        goCircleCol2d.SetActive(false);
    }
}
