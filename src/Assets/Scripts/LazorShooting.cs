/*
 * Caches its BoxCollider2D on Awake when none is assigned.
 */
using UnityEngine;
using DG.Tweening;

public class LazorShooting : MonoBehaviour {
	public BoxCollider2D myCol;

	void Awake ()
	{
		if (myCol == null) 
		{
			myCol = GetComponent <BoxCollider2D>();
		}
	}
}
