/*
 * Shows one home banner image that is already loaded into ExternalData.homeBanners under the
 * banner_id from the server data, and passes taps on it to UIManager.OnClickHomeBanner with that
 * data. Initialize must run before any tap, because the click handler sends the data that
 * Initialize stores.
 */
using UnityEngine;

public class BannerEventHomeBase : MonoBehaviour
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
	// member properety
	// 分かりやすくするための糖衣構文
	//-------------------------------------------------
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
	public UIManager um { get { return SingleObject<UIManager>.instance; } }

	//-------------------------------------------------
	// member function
	//-------------------------------------------------

	/// <summary>
	/// 画像のセット
	/// </summary>
	public void Initialize(Net.BannerData _bannerData, int _index)
	{
		// サーバーから受け取ったデータをメンバ変数に
		data = _bannerData;

		// 画像のセット
		if(ed.homeBanners.ContainsKey((uint)data.banner_id)){
			// This branch runs only when a texture is registered under banner_id cast to uint.
			// Otherwise the else branch destroys the whole banner object and index keeps its
			// earlier value.
			index = _index;
			Texture2D texture2D = ed.homeBanners[(uint)data.banner_id];
			uiTexture.mainTexture = texture2D;
			uiTexture.material = ResourceManager.CreateMaterial(texture2D);
			uiTexture.width = 305;
			uiTexture.height = 98;
			uiTexture.transform.localPosition = new Vector3(-6f, 0f);

			// Lets a drag that starts on the banner move the enclosing scroll view.
			gameObject.AddComponent<UIDragScrollView>();
		} else {
			DestroyObject(gameObject);
		}
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		
	}

	/// <summary>
	/// バナーを押された時の処理
	/// </summary>
	public void OnClickHomeBanner()
	{
		um.OnClickHomeBanner(data);
	}
}
