/*
 * Activates the pet objects named in the slot data when enabled. PetRefresh can restart them.
 */
using UnityEngine;

public class PetPool : MonoBehaviour
{
    public static PetPool Instance;

    private void OnEnable()
    {
        if (PetPool.Instance == null)
        {
            PetPool.Instance = this;
        }
        
        PetInstantiate();
    }
    
    public GameObject[] PetObj;
    
    public void PetInstantiate()
    {
        for (int i = 0; i < GameDataManager.Instance.petColorIhave.Length; i++)
        {
            // Slot values are pet numbers starting at 1, with 0 meaning an empty slot. For
            // example, a value of 2 enables PetObj[1].
            if (GameDataManager.Instance.petSlotData[i] != 0)
            {
                PetObj[GameDataManager.Instance.petSlotData[i] - 1].SetActive(true);
            }
        }
    }

    public void PetRefresh()
    {
        for (int i = 0; i < GameDataManager.Instance.petColorIhave.Length; i++)
        {
            if (GameDataManager.Instance.petSlotData[i] != 0)
            {
                // Turning the object off and on again reruns its OnEnable, which resets pets such
                // as PetMoveYellow.
                PetObj[GameDataManager.Instance.petSlotData[i] - 1].SetActive(false);
                PetObj[GameDataManager.Instance.petSlotData[i] - 1].SetActive(true);
            }
        }
    }

}
