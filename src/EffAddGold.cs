/*
 * Shows a pooled floating "+$" label for a gold gain and credits that gain at the same moment.
 * Show adds the gold, refreshes the start page, then fades the label out while it rises, and
 * returns it to the spawn pool when the rise ends.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

//加金币的飘字
public class EffAddGold : MonoBehaviour
{
    public float numGold;
    public float offsetY;

    public float secMoveMax;
    public float secMove;
    public TextMeshProUGUI textNum;

    public void Show(float num, Transform parent)
    {
        numGold = num;
        // The float is truncated to a BigInteger before it is multiplied by the double-reward rate
        // of 1 or 2. For example, 12.7 with the rate at 2 adds 24, while the label below still
        // shows the unmultiplied 12.7.
        GameData.Dynamic.Gold += (System.Numerics.BigInteger)numGold * SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).bottom.GetDoubleRewardRate();
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).SetGold();
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).bottom.RefreshBtnBuyCar();
        textNum.text = "+$" + MathTool.ToFEString(num);

        transform.SetParent(parent);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        // The label is first set to full alpha instantly, because a pooled label comes back at
        // alpha 0 from its last fade. SetUpdate(true) lets these tweens run even when
        // Time.timeScale is changed.
        textNum.DOFade(1, 0).SetUpdate(true);
        textNum.DOFade(0, secMoveMax).SetEase(Ease.InQuint).SetUpdate(true);
        transform.DOLocalMoveY(offsetY, secMoveMax).SetUpdate(true).OnComplete
        (
            () =>
            {
                Hide();
            }
        );
    }

    //退回SpawnPool
    public void Hide()
    {
        // Skips an object that is already inactive, so a second Hide does not hand it back to the
        // pool twice.
        if (false == gameObject.activeSelf) return;
        SpawnPoolManager.Instance.Retrieve(gameObject);
    }
}
