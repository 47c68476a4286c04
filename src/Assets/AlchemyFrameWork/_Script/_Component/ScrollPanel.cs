/*
 * Ties a clipped UIPanel to a Tween and to ScrollView objects. Awake records the panel's original
 * clip range and position. The CreateScrollView overloads build views from these stored values.
 * SetOffset and SetClipRange move the clip window relative to the same values, and ResetClipRange
 * restores them. UpdateEnable shows or hides the panel to match the tween. It does this either by
 * toggling the GameObject or, when onlyHide is set, by disabling the panel, its alpha and its
 * widgets.
 */
using UnityEngine;

/// <summary>
/// スクロールパネルの最大スクロール量調整クラス
/// UIPanelのクリッピングを使用し、スクロールビューのスクロールロジックの制御を行う
/// </summary>
public class ScrollPanel : MonoBehaviour {

	/// <summary>
	/// 生成物の子要素
	/// </summary>
	public UIPanel                  panel;
	public Tween                    tween;
	/// <summary>
	/// 生成される子要素の基準を決めるもの
	/// </summary>
	public Transform                scrollRoot;
	/// <summary>
	/// スクロールで生成するオブジェクトを配置する親Transform
	/// </summary>
	public Transform                objectRoot;
	/// <summary>
	/// 表示する際、一斉に反映するか(パフォーマンス改善用に設置)
	/// </summary>
	public bool                     atOnceSort;
	/// <summary>
	/// SetActiveではなく、Hideするか
	/// </summary>
	public bool                     onlyHide;

	/// <summary>
	/// Filled once, on the first onlyHide toggle, with the panel's widgets after a Refresh.
	/// </summary>
	public BetterList<UIWidget>     widgetsList = new BetterList<UIWidget>();


	/// <summary>
	/// Reports visibility through whichever mechanism onlyHide selects, so it can be compared
	/// against the tween's isAlive.
	/// </summary>
	private bool IsEnable{
		get{
			if( onlyHide )
				return panel.enabled;
			else
				return gameObject.activeSelf;
		}
	}

	private bool IsOn{ get; set; }
	private bool IsInit{ get; set; }

	private Vector4 clipRange;
	private Vector3 panelPosition;

	private void Awake() {
		// The stored clipRange and panelPosition are the base for every later clip calculation.
		// Because of this, calling SetOffset(0,10) twice leaves y at +10, not +20.
		objectRoot.gameObject.SetActive( true );
		clipRange = panel.clipRange;
		panelPosition = panel.transform.localPosition;
	}

	private void SetEnable( Tween tween ) {
		var enable = tween.isAlive;
		var active = tween.IsActive;

		// Handlers are attached only when isOn changes while the tween is active. OnTweenIn and
		// OnTweenOut then remove themselves, so each runs once per change.
		if( active && (this.IsOn != tween.isOn) ) {
			this.IsOn = tween.isOn;
			if( tween.isOn ) {
				this.panel.widgetsAreStatic = false;
				tween.callWhenTweenIn += OnTweenIn;
			} else {
				this.panel.widgetsAreStatic = false;
				tween.callWhenTweenOut += OnTweenOut;
			}
		}

		if( IsEnable != enable ) {
			if( onlyHide ) {
				if( !IsInit ) {
					IsInit = true;
					panel.Refresh();
					foreach( var widget in this.panel.widgets ) {
						this.widgetsList.Add( widget );
					}
				}
				// Hiding disables the panel and every collected widget and sets alpha to 0, while
				// the GameObject stays active.
				panel.enabled = enable;
				panel.alpha = enable ? 1f : 0f;
				foreach( var widget in this.widgetsList ) {
					widget.enabled = enable;
				}
			} else {
				gameObject.SetActive( enable );
			}
		}
	}

	private void OnTweenIn() {
		tween.callWhenTweenIn -= OnTweenIn;
	}

	private void OnTweenOut() {
		// Widgets are made static again only after the out-tween finishes.
		panel.widgetsAreStatic = true;
		tween.callWhenTweenOut -= OnTweenOut;
	}

	public void UpdateEnable() {
		this.SetEnable( tween );
	}

	/// <summary>
	/// このリストのClipオフセットを設定します
	/// </summary>
	/// <param name="offset"></param>
	public void SetOffset( Vector2 offset ) {
		panel.clipRange = new Vector4(
			clipRange.x + offset.x, clipRange.y + offset.y,
			clipRange.z,
			clipRange.w
			);
	}

	/// <summary>
	/// ScrollViewの情報を反映して表示位置を変更します
	/// </summary>
	/// <param name="scrollView"></param>
	public void SetClipRange( ScrollView scrollView ) {
		panel.clipRange = new Vector4(
			clipRange.x, scrollView.viewTop - scrollView.viewHeight / 2f - panelPosition.y - panel.transform.localPosition.y,
			clipRange.z,
			scrollView.viewHeight
		);
	}

	/// <summary>
	/// 反映されたデータを初期化して、表示位置を戻します
	/// </summary>
	public void ResetClipRange() {
		panel.clipRange = clipRange;
		panel.transform.localPosition = panelPosition;
	}

	/// <summary>
	/// このPanelから、ScrollViewを作成します
	/// </summary>
	/// <returns></returns>
	public ScrollView CreateScrollView() {
		// viewTop is the clip region's top edge (center plus half the height), shifted by
		// scrollRoot. With y 0, w 600 and scrollRoot y 20, that gives 320.
		var viewTop = clipRange.y + (clipRange.w / 2f) + scrollRoot.localPosition.y;
		var viewHeight = clipRange.w;

		return new ScrollView( panel.transform, viewTop, viewHeight, 0f, 0f, 0f );
	}

	/// <summary>
	/// ViewTop・ViewHeightを拡張してスクロ－ルビューを作成する関数
	/// </summary>
	/// <param name="deltaViewTop"></param>
	/// <param name="deltaViewHeight"></param>
	/// <returns></returns>
	public ScrollView CreateScrollView( int deltaViewTop, int deltaViewHeight ){
		var viewTop = clipRange.y + ( clipRange.w / 2f ) + scrollRoot.localPosition.y;
		var viewHeight = clipRange.w;

		return new ScrollView( panel.transform, viewTop + deltaViewTop, viewHeight + deltaViewHeight, 0f, 0f, 0f );
	}

	/// <summary>
	/// 表示する最大スクロール量を指定して、ScrollViewを作成します
	/// </summary>
	/// <param name="scrollHeight"></param>
	/// <returns></returns>
	public ScrollView CreateScrollView( int scrollHeight ) {
		var viewTop = clipRange.y + ( clipRange.w / 2f ) + scrollRoot.localPosition.y;
		var viewHeight = clipRange.w;

		// Passes the part of scrollHeight beyond the visible height, for example 1000 - 600 = 400.
		return new ScrollView( panel.transform, viewTop, viewHeight, scrollHeight - viewHeight, 0f, 0f );
	}
}
