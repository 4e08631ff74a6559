namespace GameModule.ShareBonus
{
    /// <summary>
    /// One row of the share-bonus list.
    /// </summary>
    public class ShareBonusPlayerInfo
    {
        /// <summary>
        /// 头像
        /// </summary>
        public string Avatar;

        public string ID;

        /// <summary>
        /// 分红数
        /// </summary>
        public int ShareBonus;
    }
}
