/*
 * Pickup that starts at zero scale and grows in when created. When the player touches it, it
 * disables its pickup trigger, plays an explosion sound, pops the icon with particles and runs an
 * egg-burst sequence. bombCol is switched off 0.5 s later through Invoke, and the object destroys
 * itself after the chick fades in and back out.
 */
using UnityEngine;
using DG.Tweening;

public class ItemEggBomb : MonoBehaviour {
	public CircleCollider2D myCircleCol;
	public CircleCollider2D bombCol;
	public SpriteRenderer icon;
	public ParticleSystem myParticle;

	public SpriteRenderer eggBg;
	public SpriteRenderer eggYellow;
	public SpriteRenderer eggChick;

	void Awake ()
	{
		if (myCircleCol == null)
		{
			myCircleCol = GetComponent <CircleCollider2D>();
		}
		transform.localScale = new Vector2 (0, 0);
		transform.DOScale (1,1).SetEase(Ease.OutBack);
		imageSetting ();
	}

	void imageSetting ()
	{
		eggBg.transform.localScale = Vector2.zero;
		eggYellow.transform.localScale = Vector2.zero;
		eggChick.transform.localScale = Vector2.zero;
		// The chick starts fully transparent so BombAnimation can fade it in.
		eggChick.DOFade (0f, 0f);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player") 
		{
			myCircleCol.enabled = false;
			AudioManager.Instance.PlayEffectMUST ("explosion");
			IconAnimation ();
			BombAnimation ();
		}
	}

	void IconAnimation ()
	{
		icon.transform.DOScale (2, 0.1f);
		icon.DOFade (0, 0.1f);
		myParticle.Play ();
	}

	void BombAnimation ()
	{
		eggBg.transform.DOScale (1, 1f).SetEase (Ease.OutBack);
		eggYellow.transform.DOScale (1, 1f).SetEase (Ease.OutBack);
		eggBg.DOFade (0f, 2f).SetDelay (0.7f);
		eggYellow.DOFade (0f, 1.2f).SetDelay (0.3f);
		eggChick.transform.DOScale (1, 1f).SetEase (Ease.OutBack);
		// The chick fades in after a 0.5 s delay over 1.5 s, finishing at about 2 s. ChickGoodBye
		// then fades it out over 1 s and destroys the object, about 3 s after the touch.
		eggChick.DOFade (1f, 1.5f).SetDelay (0.5f).OnComplete (ChickGoodBye);
		eggChick.transform.DOLocalMoveY (2, 3f).SetDelay (1f);
		Invoke ("BombColOff", 0.5f);
	}

	void BombColOff ()
	{
		bombCol.enabled = false;
	}

	void ChickGoodBye ()
	{
		eggChick.DOFade (0f, 1f).OnComplete (DestroyGameObject);
	}

	void DestroyGameObject ()
	{
		Destroy (gameObject);
	}
}
