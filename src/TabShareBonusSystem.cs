/*
 * Asset holding Level and MergeCarLV pairs, loaded from Config/ShareBonus by GameData.Static.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class TabShareBonusSystem : ScriptableObject
{
    public List<ShareBonusInfo> data;
}

[Serializable]
public class ShareBonusInfo
{
    public int Level;
    public int MergeCarLV;
}
