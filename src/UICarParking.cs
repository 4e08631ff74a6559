/*
 * Drives one car in a parking cell. Its level LV is mirrored into GameData.Dynamic.cells[idx] and
 * saved on every change, and it sets the car's sell price, gold output and production interval
 * from the synthesis table. Dragging lifts the car onto a shared drag layer, and trigger contacts
 * record either another car (tgtBlend) or a plain cell (parentNewCell). OnEndDrag then resolves
 * the drop as a sale, a move, a merge, a swap or a return to the seat. A merge animates both cars,
 * after which the passive car levels up and the dragged one is cleared; the gold coroutine starts
 * in Show and stops in Hide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
public class UICarParking : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    #region 数据
    public int idx;
    
    /// <summary>
    /// Set by EnterAreaSell and cleared by ExitSellArea, then read at drop time to decide on a
    /// sale.
    /// </summary>
    public bool keySell;
    /// <summary>
    /// Cleared while a merge animation runs and set again only by Init.
    /// </summary>
    public bool keyCanDrag;
    /// <summary>
    /// True only for a drag that began with at most one touch; the trigger and drag handlers ignore
    /// everything else.
    /// </summary>
    public bool keyDraging;

    public float numCostGold;//售出金币数
    public float numOutputGold;//货币和秒数=>时间区间金产出多少金币
    public float secIntervalProduceGoldMax;//金币产出区间,ms转s
    public float secIntervalProduceGold;
    public float secBlendMax;//合成表现持续时间
    public float offsetBlendMax;//合成偏移量
    public Coroutine coroutineProduceGold;//金币产出定时器
    private int lv;
    /// <summary>
    /// The setter clamps to 50 and reads table row LV - 1, so 60 becomes 50 and uses row 49, while
    /// 0 or less zeroes the gold values. The parent's circle collider is enabled only while the
    /// level is 0 or less, and every set writes and saves cells[idx] and updates the label.
    /// </summary>
    public int LV {
        get { return lv; }
        set {
            lv = Mathf.Min(value, 50);
            int tLvCar = lv - 1;
            if (tLvCar >= 0)
            {
                transform.parent.GetComponent<CircleCollider2D>().enabled = false;

                numCostGold = MathTool.ToFEfloat(GameData.Static.tabSynthetize.data[tLvCar].sell_gold);
                numOutputGold = MathTool.ToFEfloat(GameData.Static.tabSynthetize.data[tLvCar].output_gold);
                // gold_interval is in milliseconds, so 1500 becomes 1.5 seconds.
                secIntervalProduceGoldMax = GameData.Static.tabSynthetize.data[tLvCar].gold_interval/ 1000f;
            }
            else
            {
                transform.parent.GetComponent<CircleCollider2D>().enabled = true;
                numCostGold = 0;
                numOutputGold = 0;
                secIntervalProduceGoldMax = 0;
            }
            GameData.Dynamic.cells[idx] = lv;
            GameData.Dynamic.SaveCells();
            textLV.text = "" + lv;
        }
    }
    /// <summary>
    /// World position taken at drag start, which BackOriSeat and Hide return to.
    /// </summary>
    public Vector3 posOri;
    public Vector3 offset;
    public Image img;

    public GameObject goTextLV;
    public GameObject goCellShine;

    /// <summary>
    /// Cell parent recorded by Init, the seat a failed drop goes back to.
    /// </summary>
    public Transform parentOri;
    public Transform parentDraging;

    public Transform parentNewCell;

    public RectTransform rtf;
    public TMPro.TextMeshProUGUI textLV;


    public UICarParking tgtBlend;
    public UICarParkingFade carFade;
    public List<Sprite> spriteCar;
    #endregion
    #region 方法
    #region Unity生命周期
    private void Start() {
        UIFP uifpPanel = SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE);

        parentDraging = uifpPanel.tfDragCarSeat;

        rtf = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Runs every physics step while overlapping. A car collider sets tgtBlend, and any other
    /// collider sets tgtBlend to null and becomes the drop cell, so the contact processed last
    /// wins.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision) {
        if (!keyCanDrag) { return; }
        if (!keyDraging) { return; }
        tgtBlend = collision.GetComponent<UICarParking>();
        if (null == tgtBlend) {
            parentNewCell = collision.transform;
        }
    }
    /// <summary>
    /// Leaving any collider clears both candidates until a later Stay call on a remaining overlap
    /// sets them again.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision) {
        if (!keyCanDrag) { return; }
        tgtBlend = null;
        parentNewCell = null;
    }

    #region IBeginDragHandler
    public void OnBeginDrag(PointerEventData eventData) {
        if (!keyCanDrag) { return; }
        // With more than one touch the drag is refused and keyDraging stays false, so the rest of
        // this drag does nothing.
        if (Input.touches.Length > 1) { return; }
        keyDraging = true;

        // Saved before reparenting so a failed drop can restore the car.
        posOri = transform.position;

        transform.SetParent(parentDraging);

        UIFP uifpPanel = SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE);
        // Highlights other cars of the same level as merge candidates, skipping this car's own
        // index.
        uifpPanel.parkingLot.ShowShineCells(idx, LV);

        Vector3 mouseDragStartPos;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(rtf, eventData.position, eventData.pressEventCamera, out mouseDragStartPos);
        // The offset keeps the grab point under the finger instead of snapping the car's pivot to
        // it.
        offset = transform.position - mouseDragStartPos;

        SetDraggedPosition(eventData);

         uifpPanel = SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE);
         uifpPanel.bottom.areaSell.HighLight();
    }
    #endregion
    #region IDragHandler
    public void OnDrag(PointerEventData eventData) {
        if (!keyCanDrag) { return; }
        // A drag that never began (two fingers at its start) moves nothing.
        if (!keyDraging || Input.touches.Length > 1) { return; }
        SetDraggedPosition(eventData);
    }
    #endregion
    #region IEndDragHandler
    public void OnEndDrag(PointerEventData eventData) {
        if (!keyCanDrag) { return; }
        if (!keyDraging) { return; }
        keyDraging = false;

        SetDraggedPosition(eventData);
        // The sell area takes priority over any car or cell under the drop.
        if (keySell) {
            // Only cars below the highest unlocked level LVCar can be sold; with LVCar 7, a level
            // 7 car shows a tip and goes back.
            if (LV < GameData.Dynamic.LVCar) {
                Sell();
            } else {
                SpawnPoolManager.Instance.GetEffTip().GetComponent<EffTip>().Show(EffTip.STR_DELETE, Vector3.zero, SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).transform);
                BackOriSeat();
            }
        } else {
            if (null == tgtBlend) {
                if (null == parentNewCell) {
                    BackOriSeat();
                } else {
                    UICarParking parkingCell = parentNewCell.GetComponentInChildren<UICarParking>(true);
                    // The target cell's saved code must be 0, so a cell holding a gift box code
                    // such as 200 is refused.
                    if (GameData.Dynamic.cells[parkingCell.idx] == 0) {
                        ChangeCell();
                    } else {
                        BackOriSeat();
                    }
                }
            } else {
                // A level 50 car neither merges nor swaps; below that, equal levels merge and
                // different levels swap.
                if (LV < 50) {
                    if (LV == tgtBlend.LV) {
                        Blend();
                    } else {
                        Exchange();
                    }
                } else {
                    BackOriSeat();
                }
            }
        }

        UIFP uifpPanel1 = SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE);
         // Index -1 skips no car and level -1 matches no car level this code sets, so every shine
         // is switched off.
         uifpPanel1.parkingLot.ShowShineCells(-1, -1);

        UIFP uifpPanel2 = SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE);
        uifpPanel2.bottom.areaSell.LowLight();
    }
    #endregion
    public void SetDraggedPosition(PointerEventData eventData) {
        Vector3 globalMousePos;
        // The car only moves when the pointer ray meets the plane of rtf.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rtf, eventData.position, eventData.pressEventCamera, out globalMousePos)) {
            rtf.position = globalMousePos + offset;
        }
    }
    #endregion
    #region 自定义
    /// <summary>
    /// LV must be at least 1 here because the sprite list is indexed by LV - 1.
    /// </summary>
    public void Init(int lv)
    {
        LV = lv;
        img.sprite = spriteCar[LV - 1];
        Init();
    }
    /// <summary>
    /// Makes the current parent the seat to return to and resets drag state. A -1 interval with no
    /// running coroutine lets the next Show start a fresh timer.
    /// </summary>
    public void Init() {
        keySell = false;
        keyCanDrag = true;
        tgtBlend = null;
        carFade.Set(LV);
        parentOri = transform.parent;
        transform.localScale = Vector3.one;
        if (null == coroutineProduceGold) {
            secIntervalProduceGold = -1;
        }
    }
    /// <summary>
    /// The new level is saved as the zero-based IndexCar only when it passes LVCar, and LVCar
    /// itself is not changed here.
    /// </summary>
    public void LVUp() {
        Init(LV + 1);
        if (LV > GameData.Dynamic.LVCar) {
            GameData.Dynamic.IndexCar = LV - 1;
            GameData.Dynamic.SaveIndexCar();
            UIFP.indexCar = GameData.Dynamic.IndexCar;
        }
        // The gold timer starts again from a full interval after the upgrade.
        secIntervalProduceGold = secIntervalProduceGoldMax;
        // The per-level tally at LV - 1 is incremented and saved.
        GameData.Dynamic.numsCar[LV - 1]++;
        GameData.Dynamic.SaveNumCar();
        carFade.Set(LV);
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
    }
    public void Show() {
        gameObject.SetActive(true);
        goTextLV.SetActive(true);
        carFade.Show();
        // A new gold coroutine starts only when none is running and the interval has been set to 0
        // or below, as Init does.
        if (null == coroutineProduceGold) {
            if (secIntervalProduceGold <= 0) {
                secIntervalProduceGold = secIntervalProduceGoldMax;
                coroutineProduceGold = CoroutineManager.Instance.StartCoroutineEffAddGold(this);
            }
        }
    }
    /// <summary>
    /// Puts the car back in its seat, hides it, marks the cell empty in saved data and stops its
    /// gold coroutine; callers then set LV = 0, which writes 0 again.
    /// </summary>
    public void Hide() {
        transform.SetParent(parentOri);
        transform.position = posOri;
        transform.localScale = Vector3.one;
        HideNoMove();

        GameData.Dynamic.cells[idx] = 0;
        GameData.Dynamic.SaveCells();
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
        if (null != coroutineProduceGold) {
            CoroutineManager.Instance.MyStopCoroutine(coroutineProduceGold);
        }
        coroutineProduceGold = null;
    }
    /// <summary>
    /// Hides the visuals without touching position, saved data or the gold timer.
    /// </summary>
    public void HideNoMove() {
        gameObject.SetActive(false);
        goTextLV.SetActive(false);
        carFade.Hide();
    }

    public void ShowShine(int lv) {
        goCellShine.SetActive(lv == LV);
    }
    public void HideShine() {
        goCellShine.SetActive(false);
    }

    public void EnterAreaSell() {
        keySell = true;
    }
    public void ExitSellArea() {
        keySell = false;
    }
    public void Sell() {
        VoiceManager.Instance.PlaySell();
        // numCostGold is read before LV = 0 zeroes it, and the float-to-BigInteger conversion
        // drops any fractional part.
        GameData.Dynamic.Gold += (System.Numerics.BigInteger)numCostGold;
        Hide();
        LV = 0;
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).bottom.ShowEffSell();
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).bottom.RefreshBtnBuyCar();
    }
    /// <summary>
    /// The dragged car takes the target's parent and position, then both play mirrored shake
    /// tweens, each calling BlendFinish when its tweens end.
    /// </summary>
    public void Blend() {
        if (null == tgtBlend) { return; }
        keyCanDrag = false;
        transform.SetParent(tgtBlend.transform.parent);
        transform.position = tgtBlend.transform.position;
        MoveBlend(1);
        tgtBlend.MoveBlend(-1);
        tgtBlend.carFade.Hide();
    }
    /// <summary>
    /// Moves sideways by offsetBlendMax times sign and back, each leg lasting secBlendMax, so a
    /// merge takes twice secBlendMax.
    /// </summary>
    public void MoveBlend(float sign) {
        transform.DOLocalMoveX(transform.localPosition.x - offsetBlendMax * sign, secBlendMax).SetEase(Ease.OutExpo).OnComplete(() => {
            transform.DOLocalMoveX(transform.localPosition.x + offsetBlendMax * sign, secBlendMax).SetEase(Ease.InQuint).OnComplete(() => {
                BlendFinish();
            });
        });
    }
    public void BlendFinish() {
        // The car whose tgtBlend is null, normally the passive one, takes the upgrade, while the
        // car holding a target is hidden and set to 0.
        if (null == tgtBlend) {
            UnityEngine.Debug.Log("无合成目标是被动方,被动方升级为新车");
            VoiceManager.Instance.PlayBlend();
            GameData.Dynamic.numBlendCar++;
            GameData.Dynamic.SaveNumBlendCar();
            LVUp();

            UIFP uifpPanel = SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE);
            uifpPanel.parkingLot.ShowEffBlend(idx);
            uifpPanel.NumBlendCar++;
            uifpPanel.FinishAllGuide();
            uifpPanel.sideBar.RefreshRedPointer();

            // Once LVCar is at least 10, each merge has a one-in-a-hundred chance of a share
            // bonus.
            if (GameData.Dynamic.LVCar >= 10 && UnityEngine.Random.Range(0, 100) < 1) {
                GameShareRedInfoSender.Instance.AddPlayerShareBonus(1);
                ShareBonusSystemPanelMgr.Instance.ShowPanel(ShareBonusPanelType.Car);
            }
        } else {
            UnityEngine.Debug.Log("有合成目标是主动方,主动方返回之前的位置并隐藏");
            Hide();
            LV = 0;
        }
        tgtBlend = null;
    }
    public void BackOriSeat() {
        transform.SetParent(parentOri);
        transform.position = posOri;
        transform.localScale = Vector3.one;
        // Dropping the target here keeps a later drop from reusing it.
        tgtBlend = null;
    }
    public void ChangeCell() {
        UnityEngine.Debug.Log("ChangeSeat");
        // The destination car takes this level and is shown before this car is hidden and set to
        // 0, since LV must be read first.
        UICarParking parkingCell = parentNewCell.GetComponentInChildren<UICarParking>(true);
        parkingCell.Init(LV);
        parkingCell.Show();
        Hide();
        LV = 0;
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
    }

    public void Exchange() {
        // Kept in a local because BackOriSeat clears tgtBlend.
        UICarParking tempBlend = tgtBlend;
        BackOriSeat();
        // The swap goes through the LV setters, so both cells are saved with the exchanged levels.
        int lv = tempBlend.LV;
        tempBlend.LV = LV;
        LV = lv;
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
    }
    #endregion
    #endregion
}
