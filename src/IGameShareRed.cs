namespace GameModule.ShareBonus
{
    /// <summary>
    /// The daily share-bonus data (GameShareRed).
    /// </summary>
    public interface IGameShareRed
    {
        void Init();

        /// <summary>
        /// 增加玩家的分红数
        /// </summary>
        void AddShareQualification(int adds);

        /// <summary>
        /// 今日数据
        /// </summary>
        ShareInfo GetShareInfo();
    }
}
