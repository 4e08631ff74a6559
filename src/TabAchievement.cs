/*
 * Achievement table asset. Each row's num is a car count that car level lv must reach.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class TabAchievement : ScriptableObject
{
    public List<ModelAchievement> data;
}

[Serializable]
public class ModelAchievement
{
    public int id;
    public string title;
    public int num;
    public int lv;
}
