/*
 * Pickup that, on player contact, turns on a second collider, pushItemCol, plays particles, hides
 * its icon and disables its own trigger. Destroying the object 1 s later also removes that second
 * collider.
 */
using UnityEngine;
using DG.Tweening;

public class ItemPush : MonoBehaviour {
	public CircleCollider2D myCircleCol;
	public CircleCollider2D pushItemCol;
	public SpriteRenderer icon;
	public ParticleSystem myParticle;

	void Awake ()
	{
		if (myCircleCol == null)
		{
			myCircleCol = GetComponent <CircleCollider2D>();
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if(other.gameObject.tag == "Player")
		{
			IconAnimation ();
			PushItemAnimation ();
			myCircleCol.enabled = false;
		}
	}

	void PushItemAnimation ()
	{
		myParticle.Play ();
		pushItemCol.enabled = true;
	}

	void IconAnimation ()
	{
		icon.transform.DOScale (0f, 0.3f);
		icon.DOFade (0, 0.3f);
		Invoke ("DestroyByTime", 1f);
	}

	void DestroyByTime ()
	{
		Destroy (gameObject);
	}
}
