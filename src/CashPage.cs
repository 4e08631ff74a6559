/*
 * Cash-out panel. It shows the balance, toggles the insufficient-funds button and a hint text, and
 * on exit returns to a panel chosen by the static typeQuit, which the opener sets beforehand. The
 * static indexNum marks a special case: when it is 1, the finger hint shows and the
 * insufficient-funds button stays hidden. Back resets indexNum to 0. Every OnEnter increments
 * OpenPanelIndex, so code subscribed to it sees how often the panel has opened.
 */
using BayatGames.SaveGamePro;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class CashPage : BasePanel

{



    public Button exitBtn;

    public Button Exit2Btn;//退出，返回主界面

    public Button cashBtn;  //提现按钮,领取红包

    public Button moneyNot;//  余额不足，取消提现按钮

    public Sprite sprite1;//亡灵
    public Sprite sprite2;//超跑

    public TextMeshProUGUI textBalance;

    public GameObject font;

    public Button one;
    public Button two;
    public Button three;

    public GameObject hand;

    /// <summary>
    /// The caller sets this before pushing the panel. Back reads it to pick the exit route, and the
    /// OPENHB_PAGE and LOSE_PAGE routes overwrite it with START_PAGE.
    /// </summary>
    public static UIPanelType typeQuit = UIPanelType.NONE_PAGE;

    /// <summary>
    /// FontFly and OnEnter read this value, and only 1 changes their behaviour. Back sets it back
    /// to 0 on every exit.
    /// </summary>
    public static System.Int32 indexNum = 0;

    /// <summary>
    /// OnEnter adds one on each entry, so subscribers see 1, 2, 3 and so on. Nothing in this class
    /// resets it.
    /// </summary>
    public static ReactiveProperty<System.Int32> OpenPanelIndex = new ReactiveProperty<System.Int32>();

    private void Start()
    {
        // Keeps the balance text in step with GameHB after Start. OnEnter writes the text
        // separately from HB with two decimals, while this handler uses the value's default string
        // form.
        GameData.Dynamic.GameHB.Subscribe(value =>
        {
            textBalance.text = value + "元";
        });
    }


    protected override void Awake()
    {
        base.Awake();
        exitBtn.onClick.AddListener(Back);//点击后退出界面
        Exit2Btn.onClick.AddListener(Back);  //退出按钮
    }

    public void FontFly()//是否显示余额不足的字体
    {
        VoiceManager.Instance.PlayClick();

        if (indexNum == 1)
        {
            moneyNot.gameObject.SetActive(false);
        }
        else
        {
            moneyNot.gameObject.SetActive(true);
            cashBtn.gameObject.SetActive(false);
        }
        font.gameObject.SetActive(true);
        // Invoke finds HidFont by its string name, so the hint text disappears after three seconds
        // only while the method keeps that exact name.
        Invoke("HidFont", 3);
    }
    private void HidFont()
    {
        font.gameObject.SetActive(false);
    }
    /// <summary>
    /// Pushes the game page and loads the scene. It then restores the default buttons, cash visible
    /// and insufficient-funds hidden, which FontFly may have swapped.
    /// </summary>
    private void StartGame()
    {
        Debug.Log("开始游戏");
        SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GAME_PAGE, false);
        GameManager.Instance.LoadScene();
        cashBtn.gameObject.SetActive(true);
        moneyNot.gameObject.SetActive(false);
    }

    private void Update()
    {
    }
    public override void OnEnter()
    {
        base.OnEnter();
        textBalance.text = GameData.Dynamic.HB.ToString("f2") + "元";
        if (indexNum == 1)
        {

            hand.gameObject.SetActive(true);
            Debug.Log("显示手指i");
        }
        // Incremented after the balance text and finger hint are set, so subscribers react to an
        // already updated panel.
        OpenPanelIndex.Value += 1;
    }
    void Back()
    {
        // The OPENHB_PAGE route clears and saves the newRedBag flag before going to the start
        // page. The LOSE_PAGE route first removes all timers. NONE_PAGE and every other value go
        // back one panel.
        switch (typeQuit)
        {
            case UIPanelType.NONE_PAGE:
                SingleMonoBehaviour<UIManager>.Instance.BackToLastPanel();
                break;
            case UIPanelType.OPENHB_PAGE:
                GameData.Dynamic.newRedBag = false;
                GameData.Dynamic.SaveNewRedBag();
                typeQuit = UIPanelType.START_PAGE;
                SingleMonoBehaviour<UIManager>.Instance.PushPanel(typeQuit, true);
                break;
            case UIPanelType.LOSE_PAGE:
                SingleMonoBehaviour<TimerManager>.Instance.ReMoveAllTimer();
                typeQuit = UIPanelType.START_PAGE;
                SingleMonoBehaviour<UIManager>.Instance.PushPanel(typeQuit, true);

                break;
            default:
                SingleMonoBehaviour<UIManager>.Instance.BackToLastPanel();
                break;
        }
        // The steps after the switch run on every exit route: hide the finger, clear the scene,
        // play a click, reset indexNum and refresh the start page.
        hand.gameObject.SetActive(false);
        GameManager.Instance.ClearScene();
        VoiceManager.Instance.PlayClick();
        Debug.Log(typeQuit);
        indexNum = 0;

        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
    }

    /// <summary>
    /// For the chosen option, child 1 is switched off, and for the other two options it is switched
    /// on. Option 1 also switches on its own child 2. Numbers outside 1 to 3 change nothing.
    /// </summary>
    public void MonyButton(int num)
    {
        VoiceManager.Instance.PlayClick();
        switch (num)
        {
            case 1:
                one.transform.GetChild(2).gameObject.SetActive(true);
                one.transform.GetChild(1).gameObject.SetActive(false);
                three.transform.GetChild(1).gameObject.SetActive(true);
                two.transform.GetChild(1).gameObject.SetActive(true);
                break;
            case 2:
                two.transform.GetChild(1).gameObject.SetActive(false);
                one.transform.GetChild(1).gameObject.SetActive(true);
                three.transform.GetChild(1).gameObject.SetActive(true);
                break;
            case 3:
                three.transform.GetChild(1).gameObject.SetActive(false);
                one.transform.GetChild(1).gameObject.SetActive(true);
                two.transform.GetChild(1).gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
}
