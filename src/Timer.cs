using System;

/// <summary>
/// A countdown ticked by TimerManager. While time is left each tick calls the update action; when
/// it runs out the complete action is called once. Adding time again starts it over.
/// </summary>
public class Timer
{
    public string Name;
    /// <summary>
    /// 计时总长 (秒)
    /// </summary>
    public float Duration;
    /// <summary>
    /// 剩余时间 (秒)
    /// </summary>
    public float LeftTime;

    private Action onUpdate;
    private Action onComplete;
    private bool isComplete = false;

    public Timer(float duration, Action onUpdate, Action onComplete) : this(null, duration, onUpdate, onComplete)
    {
    }

    public Timer(string name, float duration, Action onUpdate, Action onComplete)
    {
        Name = name;
        Duration = duration;
        LeftTime = duration;
        this.onUpdate = onUpdate;
        this.onComplete = onComplete;
    }

    public void OnUpdate(float deltaTime)
    {
        if (isComplete)
        {
            // Time added after the end (TimerManager.AddTimer) runs it again.
            if (LeftTime <= 0)
            {
                return;
            }
            isComplete = false;
        }

        if (LeftTime > 0)
        {
            LeftTime -= deltaTime;
            if (onUpdate != null)
            {
                onUpdate();
            }
        }

        if (LeftTime <= 0)
        {
            isComplete = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
