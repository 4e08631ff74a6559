/*
 * Base popup. OnEnter fades BG to alphaBG, then scales Frame to 1 and calls AfterShow. Hide plays
 * a click, shrinks Frame and fades BG out, then AfterHide returns to the previous panel. HideQuick
 * uses zero-length tweens and calls AfterHide directly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Box : BasePanel
{
    public float alphaBG;
    public Button btnClose;
    public Image BG;
    public Transform Frame;

    private void Start()
    {
        OnStart();
    }

    public virtual void OnStart()
    {
        if (null != btnClose)
        {
            btnClose.onClick.AddListener(Hide);
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Show();
    }

    public virtual void Show()
    {
        // SetUpdate(true) puts only this fade on unscaled time, so it still plays when
        // Time.timeScale is 0.
        BG.DOFade(alphaBG, 0.2f).SetUpdate(true).OnComplete(() =>
       {
           Frame.DOScale(1f, 0.2f).OnComplete(
               () => { AfterShow(); });
       });
      
    }

    public virtual void AfterShow()
    {
    }

    public virtual void AfterHide()
    {
        UIManager.Instance.BackToLastPanel();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public void Hide()
    {
        VoiceManager.Instance.PlayClick();
        Frame.DOScale(0f, 0.2f).OnComplete(() => { BG.DOFade(0, 0.2f).OnComplete(() => { AfterHide(); }); });
    }

    public void HideQuick()
    {
        Frame.DOScale(0f, 0f);
        BG.DOFade(0, 0f);
        AfterHide();
    }
}
