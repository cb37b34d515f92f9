/*
 * Controls one enemy box that crawls toward the player while it has HP and the player is alive.
 * Damage arrives through bullet collisions and several tagged trigger zones. HPUpdate then chooses
 * between hit feedback with score and coin credit, or removal. Laser zones only register the box
 * in PlayerMove or PetMoveYellow sets, and the LazorHited methods react to myHP without lowering
 * it themselves. SetHP must run after enabling, because it picks the visual tier and assigns
 * myBoxImg, which HitAnimation reads.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EnemyBoxMove : MonoBehaviour {
	public SpriteRenderer myBoxImg;
	public BoxCollider2D myBoxCol;
	public CircleCollider2D myTriggerCol;
	public GameObject[] goBoxImg;
	public int myHP;
	public TextMesh hpText;
	/// <summary>
	/// Crawl speed in world units per second, re-rolled on every enable.
	/// </summary>
	private float moveSpeed = 0.17f;

	private void OnEnable ()
	{
		if (myBoxCol == null) 
		{
			myBoxCol = GetComponent<BoxCollider2D> ();
		}

		if (myTriggerCol == null)
		{
			myTriggerCol = GetComponent <CircleCollider2D>();
		}
		BoxSetting ();
	}

	void BoxSetting ()
	{
		// This gives each box a slightly different speed in the 0.16–0.19 range. Because both
		// colliders are switched back on at every enable, turning them off elsewhere only lasts
		// until the next activation.
		moveSpeed = Random.Range (0.16f, 0.19f);
		myBoxCol.enabled = true;
		myTriggerCol.enabled = true;
	}

	/// <summary>
	/// Stores HP, shows it on the label and chooses the size tier. Call this before the first hit
	/// so that myBoxImg is set.
	/// </summary>
	public void SetHP (int hp)
	{
		myHP = hp;
		hpText.text = myHP.ToString ();
		SettingBoxImg ();
	}

	void Update()
	{
		if (myHP > 0 && PlayerMove.Instance.playerLive) 
		{
			// The direction is recomputed and normalized each frame, so speed does not depend on
			// distance to the player.
			Vector2 moveDir = PlayerMove.Instance.trPlayer.position - transform.position;
			moveDir.Normalize ();
			transform.Translate (moveDir * moveSpeed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Both checks run in order. HP below 1 plays the break sound, spawns particles and removes the
	/// box; HP of 1 or more refreshes the label and, if the box is still active, plays the hit
	/// sound and animation. The activeSelf guards keep an already removed box silent.
	/// </summary>
	public void HPUpdate()
	{
		if (myHP < 1 && gameObject.activeSelf) {
			AudioManager.Instance.PlayEffect ("woodExplosion");
			EnemyDeadParticleOn ();
			RemoveThis ();
		}
		if (myHP >= 1) 
		{
			hpText.text = myHP.ToString ();
			if (gameObject.activeSelf) {
				AudioManager.Instance.PlayEffect ("woodhit");
				HitAnimation ();
			}
		}
	}

	void EnemyDeadParticleOn()
	{
		EnemySpawnManager.Instance.EnemyParticleOn (transform.position);
	}

   void OnCollisionExit2D (Collision2D coll)
   {
		// Damage is applied when the bullet leaves contact, once per bounce. Score and coins
		// always gain the full ballPower: for example, HP 3 and power 5 give HP -2, removal, and
		// +5 score.
		if (coll.gameObject.tag == "Bullet") 
		{
			myHP = myHP - GameDataManager.Instance.ballPower;
			HPUpdate ();
			HitByBallDataUpdate ();
		}
   }

	/// <summary>
	/// Picks one of five images from HP relative to boxStartHP (S): up to 4S uses image 0 at scale
	/// 1, (4S,5S] uses 1 at 1.2, (5S,6S] uses 2 at 1.4, (6S,7S] uses 3 at 1.6, and above 7S uses 4
	/// at 1.8. For example, with S=2, HP 11 falls in (10,12] and uses image 2. Each branch starts
	/// at scale 0.5 and bounces up, and goBoxImg needs at least five entries.
	/// </summary>
	void SettingBoxImg ()
	{
		if (myHP <= GameDataManager.Instance.boxStartHP * 4) 
		{
			goBoxImg [0].SetActive (true);
			myBoxImg = goBoxImg [0].GetComponent<SpriteRenderer>();
			transform.localScale = new Vector2 (0.5f, 0.5f); 
			transform.DOScale (1f, 0.2f).SetEase (Ease.OutBounce);
			goBoxImg [1].SetActive (false);
			goBoxImg [2].SetActive (false);
			goBoxImg [3].SetActive (false);
			goBoxImg [4].SetActive (false);
		}

		if (myHP > GameDataManager.Instance.boxStartHP * 4 && myHP <= GameDataManager.Instance.boxStartHP * 5) 
		{
			goBoxImg [1].SetActive (true);
			myBoxImg = goBoxImg [1].GetComponent<SpriteRenderer>();
			transform.localScale = new Vector2 (0.5f, 0.5f); 
			transform.DOScale (1.2f, 0.2f).SetEase (Ease.OutBounce);
			goBoxImg [0].SetActive (false);
			goBoxImg [2].SetActive (false);
			goBoxImg [3].SetActive (false);
			goBoxImg [4].SetActive (false);
		}

		if (myHP > GameDataManager.Instance.boxStartHP * 5 && myHP <= GameDataManager.Instance.boxStartHP * 6)
		{
			goBoxImg [2].SetActive (true);
			myBoxImg = goBoxImg [2].GetComponent<SpriteRenderer>();
			transform.localScale = new Vector2 (0.5f, 0.5f); 
			transform.DOScale (1.4f, 0.2f).SetEase (Ease.OutBounce);
			goBoxImg [0].SetActive (false);
			goBoxImg [1].SetActive (false);
			goBoxImg [3].SetActive (false);
			goBoxImg [4].SetActive (false);
		}

		if (myHP > GameDataManager.Instance.boxStartHP * 6 && myHP <= GameDataManager.Instance.boxStartHP * 7)
		{
			goBoxImg [3].SetActive (true);
			myBoxImg = goBoxImg [3].GetComponent<SpriteRenderer>();
			transform.localScale = new Vector2 (0.5f, 0.5f); 
			transform.DOScale (1.6f, 0.2f).SetEase (Ease.OutBounce);
			goBoxImg [0].SetActive (false);
			goBoxImg [1].SetActive (false);
			goBoxImg [2].SetActive (false);
			goBoxImg [4].SetActive (false);
		}

		if (myHP > GameDataManager.Instance.boxStartHP * 7)
		{
			goBoxImg [4].SetActive (true);
			myBoxImg = goBoxImg [4].GetComponent<SpriteRenderer>();
			transform.localScale = new Vector2 (0.5f, 0.5f); 
			transform.DOScale (1.8f, 0.2f).SetEase (Ease.OutBounce);
			goBoxImg [0].SetActive (false);
			goBoxImg [1].SetActive (false);
			goBoxImg [2].SetActive (false);
			goBoxImg [3].SetActive (false);
		}
	}

	/// <summary>
	/// Dims the sprite to alpha 0.2 and drops it to 90% of the tier scale, then tweens back to
	/// alpha 1 over 0.3 s and to full scale over 0.2 s. The tier scale is read from whichever image
	/// is active and matches the values in SettingBoxImg.
	/// </summary>
	void HitAnimation()
	{
		Color color = myBoxImg.color;
		color.a = 0.2f;
		myBoxImg.color = color; 
		float scale = 0;

		if (goBoxImg [0].activeSelf) {
			scale = 1;
		}
		if (goBoxImg [1].activeSelf) {
			scale = 1.2f;
		}
		if (goBoxImg [2].activeSelf) {
			scale = 1.4f;
		}
		if (goBoxImg [3].activeSelf) {
			scale = 1.6f;
		}
		if (goBoxImg [4].activeSelf) {
			scale = 1.8f;
		}

		transform.localScale = new Vector2 (scale*0.9f, scale*0.9f);
		myBoxImg.DOFade (1, 0.3f);
		transform.DOScale (scale, 0.2f);
	}

	void HitByBallDataUpdate()
	{
		GameDataManager.Instance.gameScore = GameDataManager.Instance.gameScore + GameDataManager.Instance.ballPower;
		GameDataManager.Instance.gameCoin = GameDataManager.Instance.gameCoin + GameDataManager.Instance.ballPower;
		UIManager.Instance.UIUpdate ();
	}

	public void RemoveThis()
	{
		// The box is taken out of the spawn manager's list before it is deactivated.
		EnemySpawnManager.Instance.enemyBoxList.Remove (this);
		gameObject.SetActive (false);
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "ItemBomb") 
		{
			// The bomb credits the remaining HP as score and coins, then zeroes HP so HPUpdate
			// removes the box; for example, HP 7 gives +7 of each.
			GameDataManager.Instance.gameScore = GameDataManager.Instance.gameScore + myHP;
			GameDataManager.Instance.gameCoin = GameDataManager.Instance.gameCoin + myHP;
			UIManager.Instance.UIUpdate ();
			myHP = 0;
			HPUpdate ();
		}

		// Laser zones only add the box to the owner's set; OnTriggerExit2D takes it back out.
		if (other.gameObject.tag == "ItemLazor") {
			PlayerMove.Instance.enemyHashSet.Add (this);
		}

		if(other.gameObject.tag == "ItemPush")
		{
			StartCoroutine (PushedByItem ());
		}

		if (other.gameObject.tag == "PetLazor") 
		{
			PetMoveYellow.Instance.petLazorEnemyHashSet.Add (this);
		}

		if (other.gameObject.tag == "PetPooBomb") 
		{
			HitByPetPooBomb ();
		}
	}

	void OnTriggerExit2D (Collider2D other)
	{
		if (other.gameObject.tag == "ItemLazor") 
		{
			PlayerMove.Instance.enemyHashSet.Remove (this);
		}

		if (other.gameObject.tag == "PetLazor") 
		{
			PetMoveYellow.Instance.petLazorEnemyHashSet.Remove (this);
		}
	}

	/// <summary>
	/// Called for pet-laser damage. At HP below 1 it spawns particles and queues the box in the
	/// pet's death list instead of removing it; LazorDeathNoteByPet later clears both pet sets and
	/// removes it. Otherwise it plays hit feedback and credits 1 score and 1 coin per call.
	/// </summary>
	public void PetLazorHitedUpdate()
	{
		if (myHP < 1) 
		{
			EnemyDeadParticleOn ();
			PetMoveYellow.Instance.enemyDeathNoteByPet.Add (this);
		}
		if (myHP >= 1) 
		{
			hpText.text = myHP.ToString ();
			if (gameObject.activeSelf) 
			{
				HitAnimation ();
				LazorDataUpdate ();
			}
		}
	}

	void LazorDataUpdate ()
	{
		GameDataManager.Instance.gameScore = GameDataManager.Instance.gameScore + 1;
		GameDataManager.Instance.gameCoin += 1;
		UIManager.Instance.UIUpdate ();
	}

	/// <summary>
	/// Same flow as the pet version, but it queues the box in PlayerMove's death list.
	/// </summary>
	public void LazorHitedUpdate () 
	{
		if (myHP < 1) {
			EnemyDeadParticleOn ();
			PlayerMove.Instance.enemyDeathNote.Add (this);
		}
		if (myHP >= 1) {
			hpText.text = myHP.ToString ();
			if (gameObject.activeSelf) {
				HitAnimation ();
				LazorDataUpdate();
			}
		}
	}

	/// <summary>
	/// Clears the box from both player sets first, so they hold no reference to a deactivated box.
	/// </summary>
	public void LazorDeathNote ()
	{
		PlayerMove.Instance.enemyHashSet.Remove (this);
		PlayerMove.Instance.enemyDeathNote.Remove (this);
		RemoveThis ();
	}
	public void LazorDeathNoteByPet ()
	{
		PetMoveYellow.Instance.petLazorEnemyHashSet.Remove (this);
		PetMoveYellow.Instance.enemyDeathNoteByPet.Remove (this);
		RemoveThis ();
	}

	/// <summary>
	/// Moves the box away from PushPoint for about 0.1 s. moveDir is not normalized, so speed is d
	/// × 0.5 × (9 − d) for starting distance d. For example, d=3 gives 9 units/s, which is roughly
	/// 0.9 units over the push.
	/// </summary>
	IEnumerator PushedByItem ()
	{
		float distanceFromHereToPlayer = Vector2.Distance (PushPoint.Instance.transform.position, transform.position);
		Vector2 moveDir = PushPoint.Instance.transform.position - transform.position;
		float pushTotal = 0;
		float pushDuration = 0.1f;
		float pushSpeed = 0.5f;

		while (true) 
		{

			pushTotal += Time.deltaTime;
			transform.Translate (-moveDir * pushSpeed * (9-distanceFromHereToPlayer) * Time.deltaTime);
			if (pushTotal >= pushDuration) 
			{
				yield break;
			}
			yield return null;
		}
	}	


	/// <summary>
	/// Follows the bullet path but uses petPooPower for both the HP loss and the score and coin
	/// credit.
	/// </summary>
	void HitByPetPooBomb ()
	{
		myHP = myHP - GameDataManager.Instance.petPooPower;
		HPUpdate ();
		PooDataUpdate ();
	}

	void PooDataUpdate ()
	{
		GameDataManager.Instance.gameScore = GameDataManager.Instance.gameScore + GameDataManager.Instance.petPooPower;
		GameDataManager.Instance.gameCoin = GameDataManager.Instance.gameCoin + GameDataManager.Instance.petPooPower;
		UIManager.Instance.UIUpdate ();
	}
}
