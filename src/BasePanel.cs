using UnityEngine;

/// <summary>
/// Base of every UI panel. The CanvasGroup on the panel's root shows it and takes its input:
/// OnEnter shows it, OnPause stops its input, OnResume gives the input back, OnExit hides it.
/// </summary>
public class BasePanel : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    protected virtual void Awake()
    {
        // A panel starts hidden, so one that is found but never pushed stays out of sight.
        SetShow(false);
    }

    /// <summary>
    /// 界面显示
    /// </summary>
    public virtual void OnEnter()
    {
        SetShow(true);
    }

    /// <summary>
    /// 界面暂停: still shown, but takes no input
    /// </summary>
    public virtual void OnPause()
    {
        GetCanvasGroup().interactable = false;
        GetCanvasGroup().blocksRaycasts = false;
    }

    /// <summary>
    /// 界面继续
    /// </summary>
    public virtual void OnResume()
    {
        GetCanvasGroup().interactable = true;
        GetCanvasGroup().blocksRaycasts = true;
    }

    /// <summary>
    /// 界面移除
    /// </summary>
    public virtual void OnExit()
    {
        SetShow(false);
    }

    private void SetShow(bool show)
    {
        CanvasGroup group = GetCanvasGroup();
        group.alpha = show ? 1 : 0;
        group.interactable = show;
        group.blocksRaycasts = show;
        // A hidden panel is inactive too, as its scripts expect (e.g. BoxDoubleReward.AfterShow).
        gameObject.SetActive(show);
    }

    private CanvasGroup GetCanvasGroup()
    {
        // Looked up on first use, and a panel without a CanvasGroup gets one.
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }
        return canvasGroup;
    }
}
