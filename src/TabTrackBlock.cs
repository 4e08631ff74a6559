/*
 * Track block table asset from Config/TrackBlock, one row per block with its direction, length and
 * width.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class TabTrackBlock : ScriptableObject
{
    public List<ModelTrackBlock> data;
}

[Serializable]
public class ModelTrackBlock
{
    public int id;
    public int direction;
    public float length;
    public float width;
}
