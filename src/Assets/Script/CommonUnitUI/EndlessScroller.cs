/*
 * Scrolls a list by moving this object's own transform. OnPress and OnDrag come from input:
 * dragging moves the list at once and records a speed. After release, Update keeps moving it with
 * that speed, shrinking it each frame until it stops. Move clamps every step to 0..scrollMax and
 * drops the speed at either edge.
 */
using UnityEngine;

/// <summary>
/// 縦に並んだリストのスクロール. ドラッグで transform の y を動かし (0 〜 totalHeight - windowHeight)、離すと慣性で流れる.
/// 子のリストアイテムは viewCount 個ぶんだけ作られ、見えない所に出たものは消される (InfiniteScrollItemBase).
/// </summary>
public class EndlessScroller : MonoBehaviour
{
	/// <summary>リスト全体の高さ.</summary>
	public float totalHeight = 0f;
	/// <summary>1項目の高さ.</summary>
	public float cellHeight = 100f;
	/// <summary>見えている範囲の高さ.</summary>
	public float windowHeight = 800f;
	/// <summary>慣性の減り方 (1秒あたりに残る割合).</summary>
	public float inertiaDamping = 0.05f;

	// 慣性が止まったとみなす速さ.
	private const float STOP_SPEED = 1f;

	private bool isPress = false;
	private float velocity = 0f;

	/// <summary>一度に見える項目の数 (前後の1つずつを含む).</summary>
	public int viewCount {
		get {
			if (cellHeight <= 0f) {
				return 0;
			}
			// Counts the cells that can show at once plus one more at each end. Window 800, cell
			// 100: 8 + 2 = 10; window 850: ceil(8.5) = 9, so 11.
			return Mathf.CeilToInt(windowHeight / cellHeight) + 2;
		}
	}

	/// <summary>スクロールできる一番下の位置.</summary>
	public float scrollMax {
		// A list shorter than the window gives 0, so it cannot scroll.
		get { return Mathf.Max(0f, totalHeight - windowHeight); }
	}

	/// <summary>押した(true)/離した(false).</summary>
	public void OnPress(bool _isDown)
	{
		isPress = _isDown;
		if (_isDown) {
			// Pressing stops any running inertia at once.
			velocity = 0f;
		}
	}

	/// <summary>ドラッグした量だけ動かします.</summary>
	public void OnDrag(Vector2 _delta)
	{
		Move(_delta.y);
		float deltaTime = Time.deltaTime;
		// The speed comes from the last drag step only; 30 units over a 0.016 s frame gives 1875
		// per second. A zero frame time gives 0.
		velocity = (deltaTime > 0f) ? _delta.y / deltaTime : 0f;
	}

	private void Update()
	{
		if (isPress || velocity == 0f) {
			return;
		}
		float deltaTime = Time.deltaTime;
		Move(velocity * deltaTime);
		// Damping is per second, so frame rate doesn't matter: 0.05 leaves 5% after one second,
		// e.g. 1000 falls to 50.
		velocity *= Mathf.Pow(inertiaDamping, deltaTime);
		// Below 1 unit per second the speed is set to 0, so Update returns early from then on.
		if (Mathf.Abs(velocity) < STOP_SPEED) {
			velocity = 0f;
		}
	}

	private void Move(float _dy)
	{
		Vector3 pos = transform.localPosition;
		float y = Mathf.Clamp(pos.y + _dy, 0f, scrollMax);
		// Reaching either end stops the inertia as well as the move.
		if (y == pos.y) {
			velocity = 0f;
			return;
		}
		transform.localPosition = new Vector3(pos.x, y, pos.z);
	}
}
