/*
 * Runs the slide-out side menu. Start records the resting x and a target 100 units to the right,
 * wires the buttons, and shows the toggle button only once the new-player guide is finished. Show
 * and Hide move the menu with DOTween; the settings, sign and task buttons push their panels,
 * recording analytics events and clearing one-time flags on first use. RefreshRedPointer sets the
 * sign and task dots, and the toggle button's dot mirrors them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UISideBar : MonoBehaviour
{
    public float xOri;
    public float xTgt;
    public float secMoveMax;

    public Button btnShow;
    public Button btnHide;
    public Button btnSetting;
    public Button btnSign;
    public Button btnTask;

    public GameObject goRedPointerShowBtn;
    public GameObject goRedPointerSignBtn;
    public GameObject goRedPointerTaskBtn;

    void Start()
    {
        // These values are set at runtime and replace any values set in the inspector.
        xOri = transform.localPosition.x;
        xTgt = xOri + 100;
        btnShow.onClick.AddListener(Show);
        btnHide.onClick.AddListener(Hide);
        btnSetting.onClick.AddListener(ShowBoxSetting);
        btnSign.onClick.AddListener(ShowSignPage);
        btnTask.onClick.AddListener(ShowTaskPage);
        btnShow.gameObject.SetActive(GameData.Dynamic.keyNewPlayer < 0);
    }

    public void Show()
    {
        // Blocked while a guide step is pending (positive keyNewPlayer); 0 and negative values
        // allow it.
        if (GameData.Dynamic.keyNewPlayer > 0) return;
        VoiceManager.Instance.PlayClick();
        // Exact float comparison: mid-tween the x matches neither end, so a click then does
        // nothing.
        if (transform.localPosition.x == xOri)
        {
            btnHide.gameObject.SetActive(true);
            // SetUpdate(true) runs the tween on unscaled time, so it still moves when
            // Time.timeScale is 0.
            transform.DOLocalMoveX(xTgt, secMoveMax).SetUpdate(true).OnComplete(() =>
            {
            });
        }
        else if (transform.localPosition.x == xTgt)
        {
            Hide();
        }
    }

    public void Hide()
    {
        transform.DOLocalMoveX(xOri, secMoveMax).SetUpdate(true).OnComplete(() =>
        {
            btnHide.gameObject.SetActive(false);
        });
    }

    public void ShowBoxSetting()
    {
        UIManager.Instance.PushPanel(UIPanelType.SETTING_PAGE);
        UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).GetComponent<CanvasGroup>().interactable = true;
        VoiceManager.Instance.PlayClick();
    }

    public void ShowTaskPage()
    {
        AdControl.Instance.RecordEvent("taskp", "taskp");
        VoiceManager.Instance.PlayClick();
        // First-open flag: the extra "tasku" event is recorded once, then the flag is cleared and
        // saved.
        if (GameData.Dynamic.UM.keyTaskUI)
        {
            AdControl.Instance.RecordEvent("tasku", "tasku");
            GameData.Dynamic.UM.keyTaskUI = false;
            GameData.Dynamic.UM.SaveKeyTaskUI();
        }
        UIManager.Instance.PushPanel(UIPanelType.TASK_PAGE);
        UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).GetComponent<CanvasGroup>().interactable = true;
    }

    public void ShowSignPage()
    {
        AdControl.Instance.RecordEvent("sign_inp", "signp");
        if (GameData.Dynamic.UM.keySignUI)
        {
            AdControl.Instance.RecordEvent("sign_inu", "signu");
            GameData.Dynamic.UM.keySignUI = false;
            GameData.Dynamic.UM.SaveKeySignUI();
        }
        UIManager.Instance.PushPanel(UIPanelType.SIGN_PAGE);
        VoiceManager.Instance.PlayClick();
    }

    public void RefreshRedPointer()
    {
        // The sign dot shows when the last sign-in was on a different day of year than today.
        var dayOfYear = System.DateTime.Now.DayOfYear == GameData.Dynamic.timeLastSign.DayOfYear;
        var signRed = !dayOfYear;
        goRedPointerSignBtn.SetActive(signRed);

        var taskRed = GameData.Dynamic.HaveTaskCanFinish();
        var AchievementRed = GameData.Dynamic.HaveAchievementCanFinish();
        goRedPointerTaskBtn.SetActive(taskRed | AchievementRed);

        // Read after the two dots above are set, so it reflects this refresh.
        goRedPointerShowBtn.SetActive(goRedPointerSignBtn.activeSelf || goRedPointerTaskBtn.activeSelf);
    }

    void Update()
    {

    }
}
