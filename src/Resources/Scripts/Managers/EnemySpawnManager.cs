/*
 * Spawns enemy boxes from an object pool during a run and tracks them in enemyBoxList. SpawnStart
 * marks the run as started in GameDataManager and then starts three coroutines: an opening burst
 * near the top and bottom, a timed spawner paced by EnemyBoxSpawnSpeed, and a checker that merges
 * overlapping boxes, drops null entries and refills the list. Each coroutine ends once PlayerMove
 * reports the player dead. On continue, GetDeadPos and ContinueSetting clear boxes around the
 * death point and restart spawning after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EZObjectPools;


public class EnemySpawnManager : MonoBehaviour
{
    public static EnemySpawnManager Instance;

    public EZObjectPool enemyObjectPool;
    public EZObjectPool particleObjectPool;
        
    public EZObjectPool CoinParticleObjectPool;

    /// <summary>
    /// Every spawn path appends here, and entries that compare equal to null stay in the count
    /// until CheckBoxList removes them.
    /// </summary>
    public List<EnemyBoxMove> enemyBoxList = new List<EnemyBoxMove>();

    /// <summary>
    /// Written by GetDeadPos and read by ContinueSetting as the centre of the area cleared on
    /// continue.
    /// </summary>
    public Vector2 PlayerDeadAnimationPoint;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// GameStarted runs first, so its HP coroutine sets boxStartHP for this run before any box
    /// reads it.
    /// </summary>
    public void SpawnStart()
    {
        GameDataManager.Instance.GameStarted();
        StartCoroutine(InstanceEnemyBoxFirstPosition());
        StartCoroutine(BlockSpawn());
        StartCoroutine(CheckBoxStart());
    }

    IEnumerator InstanceEnemyBoxFirstPosition()         //게임 처음 화면 시작할 때.
    {
        // Spawns 25 boxes, one every 0.1 s, so the burst lasts about 2.5 s. Each box gets the
        // plain boxStartHP.
        float startCount = 25f;

        while(true)
        {
            for(int i = 0 ; i < startCount ; i++)
            {
                yield return new WaitForSeconds(0.1f);

                float randomRangeX = Random.Range(-2f, 2f);

                float randomRangeY = Random.Range(3.6f, 4.5f);

                Vector2 spawnPosition;

                // Both outer branches do the same thing, so each box has even odds of going above
                // the centre (y 3.6 to 4.5) or below it (y -4.5 to -3.6), with x from -2 to 2.
                if(Random.value >= 0.5f)
                {
                    if(Random.value >= 0.5f)
                    {
                        spawnPosition = new Vector2(randomRangeX, randomRangeY);
                    }
                    else
                    {
                        spawnPosition = new Vector2(randomRangeX, -randomRangeY);
                    }

                }
                else
                {
                    if(Random.value >= 0.5f)
                    {
                        spawnPosition = new Vector2(randomRangeX, randomRangeY);
                    }
                    else
                    {
                        spawnPosition = new Vector2(randomRangeX, -randomRangeY);
                    }
                }


                GameObject newBox = null;
                enemyObjectPool.TryGetNextObject(spawnPosition, Quaternion.identity, out newBox);

                if (newBox)
                {
                    newBox.SetActive(true);
                    EnemyBoxMove boxScript = newBox.GetComponent<EnemyBoxMove>();

                    boxScript.SetHP(GameDataManager.Instance.boxStartHP);

                    enemyBoxList.Add(boxScript);

                }

                // i is compared with 24 here, so the coroutine ends after the last box or as soon
                // as the player dies, and the outer while loop never makes a second pass.
                if (i == startCount - 1 || !PlayerMove.Instance.playerLive)
                {
                    yield break;
                }
            }

            yield return null;
        }
        
    }

    IEnumerator BlockSpawn()                            //총싸움 시작할 때.
    {
        float spawnTotal = 0f;

        while (true)
        {
            spawnTotal += Time.deltaTime;

            // Time past the threshold is dropped on reset, so with EnemyBoxSpawnSpeed 0.5 boxes
            // arrive slightly less often than every 0.5 s.
            if (spawnTotal >= GameDataManager.Instance.EnemyBoxSpawnSpeed)
            {
                InstanceEnemyBox();

                spawnTotal = 0f;
            }


            if (!PlayerMove.Instance.playerLive)
                yield break;

            yield return null;
        }
    }

    void InstanceEnemyBox()                             //박스 생성.
    {

        float randomRangeX = Random.Range(-4f, 4f);

        float randomRangeY = Random.Range(-5.5f, 5.5f);

        Vector2 spawnPosition;

        // Random.value >= 0.8 gives about a 20% chance of the top or bottom edge (y ±5.5, x from
        // -4 to 4). Otherwise the box starts at x ±3.3 with y from -5.5 to 5.5.
        if (Random.value >= 0.8f)
        {
            if (Random.value >= 0.5f)
            {
                spawnPosition = new Vector2(randomRangeX, 5.5f);
            }
            else
            {
                spawnPosition = new Vector2(randomRangeX, -5.5f);
            }

        }
        else
        {
            if (Random.value >= 0.5f)
            {
                spawnPosition = new Vector2(-3.3f, randomRangeY);
            }
            else
            {
                spawnPosition = new Vector2(3.3f, randomRangeY);
            }
        }

        GameObject newBox = null;
        enemyObjectPool.TryGetNextObject(spawnPosition, Quaternion.identity, out newBox);

        int hpAdded;

        // These boxes are tougher than the opening burst: with boxStartHP 4 they get 8 or 12 HP,
        // with even odds.
        if(Random.value > 0.5f)
        {
             hpAdded = GameDataManager.Instance.boxStartHP * 2;
        }
        else
        {
             hpAdded = GameDataManager.Instance.boxStartHP * 3;
        }


        if (newBox)
        {
            newBox.SetActive(true);
            EnemyBoxMove boxScript = newBox.GetComponent<EnemyBoxMove>();

            boxScript.SetHP(hpAdded);

            

            enemyBoxList.Add(boxScript);

        }

    }

    public void EnemyParticleOn(Vector2 deadEnemyPos)   //Enemy가 죽을 때, 폭발 파티클.
    {
        
        // Places an explosion particle and a coin particle at the dead enemy's position, each from
        // its own pool.
        particleObjectPool.TryGetNextObject(deadEnemyPos, Quaternion.identity);
        CoinParticleObjectPool.TryGetNextObject(deadEnemyPos, Quaternion.identity); 

    }

    IEnumerator CheckBoxStart()                         //리스트 검사 & 풀링 유지. => 리스트에 너무 많은 영향은 주지 않도록.
    {
        float checkTotal = 0f;

        while (true)
        {
            checkTotal += Time.deltaTime;

            // CheckBoxList runs only while the player is alive and this coroutine is not waiting
            // inside the refill loop below.
            if (checkTotal >= 0.1f && PlayerMove.Instance.playerLive)  //0.1초에 한번씩 체크     => 속도 증가시 부하가 심할 수도
            {
                CheckBoxList();

                checkTotal = 0f;
            }

            // When fewer than 25 entries remain, 30 boxes are added over about 3 s. Merging and
            // null cleanup pause during that time.
            if(enemyBoxList.Count < 25)                         //박스 25개 유지
            {
                for(int i = 0 ; i < 30 ; i++)
                {
                    yield return new WaitForSeconds(0.1f);
                    if (!PlayerMove.Instance.playerLive)
                        yield break;
                    InstanceEnemyBox();
                }

                
            }


            if (!PlayerMove.Instance.playerLive)
                yield break;

            yield return null;
        }
        
    }

    /// <summary>
    /// Each pair is compared once, since j starts at i + 1. Two boxes within 0.4 units are replaced
    /// by one new box at the first box's position, with the sum of their HP. For example, HP 6 and
    /// HP 9 become one box of 15. The new box is appended to the list, so this same pass checks it
    /// later.
    /// </summary>
    void CheckBoxList()                         //리스트 뒤져서 지워줌
    {

        for (int i = 0; i < enemyBoxList.Count; i++ )
        {
            if (enemyBoxList[i] != null)        // 트루인놈는 계속 비교해주고  ==> 껍데기만 남은 박스는 자기 콜라이더가 어디있는지 찾지 못함.
            {
                  


                for (int j = i + 1; j < enemyBoxList.Count; j++)
                {
                    if (enemyBoxList[j] != null)
                    {
                        float dis = Vector2.Distance(enemyBoxList[i].transform.position, enemyBoxList[j].transform.position);

                        if (dis <= 0.4f)                            //박스 겹치면 box 합치기
                        {
                            int mergedHP = enemyBoxList[i].myHP + enemyBoxList[j].myHP;


                            Vector2 oldBoxPosition = enemyBoxList[i].transform.position;


                            // Both originals are retired before the replacement is taken from the
                            // pool.
                            enemyBoxList[j].RemoveThis();

                            enemyBoxList[i].RemoveThis();


                            GameObject newBox = null;
                            enemyObjectPool.TryGetNextObject(oldBoxPosition, Quaternion.identity, out newBox);


                            if (newBox)
                            {
                                newBox.SetActive(true);
                                EnemyBoxMove boxScript = newBox.GetComponent<EnemyBoxMove>();

                                boxScript.SetHP(mergedHP);

                                enemyBoxList.Add(boxScript);
                                // Box i has been merged away, so no more partners are sought for
                                // it.
                                break;
                            }

                                         
                        }
                    }


                    if (i == enemyBoxList.Count - 1 && j == enemyBoxList.Count - 1)     //for문의 break;가 설 자리.
                        break;
                }

                
            }


            // Decrementing i makes the element that shifts into this slot get checked next,
            // instead of being skipped.
            if (enemyBoxList[i] == null)    //못지우는 애들 없에주기 위해서 한번더 null체크.
            {
                enemyBoxList.RemoveAt(i);
                i--;
            }
        }

       
        if (!PlayerMove.Instance.playerLive)
            return;
    }

    /// <summary>
    /// Expects GetDeadPos to have set PlayerDeadAnimationPoint. It moves the player to the origin,
    /// zeroes the HP of every box within 5 units of the death point and calls HPUpdate on each. It
    /// then resets the player and restarts spawning after 1 s.
    /// </summary>
    public void ContinueSetting()
    {
        GameDataManager.Instance.player.transform.position = Vector2.zero;
        // The set holds each box once, so no box is zeroed twice even if it is listed twice.
        HashSet<EnemyBoxMove> oneMoreSet = new HashSet<EnemyBoxMove>();


        for (int i = 0; i < enemyBoxList.Count; ++i)
        {
            float dis = Vector2.Distance(PlayerDeadAnimationPoint, enemyBoxList[i].transform.position);

            if (dis <= 5)
            {
                oneMoreSet.Add(enemyBoxList[i]);
            }
        }


        foreach (EnemyBoxMove box in oneMoreSet)
        {
            box.myHP = 0;
            box.HPUpdate();
        }

        PlayerMove.Instance.ContinueCharacterSetting();

        Invoke("SpawnStart", 1);

    }

    /// <summary>
    /// Keeps the closest box that is under 1 unit from the player; boxes at 0.8 and 0.3 units give
    /// the 0.3 one. If no box is that close, PlayerDeadAnimationPoint keeps its previous value.
    /// </summary>
    public void GetDeadPos()
    {
        float checkDis = 1f;
        Vector2 pos = Vector2.zero;

        for(int i = 0 ; i < enemyBoxList.Count ; i++)
        {
            float dis = Vector2.Distance(enemyBoxList[i].transform.position, PlayerMove.Instance.trPlayer.position);

            if(dis < checkDis)
            {
                checkDis = dis;
                PlayerDeadAnimationPoint = enemyBoxList[i].transform.position;
            }

        }

    }


}
