using UnityEngine;

//밀칠 위치. 아이템 push와 갈색 펫이 밀어내는 기준점.
public class PushPoint : MonoBehaviour
{
    public static PushPoint Instance;

    private void Awake()
    {
        Instance = this;
    }
}
