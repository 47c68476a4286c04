/*
 * Shows a home banner in a rolling list and, every frame, scales and tints it by how far the
 * list's scroll view is from this banner's own slot. Initialize stores the server data and texture
 * and reads the HomeBannerRollListAdviser, whose itemSize and position fix that slot. SetRate then
 * sets how many slots the effect spans. Update does nothing until Initialize has set isInitialize.
 * Taps pass the data to UIManager.OnClickHomeBanner.
 */
using UnityEngine;

public class BannerHomeBase : MonoBehaviour
{
	//-------------------------------------------------
	// Inspector
	//-------------------------------------------------
	/// 自身のID
	public int index;

	public UITexture uiTexture;
	public UISprite frame;
	public UISprite bg;

	// サーバーから受け取ったデータ
	public Net.BannerData data;

	//-------------------------------------------------
	// member variable
	//-------------------------------------------------

	/// <summary>
	/// スクロールビュー
	/// </summary>
	HomeBannerRollListAdviser rollListAdviser;

	//-------------------------------------------------
	// member properety
	// 分かりやすくするための糖衣構文
	//-------------------------------------------------
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
	public UIManager um { get { return SingleObject<UIManager>.instance; } }

	public bool isInitialize { get; private set; }

	//-------------------------------------------------
	// member function
	//-------------------------------------------------

	/// <summary>
	/// 管理クラスのセット
	/// 画像のセット
	/// </summary>
	public void Initialize(HomeBannerRollListAdviser _rollListAdviser, Net.BannerData _bannerData, int _index)
	{

		// サーバーから受け取ったデータをメンバ変数に
		data = _bannerData;

		// 画像のセット
		if(ed.homeBanners.ContainsKey((uint)data.banner_id)){
			index = _index;
			Texture2D texture2D = ed.homeBanners[(uint)data.banner_id];
			uiTexture.mainTexture = texture2D;
			uiTexture.material = ResourceManager.CreateMaterial(texture2D);
			uiTexture.width = 490;
			uiTexture.height = 110;

			gameObject.AddComponent<UIDragScrollView>();
		} else {
			DestroyObject(gameObject);
		}

		transform_ = transform;
		rollListAdviser = _rollListAdviser;
		range = rollListAdviser.itemSize;
		// from_ is the scroll x at which this banner is centred: with the adviser at x 0, itemSize
		// 500 and index 1 it is -500.
		from_ = rollListAdviser.transform.localPosition.x - index * rollListAdviser.itemSize;
		isInitialize = true;
	}

	public void SetRate(int num)
	{
		// Until this is called, rate_ stays 0, so val is 0 and the banner stays full size and
		// white.
		rate_ = 1.0f / (range * num);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		if (!isInitialize)	{		//初期化完了していない
			return;
		}
		
		//イベント、ガチャバナー拡大縮小用
		float val = (rollListAdviser.scrollView.localPosition.x - from_) * rate_;
		float sin = Mathf.Sin(val * Mathf.PI);
		float zoom = 1 - Mathf.Abs(sin * 0.4f);//縮小率の設定
		// Scale never drops below 0.7. The tint below turns gray once zoom is under 0.85, that is
		// once the absolute value of sin exceeds 0.375.
		transform_.localScale = (zoom >= 0.7f) ? new Vector3(zoom, zoom, 1f) : new Vector3(0.7f, 0.7f, 1f);


		//バナー、フレーム、背景の色を変化
		uiTexture.color = (zoom >= 0.85f) ? Color.white : Color.gray;
		frame.color = (zoom >= 0.85f) ? Color.white : Color.gray;
		bg.color = (zoom >= 0.85f) ? Color.white : Color.gray;
	}

	/// <summary>
	/// バナーを押された時の処理
	/// </summary>
	public void OnClickHomeBanner()
	{
		um.OnClickHomeBanner(data);
	}

	// 処理速度改善用変数
	public float maxInv;

	float range;
	Vector3 pos_;
	float from_;
	float rate_;
	Transform transform_;
	UIDragScrollView view;
}
