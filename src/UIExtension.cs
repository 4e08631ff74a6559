using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shortcuts for UI components, and showing or hiding an object through its CanvasGroup. Show and
/// Hide add a CanvasGroup to an object that has none.
/// </summary>
public static class UIExtension
{
    public static Button GetButton(this Transform tf)
    {
        return tf.GetComponent<Button>();
    }

    public static Text GetText(this Transform tf)
    {
        return tf.GetComponent<Text>();
    }

    public static Image GetImage(this Transform tf)
    {
        return tf.GetComponent<Image>();
    }

    public static void SetImage(this Image image, Sprite sprite)
    {
        image.sprite = sprite;
    }

    /// <summary>
    /// 设置物体上Image的图片
    /// </summary>
    public static void SetTransfromImage(this Transform tf, Sprite sprite)
    {
        tf.GetImage().sprite = sprite;
    }

    /// <summary>
    /// 显示: alpha 1, takes input
    /// </summary>
    public static void ShowCanvasGroup(this Transform tf)
    {
        SetCanvasGroup(tf.gameObject, true);
    }

    public static void ShowCanvasGroup(this GameObject go)
    {
        SetCanvasGroup(go, true);
    }

    /// <summary>
    /// 隐藏: alpha 0, takes no input
    /// </summary>
    public static void HideCanvasGroup(this Transform tf)
    {
        SetCanvasGroup(tf.gameObject, false);
    }

    public static void HideCanvasGroup(this GameObject go)
    {
        SetCanvasGroup(go, false);
    }

    /// <summary>
    /// Shown unless its CanvasGroup is at alpha 0. An object without a CanvasGroup counts as shown.
    /// </summary>
    public static bool IsShowCanvasGroup(this Transform tf)
    {
        CanvasGroup group = tf.GetComponent<CanvasGroup>();
        if (group == null)
        {
            return true;
        }
        return group.alpha > 0;
    }

    private static void SetCanvasGroup(GameObject go, bool show)
    {
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        if (group == null)
        {
            group = go.AddComponent<CanvasGroup>();
        }
        group.alpha = show ? 1 : 0;
        group.interactable = show;
        group.blocksRaycasts = show;
    }
}
