/*
 * Manages the parking cells and their cars from the saved codes in GameData.Dynamic.cells. There,
 * 1 to 99 is a car level, 0 an empty seat, and 100, 200 and 300 are airdrop, production and red
 * packet gift boxes, while any other value hides the cell. Start pairs each cell with its child
 * car by index and builds the lot. Update counts down secGiftMax and drops a production box into a
 * free cell each time it runs out. During a refresh, a saved car level above LVCar raises LVCar
 * and opens the unlock page.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIParkingLot : MonoBehaviour {
    public float secGift;
    public float secGiftMax;
    public List<GameObject> cells;
    public List<UICarParking> cars;

    public List<GameObject> gosEffBlend;

    private void Start() {
        secGift = secGiftMax;
        // Only the first two saved cells are clamped from negative to 0, so they show as empty
        // seats instead of being hidden.
        if (GameData.Dynamic.cells[0] < 0)
        {
            GameData.Dynamic.cells[0] = 0;
        }
        if(GameData.Dynamic.cells[1] < 0){
            GameData.Dynamic.cells[1] = 0;
        }
        InitCars();
        RefreshCells();
    }
    /// <summary>
    /// cars[i] belongs to cells[i], and inactive children are included so hidden cells still get a
    /// car.
    /// </summary>
    public void InitCars() {
        foreach (GameObject item in cells) {
            UICarParking tempUICarParking = item.GetComponentInChildren<UICarParking>(true);
            cars.Add(tempUICarParking);
        }
    }
    public void RefreshCells() {
        for (int i = 0; i < cars.Count; i++) {
            if (GameData.Dynamic.cells[i] > 0 && GameData.Dynamic.cells[i] < 100) {
                if (!cells[i].activeSelf) {
                    cells[i].SetActive(true);
                }
                cars[i].Init(GameData.Dynamic.cells[i]);
                cars[i].Show();
            } else if (GameData.Dynamic.cells[i] == 100) {
                // A box is created only when the cell has no GiftBox yet, so repeated refreshes do
                // not stack boxes, and the cell's car is reset and hidden underneath it.
                if (null == cells[i].transform.GetComponentInChildren<GiftBox>()) {
                    if (!cells[i].activeSelf) {
                        cells[i].SetActive(true);
                    }
                    cars[i].Init();
                    cars[i].HideNoMove();
                    GameManager.Instance.CreateGiftBox(i, GiftBox.Type.Airdrop);
                }
            } else if (GameData.Dynamic.cells[i] == 200) {
                if (null == cells[i].transform.GetComponentInChildren<GiftBox>()) {
                    if (!cells[i].activeSelf) {
                        cells[i].SetActive(true);
                    }
                    cars[i].Init();
                    cars[i].HideNoMove();
                    GameManager.Instance.CreateGiftBox(i, GiftBox.Type.Production);
                }
            } else if (GameData.Dynamic.cells[i] == 300) {
                if (null == cells[i].transform.GetComponentInChildren<GiftBox>()) {
                    if (!cells[i].activeSelf) {
                        cells[i].SetActive(true);
                    }
                    cars[i].Init();
                    cars[i].HideNoMove();
                    GameManager.Instance.CreateGiftBox(i, GiftBox.Type.HongBao);
                }
            } else if (GameData.Dynamic.cells[i] == 0) {
                if (!cells[i].activeSelf) {
                    cells[i].SetActive(true);
                }
                cars[i].Init();
                cars[i].HideNoMove();
            } else {
                cells[i].SetActive(false);
            }
            HideAllEffBlend();
            // Example: with LVCar 6, a cell holding 7 raises LVCar to 7 and pushes the unlock page
            // for that level.
            if (GameData.Dynamic.cells[i] < 100 && GameData.Dynamic.cells[i] > GameData.Dynamic.LVCar)
            {
                Debug.Log("解锁新车");
                GameData.Dynamic.LVCar = GameData.Dynamic.cells[i];
                AdControl.Instance.RecordEvent("level_car",GameData.Dynamic.Level + "");
                UnlockCarPage.lvCar = GameData.Dynamic.LVCar;
                SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
                SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.UNLOCKCAR_PAGE);
            }
        }
    }
    public void ShowEffBlend(int idx)
    {
        // Switching the object off first makes the effect activate again even when it is already
        // on.
        gosEffBlend[idx].SetActive(false);
        gosEffBlend[idx].SetActive(true);
    }
    public void HideAllEffBlend() {

        foreach (GameObject item in gosEffBlend) {
            item.SetActive(false);
        }
    }
    public void ShowShineCells(int idx, int lv)
    {
        for (int i = 0; i < cars.Count; i++)
        {
            // The dragged car's own cell keeps its shine state.
            if (idx != i)
            {
                cars[i].ShowShine(lv);
            }
        }
    }
    public void CreateProductionBox() {
        if (!GameData.Dynamic.HaveVacancyCell()) {
            return;
        }
        List<int> ListRedPocket = new List<int>();
        for (int i = 0; i < GameData.Dynamic.cells.Count; i++) {
            if (GameData.Dynamic.cells[i] == 300) {
                ListRedPocket.Add(i);
            }
        }
        // With two or more red packet boxes on the lot, one chosen at random is removed instead of
        // a production box being added.
        if (ListRedPocket.Count >= 2)
        {
            Debug.Log("已经有2个车位红包了");
            //remove 1 HongBao
            int removevIdx = ListRedPocket[Random.Range(0, ListRedPocket.Count)];
            GameData.Dynamic.cells[removevIdx] = 0;
            GameData.Dynamic.SaveCells();
            if (null != cells[removevIdx].GetComponentInChildren<GiftBox>())
            {
                GameObject.Destroy(cells[removevIdx].GetComponentInChildren<GiftBox>().gameObject);
            }
            SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
            return;
        }
        // A random free cell gets code 200, and its box is opened through OpenManual.
        int idx = GameData.Dynamic.GetVacancyCellRandom();
        GameData.Dynamic.cells[idx] = 200;
        GameData.Dynamic.SaveCells();
        GameManager.Instance.CreateGiftBox(idx, GiftBox.Type.Production).OpenManual();
    }
    private void Update() {
        GiftUpdate();
    }
    public void GiftUpdate() {
        // The timer does not run while keyNewPlayer is above 0.
        if (GameData.Dynamic.keyNewPlayer > 0) { return; }
        if (secGift > 0) {
            // When the time left is no more than this frame's delta, the box is created and the
            // timer restarts from secGiftMax; once secGift is 0 or less the countdown stops.
            if (secGift > Time.deltaTime) {
                secGift -= Time.deltaTime;
                return;
            } else {
                CreateProductionBox();
                secGift = secGiftMax;
            }
        }
    }
}
