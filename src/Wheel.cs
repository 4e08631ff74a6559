using UnityEngine;

/// <summary>
/// A race car wheel. It turns about its own x axis while spinning.
/// </summary>
public class Wheel : MonoBehaviour
{
    [Header("每秒转动的角度")]
    public float speed = 720f;

    private bool isSpin = false;

    public void Spin()
    {
        isSpin = true;
    }

    public void Stop()
    {
        isSpin = false;
    }

    private void Update()
    {
        if (isSpin)
        {
            transform.Rotate(speed * Time.deltaTime, 0, 0);
        }
    }
}
