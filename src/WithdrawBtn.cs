/*
 * Shows the withdraw controls for the amount currently chosen through ClickMoenyData and performs
 * the withdrawal. Each published non-zero amount is scaled for WeChatContral. IsActiveWithdrawBtn
 * then picks among the login-and-withdraw, withdraw and cannot-withdraw objects using the balance
 * GameData.Dynamic.HB, the login state and the chosen condition's IsComplete. A successful
 * withdrawal lowers the balance and publishes the amount through WithdrawComplete, which locks the
 * matching amount button; a failure shows the cannot-withdraw state and a tip.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class WithdrawBtn : MonoBehaviour
{
    [Header("微信登陆前:登陆微信,立即提现")]
    public Transform Login_Withdraw_btn;
    [Header("微信登陆后:立即提现")]
    public Transform Withdraw_btn;
    [Header("不能提现按钮")]
    public Transform NoWithdrdaw;

    /// <summary>
    /// The amount times 10000, as passed to WeChatContral.Withdraw; 0.5 becomes 5000.
    /// </summary>
    int mMoneyGlod;
    float mChangeMoney;

    // Start is called before the first frame update
    void Start()
    {
        ClickMoenyData.ChangingMoneyData.Subscribe(value =>
        {
            // Zero is the property's start value, replayed on subscription, so it means no amount
            // has been chosen yet.
            if (value == 0)
            {
                return; 
            }
            mMoneyGlod = (int)(value * 10000);
            mChangeMoney = value;
            IsActiveWithdrawBtn();
        }).AddTo(this);


        UIExtension.GetButton(Login_Withdraw_btn).onClick.AddListener(Withdraw);
        UIExtension.GetButton(Withdraw_btn).onClick.AddListener(Withdraw);
        WeChatContral.Instance.mWexinIsLogin.Subscribe(value =>
        {
            // A login change only re-splits the two withdraw buttons by login state, showing
            // neither when the balance falls short; the condition is not consulted here.
            bool isCovered = mChangeMoney <= GameData.Dynamic.HB;
            Login_Withdraw_btn.gameObject.SetActive(!value && isCovered);
            Withdraw_btn.gameObject.SetActive(value && isCovered);
        }).AddTo(this);
    }

    void Withdraw()
    {
        Debug.LogError("点击提现按钮");
        WeChatContral.Instance.Withdraw(mMoneyGlod, (callback) =>
        {
            if (callback)
            {
                // The balance is lowered before WithdrawComplete fires, so anything reacting to
                // that event already sees the reduced balance.
                GameData.Dynamic.HB -= mChangeMoney;

                ClickMoenyData.WithdrawComplete.Value = mChangeMoney;

                
            }
            else
            {
                NoWithdrdaw.gameObject.SetActive(true);
                Login_Withdraw_btn.gameObject.SetActive(false);
                Withdraw_btn.gameObject.SetActive(false);
                SpawnPoolManager.Instance.GetEffTip().GetComponent<EffTip>().Show("提现失败", Vector3.zero, transform);
            }
        });
    }
    public virtual void IsActiveWithdrawBtn()
    {
        // A balance of 0.2 with 0.3 chosen shows only the cannot-withdraw object; when no
        // condition is chosen, both withdraw buttons stay shown as set on the next two lines.
        bool IsNoWithdraw = mChangeMoney > GameData.Dynamic.HB ? true : false;
        Login_Withdraw_btn.gameObject.SetActive(!IsNoWithdraw);
        Withdraw_btn.gameObject.SetActive(!IsNoWithdraw);
        NoWithdrdaw.gameObject.SetActive(IsNoWithdraw);

      
        // A met condition enables withdrawing only an amount the balance covers.
        if (!IsNoWithdraw && ClickMoenyData.ChangeObj_Condition != null)
        {
            if (ClickMoenyData.ChangeObj_Condition.IsComplete)
            {
                if (WeChatContral.Instance.mWexinIsLogin.Value)
                {
                    Debug.LogError(1);
                    Login_Withdraw_btn.gameObject.SetActive(false);
                    Withdraw_btn.gameObject.SetActive(true);
                    Withdraw_btn.GetButton().interactable = true;
                }
                else
                {
                    Debug.LogError(2);
                    Withdraw_btn.gameObject.SetActive(false);
                    Login_Withdraw_btn.gameObject.SetActive(true);
                    Login_Withdraw_btn.GetButton().interactable = true;
                }
            }
            else
            {
                // An unmet condition still shows the button that matches the login state but makes
                // it non-interactable.
                if (WeChatContral.Instance.mWexinIsLogin.Value)
                {
                    Debug.LogError(3);
                    Login_Withdraw_btn.gameObject.SetActive(false);
                    Withdraw_btn.gameObject.SetActive(true);
                    Withdraw_btn.GetButton().interactable = false;
                }
                else
                {
                    Debug.LogError(4);
                    Withdraw_btn.gameObject.SetActive(false);
                    Login_Withdraw_btn.gameObject.SetActive(true);
                    Login_Withdraw_btn.GetButton().interactable = false;
                }
            }
        }


    }
}
