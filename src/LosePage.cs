/*
 * Level-failed panel that offers a revive during a countdown, then a way back home. On entry the
 * revive button is shown while a yellow ring drains over secCountdown seconds. When the countdown
 * ends, the title and tip appear and the back button replaces the revive button. Reviving plays a
 * rewarded ad when ads are on, then pops this panel and restores the car on the game page.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Coffee.UIExtensions;

public class LosePage : BasePanel
{
    /// <summary>
    /// Seconds left for the revive offer. It starts at 0 when a revive has already been used, so
    /// the offer ends at once.
    /// </summary>
    public float secCountdown;

    public GameObject goTip;
    public GameObject goTitle;
    public GameObject goCountdown;

    public Button btnBack;
    public Button btnRevive;

    public Image imgCircleYellow;

    public TextMeshProUGUI textTitle;
    public TextMeshProUGUI textCountdown;

    /// <summary>
    /// Format string filled with the current level number.
    /// </summary>
    public static string STR_TITLE = "第{0}关";

    private void Start()
    {
        btnBack.onClick.AddListener(Back2FP);
        btnRevive.onClick.AddListener(Revive);
    }

    #region Domethod
    public override void OnEnter()
    {
        base.OnEnter();

        // When keyHasRevive is set, the countdown has zero length, so the completion callback
        // swaps in the back button right away.
        secCountdown = GameManager.Instance.keyHasRevive ? 0 : 3;

        goTip.SetActive(false);
        goTitle.SetActive(false);
        goCountdown.SetActive(true);
        btnBack.gameObject.SetActive(false);
        btnRevive.gameObject.SetActive(true);

        textTitle.text = string.Format(STR_TITLE, GameData.Dynamic.Level);
        imgCircleYellow.fillAmount = 1;
        imgCircleYellow.DOFillAmount(0, secCountdown);
        DOTween.To(
            () => secCountdown,
            x => secCountdown = x,
            0,
            secCountdown
        ).SetUpdate(false)
        .OnUpdate(delegate ()
        {
            // Rounded up, so 2.3 seconds shows 3.
            textCountdown.text = "" + Mathf.CeilToInt(secCountdown);
        }).OnComplete(delegate ()
        {
            goTip.SetActive(true);
            goTitle.SetActive(true);
            goCountdown.SetActive(false);
            btnBack.gameObject.SetActive(true);
            btnRevive.gameObject.SetActive(false);
        }
        );
    }

    public void Back2FP()
    {
        VoiceManager.Instance.PlayClick();
        if (GameAwake.Instance.KeyAd)
        {
            // Back2FPOK runs right after this call, not from an ad callback.
            AdControl.Instance.ShowIntAd("home");
        }
        Back2FPOK();
    }

    public void Back2FPOK()
    {
        UIManager.Instance.PushPanel(UIPanelType.START_PAGE, true);
        GameManager.Instance.ClearScene();
        TimerManager.Instance.ReMoveAllTimer();
    }

    public void Revive()
    {
        VoiceManager.Instance.PlayClick();
        // Records, once per level, the highest level at which a revive was tried, before any ad
        // plays. For example, with 4 stored, reviving at level 5 stores 5 and logs the event; a
        // second try at level 5 logs nothing.
        if (GameData.Dynamic.UM.levelRevive < GameData.Dynamic.Level)
        {
            GameData.Dynamic.UM.levelRevive = GameData.Dynamic.Level;
            AdControl.Instance.RecordEvent("revive", "" + GameData.Dynamic.UM.levelRevive);
            GameData.Dynamic.UM.SaveLevelRevive();
        }

        if (GameAwake.Instance.KeyAd)
        {
            AdControl.Instance.ShowRwAd("fh_video", ReviveOK);
        }
        else
        {
            ReviveOK();
        }
    }

    public void ReviveOK()
    {
        // Pops this panel before the car is restored and the game page runs its entry logic.
        UIManager.Instance.BackToLastPanel();
        GameManager.Instance.ReviveCar();
        UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).OnEnterDo();
    }
    #endregion
}
