/*
 * Drives a follow/unfollow toggle for one pet, identified by myPetNUM. The state lives in the
 * shared GameDataManager.petSlotData array, where 0 marks an empty slot and pet number N maps to
 * PetPool.PetObj[N - 1]. DataSetting sets isFollowing from whether the number sits in any slot,
 * and UISetting then redraws the button. GetBtnFollow sends a click to Follow or UnFollow, which
 * edit the slots, save, refresh PetUIManager and call DataSetting again. They also switch pet
 * objects off and on so that OnEnable reruns and each pet looks up its slot target again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FollowBtnWhite : MonoBehaviour
{

    [SerializeField]
    private bool isFollowing;

    public GameObject btnBorder;
    public GameObject arrow;
    public Text follow;

    public GameObject goPetName;

    public int myPetNUM;

    private void OnEnable()
    {
        DataSetting();
    }

    /// <summary>
    /// isFollowing is set on each slot and the loop stops at the first match, so it ends true only
    /// if myPetNUM is in some slot. With an empty petSlotData array neither branch runs and the UI
    /// is left as it was.
    /// </summary>
    public void DataSetting()
    {
        for(int i=0; i<GameDataManager.Instance.petSlotData.Length; i++)
        {
            if(GameDataManager.Instance.petSlotData[i] == myPetNUM)
            {
                isFollowing = true;
                UISetting();
                break;
            }
            else
            {
                isFollowing = false;
                UISetting();

            }
        }

    }

    /// <summary>
    /// The following state uses a 397 by 98 frame at x -44.6 with the arrow turned 180 degrees. The
    /// other state uses a 106.5 * 3 = 319.5 by 98.5 frame at x -78. The pet name goes to the same
    /// spot in both states.
    /// </summary>
    private void UISetting()
    {

        RectTransform btnRect = btnBorder.GetComponent<RectTransform>();
        RectTransform arrowRect = arrow.GetComponent<RectTransform>();

        if (isFollowing)
        {
            //size Set
            btnRect.sizeDelta = new Vector2(397f, 98);
            btnRect.anchoredPosition = new Vector2(-44.6f, -44.6f);
            arrowRect.localRotation = Quaternion.Euler(0, 0, 180);
            follow.text = "UnFollow";

            goPetName.GetComponent<RectTransform>().anchoredPosition = new Vector2(-152, 52f);
        }
        else
        {
            //size Set
            btnRect.sizeDelta = new Vector2(106.5f *3f, 98.5f);
            btnRect.anchoredPosition = new Vector2(-78f, -44.6f);
            arrowRect.localRotation = Quaternion.Euler(0, 0, 0);
            follow.text = "Follow";

            goPetName.GetComponent<RectTransform>().anchoredPosition = new Vector2(-152, 52f);
        }
    }

    public void GetBtnFollow()
    {
        if (isFollowing == false)
        {
            Follow();
        }
        else
        {
            UnFollow();          
        }

    }

    /// <summary>
    /// Follow
    /// </summary>
    void Follow()
    {
        // Only the first petNumIhave slots are searched, and the pet goes into the first empty
        // one; e.g. slots [2, 0, 0] become [2, 3, 0] when following pet 3. If no searched slot is
        // empty, nothing changes.
        for (int i = 0; i < GameDataManager.Instance.petNumIhave ; i++)
        {
            if (GameDataManager.Instance.petSlotData[i] == 0)
            {
                GameDataManager.Instance.petSlotData[i] = myPetNUM;
                GameDataManager.Instance.PetDataSettingSave();
                PetUIManager.Instance.PetDataSettingAndOn();

                isFollowing = true;
                DataSetting();
                PetPool.Instance.PetObj[myPetNUM - 1].SetActive(true);
                // The newly shown pet starts at a random point in the square from -3 to 3 on both
                // axes.
                PetPool.Instance.PetObj[ myPetNUM - 1].transform.position = new Vector2(UnityEngine.Random.Range(-3f, 3f), UnityEngine.Random.Range(-3f, 3f));

                // Cycling each occupied slot's pet off and on reruns its OnEnable, so every
                // following pet picks its slot target again.
                for (int j = 0; j < GameDataManager.Instance.petColorIhave.Length; j++)
                {
                    if (GameDataManager.Instance.petSlotData[j] != 0)
                    {
                        PetPool.Instance.PetObj[GameDataManager.Instance.petSlotData[j] - 1].SetActive(false);
                        PetPool.Instance.PetObj[GameDataManager.Instance.petSlotData[j] - 1].SetActive(true);
                    }
                }

                break;
            }

        }

    }


    /// <summary>
    /// UnFollow
    /// </summary>
    void UnFollow()
    {
        // Clears the pet's slot, then compacts the array: whenever slot i is empty, the next
        // occupied slot after it moves down into i, and the slot icons, level text and "Follow"
        // text are updated to match. For example, [1, 2, 3] with pet 1 removed becomes [2, 0, 3]
        // at i = 0 and then [2, 3, 0] at i = 1.
        for (int i = 0; i < GameDataManager.Instance.petSlotData.Length; i++)
        {
            if (GameDataManager.Instance.petSlotData[i] == myPetNUM)
            {
                GameDataManager.Instance.petSlotData[i] = 0;
                GameDataManager.Instance.PetDataSettingSave();
                PetUIManager.Instance.PetDataSettingAndOn();

                // The removed pet slides to x = 3 over one second before PetSetActiveFalse hides
                // it.
                PetPool.Instance.PetObj[myPetNUM - 1].transform.DOMoveX(3f, 1).OnComplete(PetSetActiveFalse);
                isFollowing = false;
                DataSetting();
            }
            if (GameDataManager.Instance.petSlotData[i] == 0)
            {
                for (int j = i + 1; j < GameDataManager.Instance.petSlotData.Length; j++)
                {
                    if (GameDataManager.Instance.petSlotData[j] != 0)
                    {
                        Debug.Log("i = " + i);
                        Debug.Log("j = " + j);
                        int petNum = GameDataManager.Instance.petSlotData[j];
                        GameDataManager.Instance.petSlotData[i] = petNum;
                        GameDataManager.Instance.petSlotData[j] = 0;
                        PetUIManager.Instance.petSlot[i].GetComponent<Image>().sprite = PetUIManager.Instance.petChickIcon[petNum - 1].GetComponent<Image>().sprite;
                        PetUIManager.Instance.petSlot[j].GetComponent<Image>().sprite = PetUIManager.Instance.imgEmptySlot.GetComponent<Image>().sprite;

                        PetUIManager.Instance.txtPetEmptySlot[i].text = "Lv." + GameDataManager.Instance.petLv[petNum - 1];
                        PetUIManager.Instance.txtPetEmptySlot[j].text = "Follow";


                        GameDataManager.Instance.PetDataSettingSave();
                        PetUIManager.Instance.PetDataSettingAndOn();

                        break;

                    }

                }
                    
            }
            

        }
    }

    /// <summary>
    /// Runs when the leaving pet's tween ends. Re-enables each pet still in a slot so it re-targets
    /// its compacted slot, then hides the removed pet.
    /// </summary>
    void PetSetActiveFalse()
    {
        for (int i = 0; i < GameDataManager.Instance.petColorIhave.Length; i++)
        {
            if(GameDataManager.Instance.petSlotData[i] != 0)
            {
            PetPool.Instance.PetObj[GameDataManager.Instance.petSlotData[i] - 1].SetActive(false);
            PetPool.Instance.PetObj[GameDataManager.Instance.petSlotData[i] - 1].SetActive(true);

            }
        }
        PetPool.Instance.PetObj[myPetNUM - 1].SetActive(false);
    }
}
