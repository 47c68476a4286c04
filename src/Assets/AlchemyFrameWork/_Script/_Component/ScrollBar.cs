/*
 * Lays out a scrollbar handle and its frame on every frame from start, end, height, top and
 * padding. The sizes, positions and color captured in Start serve as the base for that layout.
 * BarActive is set to false at the top of each Update, so the wider, gray-tinted layout is not
 * reached there.
 */
using UnityEngine;

/// <summary>
/// スクロールバー制御クラス
/// </summary>
public class ScrollBar : MonoBehaviour {
	private const float barExtSize = 18f;

	public UISprite frameSprite;	// スクロールバー用フレーム
	public UISprite barSprite;		// スクロールバーのハンドル
	public float start;				// スクロールバーの表示開始位置(1.0f = 0%表示 0.0f = 100%表示)
	public float end = 1f;			// スクロールバーの表示終了位置
	public float height = 1f;		// スクロールバーの表示幅
	public float top;				// スクロールバー表示開始地点
	public float padding = 3f;		// フレームのパディング

	private Vector3 orgBarPosition;
	private Vector3 orgBarScale;
	private Vector3 orgFramePosition;
	private Vector3 orgFrameScale;
	private Color orgBarColor;

	private Color onColor = Color.gray;
	private Color offColor = Color.white;

	public bool BarActive { get; set; }

	private void Start() {
		orgBarPosition = barSprite.transform.localPosition;
		orgBarScale = barSprite.transform.localScale;
		orgFramePosition = frameSprite.transform.localPosition;
		orgFrameScale = frameSprite.transform.localScale;
		orgBarColor = barSprite.color;
	}

	private void Update() {
		// 暫定的にフリック入力を受け付けるとスクロールバーを消すように変更
		BarActive = false;
		// The handle's y is top minus height times start. With top 100, height 200 and start 0.25,
		// that gives y = 50.
		barSprite.transform.localPosition = new Vector3(orgBarPosition.x - (BarActive ? barExtSize / 2f : 0f), top - height * Mathf.Clamp(start, 0f, 1f), orgBarPosition.z);
		barSprite.width = (int)orgBarScale.x + (BarActive ? (int)barExtSize : 0);
		// The fraction is clamped to at least 0.01, so the handle keeps some height. With end 0.75
		// and start 0.25 it is 100 of 200.
		barSprite.height = (int)(height * Mathf.Clamp(end - start, 0.01f, 1f));
		frameSprite.transform.localPosition = new Vector3(orgFramePosition.x - (BarActive ? barExtSize / 2f : 0f), top + padding, orgFramePosition.z);
		frameSprite.width = (int)orgFrameScale.x + (BarActive ? (int)barExtSize : 0);
		// The frame extends by padding above and below, so a height of 200 with padding 3 gives
		// 206.
		frameSprite.height = (int)(height + padding * 2f);
		Color color = orgBarColor * (BarActive ? onColor : offColor);
		// Only the RGB is tinted; the bar's current alpha is kept.
		barSprite.color = new Color(color.r, color.g, color.b, barSprite.color.a);
	}
}
