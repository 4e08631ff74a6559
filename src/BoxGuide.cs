/*
 * Tutorial popup that animates a swipe hint. An endless 1.5-second tween calls ChangeDir at each
 * loop; ChangeDir swaps and pulses the left and right texts, toggles the hand and circle scales
 * and mirrors the car. The start button scales in after secShowBtnStartMax seconds for First, or
 * at once for Again. After hiding, both types push the game page and load the scene, and First
 * also saves the new-player flag.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class BoxGuide : Box
{
    public enum Type
    {
        First,
        Again
    }
  

    public Type type;
    public float secShowBtnStartMax;

    public GameObject goTextR;
    public GameObject goTextL;

    public GameObject goHandParent;
    public GameObject goHand;
    public GameObject goCircle;

    public Transform car;
    public Transform btnStart;

    public override void OnStart()
    {
        base.OnStart();

        var t1 = 0;
        // The tweened int t1 serves only as a clock; the step callback is what drives ChangeDir.
        DOTween.To(() => t1, (x) => t1 = x, 1, 1.5f).SetLoops(-1, LoopType.Restart).OnStepComplete(() => { ChangeDir(); });

        switch (type)
        {
            case Type.First:
                var t2 = 0;
                DOTween.To(() => t2, (x) => t2 = x, 1, secShowBtnStartMax).OnComplete(() =>
                {
                    btnStart.DOScale(Vector3.one, 0.2f);
                });
                break;
            case Type.Again:
                btnStart.transform.localScale = Vector3.one;
                break;
        }
    }

    public void ChangeDir()
    {
        goTextL.transform.localScale = Vector3.one;
        goTextR.transform.localScale = Vector3.one;
        goTextL.transform.DOScale(Vector3.one * 0.8f, 0.15f);
        goTextR.transform.DOScale(Vector3.one * 0.8f, 0.15f);
        goTextL.SetActive(!goTextL.activeSelf);
        goTextR.SetActive(!goTextR.activeSelf);

        // Exact equality with Vector3.one picks the direction. After the 0.3 s grow ends at one,
        // the next call shrinks the hand to 0.8. The 1.5 s interval gives each tween time to
        // finish first.
        if (goHand.transform.localScale == Vector3.one)
        {
            goHand.transform.DOScale(Vector3.one * 0.8f, 0.15f);
        }
        else
        {
            goHand.transform.DOScale(Vector3.one, 0.3f);
        }

        if (goCircle.transform.localScale == Vector3.one)
        {
            goCircle.transform.DOScale(Vector3.zero, 0.3f);
        }
        else
        {
            goCircle.transform.DOScale(Vector3.one, 0.1f);
        }

        car.localScale = new Vector3(-car.localScale.x, car.localScale.y, car.localScale.z);
    }

    public override void AfterHide()
    {
        base.AfterHide();
        switch (type)
        {
            case Type.First:
                GameData.Dynamic.SaveNewPlayer();
                UIManager.Instance.PushPanel(UIPanelType.GAME_PAGE, true);
                GameManager.Instance.LoadScene();
                break;
            case Type.Again:
                UIManager.Instance.PushPanel(UIPanelType.GAME_PAGE, true);
                GameManager.Instance.LoadScene();
                break;
        }
    }
}
