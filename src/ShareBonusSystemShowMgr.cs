using UnityEngine;

/// <summary>
/// Both checks index the table by level minus one, so level 1 reads the first row; a level of 0 or
/// below throws.
/// </summary>
public class ShareBonusSystemShowMgr
{
    /// <summary>
    /// 是否显示等级等级
    /// </summary>
    /// <param name="completeLv"></param>
    /// <returns></returns>
    public static bool IsShowReward_level(int completeLv) 
    {
        var data = GameData.Static.tabShareBonusSystem.data[completeLv - 1];

        return data.Level == 1;
    }

    /// <summary>
    /// 是否显示重复合成
    /// </summary>
    /// <param name="carlv"></param>
    /// <returns></returns>
    public static bool IsShowReward_Merge(int carlv) 
    {
        var data = GameData.Static.tabShareBonusSystem.data[carlv - 1];

        return data.Level == 1;
    }
}
