/*
 * Plays a one-shot coin effect each time the object is enabled: it pops in, shrinks, flies to a
 * fixed world point while fading, then deactivates itself.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class CoinGet : MonoBehaviour {
	public SpriteRenderer img;

	void OnEnable ()
	{
		transform.localScale = Vector2.zero;
		transform.DOScale (0.3f, 0.3f);
		transform.DOScale (0.2f, 0.5f).SetDelay (0.4f);
		transform.DOMove (new Vector2 (1.67f, 4.7f), 1f).SetDelay (0.5f);
		// Alpha is snapped to opaque first so a re-enabled object does not start faded.
		img.DOFade (1f, 0f);
		img.DOFade (0.1f, 1f).SetDelay (0.5f).OnComplete (()=>{gameObject.SetActive(false);});
	}
}
