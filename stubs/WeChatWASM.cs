// Stands in for the WeChat platform that WeChatContral talks to: sign-in, the game server that
// keeps the player's coins, and the cash payout. Nothing leaves this machine; every answer comes
// back at once.
using System;

namespace WeChatWASM
{
    public static class WX
    {
        // Sign-in: nobody is signed in here.
        public static void Login(Action<bool> onDone)
        {
            if (onDone != null) onDone(false);
        }

        // Game server: takes every push and keeps the running total (in 1/10000 yuan).
        public static long ServerCoins;

        public static void PushCoins(int coins, int lv, Action<bool> onDone)
        {
            ServerCoins += coins;
            if (onDone != null) onDone(true);
        }

        // Payout: refuses, unless a test sets PayoutPays itself.
        public static bool PayoutPays = false;

        public static void Withdraw(int money, Action<bool> onDone)
        {
            if (onDone != null) onDone(PayoutPays);
        }
    }
}
