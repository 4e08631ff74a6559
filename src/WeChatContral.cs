using System;
using UniRx;
using WeChatWASM;

/// <summary>
/// The game's side of WeChat: sign-in state, pushing coins to the game server, and cash-out.
/// Amounts are in 1/10000 yuan, e.g. 0.3 yuan is 3000.
/// </summary>
public class WeChatContral : ControlsBase<WeChatContral>
{
    /// <summary>
    /// 微信是否登录
    /// </summary>
    public ReactiveProperty<bool> mWexinIsLogin = new ReactiveProperty<bool>(false);

    public WeChatContral()
    {
    }

    public void Init()
    {
        WX.Login(isLogin =>
        {
            mWexinIsLogin.Value = isLogin;
        });
    }

    /// <summary>
    /// 上传金币和等级
    /// </summary>
    public void PushCoins(int coins, int lv, Action<bool> onDone)
    {
        WX.PushCoins(coins, lv, isSuccess =>
        {
            if (onDone != null)
            {
                onDone(isSuccess);
            }
        });
    }

    /// <summary>
    /// 提现. A paid amount goes into GameWithdrawHistory, which keeps amounts in cents, so 3000
    /// (0.3 yuan) is recorded as 30.
    /// </summary>
    public void Withdraw(int money, Action<bool> onDone)
    {
        WX.Withdraw(money, isSuccess =>
        {
            if (isSuccess)
            {
                GameWithdrawHistory.Instance.AddWithdrawHisotry((int)Math.Round(money / 100.0));
            }
            if (onDone != null)
            {
                onDone(isSuccess);
            }
        });
    }
}
