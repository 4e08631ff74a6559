/*
 * Text panel whose close button returns to the Main panel rather than hiding everything.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareBonusSystem_Txt : MonoBehaviour
{
    public Button CloseBtn;

    void Start()
    {
        CloseBtn.onClick.AddListener(() => { ShareBonusSystemPanelMgr.Instance.ShowPanel(ShareBonusPanelType.Main); });
    }
}
