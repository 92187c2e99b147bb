/*
 * Routes 2D trigger contacts by tag to the game-play singleton: a Gem passes its GemRefs along,
 * while a Hurdle is hidden first and then reported.
 */
using UnityEngine;

public class HitController : MonoBehaviour
{
    void OnTriggerEnter2D (Collider2D other)
    {
        if (other.tag.Equals ("Gem"))
        {
            GemRefs refs = other.gameObject.GetComponent<GemRefs>();
            GamePlayController.Instance.GemHit (refs);
        }
        else if (other.tag.Equals ("Hurdle"))
        {
            other.gameObject.SetActive (false);
            GamePlayController.Instance.HurdleHit ();
        }
    }

}
