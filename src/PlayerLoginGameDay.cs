using System;

namespace GameModule.ShareBonus
{
    /// <summary>
    /// The player's login days for the share bonus.
    /// </summary>
    public class PlayerLoginGameDay
    {
        /// <summary>
        /// 累计登录天数
        /// </summary>
        public int LoginDays;

        /// <summary>
        /// 上次登录时间
        /// </summary>
        public DateTime LastLoginTime;

        /// <summary>
        /// True on the first launch of a new day, when the daily figures are made again.
        /// </summary>
        public bool IsUpdateDate;
    }
}
