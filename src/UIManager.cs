using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Opens and closes the UI panels as a stack. Each panel is made once from its view under Canvas,
/// the first time it is asked for, and kept. Only the top of the stack takes input.
/// </summary>
public class UIManager : SingleMonoBehaviour<UIManager>
{
    /// <summary>
    /// 界面类型对应的预制体名字 (Resources/Prefab/UI/...)
    /// </summary>
    private Dictionary<UIPanelType, string> panelPathDict = new Dictionary<UIPanelType, string>()
    {
        { UIPanelType.START_PAGE, "FP" },
        { UIPanelType.OPENHB_PAGE, "OpenHBPage" },
        { UIPanelType.GETMONEY_PAGE, "GetMoneyPage" },
        { UIPanelType.UNLOCKCAR_PAGE, "UnlockCarPage" },
        { UIPanelType.CARUPGRADE_PAGE, "BoxCarUpgrade" },
        { UIPanelType.SETTING_PAGE, "BoxSetting" },
        { UIPanelType.CASH_PAGE, "CashPage" },
        { UIPanelType.TASK_PAGE, "TaskPage" },
        { UIPanelType.TURNTABLE_PAGE, "TurntablePage" },
        { UIPanelType.GETAWARD_PAGE, "GetAwardPage" },
        { UIPanelType.HBRAIN_PAGE, "HBRainPage" },
        { UIPanelType.STORE_PAGE, "BoxStore" },
        { UIPanelType.CHOOSE_PAGE, "UIChooseCar" },
        { UIPanelType.GAME_PAGE, "GamePage" },
        { UIPanelType.GUIDE_PAGE, "BoxGuide" },
        { UIPanelType.LOSE_PAGE, "LosePage" },
        { UIPanelType.WINGETGOLD_PAGE, "BoxWinGetGold" },
        { UIPanelType.DOUBLEREWARD_PAGE, "BoxDoubleReward" },
        { UIPanelType.OFFLINE_PAGE, "BoxOffLine" },
        { UIPanelType.SIGN_PAGE, "SignPage" },
        { UIPanelType.QUIT_PAGE, "BoxQuit" },
        { UIPanelType.GET_8CARPAGE, "Get8CarHBPage" },
    };

    /// <summary>
    /// 已经创建的界面
    /// </summary>
    private Dictionary<UIPanelType, BasePanel> panelDict = new Dictionary<UIPanelType, BasePanel>();

    /// <summary>
    /// 打开的界面, the top one takes input
    /// </summary>
    public Stack<BasePanel> mPanelStack = new Stack<BasePanel>();

    private Transform canvasTransform;
    private Transform CanvasTransform
    {
        get
        {
            // Found again after a scene change has destroyed the old Canvas.
            if (canvasTransform == null)
            {
                canvasTransform = GameObject.Find("Canvas").transform;
            }
            return canvasTransform;
        }
    }

    /// <summary>
    /// 打开界面. With clearFirst every open panel exits first; otherwise the top one pauses. Then
    /// the panel enters and goes on top.
    /// </summary>
    public void PushPanel(UIPanelType panelType, bool clearFirst = false)
    {
        if (clearFirst)
        {
            while (mPanelStack.Count > 0)
            {
                mPanelStack.Pop().OnExit();
            }
        }
        else if (mPanelStack.Count > 0)
        {
            mPanelStack.Peek().OnPause();
        }

        BasePanel panel = GetPanel(panelType);
        panel.OnEnter();
        mPanelStack.Push(panel);
    }

    /// <summary>
    /// 返回上一个界面: the top exits and the one below takes input again.
    /// </summary>
    public void BackToLastPanel()
    {
        if (mPanelStack.Count <= 0)
        {
            return;
        }
        mPanelStack.Pop().OnExit();

        // Backing out of the last panel (one pushed with clearFirst) lands on the lobby.
        if (mPanelStack.Count <= 0)
        {
            PushPanel(UIPanelType.START_PAGE);
            return;
        }
        mPanelStack.Peek().OnResume();
    }

    /// <summary>
    /// The panel of this type, made from its view the first time (its Awake runs, it does not
    /// enter).
    /// </summary>
    public BasePanel GetPanel(UIPanelType panelType)
    {
        BasePanel panel = panelDict.TryGet(panelType);
        // A destroyed panel also counts as null, and is made again.
        if (panel == null)
        {
            string name = panelPathDict.TryGet(panelType);
            if (name == null)
            {
                Debug.LogError("没有这个界面:" + panelType);
                return null;
            }
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefab/UI/" + name), CanvasTransform, false);
            panel = go.GetComponent<BasePanel>();
            panelDict.AddData(panelType, panel);
        }
        return panel;
    }

    public T FindPanle<T>(UIPanelType panelType) where T : BasePanel
    {
        return GetPanel(panelType) as T;
    }

    /// <summary>
    /// 按钮点击缩放: shrinks to scale and back to 1, on unscaled time so it also runs while the
    /// game is paused.
    /// </summary>
    public void TFNarrow(Transform tf, float scale = 0.9f, float time = 0.05f)
    {
        tf.DOScale(scale, time).SetUpdate(true).OnComplete(() =>
        {
            tf.DOScale(1f, time).SetUpdate(true);
        });
    }
}
