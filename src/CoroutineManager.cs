/*
 * Singleton host that runs timed loops for other objects: periodic gold output for a parked car,
 * the double-reward countdown, a save-time heartbeat and effect auto-hiding. Each Start method
 * returns its Coroutine so callers can keep it and later pass it to MyStopCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 做为协程的管理器
/// </summary>
public class CoroutineManager : MonoBehaviour
{
    static public CoroutineManager Instance;

    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// 协程每隔一段时间调用一次产出金币方法
    /// </summary>
    /// <returns></returns>
    IEnumerator CoroutineCarAddGold(UICarParking car)
    {
        // Counts down the car's own field, so the remaining time lives on the car. After each
        // payout the timer resets to its max, so the loop only ends if that max is not positive or
        // when the coroutine is stopped.
        while (car.secIntervalProduceGold > 0)
        {
            car.secIntervalProduceGold -= Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
            if (car.secIntervalProduceGold <= 0)
            {
                //重置该时间
                car.secIntervalProduceGold = car.secIntervalProduceGoldMax;
                SpawnPoolManager.Instance.GetEffAddGold().GetComponent<EffAddGold>().Show(car.numOutputGold, car.transform.parent);
            }
        }
    }
    public Coroutine StartCoroutineEffAddGold(UICarParking car)
    {
        return StartCoroutine(CoroutineCarAddGold(car));
    }
    /// <summary>
    /// 双倍收益的协程
    /// </summary>
    /// <returns></returns>
    IEnumerator CoroutineDoubleProduceGold(BoxDoubleReward box, UIFPBottom btns)
    {
        WaitForSeconds delay = new WaitForSeconds(1);
        // Ticks once per scaled second and saves after each decrement. The bottom bar shows the
        // value before the decrement and the box shows the value after, e.g. 10 then 9.
        while (GameData.Dynamic.secDoubleReward > 0)
        {
            UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).bottom.SetDoubleRewardCountdown(GameData.Dynamic.secDoubleReward);
            GameData.Dynamic.secDoubleReward--;
            GameData.Dynamic.SaveSecDoubleReward();
            box.SetTextTime(GameData.Dynamic.secDoubleReward);
            yield return delay;
        }
        // When the count runs out, gold speed is recalculated and the double-reward UI is stopped.
        GameData.Dynamic.secDoubleReward = 0;
        UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).SetGoldSpeed();
        UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).bottom.StopDoubleReward();
        UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).stage.HideDoubleReward();

    }
    public Coroutine StartCoroutineDoubleProduceGold(BoxDoubleReward box, UIFPBottom btns)
    {
        return StartCoroutine(CoroutineDoubleProduceGold(box, btns));
    }
    IEnumerator CoroutineSaveTime()
    {
        while (true)
        {
            // Realtime waits keep saving every 2 s even when timeScale is 0, such as during the
            // level 1 pause.
            yield return new WaitForSecondsRealtime(2);
            GameData.Dynamic.SaveTime();
        }
    }
    public Coroutine StartCoroutineSaveTime()
    {
        return StartCoroutine(CoroutineSaveTime());
    }
    IEnumerator CoroutineEffAutoDisable(EffAutoDisable eff)
    {
        while (eff.secShow > 0)
        {
            yield return new WaitForSecondsRealtime(Time.deltaTime);
            // Counts down unscaled time, so the effect hides on schedule even while the game is
            // paused.
            eff.secShow -= Time.unscaledDeltaTime;
        }
        eff.Hide();
    }
    public Coroutine StartCoroutineEffAutoDisable(EffAutoDisable eff)
    {
        return StartCoroutine(CoroutineEffAutoDisable(eff));
    }
    public void MyStopCoroutine(Coroutine c)
    {
        if (c != null)
        {
            StopCoroutine(c);
        }
    }
}
