/*
 * Snaps a horizontal car carousel to its nearest item. After a drag ends, Update runs down a
 * countdown, then DragEndCalculation picks the nearest multiple of delta as tgtPos and index, and
 * DragEndUpdate lerps the scroll position toward it each frame. RefreshUI blacks out and locks
 * items above LVCar, enlarges the current one and pushes the choice to UIChooseCar.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIChooseCarStage : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform content;
    public ScrollRect scrollRect;

    public bool isDrag;
    // 当前索引
    public int index;
    // 数量
    public float num;
    // 一个元素的长度占比
    public float delta;
    // 滑动平滑度
    public float smooting;
    // 目标滑动条位置 
    public float tgtPos;

    public float secDragEndCountdown;   // 倒计时：拖拽结束后
    public float secDragEndCountdownMax;   // 倒计时：拖拽结束后，多少s去做计算

    public UIChooseCar uichooseCar;

    // Use this for initialization
    void Start()
    {
        // Normalized spacing between items; for example, num = 5 gives 0.25, and num must exceed
        // 1.
        delta = 1f / (num - 1);
        RefreshUI();
    }

    #region イベント
    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
    }
    public void OnDrag(PointerEventData eventData)
    {

    }
    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;

        secDragEndCountdown = secDragEndCountdownMax;
    }

    public void DragEndCalculation()
    {
        float tPos = 0;
        // Finds the first multiple of delta above the position, then takes it or the one before,
        // whichever is nearer; for example, position 0.6 with delta 0.25 reaches 0.75, compares
        // 0.1 against 0.15 and snaps to 0.5, which is index 2.
        while (scrollRect.horizontalNormalizedPosition >= tPos)
        {
            tPos += delta;
        }

        float prev = tPos - delta;
        float tgt = Mathf.Abs(scrollRect.horizontalNormalizedPosition - prev) < Mathf.Abs(tPos - scrollRect.horizontalNormalizedPosition) ? prev : tPos;
        tgtPos = Mathf.Clamp01(tgt);
        // The index is the nearest snap point, counted in steps of delta.
        index = Mathf.RoundToInt(tgtPos / delta);
        RefreshUI();
    }

    public void RefreshUI()
    {
        for (int i = 0; i < content.childCount - 1; i++)
        {
            if (i > GameData.Dynamic.LVCar - 1)
            {
                content.GetChild(i).GetChild(0).GetComponent<Image>().color = Color.black;
                content.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                content.GetChild(i).GetChild(0).GetComponent<Image>().color = Color.white;
                content.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(false);
            }

            if (i == index)
            {
                content.GetChild(i).GetChild(0).transform.localScale = Vector3.one;
                // The choice passed to UIChooseCar is clamped to the highest unlocked item.
                uichooseCar.index = Mathf.Min(i, GameData.Dynamic.LVCar - 1);
                uichooseCar.RefreshUI();
            }
            else
            {
                content.GetChild(i).GetChild(0).transform.localScale = Vector3.one * 0.75f;
            }
        }
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
        DragCountdownUpdate();
        DragEndUpdate();
    }

    public void DragCountdownUpdate()
    {
        if (secDragEndCountdown > 0f)
        {
            if (isDrag == false)
            {
                if (secDragEndCountdown > Time.deltaTime)
                {
                    secDragEndCountdown -= Time.deltaTime;
                }
                else
                {
                    secDragEndCountdown = 0f;
                    DragEndCalculation();
                }
            }
        }
    }

    public void DragEndUpdate()
    {
        // Snapping waits until the countdown is exactly zero, which DragCountdownUpdate sets once
        // the delay has run out.
        if (!isDrag && secDragEndCountdown == 0f)
        {
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, tgtPos, Time.deltaTime * smooting);
        }
    }
}
