/*
 * Main share-bonus panel: binds its labels to the static figures on GameShareRedInfoSender and
 * fills the list under ListParent with one row per generated entry. The WenhaoBtn buttons open the
 * GameTxt panel, and the close button hides all panels.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ShareBonusSystem_Main : MonoBehaviour
{
    [Header("关闭按钮")]
    public Button CloseBtn;

    [Header("全网昨日收益")]
    public Text AllYesterdayEarn;

    [Header("全网历史收益")]
    public Text AllHisotryEarn;

    [Header("今日全网收益")]
    public Text TodayAllEarn;

    [Header("今日产出")]
    public Text TodayCreat;

    [Header("全网分红超跑数")]
    public Text AllShareBonues;

    [Header("我拥有的超跑数")]
    public Text PlayerInfo;

    [Header("分红列表父物体")]
    public Transform ListParent;

    [Header("问号按钮")]
    public Button[] WenhaoBtn;

    [Header("滑动列表交替背景色")]
    public Color[] SliderColors;

    [Header("头像池子")]
    public Sprite[] Avatars;

    void Start()
    {
        CloseBtn.onClick.AddListener(CloseBtnLogic);

        // Subscriptions are made before RefreshPanel, whose GetShareList call may be the first
        // access to Instance; the constructor's assignments then still reach these labels.
        GameShareRedInfoSender.YesterdayAllEarn.Subscribe((value) =>
        {
            AllYesterdayEarn.text = string.Format("{0}元", value);
        }).AddTo(this);

        GameShareRedInfoSender.HistoryAllEarn.Subscribe((value) =>
        {
            AllHisotryEarn.text = string.Format("{0}元", value);
        }).AddTo(this);

        GameShareRedInfoSender.TodayAllEarn.Subscribe((Value) =>
        {
            TodayAllEarn.text = string.Format("{0}元", Value);
        }).AddTo(this);

        GameShareRedInfoSender.TodayCreatParts.Subscribe((value) =>
        {
            TodayCreat.text = value.ToString();
        }).AddTo(this);

        GameShareRedInfoSender.AllShareParts.Subscribe((value) =>
        {
            AllShareBonues.text = value.ToString();
        }).AddTo(this);

        GameShareRedInfoSender.PlayerShareBonus.Subscribe((value) =>
        {
            PlayerInfo.text = value.ToString();
        }).AddTo(this);

        RefreshPanel();

        for (int i = 0; i < WenhaoBtn.Length; i++)
        {
            WenhaoBtn[i].onClick.AddListener(() =>
            {
                ShareBonusSystemPanelMgr.Instance.ShowPanel(ShareBonusPanelType.GameTxt);
            });
        }
    }

    private void RefreshPanel() 
    {
        var list = GameShareRedInfoSender.Instance.GetShareList();

        // The first child is the row template: it is reused for entry 0 and cloned for the rest,
        // so with an empty list it stays as designed.
        var childInit = ListParent.GetChild(0);

        // Each row's children are expected in the order background (0), avatar (1), ID text (2),
        // bonus text (3). Backgrounds alternate SliderColors[0] and [1] by even and odd index, and
        // the avatar is picked at random from Avatars, not taken from the entry.
        for (int i = 0; i < list.Count; i++)
        {
            Transform go = null; 

            if (i == 0)
            {
                go = childInit;
            }
            else 
            {
                go = Instantiate(childInit, ListParent);
            }


            //显示ID
            go.GetChild(2).GetText().text = list[i].ID.ToString();

            //显示分红数量
            go.GetChild(3).GetText().text = list[i].ShareBonus.ToString();

            //显示背景颜色
            go.GetChild(0).GetImage().color = SliderColors[i % 2 == 0 ? 0 : 1];

            //显示头像
            go.GetChild(1).SetTransfromImage(Avatars[UnityEngine.Random.Range(0, Avatars.Length)]);

        }
    }

    void CloseBtnLogic() 
    {
        ShareBonusSystemPanelMgr.Instance.HideShowingPanel();
    }
}
