/*
 * Singleton that ticks registered Timer objects each frame with Time.deltaTime, keyed by string.
 * Adding under an existing key ignores the passed timer. Instead it extends the stored timer by
 * its Duration, or resets it to Duration when isReturn is true.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimerManager : SingleMonoBehaviour<TimerManager>
{
    private List<Timer> _timers;
    private Dictionary<string, Timer> _timerDict;

    private void Awake()
    {
        _timers = new List<Timer>();
        _timerDict = new Dictionary<string, Timer>();
    }

    private void Update()
    {
        for (var i = 0; i < _timers.Count; i++)
        {
            _timers[i].OnUpdate(Time.deltaTime);
        }
    }

    /// <summary>
    /// 添加或叠加时间
    /// </summary>
    /// <param name="str"></param>
    /// <param name="timer"></param>
    /// <param name="isReturn">如果存在计时, 是否刷新计长 默认为 false  为true 则刷新计时 </param>
    public void AddTimer(string str, Timer timer, bool isReturn = false)
    {
        if (_timerDict.ContainsKey(str))
        {
            if (!isReturn)
            {
                _timerDict[str].LeftTime += _timerDict[str].Duration;
            }
            else
            {
                _timerDict[str].LeftTime = _timerDict[str].Duration;
            }
        }
        else
        {
            _timerDict.Add(str, timer);
            _timers.Add(timer);
        }
    }

    public void RemoveTimer(string str)
    {
        if (!_timerDict.ContainsKey(str))
        {
            return;
        }

        var temp = _timerDict[str];
        if (temp == null)
        {
            return;
        }

        // Both collections are updated together, so Update stops ticking the timer and the key can
        // be used again by a new AddTimer.
        if (_timers.Contains(temp))
        {
            _timers.Remove(temp);
        }

        if (_timerDict.ContainsKey(str))
        {
            _timerDict.Remove(str);
        }
    }

    public bool ContainsTimer(string key)
    {
        return _timerDict.ContainsKey(key);
    }

    public void ReMoveAllTimer()
    {
        // Swaps in new empty collections, so the old Timer objects are no longer ticked.
        _timers = new List<Timer>();
        _timerDict = new Dictionary<string, Timer>();
    }
}
