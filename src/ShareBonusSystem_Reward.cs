/*
 * Shows the part just won in the lottery. A static reactive type, starting at None, retypes the
 * display frame and refreshes it, and the buttons either close all panels or go to the Merge
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ShareBonusSystem_Reward : MonoBehaviour
{
    [Header("领取按钮")]
    public Button GetBtn;

    [Header("跳转合成分红界面")]
    public Button SkipBtn;

    [Header("物品展示框")]
    public GameShare_Part MShowFrame;

    public static ReactiveProperty<Share_MergeType> LotterRewardType = new ReactiveProperty<Share_MergeType>(Share_MergeType.None);

    void Start()
    {
        GetBtn.onClick.AddListener(GetBtnLogic);
        SkipBtn.onClick.AddListener(SkipBtnLogic);
        AutoUpdateTypeUI();
    }

    void GetBtnLogic() 
    {
        ShareBonusSystemPanelMgr.Instance.HideShowingPanel();
    }

    void SkipBtnLogic() 
    {
        ShareBonusSystemPanelMgr.Instance.ShowPanel(ShareBonusPanelType.Merge);
    }

    void AutoUpdateTypeUI() 
    {
        LotterRewardType.Subscribe(value => 
        {
            // Type is set before RefreshUI, which reads it to pick name, icon and counter.
            MShowFrame.Type = value;
            MShowFrame.RefreshUI();
            MShowFrame.IsShowRewardText(true);
        }).AddTo(this);
    }
}
