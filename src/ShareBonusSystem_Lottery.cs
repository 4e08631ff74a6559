/*
 * Runs the part lottery: GameShare_Data decides the reward type up front, then a carousel
 * animation from LotteryExtension steps over the child items and marks the current one through its
 * MaskFrame. When the animation finishes, one part of that type is added, the type is handed to
 * the Reward panel through its static property, and the Reward panel is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ShareBonusSystem_Lottery : MonoBehaviour
{
    [Header("展示列表")]
    public Transform RewardList;

    [Header("抽奖按钮")]
    public Button ClickBtn;

    private List<Transform> mList_Icons;

    private Dictionary<Share_MergeType, Transform> mDic_type_Trans;

    void Start()
    {
        // Subscribes to the carousel's current item before the button is wired, so the first spin
        // is already tracked.
        ChangintState();

        Init();
    }

    private void OnEnable()
    {
        // Clears any marker left from the previous spin each time the panel is shown; it uses
        // RewardList directly, so it works even before Init.
        for (int i = 0; i < RewardList.childCount; i++)
        {
            RewardList.GetChild(i).GetComponent<GameShare_Part>().IsShowMaskFrame(false);
        }
    }

    private static ReactiveProperty<Transform> mChaingTrans = new ReactiveProperty<Transform>();

    private void Init()
    {
        mList_Icons = new List<Transform>(RewardList.childCount);

        mDic_type_Trans = new Dictionary<Share_MergeType, Transform>(RewardList.childCount);

        for (int i = 0; i < RewardList.childCount; i++)
        {
            var item = RewardList.GetChild(i);

            mList_Icons.Add(item);

            // Each child needs a GameShare_Part with a distinct Type; a repeated Type makes
            // Dictionary.Add throw.
            mDic_type_Trans.Add(item.GetComponent<GameShare_Part>().Type, item);
        }

        ClickBtn.onClick.AddListener(ClickLottery);
    }

    private void ClickLottery()
    {
        Debug.Log("点击抽奖");

        var mtype = GameShare_Data.Instance.GetRewardType();

        //抽奖动画
        Transform changingTrasn = mDic_type_Trans.TryGet(mtype);

        mChaingTrans = LotteryExtension.LotteryAni.PlayLunboAni(mList_Icons, changingTrasn, 20, 2, () =>
        {

            // Added before LotterRewardType is set, so the Reward frame's new subscription already
            // reads the increased count.
            GameShare_Data.Instance.AddTypeNumber(mtype, 1);

            ShareBonusSystem_Reward.LotterRewardType.Value = mtype;

            SetRewardState(changingTrasn);

            CloseLotteryPanel();

            OpenRewardPanel();
        });
    }

    private void ChangintState()
    {
        LotteryExtension.LotteryAni.mLunboingTrans.Subscribe((value) =>
        {
            SetChangingState(value);

        }).AddTo(this);
    }

    public virtual void SetChangingState(Transform mtrans) 
    {
        for (int i = 0; i < RewardList.childCount; i++)
        {
            if (RewardList.GetChild(i) == mtrans)
            {
                RewardList.GetChild(i).GetComponent<GameShare_Part>().IsShowMaskFrame(true);
            }
            else 
            {
                RewardList.GetChild(i).GetComponent<GameShare_Part>().IsShowMaskFrame(false);
            }
        }
    }

    public virtual void SetRewardState(Transform transform) 
    {

    }

    public virtual void CloseLotteryPanel() 
    {

    }

    public virtual void OpenRewardPanel() 
    {
        ShareBonusSystemPanelMgr.Instance.ShowPanel(ShareBonusPanelType.Reward);
    }
}
