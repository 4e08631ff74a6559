/*
 * Shows a pooled floating text message, such as one of the fixed shop and merge notices, that
 * rises from a given local position and then returns to the spawn pool.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

//小提示的飘字
public class EffTip : MonoBehaviour
{
    /// <summary>
    /// Shared message texts that callers pass to Show, as UIFPBottom does with STR_FULL.
    /// </summary>
    public static string STR_SCU = "购买成功";
    public static string STR_FULL = "车位已满，请先合成或回收车辆";
    public static string STR_FAIL = "金币不足，无法购买";
    public static string STR_DELETE = "无法删除当前最高级车辆！";
    public static string STR_MAXCAR = "无法合成最高级车辆!";
    public float offsetY;

    public float secMoveMax;
    public float secMove;
    public TextMeshProUGUI text;

    /// <summary>
    /// Places the text, moves it up by offsetY over secMoveMax and then hides it.
    /// </summary>
    public void Show(string tip, Vector3 pos, Transform parent)
    {
        text.text = tip;
        transform.SetParent(parent);
        transform.localPosition = pos;
        transform.localScale = Vector3.one;
        // The target is relative to pos, so a tip placed at y=50 with offsetY 100 ends at y=150.
        // The tween ignores Time.timeScale.
        transform.DOLocalMoveY(pos.y + offsetY, secMoveMax).SetUpdate(true).OnComplete(Hide);
    }
    
    public void Hide()
    {
        // An inactive object has already gone back to the pool, so it is not retrieved again.
        if (false == gameObject.activeSelf) return;
        SpawnPoolManager.Instance.Retrieve(gameObject);
    }
}
