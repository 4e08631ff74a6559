/*
 * Keeps the share-bonus panels keyed by the Type on each one's ShareBonusSystemPanel and shows at
 * most one at a time. Other classes reach it through a static Instance set in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShareBonusSystemPanelMgr : MonoBehaviour
{
    public static ShareBonusSystemPanelMgr Instance;

    [Header("分红系统UI界面列表")]
    public GameObject[] UIPanelList;

    private Dictionary<ShareBonusPanelType, GameObject> mDic_Type_Gameobject;
    
    public bool IsShowPanel { private set; get; }


    void Awake() 
    {
        Instance = this;

        Init();
    }

    public void Init()
    {
        mDic_Type_Gameobject = new Dictionary<ShareBonusPanelType, GameObject>(UIPanelList.Length);

        for (int i = 0; i < UIPanelList.Length; i++)
        {
            var go = UIPanelList[i];

            // Every entry needs a ShareBonusSystemPanel with a distinct Type; a repeated Type
            // makes Dictionary.Add throw.
            mDic_Type_Gameobject.Add(go.GetComponent<ShareBonusSystemPanel>().Type, go);
        }
    }

    /// <summary>
    /// 显示指定类型界面
    /// </summary>
    /// <param name="type"></param>
    public void ShowPanel(ShareBonusPanelType type)
    {
        Debug.LogError("显示分红面板");
        // Activates the matching panel and deactivates the rest; a type that is not registered
        // hides all of them and leaves IsShowPanel as it was.
        foreach (var item in mDic_Type_Gameobject)
        {
            if (item.Key == type)
            {
                item.Value.SetActive(true);

                IsShowPanel = true;
            }
            else
            {
                item.Value.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 隐藏当前所有界面
    /// </summary>
    public void HideShowingPanel()
    {
        IsShowPanel = false;
        foreach (var item in mDic_Type_Gameobject)
        {
            item.Value.SetActive(false);
        }
    }

    void Update()
    {

    }

    void TestContral() 
    {

    }
}
