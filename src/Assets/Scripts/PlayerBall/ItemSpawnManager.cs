/*
 * Spawns power-up items at random points while the player is alive. On enable a coroutine adds up
 * frame time and, each time the total passes itemDuration, tries to place one of four item
 * prefabs, then lengthens the interval by a second. It stops once PlayerMove reports the player
 * dead, and spawning is capped by comparing itemTotal against three.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class ItemSpawnManager : MonoBehaviour
{
    public static ItemSpawnManager Instance;
    public GameObject goItemBomb;
    public GameObject goItemElectronic;
    public GameObject goItemPush;
    public GameObject goItemTriple;
    public GameObject goTutorial;
    /// <summary>
    /// Incremented here on each spawn; once it reaches itemMaxNum (3), ItemInstance places nothing.
    /// </summary>
    public int itemTotal;
    public float itemDuration;
    //아이템 수
    private int itemMaxNum = 3;

    private void OnEnable()
    {
        // Only the first enabled instance becomes Instance.
        if(Instance == null)
        Instance = this;
        // Reset on every enable, so spawn attempts come after roughly 5, 6, 7 … seconds.
        itemDuration = 5.0f;
        StartCoroutine(ItemSpawnStart());
    }
    IEnumerator ItemSpawnStart()
    {
        float itemSpawnTotal = 0;
        while (true)
        {
            itemSpawnTotal += Time.deltaTime;
            if(itemSpawnTotal > itemDuration)
            {
                ItemInstance();
                itemDuration += 1.0f;
                itemSpawnTotal = 0;
            }
            // Checked after the spawn attempt, so a spawn can still happen on the frame the player
            // is found dead.
            if(!PlayerMove.Instance.playerLive)
            {
                break;
            }
            yield return null;
        }
    }
    void ItemInstance()
    {
        if (itemTotal < itemMaxNum)
        {
            Vector2 pos = new Vector2(Random.Range(-2.2f, 2.2f), Random.Range(-3.8f, 3.8f));
            //float랜덤으로 생성하여 0.25 이하라면
            float randItemNum = Random.Range(0f, 1f);
            GameObject item = null;
            // Random.Range(0f, 1f) is split into four equal quarters, so each prefab has a 25%
            // chance; the bands cover the whole range, so item is always set before the tutorial
            // is parented to it.
            if (randItemNum < 0.25f)
            {
                item = Instantiate(goItemBomb, pos, Quaternion.identity);
            }
            if (randItemNum >= 0.25f && randItemNum < 0.5f)
            {
                item = Instantiate(goItemElectronic, pos, Quaternion.identity);
            }
            if (randItemNum >= 0.5f && randItemNum < 0.75f)
            {
                item = Instantiate(goItemPush, pos, Quaternion.identity);
            }
            if (randItemNum >= 0.75f)
            {
                item = Instantiate(goItemTriple, pos, Quaternion.identity);
            }
            // While the best score is below 500, a tutorial popup is attached to each new item at
            // a fixed local offset.
            if (GameDataManager.Instance.gameScoreBest < 500)
            {
                GameObject tutorialPopup = Instantiate(goTutorial, Vector2.one, Quaternion.identity);
                tutorialPopup.transform.parent = item.transform;
                tutorialPopup.transform.localPosition = new Vector2(0.137f, 0.274f);
                Debug.Log("TUTORIAL");
            }
            itemTotal++;
        }
    }

}
