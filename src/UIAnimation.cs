using DG.Tweening;
using UnityEngine;

public class UIAnimation : MonoBehaviour
{
    [Header("缩放或旋转")] public bool isZoom;

    public float zoom = 0.1f;
    public float time = 0.5f;

    private void Start()
    {
        if (isZoom)
        {
            // Endless linear yoyo that grows by zoom and back over time seconds.
            transform.DOBlendableScaleBy(Vector3.one * zoom, time).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }
        else
        {
            // One full turn every time seconds, forever.
            transform.DORotate(new Vector3(0, 0, 360), time, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
        }
    }
}
