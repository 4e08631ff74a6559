/*
 * Inspector data for one axle: both wheel colliders, wheel transforms, drive and steer flags.
 */
using UnityEngine;

[System.Serializable]
public class AxleInfo
{
    public WheelCollider rightWheel_wc;
    public WheelCollider leftWheel_wc;
    public Transform rightWheel_trans;
    public Transform leftWheel_trans;
    [Header("是否有动力")]
    public bool motor;
    [Header("是否能够控制转向")]
    public bool steer;
}
