/*
 * Animates a UI panel of three figures while it is enabled. chick0, chick1 and chicken each rock
 * between two Z angles, and each tween's OnComplete starts the opposite swing, forming endless
 * loops with a new random 0.7–1.2 s duration per swing. OnDisable kills these tweens and resets
 * the panel's scale to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InappAnimation : MonoBehaviour
{
    public GameObject thisGO;
    public RectTransform basket;
    public RectTransform chick0;
    public RectTransform chick1;
    public RectTransform chicken;
    
	void OnEnable ()
	{
        ChickAnimation0();
        ChickAnimation2();
        ChickenAnimation0();
    }

    void OnDisable ()
    {
        thisGO.transform.localScale = Vector3.zero;
        // DOKill(false) stops a tween without completing it, so its OnComplete does not fire and
        // the rocking chain does not restart on the disabled panel.
        thisGO.transform.DOKill(false);
        chick0.DOKill(false);
        chick1.DOKill(false);
        chicken.DOKill(false);
    }

    void ChickAnimation0()
	{
        float time = Random.Range(0.7f, 1.2f);
        Vector3 rot = new Vector3(0, 0, -12);
		chick0.DORotate(rot, time).OnComplete(ChickAnimation1);
	}
    void ChickAnimation1()
	{
		Vector3 rot = new Vector3 (0, 0, -35);
		float time = Random.Range(0.7f, 1.2f);
		chick0.DORotate(rot, time).OnComplete(ChickAnimation0);
	}

	void ChickAnimation2()
	{
		Vector3 rot = new Vector3 (0, 0, 21);
		float time = Random.Range(0.7f, 1.2f);
		chick1.DORotate(rot, time).OnComplete(ChickAnimation3);
	}
    void ChickAnimation3()
	{
		Vector3 rot = new Vector3 (0, 0, -7);
		float time = Random.Range(0.7f, 1.2f);
		chick1.DORotate(rot, time).OnComplete(ChickAnimation2);
	}

	void ChickenAnimation0()
	{
		Vector3 rot = new Vector3 (0, 0, 18);
		float time = Random.Range(0.7f, 1.2f);
		chicken.DORotate(rot, time).OnComplete(ChickenAnimation1);
	}

	void ChickenAnimation1()
	{
		Vector3 rot = new Vector3 (0, 0, 2);
		float time = Random.Range(0.7f, 1.2f);
		chicken.DORotate(rot, time).OnComplete(ChickenAnimation0);
	}

    

	void Animation()
	{
		Vector3 scale = Vector3.one * ( 0.1f );
		thisGO.transform.DOPunchScale (scale, 2.5f, 3, 0.01f).OnComplete(Animation);
	}
}
