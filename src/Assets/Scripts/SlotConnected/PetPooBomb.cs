/*
 * Plays a bomb burst when the object touches something tagged "Enemy", then restores its sprites
 * and deactivates itself.
 */
using UnityEngine;

using DG.Tweening;


public class PetPooBomb : MonoBehaviour
{

    public Rigidbody2D myRigidbody2d;
    public CircleCollider2D myCircleCol2d;

    public GameObject pooIcon;
    public GameObject pooBomb;

    private void OnEnable()
    {
        if (myRigidbody2d == null)
        {
            myRigidbody2d = GetComponent<Rigidbody2D>();
        }

        if (myCircleCol2d == null)
        {
            myCircleCol2d = GetComponent<CircleCollider2D>();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            // Invoke finds BombAnimation by name after 0.1 s, so the string must match the method
            // name.
            Invoke("BombAnimation",0.1f);
        }
    }

    
    void BombAnimation()
    {
        // The icon shrinks and fades while the burst grows to 1.4 with a bounce. The burst then
        // fades from 0.2 s to 0.5 s before SetActiveFalse runs.
        pooIcon.transform.DOScale(0.1f, 0.1f);
        pooIcon.GetComponent<SpriteRenderer>().DOFade(0, 0.2f);
        
        pooBomb.SetActive(true);
        pooBomb.transform.DOScale(1.4f, 0.2f).SetEase(Ease.OutBounce).SetDelay(0.05f);
        pooBomb.GetComponent<SpriteRenderer>().DOFade(0, 0.3f).SetDelay(0.2f).OnComplete(SetActiveFalse);
    }

    void SetActiveFalse()
    {
        // Scale and alpha return to their starting values, so the next enable shows the icon with
        // the burst hidden.
        pooIcon.transform.localScale = new Vector2(1, 1);
        pooIcon.GetComponent<SpriteRenderer>().DOFade(1,0f);
        pooBomb.transform.localScale = new Vector2(0, 0);
        pooBomb.GetComponent<SpriteRenderer>().DOFade(1,0f);
        gameObject.SetActive(false);
    }

}
