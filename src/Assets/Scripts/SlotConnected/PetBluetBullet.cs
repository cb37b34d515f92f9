/*
 * Moves a bullet launched by PetBlue. The bullet deactivates once it leaves the play area, the
 * player dies, or it nearly stops moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using EZObjectPools;

public class PetBluetBullet : MonoBehaviour
{
    public Rigidbody2D myRigidbody2D;
    [SerializeField]
    float ballSpeed;
    
    private void OnEnable()
    {
        if (myRigidbody2D == null)
        {
            myRigidbody2D = GetComponent<Rigidbody2D>();
        }
    }

    public void PetShootingAddForce(Vector2 moveDir)
    {
        // Normalizing keeps the push equal to ballSpeed, however far apart the launcher's two
        // reference points are.
        moveDir.Normalize();
        myRigidbody2D.AddForce(moveDir*ballSpeed);
        StartCoroutine(BallMoveCheck());
    }

    void Update()
    {
        
        // Each frame the bullet is kept only inside the box -4.5 < x < 4.5 and -6 < y < 6.
        if (transform.position.y >= 6f || transform.position.y <= -6f)
        {
            gameObject.SetActive(false);
        }

        if (transform.position.x >= 4.5f || transform.position.x <= -4.5f)
        {
            
            gameObject.SetActive(false);
        }

        if (!PlayerMove.Instance.playerLive)
        {
            gameObject.SetActive(false);
        }
    }

    IEnumerator BallMoveCheck()
    {
        float checktotal = 0;
        float checkTime = 0.4f;

        Vector2 currentPos = new Vector2(transform.position.x, transform.position.y);

        while (true)
        {
            checktotal += Time.deltaTime;

            // Every 0.4 s the position is compared with the last sample. Moving under 0.3 units in
            // that window, slower than about 0.75 units per second, counts as stalled. Disabling
            // the object then also ends this coroutine.
            if (checktotal > checkTime)
            {
                Vector2 checkPos = new Vector2(transform.position.x, transform.position.y);
                float distance = Vector2.Distance(currentPos, checkPos);
                if (distance < 0.3f)
                {
                    gameObject.SetActive(false);
                    break;
                }
                
                currentPos = new Vector2(transform.position.x, transform.position.y);
                checktotal = 0;
            }
            
            yield return null;
        }
    }
}
