using System.Collections.Generic;
using UnityEngine;
using EZObjectPools;
using DG.Tweening;

public class PlayerMove : MonoBehaviour
{
    public static PlayerMove Instance;

    public Camera myCamera;
    public Transform trPlayer;
    public Transform[] petSlot;

    public bool playerLive = true;
    public bool gameStarted;

    public GameObject myNeck;
    public Transform shootingPos;
    public Transform centerPos;
    public GameObject myLazor;
    public GameObject chickWhite;
    public GameObject chickYellow;

    public EZObjectPool BulletObjectPool;

    public float moveSpeed = 3f;
    public float petSlotDistance = 1f;
    public float tripleDuration = 5f;
    public float lazorDuration = 3f;

    public HashSet<EnemyBoxMove> enemyHashSet = new HashSet<EnemyBoxMove>();
    public List<EnemyBoxMove> enemyDeathNote = new List<EnemyBoxMove>();

    private float fireSpeed;
    private float total;
    private bool isTriple;
    private float tripleTotal;
    private bool isLazorShooting;
    private float lazorTotal;

    private void Awake()
    {
        Instance = this;

        if (trPlayer == null)
        {
            trPlayer = transform;
        }
    }

    private void OnEnable()
    {
        GameDataUpgradeSetting();
        ModeSetting();
        LazorOff();
    }

    void Update()
    {
        if (!playerLive)
        {
            return;
        }

        //터치 패널이 켜져 있을 때만 터치.
        bool isTouching = Input.GetMouseButton(0) && UIManager.Instance.touchPannel.activeSelf;

        if (!gameStarted)
        {
            if (isTouching)
            {
                GameStart();
            }
            return;
        }

        myNeck.transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * GameDataManager.Instance.rotateSpeed);

        if (isTouching)
        {
            Vector2 touchPos = myCamera.ScreenToWorldPoint(Input.mousePosition);
            trPlayer.position = Vector2.Lerp(trPlayer.position, touchPos, Time.deltaTime * moveSpeed);
        }

        if (isTriple)
        {
            tripleTotal += Time.deltaTime;
            if (tripleTotal >= tripleDuration)
            {
                isTriple = false;
            }
        }

        total += Time.deltaTime;

        if (total >= fireSpeed)
        {
            BallShooting();
            total = 0;
        }
    }

    void FixedUpdate()
    {
        if (!isLazorShooting)
        {
            return;
        }

        lazorTotal += Time.deltaTime;
        EnemyHitLazor();

        if (lazorTotal >= lazorDuration || !playerLive)
        {
            LazorOff();
        }
    }

    //게임 시작.
    void GameStart()
    {
        gameStarted = true;
        UIManager.Instance.TitleUIOff();
        UIManager.Instance.startCoinSettingOnce();
        EnemySpawnManager.Instance.SpawnStart();
    }

    void BallShooting()
    {
        Vector2 shootingDirection = shootingPos.position - centerPos.position;

        ShootBall(shootingDirection);

        if (isTriple)
        {
            ShootBall(Quaternion.Euler(0, 0, 15) * shootingDirection);
            ShootBall(Quaternion.Euler(0, 0, -15) * shootingDirection);
        }
    }

    void ShootBall(Vector2 moveDir)
    {
        GameObject ball = null;
        BulletObjectPool.TryGetNextObject(shootingPos.position, Quaternion.identity, out ball);

        if (ball)
        {
            ball.GetComponent<Bullet>().ShootingAddForce(moveDir);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!playerLive || !gameStarted)
        {
            return;
        }

        if (other.gameObject.tag == "Enemy")
        {
            PlayerDead();
            return;
        }

        //아이템 획득. 에그밤은 아이템이 알아서 터짐.
        if (other.GetComponent<ItemTriple>() != null)
        {
            isTriple = true;
            tripleTotal = 0;
        }

        if (other.GetComponent<ItemLazor>() != null)
        {
            LazorOn();
        }

        if (other.GetComponent<ItemPush>() != null)
        {
            PushPoint.Instance.transform.position = trPlayer.position;
        }
    }

    void LazorOn()
    {
        isLazorShooting = true;
        lazorTotal = 0;
        myLazor.SetActive(true);
    }

    void LazorOff()
    {
        isLazorShooting = false;
        myLazor.SetActive(false);
        enemyHashSet.Clear();
        enemyDeathNote.Clear();
    }

    void EnemyHitLazor()
    {
        foreach (EnemyBoxMove enemy in enemyHashSet)
        {
            enemy.myHP -= GameDataManager.Instance.ballPower;
            enemy.LazorHitedUpdate();
        }

        for (int i = enemyDeathNote.Count - 1; i >= 0; i--)
        {
            enemyDeathNote[i].LazorDeathNote();
        }
    }

    void PlayerDead()
    {
        playerLive = false;
        LazorOff();
        EnemySpawnManager.Instance.GetDeadPos();

        //카메라 줌인.
        myCamera.DOOrthoSize(3, 0.5f);
        Vector3 deadVec = new Vector3(trPlayer.position.x, trPlayer.position.y, -10);
        myCamera.transform.DOMove(deadVec, 0.5f);

        UIManager.Instance.DeadUION();
    }

    //컨티뉴 후 부활.
    public void ContinueCharacterSetting()
    {
        playerLive = true;
        total = 0;
        isTriple = false;
        LazorOff();
    }

    //채워진 펫 슬롯을 캐릭터 주위에 배치.
    public void PetSlotSetting()
    {
        int placed = 0;

        for (int i = 0; i < petSlot.Length; i++)
        {
            if (GameDataManager.Instance.petSlotData[i] != 0)
            {
                float angle = 360f / GameDataManager.Instance.petSlotFilledCount * placed;
                petSlot[i].localPosition = Quaternion.Euler(0, 0, angle) * new Vector3(0, petSlotDistance, 0);
                placed++;
            }
        }
    }

    //공속.
    public void GameDataUpgradeSetting()
    {
        fireSpeed = GameDataManager.Instance.fireSpeedValue;
    }

    public void CharacterUpgradeAnimation()
    {
        trPlayer.DOKill();
        trPlayer.localScale = Vector3.one;
        trPlayer.DOPunchScale(Vector3.one * 0.3f, 0.4f, 6, 0.5f);
    }

    //노란색 or 흰색 캐릭터.
    public void ModeSetting()
    {
        chickYellow.SetActive(GameDataManager.Instance.isYellowMode);
        chickWhite.SetActive(!GameDataManager.Instance.isYellowMode);
    }
}
