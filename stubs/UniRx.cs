// Stand-in for UniRx: ReactiveProperty (notifies on change and on subscribe), Subscribe with an action,
// Observable.Timer / Interval / EveryUpdate on the engine's frame clock (scaled time, as UniRx's main-thread
// scheduler), and AddTo, which ends a subscription when its object is destroyed.
using System;
using System.Collections.Generic;
using Headless;
using UnityEngine;

namespace UniRx
{
    public class ReactiveProperty<T> : IObservable<T>
    {
        T value;
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                foreach (var o in observers.ToArray()) o.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            observer.OnNext(value);
            return new Subscription(() => observers.Remove(observer));
        }

        public override string ToString() => value?.ToString() ?? "null";
    }

    sealed class Subscription : IDisposable
    {
        Action dispose;
        public Subscription(Action dispose) { this.dispose = dispose; }
        public void Dispose() { dispose?.Invoke(); dispose = null; }
    }

    sealed class ActionObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        public ActionObserver(Action<T> onNext) { this.onNext = onNext; }
        public void OnNext(T value) => onNext(value);
        public void OnError(Exception error) => Engine.LogException(error);
        public void OnCompleted() { }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new ActionObserver<T>(onNext));
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            (gameObject.disposeOnDestroy ??= new List<IDisposable>()).Add(disposable);
            return disposable;
        }
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable => disposable.AddTo(component.gameObject);
    }

    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime) => new Clocked((float)dueTime.TotalSeconds, -1);
        public static IObservable<long> Interval(TimeSpan period) => new Clocked((float)period.TotalSeconds, (float)period.TotalSeconds);
        public static IObservable<long> EveryUpdate() => new Clocked(0, 0);

        // Fires after `due` seconds, then every `period` seconds; period < 0 fires once, 0 every frame.
        sealed class Clocked : IObservable<long>
        {
            readonly float due, period;
            public Clocked(float due, float period) { this.due = due; this.period = period; }
            public IDisposable Subscribe(IObserver<long> observer) => FrameClock.Add(due, period, observer);
        }
    }

    /// <summary>The frame-clock side of the observables, ticked by the engine once a frame.</summary>
    internal static class FrameClock
    {
        sealed class Entry { public double at; public float period; public long count; public IObserver<long> observer; public bool done; }
        static readonly List<Entry> entries = new List<Entry>();

        internal static IDisposable Add(float due, float period, IObserver<long> observer)
        {
            var e = new Entry { at = Time.timeD + due, period = period, observer = observer };
            if (period == 0) e.at = double.NegativeInfinity;
            entries.Add(e);
            return new Subscription(() => { e.done = true; entries.Remove(e); });
        }

        internal static void Tick()
        {
            foreach (var e in entries.ToArray())
            {
                if (e.done || Time.timeD + 1e-6 < e.at) continue;
                try { e.observer.OnNext(e.count++); }
                catch (Exception ex) { Engine.LogException(ex); }
                if (e.period < 0) { e.done = true; e.observer.OnCompleted(); entries.Remove(e); }
                else if (e.period > 0) e.at += e.period;
            }
        }
    }
}
