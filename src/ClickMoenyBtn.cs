/*
 * Turns each amount button into one option of a shared single-choice selector whose state lives in
 * the static ReactiveProperty fields of ClickMoenyData. A click stores and refreshes the button's
 * condition, then publishes the amount and the button itself. Every button watches the selected
 * button to switch between its selected and default visuals and to show or hide its condition
 * area. On Start, a button already in the withdraw history is locked and passes auto-selection to
 * the next index, and a later WithdrawComplete carrying its amount locks it the same way.
 */
using BayatGames.SaveGamePro;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ClickMoenyBtn : MonoBehaviour
{
    [Header("点击按钮")]
    public Button mButton;

    [Header("提现金额")]
    public float Money;

    [Header("金额显示文本")]
    public Text ShowMoneyText;

    [Header("默认状态")]
    public GameObject DefaultObj;
    [Header("选中状态")]
    public GameObject ChangingObj;
    [Header("已经领取")]
    public GameObject HadWithdraw;


    [Header("显示条件区域")]
    public Transform ConditionArea;
    [Header("默认自动点击优先级")]
    public int DefaultAutoClickIndex = 10;

    [Header("通关条件")]
    public Module_Condition mCondition;
    // Start is called before the first frame update
    void Start()
    {
        ShowMoneyText.text = Money + "元";

        mButton.onClick.RemoveAllListeners();
        mButton.onClick.AddListener(() =>
        {
            // The condition is stored and refreshed before the amount is published, because
            // setting ChangingMoneyData makes WithdrawBtn read ChangeObj_Condition.IsComplete at
            // once.
            ClickMoenyData.ChangeObj_Condition = mCondition;

            if (mCondition != null)
            {
                ClickMoenyData.ChangeObj_Condition.RefreshUI();
            }
            ClickMoenyData.ChangingMoneyData.Value = Money;
            ClickMoenyData.ChangingObj.Value = this;


        });

        // ReactiveProperty replays its current value to a new subscriber, so the initial null
        // arrives here and is ignored.
        ClickMoenyData.ChangingObj.Subscribe(value =>
        {
            if (value == null)
            {
                return;
            }
            bool isMeClick = value == this ? true : false;
            ChangingObj.SetActive(isMeClick);
            DefaultObj.SetActive(!isMeClick);
            //显示选中区域
            if (ConditionArea != null)
            {
                if (isMeClick)
                {
                    ConditionArea.ShowCanvasGroup();
                }
                else
                {
                    ConditionArea.HideCanvasGroup();
                }
            }

        }).AddTo(this);

        CheckIsAutochange();


        // Because of that replay, a button whose DefaultAutoClickIndex equals the current value
        // clicks itself as soon as it subscribes. With the start value 1, a locked button indexed
        // 1 sets the value to 2, and the button indexed 2 is then selected.
        ClickMoenyData.AutoChangingIndex.Subscribe(value =>
        {
            if (value == DefaultAutoClickIndex)
            {
                mButton.onClick.Invoke();
            }

        }).AddTo(this);
        ClickMoenyData.WithdrawComplete.Subscribe(value =>
        {
            // Exact float comparison matches because WithdrawBtn publishes the same Money value it
            // received from this button's click.
            if (value == Money)
            {
                mButton.interactable = false;
                HadWithdraw.gameObject.SetActive(true);
                ConditionArea.HideCanvasGroup();
                DefaultObj.SetActive(false);
                ChangingObj.SetActive(false); 
                ClickMoenyData.AutoChangingIndex.Value = DefaultAutoClickIndex + 1;

            }
        }).AddTo(this);

    }

    /// <summary>
    /// 检查是否已经提现
    /// </summary>
    private void CheckIsAutochange()
    {
        if (GameWithdrawHistory.Instance.IsContainsHistory(Money))
        {
            ClickMoenyData.AutoChangingIndex.Value = DefaultAutoClickIndex + 1;//下一个可选择数值
            mButton.interactable = false;
            HadWithdraw.gameObject.SetActive(true);
            ConditionArea.HideCanvasGroup();
            DefaultObj.SetActive(false);
            ChangingObj.SetActive(false);
        }
    }





}


public class ClickMoenyData
{

    public static ReactiveProperty<float> ChangingMoneyData = new ReactiveProperty<float>(0);
    public static ReactiveProperty<ClickMoenyBtn> ChangingObj = new ReactiveProperty<ClickMoenyBtn>();
    /// <summary>
    /// Starts at 1, so the button whose DefaultAutoClickIndex is 1 is the first one selected
    /// automatically.
    /// </summary>
    public static ReactiveProperty<int> AutoChangingIndex = new ReactiveProperty<int>(1);

    public static ReactiveProperty<float> WithdrawComplete = new ReactiveProperty<float>();

    public static Module_Condition ChangeObj_Condition;




}
