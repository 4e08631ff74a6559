/*
 * Lazily created singleton that pools UI animation objects under a Coin_FlowerAni object on the
 * Canvas and flies them across the screen using DOTween tweens and UniRx timers. Init must be
 * called first: it loads the coin prefab, creates the parent and caches the gold bar icon as the
 * coins' target. Each play method staggers its items 0.1 s apart, pops each in at a random offset,
 * holds it, then moves it to a target and hides it. Every delay and duration is multiplied by
 * Time.timeScale and PlayAniSpeed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UniRx;

public class Coins_Flower
{
	private static Coins_Flower mInstance;
	public static Coins_Flower Instance {
		get { 
			if (mInstance == null)
			{
				mInstance = new Coins_Flower();
			}
			return mInstance;
		}
	}
	private GameObject CoinsPre;
	private GameObject FlowerPre;
	private GameObject ConvertCoinPre;
	private Transform CoinsTargetPoint;
	private List<GameObject> CoinsList;
	private List<GameObject> ConverList;
	private List<GameObject> FlowerList;

	/// <summary>
	/// Scale the coins grow to as they appear.
	/// </summary>
	private Vector3 ShowScale = new Vector3(1.5f, 1.5f, 1.5f);
	/// <summary>
	/// Multiplies every delay and tween duration, so 0.5 halves them.
	/// </summary>
	private float PlayAniSpeed = 0.5f;
	public GameObject Parent { get; private set; }
	public void Init()
	{
		CoinsPre = Resources.Load<GameObject>("Prefab/UI/Ani_Coins");
		Parent = new GameObject("Coin_FlowerAni");
		Parent.AddComponent<RectTransform>();
		Parent.transform.SetParent(GameObject.Find("Canvas").transform);
		Parent.transform.localPosition = Vector3.zero;
		Parent.transform.localScale = Vector3.one;
		// The coins' target is found by a fixed path under the Canvas, so that panel must already
		// exist when Init runs.
		CoinsTargetPoint = GameObject.Find("Canvas").transform.Find("FP(Clone)/BG/Assets/GoldBar/Frame/Icon");



		// Ten coins are created once and reused by every play; each gets its own Canvas with
		// sorting order 10 so it draws above other UI.
		if (CoinsPre != null)
		{
			CoinsList = new List<GameObject>(10);
			for (int i=0; i<10; i++)
			{
				GameObject item = GameObject.Instantiate(CoinsPre, Parent.transform, false);
				CoinsList.Add(item);
				item.transform.HideCanvasGroup();
				Canvas canvas = item.gameObject.AddComponent<Canvas>();
				canvas.overrideSorting = true;
				canvas.sortingOrder = 10;
			}
		}
		if (ConvertCoinPre != null)
		{
			ConverList = new List<GameObject>(10);
			for (int i = 0; i < 10; i++)
			{
				GameObject item = GameObject.Instantiate(ConvertCoinPre, Parent.transform, false);
				ConverList.Add(item);
				item.transform.HideCanvasGroup();
			}
		}
		if (FlowerPre != null)
		{
			FlowerList = new List<GameObject>(10);
			for (int i = 0; i < 10; i++)
			{
				GameObject item = GameObject.Instantiate(FlowerPre, Parent.transform, false);
				FlowerList.Add(item);
				item.transform.HideCanvasGroup();
			}
		}
	}
	/// <summary>
	/// Fires the callback with true; returns at once if Init has not created Parent.
	/// </summary>
	public void PlayCoinAni(Action<bool> callback = null)
	{
		if (Parent == null)
		{
			return;
		}
		Vector3 starPoint = Vector3.zero;
		// Moving Parent to the last sibling draws the animation over the rest of the Canvas.
		Parent.transform.SetAsLastSibling();
		int mLastIndex = -1;
		for (int i = 0; i < CoinsList.Count; i++)
		{
			GameObject item = CoinsList[i];
			if (i == (CoinsList.Count - 1))
			{
				mLastIndex = i;
			}
			// With 10 coins at timeScale 1 and speed 0.5, coin i appears at 0.05·i s, holds 0.75 s
			// and flies 0.25 s, so the last one lands about 1.45 s after the call.
			Observable.Timer(TimeSpan.FromSeconds(i * 0.1f * Time.timeScale * PlayAniSpeed)).Subscribe(_ =>
			{
				item.transform.localScale = Vector3.zero;
				item.ShowCanvasGroup();
				item.transform.DOScale(ShowScale, 0.5f * Time.timeScale * PlayAniSpeed);
				// Each coin starts within ±50 units of Parent's local origin, since starPoint
				// stays zero.
				item.transform.localPosition = starPoint + new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(-50f, 50f));
				Observable.Timer(TimeSpan.FromSeconds(1.5 * Time.timeScale * PlayAniSpeed)).Subscribe(_1 =>
				{
					item.transform.DOMove(CoinsTargetPoint.position, 0.5f * Time.timeScale * PlayAniSpeed).OnComplete(()=> 
					{
						item.HideCanvasGroup();
						// Only the last coin calls back, once it lands. mLastIndex is only there to
						// rule out pools of size 1 or less.
						if (mLastIndex > 0 && item == CoinsList[mLastIndex] && callback != null)
						{
							callback(true);
						}
					});
				});
			});
		}
	}
	/// <summary>
	/// Same animation as the overload above, for a callback that takes no argument.
	/// </summary>
	public void PlayCoinAni(Action callback)
	{
		if (Parent == null)
		{
			return;
		}
		Vector3 starPoint = Vector3.zero;
		Parent.transform.SetAsLastSibling();
		int mLastIndex = -1;
		for (int i = 0; i < CoinsList.Count; i++)
		{
			GameObject item = CoinsList[i];
			if (i == (CoinsList.Count - 1))
			{
				mLastIndex = i;
			}
			Observable.Timer(TimeSpan.FromSeconds(i * 0.1f * Time.timeScale * PlayAniSpeed)).Subscribe(_ =>
			{
				item.transform.localScale = Vector3.zero;
				item.ShowCanvasGroup();
				item.transform.DOScale(ShowScale, 0.5f * Time.timeScale * PlayAniSpeed);
				item.transform.localPosition = starPoint + new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(-50f, 50f));
				Observable.Timer(TimeSpan.FromSeconds(1.5 * Time.timeScale * PlayAniSpeed)).Subscribe(_1 =>
				{
					item.transform.DOMove(CoinsTargetPoint.position, 0.5f * Time.timeScale * PlayAniSpeed).OnComplete(()=>
					{
						item.HideCanvasGroup();
						// As above, only the last coin calls back, once it lands.
						if (mLastIndex > 0 && item == CoinsList[mLastIndex] && callback != null)
						{
							callback();
						}
					});
				});
			});
		}
	}

	/// <summary>
	/// Works on any list and target, grows items to scale 1 instead of ShowScale, and has no
	/// callback.
	/// </summary>
	private void PlayerCoinsAni(List<GameObject> mList,Vector3 targetPos)
	{
		Vector3 starPoint = Vector3.zero;
		Parent.transform.SetAsLastSibling();
		for (int i = 0; i < mList.Count; i++)
		{
			GameObject item = mList[i];
			Observable.Timer(TimeSpan.FromSeconds(i * 0.1f * Time.timeScale * PlayAniSpeed)).Subscribe(_ =>
			{
				item.transform.localScale = Vector3.zero;
				item.ShowCanvasGroup();
				item.transform.DOScale(Vector3.one, 0.5f * Time.timeScale * PlayAniSpeed);
				item.transform.localPosition = starPoint + new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(-50f, 50f));
				Observable.Timer(TimeSpan.FromSeconds(1.5 * Time.timeScale * PlayAniSpeed)).Subscribe(_1 =>
				{
					item.transform.DOMove(targetPos, 0.5f * Time.timeScale * PlayAniSpeed).OnComplete(()=> 
					{
						item.HideCanvasGroup();
					});
				});
			});
		}
	}
    /// <summary>
    /// number is capped at the flower pool size; the target is the helper panel's icon when that
    /// panel is shown, otherwise the in-game helper anchor, and the method logs an error and stops
    /// if the chosen target is missing.
    /// </summary>
    public void PlayerFlowerAni(Vector3 startPoint,int number)
    {
		Transform mParent;
		Parent.transform.SetAsLastSibling();
		number = number > FlowerList.Count ? FlowerList.Count : number;
		
		Transform mParent_new = GameObject.Find("UIPanelCavas").transform.Find("HelperPanel(Clone)");
		if (mParent_new != null && mParent_new.IsShowCanvasGroup())
		{
			mParent = mParent_new.Find("BG/ShowProp/Icon");
		}
		else
		{
			mParent = GameObject.Find("Canvas").transform.Find("GameView/UI/Anchor_Bottom/Helper");
		}
		if (mParent == null)
		{
			Debug.LogError("kong");
			return;
		}
		for (int i = 0; i < number; i++)
        {
			GameObject item = FlowerList[i];
			Observable.Timer(TimeSpan.FromSeconds(i * 0.1f * Time.timeScale * PlayAniSpeed)).Subscribe(_ =>
			{
				item.transform.localScale = Vector3.zero;
				item.ShowCanvasGroup();
				item.transform.DOScale(Vector3.one, 0.5f * Time.timeScale * PlayAniSpeed);
				item.transform.localPosition = startPoint + new Vector3(UnityEngine.Random.Range(-50f, 50f),UnityEngine.Random.Range(-50f, 50f));
				// Here the hold grows with the count, so every flower is out before the first one
				// leaves; for example, 5 flowers at speed 0.5 wait (0.5 + 0.5) × 0.5 = 0.5 s,
				// while the last appears at 0.2 s.
				Observable.Timer(TimeSpan.FromSeconds((0.5 + number * 0.1f) * Time.timeScale * PlayAniSpeed)).Subscribe(_1 =>
				{
					item.transform.DOMove(mParent.position, 0.5f * Time.timeScale * PlayAniSpeed).OnComplete(()=>
					{
						item.HideCanvasGroup();
					});
				});
			});
        }
    }
}
