/*
 * Car selection panel: the stage carousel picks a centred car, and RefreshUI shows that car's
 * level, name and control bonus from the synthesis table and locks selection above LVCar.
 * SelectCar stores index as the current car and returns to the previous panel, and leaving
 * refreshes the start page.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class UIChooseCar : BasePanel
{
    //  G_选择的车
    public int index;
    public Text lvText;
    public Text nameText;
    public Text carControlText;
    public Text carLockTip;
    public Button btnBack;
    public Button btnSelect;

    public UIChooseCarStage chooseCarStage;

    protected override void Awake()
    {
        base.Awake();

        btnSelect.onClick.AddListener(SelectCar);
        btnBack.onClick.AddListener(Back);
    }
    public override void OnEnter()
    {
        base.OnEnter();

        chooseCarStage.RefreshUI();
    }

    public override void OnExit()
    {
        base.OnExit();

        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
    }

    public void SelectCar()
    {
        VoiceManager.Instance.PlayClick();
        SingleMonoBehaviour<UIManager>.Instance.TFNarrow(btnSelect.transform, 0.9f, 0.05f);

        // index is already clamped by UIChooseCarStage to unlocked levels; it is written to UIFP
        // and saved data.
        UIFP.indexCar = index;
        GameData.Dynamic.IndexCar = index;

        GameData.Dynamic.SaveIndexCar();
        SingleMonoBehaviour<UIManager>.Instance.BackToLastPanel();
    }

    public void Back()
    {
        VoiceManager.Instance.PlayClick();
        SingleMonoBehaviour<UIManager>.Instance.BackToLastPanel();
    }

    public void RefreshUI()
    {
        // The labels follow the stage's centred item, which may be locked, not this panel's
        // clamped index.
        int lv = chooseCarStage.index + 1;
        lvText.text = "Lv." + lv;
        nameText.text = GameData.Static.tabSynthetize.data[lv - 1].uiName;
        // desccontrol is parsed as a plain number with a point, whatever the device's locale
        // (0.15 shows as 15%); anything else throws.
        carControlText.text = "操控+" + (float.Parse(GameData.Static.tabSynthetize.data[lv - 1].desccontrol, CultureInfo.InvariantCulture) * 100) + "%";
        bool locked = GameData.Dynamic.LVCar < lv;
        carLockTip.gameObject.SetActive(locked);
        btnSelect.interactable = !locked;
    }
}
