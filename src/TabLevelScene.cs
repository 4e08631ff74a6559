/*
 * Level scene table asset that GameData.Static loads from Config/LevelScene, one serializable row
 * per level with rewards, look and blocks.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class TabLevelScene : ScriptableObject
{
    public List<ModelLevelScene> data;
}

[Serializable]
public class ModelLevelScene
{
    public int ID;
    public int reward;
    public int carreward;
    public int sceneColor;
    public int style;
    public float TrackRatio;
    public int weather;
    public float speedmax;
    public List<int> blocks;
}
