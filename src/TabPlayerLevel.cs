/*
 * Player level table asset loaded from Config/PlayerLevel, one row per user level with its
 * experience and reward.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class TabPlayerLevel : ScriptableObject
{
    public List<ModelPlayerLevel> data;
}

[Serializable]
public class ModelPlayerLevel
{
    public int user_level;
    public int level_up_exp;
    public int max_plane;
    public string level_up_reward;
}
