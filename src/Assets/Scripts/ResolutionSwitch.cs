/*
 * Fits a virtual portrait screen (640×1136 by default) to the device once, in Awake. It finds
 * which axis has spare room, sets the resolution, sizes the camera named CameraMain, and stores a
 * centered viewport rect that trims the extra band. After each scene load, the stored height is
 * copied into the UI root.
 */
using UnityEngine;

public class ResolutionSwitch : SingleObject<ResolutionSwitch> {

	[HideInInspector]
	public int width;
	[HideInInspector]
	public int height;
	[HideInInspector]
	public float widthCut;
	[HideInInspector]
	public float heightCut;

	public float virtualScreenWidth = 640.0f;
	public float virtualScreenHeight = 1136.0f;


	public Rect viewAspect = new Rect(0, 0, 1, 1);

	/// <summary>
	/// 解像度を設定する。
	/// </summary>
	protected void Awake() {
		DontDestroyOnLoad(gameObject);
		Screen.sleepTimeout = 0;

		// 実際の解像度の取得
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;

		// 仮想スクリーンサイズと実際の画面サイズから、縦横比を算出
		float virtualRatio = virtualScreenWidth / virtualScreenHeight;
		float screenRatio  = (float)screenWidth / (float)screenHeight;

		// 黒帯部分を除いた実サイズを初期化。黒帯を含めずに設定。
		int width  = (int)virtualScreenHeight;
		int height = (int)virtualScreenWidth;
		float cut_w = 0.0f;
		float cut_h = 0.0f;

		if (screenRatio > virtualRatio) { // 横がホントの画面領域より長い場合
			width  = (int)virtualScreenHeight;
			height = (int)(virtualScreenHeight * screenRatio);
			// 左右の黒枠部分を除いた実サイズ
			int cutWidth  = (int)(screenHeight * virtualRatio);
			// カメラViewportクリッピング用。幅を削る割合。
			cut_w = 1.0f - (float)cutWidth / (float)screenWidth - 0.001f;
		} else if (screenRatio < virtualRatio) { // 左右の画面端スレスレの場合
			height = (int)virtualScreenWidth;
			width  = (int)(virtualScreenWidth / screenRatio);
			// 上下の黒枠部分を除いた実サイズ
			int cutHeight = (int)(screenWidth / virtualRatio);
			// カメラViewportクリッピング用。高さを削る割合。
			cut_h = 1.0f - (float)cutHeight / (float)screenHeight - 0.002f;
		} else {
			width  = (int)virtualScreenHeight;
			height = (int)virtualScreenWidth;
		}

		// 解像度設定
		Screen.SetResolution(height, width, false);
		Camera camera = GameObject.Find("CameraMain").GetComponent<Camera>() as Camera;
		DontDestroyOnLoad(camera);
		// Integer division: a vertical extent of 1280 gives size 640, so one world unit spans one
		// virtual pixel.
		camera.orthographicSize = width/2;
		this.width  = height;
		this.height = width;
		viewAspect = new Rect(cut_w/2.0f, cut_h/2.0f, 1.0f - cut_w, 1.0f - cut_h);
	}


	// レベル（シーン）が変わったのを検知してUIに解像度の情報を設定する
	void OnLevelWasLoaded( int level )
	{
		UIRoot uiroot = (UIRoot)FindObjectOfType( typeof( UIRoot ) );
		if ( uiroot != null ) {
			uiroot.manualHeight = height;
		}
	}

}
