/*
 * Slides the direct children of this object in from 750 units to the left, one after another,
 * whenever the menu opens. OnEnable or Initialize sets the Start state and turns off the scene's
 * main UI cameras. LateUpdate's Start case builds one item per child, orders them top to bottom
 * and staggers their delays by 0.05 s. The Move case then eases each item until all report done,
 * and End clears the items and disables the component. OnDisable snaps any remaining items to
 * their final x and turns the cameras back on.
 */
using System.Collections.Generic;
using UnityEngine;
public class PageMenuSlideIn : MonoBehaviour
{
	public Easing.Equations equations = Easing.Equations.BackEaseOut;
	/// <summary>
	/// One entry per direct child, rebuilt at every Start and cleared at End and OnDisable.
	/// </summary>
	private List<PageMenuSlideInItem> cildItem = new List<PageMenuSlideInItem>();
	private State slideMode; // スライドインモード
	private float timer;	 // タイマー
	private bool isInit;	 // 初期化

	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }

	private const float wait = 0.0f;			// 初期待機
	private const float nextDelay = 0.05f;		// 次オブジェクトの遅延度
	private const float slideInTime = 0.25f;	// スライドにかかる時間

	public enum State
	{
		Non = 0,
		Start = 1,
		Move = 2,
		End = 3,
	}

	public class PageMenuSlideInItem
	{
		public float delay;						// オブジェクトが動く遅延
		public float slideInTime;				// スライドにかかる時間
		public Easing.Equations equations;
		public float cildFrom;					// from値
		public float cildTo = 0;				// to値
		public Transform cildItem = null;		// アイテム位置
		// 位置セット
		public bool Update(float timer)
		{
			bool isMove = true;

			// イージング用
			float outFrom;
			float outY;

			// 遅延オブジェクトの時間管理
			float localTimer = timer - delay;

			// A destroyed child returns false, which counts as finished.
			if (!cildItem)
				return false;

			outY = cildItem.localPosition.y;

			//---------------------------
			// 遅延状態
			if (localTimer < 0)
			{
				outFrom = cildFrom;
			}
			//---------------------------
			// スライド完了
			else if (localTimer > slideInTime)
			{
				outFrom = cildTo;
				isMove = false;
			}
			//---------------------------
			// スライド中
			else
			{
				outFrom = Easing.Solution(equations, localTimer, cildFrom, cildTo, slideInTime);
			}

			// アイテム位置の切り替え
			cildItem.localPosition = new Vector3(outFrom, outY);

			return isMove;
		}

		// メニューを抜けたときにスライド完了位置へ戻す
		public void Close()
		{
			if (!cildItem)
				return;

			float outFrom = cildTo;
			float outY = cildItem.localPosition.y;
			cildItem.localPosition = new Vector3(outFrom, outY);
		}
	}

	void Awake()
	{
		slideMode = State.Non;
	}

	void OnEnable()
	{
		// Initializes only when idle and a current scene cache exists, since Initialize calls into
		// that cache.
		if (slideMode == State.Non && sm.GetNowSceneCache() != null)
		{
			Initialize();
		}
	}

	void OnDisable()
	{
		// Snapping every item to cildTo means a menu closed mid-slide leaves no child off screen.
		foreach (var s in cildItem)
		{
			s.Close();
		}
		cildItem.Clear();

		slideMode = State.Non;
		// Turns back on the main UI cameras that Initialize turned off.
		sm.GetNowSceneCache().SetEnableMainUICamera(true);
	}

	public void Initialize()
	{
		// Re-enables the component, because End disables it and LateUpdate would not run
		// otherwise.
		this.enabled = true;
		isInit = false;
		slideMode = State.Start;
		cildItem.Clear();
		sm.GetNowSceneCache().SetEnableMainUICamera(false);
		scroller = GetComponent<EndlessScroller>();
	}

	public bool isEndState { get { return (slideMode == State.End || slideMode == State.Non); } }

	private EndlessScroller scroller;

	public void ResetPosition()
	{
		if (scroller)
		{
			// Moves the scroller 750 units to the left on x; the Move case later puts it back at
			// the origin.
			scroller.transform.localPosition = new Vector3(-750f, 0);
		}
	}

	private void LateUpdate()
	{
		switch (slideMode)
		{
			case State.Start:
				// Enumerating a Transform visits only its direct children.
				foreach (Transform child in transform)
				{
					var item = new PageMenuSlideInItem
					{
						slideInTime = slideInTime,										// スライド時間
						equations = equations,											// イージング指定
						cildFrom = child.localPosition.x - 750.0f,						// from値は画面外位置
						cildTo = child.localPosition.x,									// to値は初期位置
						cildItem = child,												// アイテムの設定
					};
					cildItem.Add(item);
					
					// Each child is parked at x = -750, while its start value is x - 750. A child
					// at x = 100 first jumps to -750, then moves to -650 on the first Move frame.
					child.localPosition = new Vector3(-750.0f, child.localPosition.y);			// 開始位置にパーツをセットする
				}
				
				// 上順に並ぶのでソートで順番を決めておく
				cildItem.Sort((PageMenuSlideInItem a, PageMenuSlideInItem b) =>
				{
					// Higher y sorts first: with a at 120 and b at 40, 40 - 120 = -80 puts a
					// first. The cast truncates, so children less than 1 unit apart compare equal.
					return (int)(b.cildItem.localPosition.y - a.cildItem.localPosition.y);
				});

				int i = 0;
				foreach (var item in cildItem)
				{
					// With wait at 0, the delays run 0, 0.05, 0.10 and so on, in sorted order.
					item.delay = wait + (nextDelay * i);			// 遅延をセットする
					i++;
				}

				timer = 0;
				slideMode = State.Move;
				break;

			case State.Move:
				bool isFinish = true;

				if(scroller && !isInit) {
					isInit = false;
					// Each Move frame puts an attached scroller back at the origin, undoing
					// ResetPosition's offset.
					scroller.transform.localPosition = Vector3.zero;
				}

				foreach (var item in cildItem)
				{
					// セット処理
					if (item.Update(timer))
						isFinish = false;
				}
				if (isFinish)
					slideMode = State.End;

				// The timer advances after the items update, so the first Move frame uses time 0.
				timer += Time.deltaTime;
				break;

			case State.End:
				cildItem.Clear();
				slideMode = State.Non;
				// Disabling the component runs OnDisable, which turns the main UI cameras back on.
				this.enabled = false;
				break;
		}
	}
}
