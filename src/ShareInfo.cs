using System.Collections.Generic;

namespace GameModule.ShareBonus
{
    /// <summary>
    /// One day of share-bonus figures, saved with GameShareRed. Public fields, so SaveGame keeps
    /// them all.
    /// </summary>
    public class ShareInfo
    {
        /// <summary>
        /// 全网昨日收益
        /// </summary>
        public float YesterdayAllEarn;

        /// <summary>
        /// 全网历史收益
        /// </summary>
        public float HistoryAllEarn;

        /// <summary>
        /// 今日全网收益
        /// </summary>
        public float TodayAllEarn;

        /// <summary>
        /// 全网赠送的零件数
        /// </summary>
        public int AllRewardParts;

        /// <summary>
        /// 今日产出的零件数
        /// </summary>
        public int TodayCreatParts;

        /// <summary>
        /// 玩家拥有的分红数
        /// </summary>
        public int PlayerShareBonus;

        /// <summary>
        /// 登录天数, null until the first launch records it
        /// </summary>
        public PlayerLoginGameDay LoginDaysInfo;

        /// <summary>
        /// 玩家自己在列表里的信息, null until first needed
        /// </summary>
        public ShareBonusPlayerInfo PlayerInfo;

        /// <summary>
        /// 分红列表, null until the first new day builds it
        /// </summary>
        public List<ShareBonusPlayerInfo> ListInfos;
    }
}
