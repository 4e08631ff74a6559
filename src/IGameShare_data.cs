using System.Collections.Generic;

/// <summary>
/// The saved part counts (GameShare_Data).
/// </summary>
public interface IGameShare_data
{
    /// <summary>
    /// 碎片数据
    /// </summary>
    Dictionary<Share_MergeType, int> mDic_TypeInfo { get; set; }

    string DataKey { get; }

    void mInit();

    void LoadData();

    void SaveData();
}
