/*
 * Base for selectable progress conditions: subclasses override RefreshUI to update the bar and
 * text and to set IsComplete.
 */
using UnityEngine;
using UnityEngine.UI;

public class Module_Condition : MonoBehaviour
{


    [Header("进度条Image")]
    public Image SliderImage;
    [Header("进度文本")]
    public Text SliderText;

    public bool IsComplete { get; protected set; }

    private void Start()
    {
        RefreshUI();
    }

    public virtual void RefreshUI()
    {

    }



}
