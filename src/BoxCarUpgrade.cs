/*
 * Popup that raises the static car to its next level. Show fills the old and new sprites, names
 * and level labels from car.LV before the base open animation. The upgrade button calls car.LVUp
 * and goes back to the previous panel, after a rewarded ad when GameAwake.Instance.KeyAd is set.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoxCarUpgrade : Box
{
    public static UICarParking car;
    public Image imgOldCar;
    public Image imgNewCar;

    public TextMeshProUGUI textOldCarName;
    public TextMeshProUGUI textOldCarLv;

    public TextMeshProUGUI textNewCarName;
    public TextMeshProUGUI textNewCarLv;

    public Button btnUpgrade;

    public List<Sprite> sprCar;

    public override void OnStart()
    {
        base.OnStart();

        btnUpgrade.onClick.AddListener(Upgrade);
    }

    public void SetInfo()
    {
        if (null == car)
        {
            return;
        }

        // LV is 1-based: at LV 3 the old entry is index 2 and the new one is index 3. So sprCar
        // and the table need an entry one past the current level.
        imgOldCar.sprite = sprCar[car.LV - 1];
        imgNewCar.sprite = sprCar[car.LV - 1 + 1];

        textOldCarName.text = GameData.Static.tabSynthetize.data[car.LV - 1].uiName;
        textOldCarLv.text = "Lv." + car.LV;

        textNewCarName.text = GameData.Static.tabSynthetize.data[car.LV].uiName;
        textNewCarLv.text = "Lv." + (car.LV + 1);
    }

    public override void Show()
    {
        SetInfo();
        base.Show();
    }

    public override void AfterShow()
    {
        base.AfterShow();
    }

    public void Upgrade()
    {
        if (GameAwake.Instance.KeyAd)
        {
            AdControl.Instance.ShowRwAd("gjc_video", UpgradeOK);
        }
        else
        {
            UpgradeOK();
        }
    }

    public void UpgradeOK()
    {
       
        if (null!=car)
        {
            car.LVUp();
        }
        UIManager.Instance.BackToLastPanel();
    }
}
