/*
 * Pickup that reacts once to the player: it disables its trigger, shrinks and fades its icon over
 * 0.3 s, plays particles and destroys the object after 1 s.
 */
using UnityEngine;
using DG.Tweening;

public class ItemTriple : MonoBehaviour {
	public CircleCollider2D myCircleCol;
	public SpriteRenderer icon;
	public ParticleSystem myParticle;

	void OnEnable ()
	{
		if (myCircleCol == null)
		{
			myCircleCol = GetComponent <CircleCollider2D>();
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player") 
		{
			IconAnimation ();
			myCircleCol.enabled = false;
		}
	}

	void IconAnimation ()
	{
		icon.transform.DOScale (0f, 0.3f);
		icon.DOFade (0, 0.3f);
		myParticle.Play ();
		Invoke ("DestroyByTime", 1f);
	}

	void DestroyByTime ()
	{
		Destroy (gameObject);
	}

}
