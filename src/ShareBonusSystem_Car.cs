/*
 * Panel opened after a successful merge. It keeps a label bound to the player's bonus count and
 * offers a jump to the Main panel or closing all panels.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ShareBonusSystem_Car : MonoBehaviour
{
    [Header("信息显示")]
    public Text Info;

    [Header("去看分红收益")]
    public Button Skip_Fenhong;

    [Header("继续合成")]
    public Button ContinueBtn;

    void Start()
    {
        Skip_Fenhong.onClick.AddListener(SkipFenhongPanel);

        ContinueBtn.onClick.AddListener(ContinueBtnLogic);

        UpdateInfo();
    }

    private void UpdateInfo() 
    {
        // The subscription ends with this object.
        GameShareRedInfoSender.PlayerShareBonus.Subscribe(value => 
        {
            // The value is GameShareRedInfoSender.PlayerShareBonus, republished whenever bonus is
            // added.
            Info.text = string.Format("当前已经拥有分红超跑 x{0} 辆", value);
        }).AddTo(this);
    }

    void SkipFenhongPanel() 
    {
        ShareBonusSystemPanelMgr.Instance.ShowPanel(ShareBonusPanelType.Main);
    }

    void ContinueBtnLogic() 
    {
        ShareBonusSystemPanelMgr.Instance.HideShowingPanel();
    }
}
