/*
 * Merge panel: the merge button asks GameShare_Data to merge and opens the Car panel only when
 * that returns true; the other button closes all panels.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ShareBonusSystem_Merge : MonoBehaviour
{
    [Header("合成超跑分红")]
    public Button MergeBtn;

    [Header("去合成或闯关收集")]
    public Button SkipBtn;

    void Start()
    {
        MergeBtn.onClick.AddListener(MergeLogic);
        SkipBtn.onClick.AddListener(SkipBtnLogic);
        UISetting();
    }

    void UISetting() 
    {
        bool isCanMer = GameShare_Data.Instance.IsCounldMerge();
    }

    private void MergeLogic() 
    {
        if (GameShare_Data.Instance.Merge()) 
        {
            ShareBonusSystemPanelMgr.Instance.ShowPanel(ShareBonusPanelType.Car);    
        }
    }
    
    private void SkipBtnLogic() 
    {
        ShareBonusSystemPanelMgr.Instance.HideShowingPanel();
    }

}
