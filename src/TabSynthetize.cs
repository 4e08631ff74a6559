/*
 * Car table asset loaded from Config/Synthetize. GameData sizes its per-level car lists from the
 * row count and reads a car of level lv at row lv - 1.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class TabSynthetize : ScriptableObject
{
    public List<ModelSynthetize> data;
}

[Serializable]
public class ModelSynthetize
{
    public int id;
    public string name;
    public string uiName;
    public int displayname;
    public int level;
    public float control;
    public float acc_speed;
    public float add_speed;
    public float turnFwdDuration;
    public float turnFwdAngleRate;
    public float turnTiltAngle;
    public int icon;
    public string model;
    public float uiScale;
    public float mapScale;
    public float loadScale;
    /// <summary>
    /// GameData turns this text into a number with MathTool.ToFEfloat before it computes gold
    /// rates.
    /// </summary>
    public string output_gold;
    /// <summary>
    /// Given in milliseconds; GameData divides it by 1000 to get the payout interval in seconds.
    /// </summary>
    public int gold_interval;
    public string output_gold_second;
    public int gold;
    public int bonusCar_level;
    public int unlock_buy_gold_level;
    public string buy_gold;
    public float add_gold;
    public string sell_gold;
    public float speed;
    public float driftSpeed;
    public float driftSpeed_percentage;
    public float mass;
    public float driftTime;
    public float FlyTime;
    public float FlyScale;
    public string desccontrol;
    public float merge_exp;
    public int maxMontor;
    public int clampSpeed;
    public int addSpeed;
}
