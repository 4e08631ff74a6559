using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace LotteryExtension
{
    /// <summary>
    /// The carousel draw: steps the highlight through the items and lands on the target.
    /// </summary>
    public static class LotteryAni
    {
        /// <summary>
        /// The item highlighted now. The one property for every draw, so subscribers made before a
        /// draw see it.
        /// </summary>
        public static ReactiveProperty<Transform> mLunboingTrans = new ReactiveProperty<Transform>();

        private static IDisposable mLunboDisposable;

        /// <summary>
        /// 轮播动画: steps highlights spread evenly over seconds, the last one on target, then
        /// onDone. The start is counted back from the target so the steps run in item order,
        /// e.g. 5 items, target index 2 and 20 steps start at index 3.
        /// </summary>
        public static ReactiveProperty<Transform> PlayLunboAni(List<Transform> items, Transform target, int steps, float seconds, Action onDone)
        {
            // A new draw stops one still running.
            if (mLunboDisposable != null)
            {
                mLunboDisposable.Dispose();
                mLunboDisposable = null;
            }

            int count = items.Count;
            int targetIndex = items.IndexOf(target);
            if (steps < 1)
            {
                steps = 1;
            }
            int step = 0;

            mLunboDisposable = Observable.Interval(TimeSpan.FromSeconds(seconds / steps)).Subscribe(_ =>
            {
                step++;
                if (step < steps && count > 0)
                {
                    int index = ((targetIndex - steps + step) % count + count) % count;
                    mLunboingTrans.Value = items[index];
                    return;
                }

                if (mLunboDisposable != null)
                {
                    mLunboDisposable.Dispose();
                    mLunboDisposable = null;
                }
                mLunboingTrans.Value = target;
                if (onDone != null)
                {
                    onDone();
                }
            });

            return mLunboingTrans;
        }
    }
}
