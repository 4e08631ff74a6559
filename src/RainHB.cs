/*
 * Moves one falling envelope from its spawn point down to 200 pixels below half the screen height,
 * and destroys it when it arrives. Stop freezes it, hides its image and plays its child particle
 * effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RainHB : MonoBehaviour
{
    public Tween hbTween;
    void Start()
    {
        // The integer overload of Random.Range excludes 5, so the fall takes either 3 or 4 seconds
        // at a constant speed.
        hbTween = GetComponent<RectTransform>().DOAnchorPosY(-(Screen.height / 2 + 200), Random.Range(3, 5)).SetEase(Ease.Linear).OnComplete(
        () =>
        {
            Destroy(this.gameObject);
        });
    }

    public void Stop()
    {
        // Killing the tween also prevents its OnComplete, so a stopped envelope is not destroyed
        // by this script.
        this.hbTween.Kill();
        GetComponent<Image>().enabled = false;
        GetComponentInChildren<ParticleSystem>().Play();
    }
}
