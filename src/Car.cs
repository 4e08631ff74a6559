/*
 * Controls the player's car. Awake builds the selected car body and reads its speed and drift
 * settings from a table, and Run starts it moving. Each frame Update checks for falling, drives
 * the tutorial tips, turns a press or release into a drift, holds the heading straight and clamps
 * velocity. FixedUpdate applies engine torque and uses a ground raycast to switch wheel prints,
 * fog and an airborne upright correction. Touching a checkpoint stores the revive point, and
 * touching the finish runs a timed stop, gold reward and win sequence, while falling too far ends
 * the level through GameLose.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UniRx;

public class Car : MonoBehaviour
{
    private Rigidbody rigi;
    public AxleInfo[] axleInfos;
    /// <summary>
    /// The touch state the level 1 tutorial expects; InputUpdate pauses the game while stateTouch
    /// differs from it.
    /// </summary>
    public StateTouch stateGuide = StateTouch.NoTouch;
    public StateTouch stateTouch = StateTouch.NoTouch;
    // 当车能够走直线时

    public bool keyStraight = true;
    public bool win = false;
    public bool fall = false;
    /// <summary>
    /// Set by Run; until then Update skips everything but the fall check and MoveUpdate applies no
    /// torque.
    /// </summary>
    public bool isRun = false;
    [Header("车的一些参数")]
    public float maxMotor = 3000;
    /// <summary>
    /// Written every physics step by FloorUpdate from a short downward raycast, and read by the fog
    /// and level 2 tip logic.
    /// </summary>
    public bool keyOnFloor = false;
    /// <summary>
    /// Level 2 tutorial step: Run sets 1, pressing while the right tip is up makes it 2, and
    /// releasing while the left tip is up makes it 3.
    /// </summary>
    public int stageGuide;
    /// <summary>
    /// Airborne flag fed by FloorUpdate; the subscription made in OpenESP reacts only when the
    /// value changes, since ReactiveProperty skips repeated equal values.
    /// </summary>
    private ReactiveProperty<bool> mIsOpenESP = new ReactiveProperty<bool>(false);
    public float hbNum = 0;
    /// <summary>
    /// Per-axis speed cap used by ControlCentrifugalForce; Init replaces the default with the table
    /// speed for the chosen car.
    /// </summary>
    public float mUltimateValue = 25;
    /// <summary>
    /// Duration in seconds of the rotation tween in Drift, taken from the car table.
    /// </summary>
    public float driftTime;
    //下滑出发距离
    private float yPos = 0;
    /// <summary>
    /// Rate at which a drift bleeds off speed on the old axis; it is the table value divided by
    /// 100, e.g. 250 becomes 2.5 per second.
    /// </summary>
    public float clampSpeed;
    /// <summary>
    /// Rate at which a drift builds speed along the new heading, also the table value divided by
    /// 100.
    /// </summary>
    public float addSpeed;
    

    [Header("调整漂移向前的刚性")]
    public float ForwardStiffness;
    [Header("重心")]
    public Vector3 massOfCenter;
    /// <summary>
    /// Rebuilt in Init from children whose names match the rear wheel pattern.
    /// </summary>
    public List<Transform> tfWheelsR;

    /// <summary>
    /// Current travel direction: Right means yaw 0 and motion along +z, and Forward means yaw -90
    /// and motion along -x. Drift flips it, and ControlAngle and ControlCentrifugalForce read it.
    /// </summary>
    public MoveDir dir;

    /// <summary>
    /// Latest drift rotation tween, kept so a new drift can kill it before starting another.
    /// </summary>
    DG.Tweening.Tween tween;

    /// <summary>
    /// Public mirror of mIsOpenESP, written by the subscription in OpenESP.
    /// </summary>
    public bool IsOpenESP;
    private float mOffsetValue;

    private void Awake()
    {
        rigi = GetComponent<Rigidbody>();
        rigi.centerOfMass = massOfCenter;
        Init();
    }
    public void Init()
    {
        // The body prefab is chosen by a 1-based car number, e.g. IndexCar 0 loads Prefab/Cars/1,
        // and is parented under the first child.
        GameObject carBody = Instantiate(Resources.Load<GameObject>("Prefab/Cars/" + (GameData.Dynamic.IndexCar + 1)), transform.GetChild(0));
        Vector3 v = carBody.transform.position;
        // Lifts the body 0.15 units above where the prefab placed it.
        carBody.transform.position = new Vector3(v.x, v.y + 0.15f, v.z);
        // Starting height; LoseUpdate ends the level once the car is more than 60 units below it.
        yPos = transform.position.y;
        // Scales relative to the current scale, so the 0.9 factor compounds if Init runs again.
        transform.localScale = transform.localScale * 0.9f;
        //把车轮子查找出来
        tfWheelsR = new List<Transform>();
        foreach (Transform item in GetComponentsInChildren<Transform>())
        {
            // && binds tighter than ||, so this keeps names that start with Wheel and end with R.L
            // or R.R.
            if (item.name.StartsWith("Wheel") && item.name.EndsWith("R.L") || item.name.StartsWith("Wheel") && item.name.EndsWith("R.R"))
            {
                tfWheelsR.Add(item);
            }
        }
        int index = GameData.Dynamic.IndexCar + 1;
        // Table rows are 0-based while index is 1-based, so row index - 1 belongs to IndexCar.
        driftTime = GameData.Static.tabSynthetize.data[index - 1].driftTime;
        clampSpeed = GameData.Static.tabSynthetize.data[index - 1].clampSpeed / 100.0f;
        addSpeed = GameData.Static.tabSynthetize.data[index - 1].addSpeed / 100.0f;
        this.mUltimateValue = GameData.Static.tabSynthetize.data[index - 1].speed;
    }
    public void Run()
    {
        isRun = true;
        stateGuide = StateTouch.NoTouch;
        stageGuide = 1;
        // Starts the car at 30 units per second along -x, the Forward direction.
        rigi.velocity = new Vector3(-30, 0, 0);
        foreach (Wheel item in GetComponentsInChildren<Wheel>())
        {
            item.Spin();
        }
        VoiceManager.Instance.PlayCarRun();
        UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).SetTextLevel(true);
        // Subscribing here means the airborne correction and the constraint reset only react once
        // the race has begun.
        OpenESP();

    }
    void Update()
    {
        // Runs before the isRun and win/fall checks, so a fall is detected even before Run or
        // after the finish.
        LoseUpdate();
        if (!isRun)
        {
            return;
        }
        if (win || fall)
        {
            return;
        }
        GuideUpdate();
        InputUpdate();
        // While no drift tween is running, the heading is snapped to its axis every frame.
        if (keyStraight) {
            ControlAngle();
        }
        ControlCentrifugalForce();
    }
    public void LoseUpdate() {
        // Example: starting at y 10, reaching y -51 gives 61 > 60 and calls GameLose.
        if (yPos - transform.position.y > 60.0f) {
            GameLose();
        }
    }
    public void GuideUpdate()
    {
        // Level 1 tutorial: progress from GetLevelNum picks whether the player should be holding
        // (Touch) or not, in bands cut at 0.14, 0.245, 0.46, 0.59 and 0.8. For example, 0.5 falls
        // in the band below 0.59, which gives Touch, shows the right tip and hides the left one.
        if (GameData.Dynamic.Level == 1)
        {
            if (GameManager.Instance.GetLevelNum() < 0.14f)
            {
                // The first band sets the expected state but leaves the tips as they are.
                stateGuide = StateTouch.NoTouch;
                return;
            }
            if (GameManager.Instance.GetLevelNum() < 0.245f)
            {
                stateGuide = StateTouch.Touch;
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2LTip(stateGuide == StateTouch.NoTouch);
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2RTip(stateGuide == StateTouch.Touch);
                return;
            }
            if (GameManager.Instance.GetLevelNum() < 0.46f)
            {
                stateGuide = StateTouch.NoTouch;
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2LTip(stateGuide == StateTouch.NoTouch);
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2RTip(stateGuide == StateTouch.Touch);
                return;
            }
            if (GameManager.Instance.GetLevelNum() < 0.59f)
            {
                stateGuide = StateTouch.Touch;
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2LTip(stateGuide == StateTouch.NoTouch);
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2RTip(stateGuide == StateTouch.Touch);
                return;
            }
            if (GameManager.Instance.GetLevelNum() < 0.8f)
            {
                stateGuide = StateTouch.NoTouch;
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2LTip(stateGuide == StateTouch.NoTouch);
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2RTip(stateGuide == StateTouch.Touch);
                return;
            }
            stateGuide = StateTouch.Touch;
            UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2LTip(stateGuide == StateTouch.NoTouch);
            UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2RTip(stateGuide == StateTouch.Touch);
        }
        if (GameData.Dynamic.Level == 2)
        {
            // Level 2 tips wait for the car to be on the ground and for the matching stage; this
            // stage-2 check comes first but cannot match while stageGuide is 1.
            if (GameManager.Instance.GetLevelNum() >= 0.47f && stageGuide == 2 && keyOnFloor)
            {
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2LTip(true);
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2RTip(false);
                return;
            }
            // From 0.24 progress at stage 1, shows the right tip prompting a press.
            if (GameManager.Instance.GetLevelNum() >= 0.24f && stageGuide == 1 && keyOnFloor)
            {
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2LTip(false);
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2RTip(true);
                return;
            }
        }
    }
    public void InputUpdate()
    {
        // A press drifts into the Right direction, because Drift receives the direction being
        // left.
        if (Input.GetMouseButtonDown(0))
        {
            Drift(MoveDir.Forward);
            stateTouch = StateTouch.Touch;
            // Pressing while the right tip is visible completes stage 1 and hides both tips.
            if (GameData.Dynamic.Level == 2 && stageGuide == 1 && UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).goGuideTip2R.activeSelf)
            {
                stageGuide++;
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2LTip(false);
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2RTip(false);
            }
        }
        // Releasing drifts back to Forward; completing stage 2 needs the left tip to be visible.
        if (Input.GetMouseButtonUp(0))
        {
            Drift(MoveDir.Right);
            stateTouch = StateTouch.NoTouch;
            if (GameData.Dynamic.Level == 2 && stageGuide == 2 && UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).goGuideTip2L.activeSelf)
            {
                stageGuide++;

                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2LTip(false);
                UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2RTip(false);
            }
        }
        if (GameData.Dynamic.Level == 1)
        {
            // Level 1 freezes time while the player's touch state differs from the expected one.
            // Update and input still run at timeScale 0, so pressing or releasing correctly
            // resumes play.
            if (stateTouch == stateGuide)
            {
                Time.timeScale = 1;
            }
            else
            {
                Time.timeScale = 0;
                VoiceManager.Instance.PauseCar1();
                VoiceManager.Instance.PauseCar2();
            }
            return;
        }
        else if (GameData.Dynamic.Level != 2)
        {
            // Levels other than 1 and 2 keep both tips hidden every frame.
            UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2LTip(false);
            UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2RTip(false);
        }

    }
    void FixedUpdate()
    {
        // FloorUpdate runs before FogUpdate so the fog decision uses this step's ground check.
        MoveUpdate();
        FloorUpdate();
        FogUpdate();
    }
    public void FogUpdate() {
        // Fog is hidden while driving straight, shown while drifting on the ground, and left alone
        // in the air, where FloorUpdate has already stopped it.
        if(keyStraight)
        {
            GameManager.Instance.HideFog();
            return;
        }
        if (!keyOnFloor)
        {
            return;
        }
        GameManager.Instance.ShowFog();

    }
    private void MoveUpdate()
    {
        if (!isRun)
        {
            return;
        }
        if (win || fall)
        {
            return;
        }
        // Full torque is applied every physics step, and the velocity clamps in
        // ControlCentrifugalForce bound the speed while driving.
        float moveForward = maxMotor;
        foreach (AxleInfo info in axleInfos)
        {
            if (info.motor)
            {
                info.leftWheel_wc.motorTorque = moveForward;
                info.rightWheel_wc.motorTorque = moveForward;
            }
        }
    }

    private void FloorUpdate()
    {
        // The ray starts 0.5 above the pivot and is 1.0 long, so ground within 0.5 below the pivot
        // counts as floor.
        keyOnFloor = Physics.Raycast(transform.position + new Vector3(0, 0.5f, 0), Vector3.down, 1.0f);
        if (keyOnFloor)
        {
            GameManager.Instance.ShowWheelPrint();
            // Landing clears the airborne flag, which through OpenESP releases the rigidbody
            // constraints.
            mIsOpenESP.Value = false;
        }
        else
        {
            GameManager.Instance.HideWheelPrint();
            GameManager.Instance.StopFog();
            // Leaving the ground sets the flag, which through OpenESP freezes rotation and eases
            // the body upright.
            mIsOpenESP.Value = true;
        }
    }
    private void OpenESP()
    {
        mIsOpenESP.Subscribe((bool value) =>
        {
            this.IsOpenESP = value;
            if (value)
            {
                CorretCar();
            }
            else
            {
                // The complement of FreezeAll contains none of its position or rotation bits, so
                // every axis is free again.
                rigi.constraints = ~RigidbodyConstraints.FreezeAll;
            }
        }).AddTo(this);
    }
    /// <summary>
    /// 车身归正
    /// </summary>
    private void CorretCar()
    {
        rigi.constraints = RigidbodyConstraints.FreezeRotation;
        Vector3 curRota = transform.rotation.eulerAngles;
        Vector3 rota = new Vector3(0, curRota.y, 0);
        // Keeps only the yaw and tweens pitch and roll to zero over 0.5 s; physics cannot rotate
        // the body meanwhile because rotation is frozen.
        transform.DORotate(rota, 0.5f);
    }
    /// <summary>
    /// 车漂移
    /// </summary>
    /// <param name="currentDir">当前车朝向</param>
    private void Drift(MoveDir currentDir)
    {
        VoiceManager.Instance.PlayCarDrift();
        Vector3 rota = Vector3.zero;
        // Any value other than Right or Forward falls through to dir Right with a zero rotation.
        MoveDir dir = MoveDir.Right;
        //当车的朝向是右的时候，让他朝向前方向
        if (currentDir == MoveDir.Right)
        {
            dir = MoveDir.Forward;
            // Leaving Right turns to yaw -90 (Forward); leaving Forward turns to yaw 0 (Right).
            rota = new Vector3(0, -90, 0);
        }
        else if (currentDir == MoveDir.Forward)
        {
            dir = MoveDir.Right;
            rota = new Vector3(0, 0, 0);
        }
        this.dir = dir;
        // A drift turns off the heading snap and the straight-line clamps until the tween
        // completes.
        keyStraight = false;
        //取消直走锁
        //设置局部旋转
        if (tween != null)
        {
            // Killing a tween does not run its OnComplete, so keyStraight stays false until the
            // new tween finishes.
            tween.Kill();
        }
        // Ease.OutBack overshoots the target yaw slightly before settling, over driftTime seconds.
        tween = transform.DOLocalRotate(rota, driftTime).SetEase(Ease.OutBack).OnComplete(() =>
          {
              keyStraight = true;
              
          });
        //恢复直走锁
    }
    private void OnTriggerEnter(Collider other)
    {
        string name = other.name;
        if (name == "RevivePoint")
        {
            // The latest checkpoint touched becomes the revive point.
            GameManager.Instance.tfRevive = other.transform;
        }
        else if (name == "end")
        {
            // Setting win stops Update's control logic and MoveUpdate's torque.
            win = true;
            GameManager.Instance.StopFog();
            VoiceManager.Instance.StopAsSoundCar1();
            VoiceManager.Instance.StopAsSoundCar2();
            // Activates the first child of the finish object.
            other.transform.GetChild(0).gameObject.SetActive(true);
            foreach (Wheel item in GetComponentsInChildren<Wheel>())
            {
                item.Stop();
            }
            UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2RTip(false);
            UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2LTip(false);
            CameraManager.Instance.isWin = true;
            // True when the finish faces y 180 (placed at -180, read back within 0..360).
            CameraManager.Instance.isLeft = Mathf.Approximately(other.transform.eulerAngles.y, 180);
            // Turns the car to the finish object's rotation over 0.3 s.
            transform.DOLocalRotate(other.transform.eulerAngles, 0.3f);
            // Each timer gets a duration and two callbacks. The win-page timer is only added from
            // inside the gold timer's second callback, so the win page always follows the gold
            // payout.
            TimerManager.Instance.AddTimer("胜利", new Timer(0.3f, () =>
            {
                VoiceManager.Instance.PlayWin();
                // Eases velocity toward at most 20 per axis: z drops by 5×deltaTime within 0..20,
                // and x rises by 5×deltaTime within -20..0. For example, (-30, 0, 4) becomes (-20,
                // 0, 3.9) at deltaTime 0.02.
                Vector3 v = (this.rigi.velocity);
                v.z -= Time.deltaTime * 5;
                v.z = Mathf.Clamp(v.z, 0, 20);
                v.x += Time.deltaTime * 5;
                v.x = Mathf.Clamp(v.x, -20, 0);
                this.rigi.velocity = v;
            }, () =>
            {
                // Zeroes velocity, freezes every axis and removes torque so the car stays put.
                rigi.velocity = Vector3.zero;
                rigi.constraints = RigidbodyConstraints.FreezeAll;
                foreach (AxleInfo item in axleInfos)
                {
                    if (item.motor)
                    {
                        //设置矩阵为0，不让他动
                        item.rightWheel_wc.motorTorque = 0;
                        item.leftWheel_wc.motorTorque = 0;
                    }
                }
            }));
            TimerManager.Instance.AddTimer("弹出金币", new Timer("弹出金币", 1.5f, () =>
            {

            }, () =>
            {
                // The reward is 60 times the multiplier, e.g. 60 × 2 = 120 gold, added to the
                // balance and passed to the reward page.
                GameData.Dynamic.Gold += 60 * GameData.Dynamic.GetGoldReward1Sce();
                BoxWinGetGold.numGold = (float)(60 * GameData.Dynamic.GetGoldReward1Sce());
                UIManager.Instance.PushPanel(UIPanelType.WINGETGOLD_PAGE, true);
                Coins_Flower.Instance.PlayCoinAni();
                TimerManager.Instance.AddTimer("胜利界面", new Timer("胜利界面", 1.5f, () =>
                {
                }, () =>
                {
                    GameWin();
                }));
            }));
            return;
        }
    }
    public void GameWin()
    {
        Debug.Log("Gamewin");
        //弹出赢的界面
        if (GameData.Dynamic.Level == 1)
        {
            // Level 1 wins count toward new-player progress, which is saved.
            GameData.Dynamic.keyNewPlayer++;
            GameData.Dynamic.SaveNewPlayer();
        }
        //保存当前的进度
        if (GameData.Dynamic.UM.levelWin < GameData.Dynamic.Level)
        {
            // Only a new highest won level is stored and reported.
            GameData.Dynamic.UM.levelWin = GameData.Dynamic.Level;
            AdControl.Instance.RecordEvent("level_win", GameData.Dynamic.UM.levelWin + "");
            GameData.Dynamic.UM.SaveLevelWin();
        }
        // The level advances and the scene is cleared; removing all timers drops any that are
        // still pending.
        GameData.Dynamic.Level++;
        CameraManager.Instance.isWin = false;
        // Picks the first or second red-bag page variant from the newRedBag flag.
        OpenHBPage.type = GameData.Dynamic.newRedBag ? TypeHB.First : TypeHB.Sec;
        UIManager.Instance.PushPanel(UIPanelType.OPENHB_PAGE, true);
        GameManager.Instance.ClearScene();
        TimerManager.Instance.ReMoveAllTimer();
    }
    public void GameLose()
    {
        int level = GameData.Dynamic.Level;
        // Levels 1 to 5 skip fail tracking: the car is destroyed and the guide page reopens in its
        // Again mode.
        if (level >= 1 && level <= 5)
        {
            VoiceManager.Instance.StopAsSoundCar1();
            VoiceManager.Instance.StopAsSoundCar2();
            Destroy(this.gameObject);
            UIManager.Instance.PushPanel(UIPanelType.GUIDE_PAGE);
            UIManager.Instance.FindPanle<BoxGuide>(UIPanelType.GUIDE_PAGE).type = BoxGuide.Type.Again;
            UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2LTip(false);
            UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).Set2RTip(false);
            return;
        }
        // level_seq is recorded on every loss past level 5, and level_fail only for a new highest
        // failed level.
        AdControl.Instance.RecordEvent("level_seq", GameData.Dynamic.Level + "");
        if (GameData.Dynamic.UM.levelFail < GameData.Dynamic.Level)
        {
            GameData.Dynamic.UM.levelFail = GameData.Dynamic.Level;
            AdControl.Instance.RecordEvent("level_fail", GameData.Dynamic.UM.levelFail + "");
            GameData.Dynamic.UM.SaveLevelFail();
        }
        // isRun is cleared before Destroy, which only takes effect at the end of the frame.
        isRun = false;
        VoiceManager.Instance.StopAsSoundCar1();
        VoiceManager.Instance.StopAsSoundCar2();
        CameraManager.Instance.isWin = false;
        Destroy(this.gameObject);
        UIManager.Instance.FindPanle<GamePage>(UIPanelType.GAME_PAGE).SetTextLevel(false);
        // With a revive available, a consolation red bag is granted and the money page is shown
        // instead of the lose page.
        if (GameManager.Instance.keyHasRevive)
        {
            SetHBUI();
            UIManager.Instance.PushPanel(UIPanelType.GETMONEY_PAGE);
            return;
        }
        if (GameData.Dynamic.Level == 2)
        {
            GameManager.Instance.keyHasRevive = true;
        }
        UIManager.Instance.PushPanel(UIPanelType.LOSE_PAGE);
    }
    private void ControlCentrifugalForce()
    {
        // Works on a copy of the velocity and writes it back, so y is kept as is.
        Vector3 v = rigi.velocity;
        switch (dir)
        {
            case MoveDir.Right:
                {
                    //控制离心操作
                    if (v.z > 0)
                    {
                        if (keyStraight)
                        {
                            // Heading Right (+z), and only when z is already positive: driving
                            // straight just caps z at mUltimateValue.
                            v.z = Mathf.Clamp(v.z, 0, this.mUltimateValue);
                        }
                        else
                        {
                            // While drifting, z grows by addSpeed×deltaTime and the leftover -x
                            // speed shrinks toward 0 by clampSpeed×deltaTime. With addSpeed 5,
                            // clampSpeed 2.5, deltaTime 0.02 and a zero offset, (-20, y, 3)
                            // becomes (-19.95, y, 3.1).
                            v.z += Time.deltaTime * addSpeed;
                            v.z = Mathf.Clamp(v.z, 0, this.mUltimateValue - mOffsetValue);
                            v.x += Time.deltaTime * clampSpeed;
                            v.x = Mathf.Clamp(v.x, -this.mUltimateValue + mOffsetValue * 0.5f, 0);
                        }
                    }
                    break;
                }
            case MoveDir.Forward:
                {
                    //控制离心代码
                    if (v.x < 0)
                    {
                        if (keyStraight)
                        {
                            // Heading Forward (-x) mirrors the Right case: x is the heading axis
                            // and z is the one bled off.
                            v.x = Mathf.Clamp(v.x, -mUltimateValue, 0);
                        }
                        else
                        {
                            v.x -= Time.deltaTime * addSpeed;
                            v.x = Mathf.Clamp(v.x, -mUltimateValue + mOffsetValue, 0);
                            v.z -= Time.deltaTime * clampSpeed;
                            v.z = Mathf.Clamp(v.z, 0, this.mUltimateValue - mOffsetValue * 0.5f);
                        }
                    }
                    break;
                }
        }
        rigi.velocity = v;
    }
    private void ControlAngle()
    {
        Vector3 angle;

        Quaternion rota = transform.rotation;
        angle = rota.eulerAngles;
        switch (dir)
        {
            //设置当车子往右漂移，车身直行的时候，车尾/右横
            case MoveDir.Right:
                {						//往右
                                        //设置让车转为右边去
                    angle.y = 0;

                    break;
                }
            //设置当车子往前漂移，车身直行的时候，车头/左横
            case MoveDir.Forward:
                {
                    //往前
                    angle.y = -90;
                    break;
								}
        }
        // Rebuilding the rotation keeps pitch and roll and forces yaw to 0 or -90 by direction.
        transform.rotation = Quaternion.Euler(angle);
    }
    private void OnDrawGizmos()
    {
        // Editor-only gizmo of a unit ray down from the pivot; the ground raycast itself starts
        // 0.5 higher.
        Gizmos.DrawRay(new Ray(transform.position, Vector3.down));
    }
    public void SetHBUI()
    {
        // The amount is RandomHB / 5 rounded to 2 decimals, with a floor of 0.01. For example, 2.5
        // gives 0.5, and 0.03 gives 0.006, which rounds to 0.01.
        hbNum = (float)GameData.Dynamic.RandomHB() / 5.0f;
        hbNum = (float)System.Math.Round(hbNum, 2);
        if (hbNum < 0.01f)
        {
            hbNum = 0.01f;
        }

        // Closing the money page leads to the lose page, and only the super-bag button is shown.
        GetMoneyPage.typeQuit = UIPanelType.LOSE_PAGE;
        UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().superBagBtn.gameObject.SetActive(true);
        UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().doubleBtn.gameObject.SetActive(false);
        UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().cashBtn.gameObject.SetActive(false);
        GetMoneyPage.hbNum = hbNum;
        GetMoneyPage.keyADRW = "awj_hb_video";
        // The amount is sent in units of 1/10000, e.g. 0.5 becomes 5000; the callback ignores the
        // result.
        WeChatContral.Instance.PushCoins((int)(hbNum * 10000), GameData.Dynamic.LVCar, (bool callback) =>
        {
        });
        // Added to the stored red-bag balance right away, before the page text is set.
        GameData.Dynamic.HB += hbNum;
        UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("安慰红包");
    }
}
