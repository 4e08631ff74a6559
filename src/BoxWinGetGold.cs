/*
 * Shows the static numGold, which must be set beforehand, and once shown widens the light image
 * from zero to full width over 0.3 s.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

/// <summary>
/// 获得金币的box
/// </summary>
public class BoxWinGetGold : Box
{
    public TextMeshProUGUI textGold;
    public static float numGold;

    public Transform tfImageLight;

    public override void Show()
    {
        textGold.text = MathTool.ToFEString(numGold);

        tfImageLight.localScale = new Vector3(0, 1, 1);

        base.Show();
    }

    public override void AfterShow()
    {
        base.AfterShow();

        tfImageLight.DOScaleX(1f, 0.3f);
    }
}
