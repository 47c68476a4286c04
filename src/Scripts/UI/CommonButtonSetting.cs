/*
 * Styles the NGUI button sprite on the same GameObject. Start (or Setup) adds a BoxCollider and
 * UIButtonScale when missing, then uses the sprite name to choose old-style sprite swapping or
 * new-style tinting. New-style buttons get a CommonButton prefab whose pattern, shadow, frame and
 * light-frame sprites are stacked above the base. The label then gets a CommonLabelSetting.
 * ChangeGrayOutMode does the actual styling from buttonType and isGray, and disables the collider
 * while gray. SetButtonType and SetLightFrame change those inputs and reapply them. Start must
 * have run first, because until then button is null and ChangeGrayOutMode only stores the flag.
 */
using UnityEngine;

public class CommonButtonSetting : MonoBehaviour {
	public enum ButtonType{
		beige,		// 未使用
		orange,		// 戻るボタン等
		wineRed,	// 決定ボタン等 / 未使用
		yellow,		// 決定ボタン
		green,		// 一時保存ボタン等 / 未使用
		blueGray,	// ショップボタン
		panelOn,	// トグルボタンの開いている方
		panelOff,	// トグルボタンの閉じている方
		/// <summary>
		/// Normal and NormalRed share the values of panelOn and panelOff, so the switches below
		/// treat them as those cases.
		/// </summary>
		Normal = panelOn,		// タブボタンの選んでいる方 (トグルボタンのオン側と同じ)
		NormalRed = panelOff	// タブボタンの選んでいない方 (トグルボタンのオフ側と同じ)
	}
	
	public ButtonType buttonType = ButtonType.orange;
	public bool forceOverride = true;
	public bool forceOverrideLabel = true;
	/// <summary>
	/// Height forced on old-style sprites whose name contains "00_button_".
	/// </summary>
	public const int CommonButtonHeight = 58;

	// カラー設定(黄色、オレンジ、ワインレッド、グレー、緑、青灰、緑(パネルON)、青灰(パネルOFF))
	public static readonly Color FrameDefault 		= new Color(255f, 255f, 255f);

	/// <summary>
	/// Channels are given as 0 to 255 and divided by 255 into Unity's 0 to 1 range, e.g. 96/255 is
	/// about 0.376; the three-argument Color gets alpha 1.
	/// </summary>
	public static readonly Color BgGray 			= new Color(96f / 255,	 96f / 255,	96f / 255);
	public static readonly Color PatternGray 		= new Color(32f / 255,	 32f / 255,	32f / 255);
	public static readonly Color ShadowGray 		= new Color(16f / 255,	 16f / 255,	16f / 255);
	public static readonly Color FrameGray 			= new Color(96f / 255,	 96f / 255,	96f / 255);

	public static readonly Color BgYellow 			= new Color(228f / 255,	200f / 255,	32f / 255);
	public static readonly Color PatternYellow 		= new Color(144f / 255,	104f / 255,	26f / 255);
	public static readonly Color ShadowYellow 		= new Color(90f / 255,	48f / 255,	14f / 255);
	public static readonly Color FrameYellow 		= FrameDefault;

	public static readonly Color BgOrange 			= new Color(244f / 255,	109f / 255,	34f / 255);
	public static readonly Color PatternOrange 		= new Color(150f / 255,	 52f / 255,	 8f / 255);
	public static readonly Color ShadowOrange 		= new Color(64f / 255,	 18f / 255,	18f / 255);
	public static readonly Color FrameOrange 		= FrameDefault;

	public static readonly Color BgGreen 			= new Color(24f / 255,	128f / 255,	 0f / 255);
	public static readonly Color PatternGreen 		= new Color(24f / 255,	 52f / 255,	16f / 255);
	public static readonly Color ShadowGreen 		= new Color(32f / 255,	 24f / 255,	16f / 255);
	public static readonly Color FrameGreen			= FrameDefault;

	public static readonly Color BgBlueGray 		= new Color(184f / 255,	184f / 255,	192f / 255);
	public static readonly Color PatternBlueGray 	= new Color(64f / 255,	 64f / 255,	 72f / 255);
	public static readonly Color ShadowBlueGray 	= new Color(24f / 255,	 24f / 255,	32f / 255);
	public static readonly Color FrameBlueGray 		= FrameDefault;

	/// <summary>
	/// Panel colours reuse the yellow and blue-gray sets; ChangeGrayOutMode hides the frame for
	/// panel types, so the panel frame colours are not applied there.
	/// </summary>
	public static readonly Color BgPanelOn 			= BgYellow;
	public static readonly Color PatternPanelOn 	= PatternYellow;
	public static readonly Color ShadowPanelOn 		= ShadowYellow;
	public static readonly Color FramePanelOn 		= FrameDefault;
    
	public static readonly Color BgPanelOff 		= BgBlueGray;
	public static readonly Color PatternPanelOff 	= PatternBlueGray;
	public static readonly Color ShadowPanelOff 	= ShadowBlueGray;
	public static readonly Color FramePanelOff 		= FrameDefault;

	[HideInInspector]
	public CommonButton buttonPrefabBody;
	private UISprite button;
	private BoxCollider buttonCollider;
	private UILabel label;
	private UISprite shadow;
	private UISprite pattern;
	private UISprite frame;
	private UISprite lightFrame;
	private CommonLabelSetting commonLabel;

	public bool isGray;
	public bool isLightFrame;
	/// <summary>
	/// True only for sprites named with "common_btn_bg". It selects colour tinting over sprite-name
	/// swapping in ChangeGrayOutMode.
	/// </summary>
	private bool isNewUI;

	// Managers
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
	public SceneManager sm { get{ return SingleObject<SceneManager>.instance; } }

	/// <summary>
	/// Reads button, which is assigned in Start, so using width or height earlier throws.
	/// </summary>
	public int width
	{
		get
		{
			return button.width;
		}
	}
	
	public int height
	{
		get
		{
			return button.height;
		}
	}

	public void Setup ()
	{
		// Lets runtime-created buttons be styled immediately. Unity still calls Start itself
		// later, and that pass reuses the stored buttonPrefabBody instead of creating another.
		Start();
	}

	void Start ()
	{
		button = GetComponent<UISprite> ();
		// Without a UISprite nothing is configured; button stays null, so later ChangeGrayOutMode
		// calls only record isGray.
		if (button == null)
		{
			return;
		}

		buttonCollider = GetComponent<BoxCollider> ();
		// A freshly added collider or scale component has no settings yet, so forceOverride is
		// raised to have the defaults below applied to it.
		if (buttonCollider == null) {
			forceOverride = true;

			buttonCollider = gameObject.AddComponent<BoxCollider> ();
		}

		UIButtonScale buttonScale = GetComponent <UIButtonScale> ();
		if( buttonScale == null) {
			forceOverride = true;

			buttonScale = gameObject.AddComponent <UIButtonScale> ();
		}

		Transform labelTransform = gameObject.transform.FindChild("Label");
		GameObject labelObject = labelTransform != null ? labelTransform.gameObject : null;
		UILabel tempLabel = labelObject != null ? labelObject.gameObject.GetComponent<UILabel>() : null;

		isNewUI = false;

		// Sprites whose name matches neither pattern keep their height and go through the
		// old-style Pattern lookup below.
		if(button.spriteName.Contains("00_button_"))
		{
			// 従来の共通ボタンの場合
			button.height = CommonButtonHeight;
		}
		else if(button.spriteName.Contains("common_btn_bg"))
		{
			// 新しい共通ボタンの場合
			if(buttonPrefabBody == null)
			{
				buttonPrefabBody = ResourceManager.CreateObject<CommonButton> ("Prefabs/Common/CommonButton", this.transform);
				buttonPrefabBody.gameObject.layer = this.gameObject.layer;
				buttonPrefabBody.baseBg.width = button.width;
				buttonPrefabBody.baseBg.height = button.height;
				// This object's own sprite serves as the base, so the prefab's copy is sized to
				// match and then hidden.
				buttonPrefabBody.baseBg.enabled = false;
				
				// labelがある場合はコピー
				if(tempLabel != null)
				{
					buttonPrefabBody.label.IsLanguage = tempLabel.IsLanguage;
					buttonPrefabBody.label.targetLanguage = tempLabel.targetLanguage;
					buttonPrefabBody.label.languageID = tempLabel.languageID;
					buttonPrefabBody.label.text = tempLabel.text;
					buttonPrefabBody.label.fontSize = tempLabel.fontSize;
					// The original label is hidden after its settings are copied, so the text is
					// drawn only once, from the prefab's label.
					tempLabel.enabled = false;
				}
				else
					buttonPrefabBody.label.text = string.Empty;
			}
			
			pattern = buttonPrefabBody.pattern;
			// Layers stack above the base: pattern +1, shadow +2, frame +3, light frame +4 and
			// label +5, e.g. base depth 10 puts the label at 15.
			pattern.depth = button.depth + 1;
			shadow = buttonPrefabBody.shadow;
			shadow.depth = button.depth + 2;
			frame = buttonPrefabBody.frame;
			frame.depth = button.depth + 3;
			lightFrame = buttonPrefabBody.lightFrame;
			lightFrame.depth = button.depth + 4;
			// Hidden here; SetLightFrame near the end of Start shows it again when isLightFrame is
			// set.
			lightFrame.enabled = false;

			forceOverride = true;
			isNewUI = true;
		}

		// NOTE: 従来の共通ボタン用に残しておく
		if(!isNewUI)
		{
			// Old-style buttons use a child named "Pattern". If that child is missing,
			// forceOverride is raised so one is created below; if it lacks a UISprite, one is
			// added.
			pattern = null;

			Transform patternTransform = gameObject.transform.FindChild("Pattern");
			GameObject patternObject = patternTransform != null ? patternTransform.gameObject : null;
			if (patternObject == null)
			{
				forceOverride = true;
			}
			else
			{
				pattern = patternObject.GetComponent<UISprite> ();
				if (pattern == null)
				{
					forceOverride = true;

					pattern = patternObject.AddComponent<UISprite>();
				}
			}
		}

		if (forceOverride) {
			buttonCollider.isTrigger = false;
			buttonCollider.center = new Vector3 (0, 1, 0);
			// The collider covers the sprite's full width and height with zero depth.
			buttonCollider.size = new Vector3 (button.width, button.height, 0);

			buttonScale.hover = new Vector3( 1.0f, 1.0f, 1.0f );
			// Pressing shrinks the button to 90% over 0.1 seconds, while hover leaves its size
			// unchanged.
			buttonScale.pressed = new Vector3( 0.9f, 0.9f, 0.9f );
			buttonScale.duration = 0.1f;
			
			if (pattern == null) {
				// GameObject 作成
				GameObject patternObj = new GameObject("Pattern");
				
				// Transform 設定
				Transform myTransform = patternObj.transform;
				// The new object is parented, reset to unit scale and centred so it sits on the
				// button.
				myTransform.transform.parent = this.transform;
				myTransform.transform.localScale = Vector3.one;
				myTransform.transform.localPosition = Vector3.zero;
				
				// Layer 設定
				patternObj.layer = this.gameObject.layer;
				
				// UISprite 設定
				pattern = patternObj.AddComponent<UISprite>();
				pattern.atlas = button.atlas;
				pattern.type = UIBasicSprite.Type.Tiled; // スライス
				pattern.flip = UIBasicSprite.Flip.Nothing;
				pattern.pivot = UIWidget.Pivot.Center;
				
				// スプライト指定
				if(isNewUI)
				{
					// 位置調整
					pattern.spriteName = "common_btn_pattern";
					pattern.leftAnchor.target=button.transform;
					pattern.leftAnchor.relative=0f;
					pattern.leftAnchor.absolute=3;
					pattern.rightAnchor.target=button.transform;
					pattern.rightAnchor.relative=1f;
					pattern.rightAnchor.absolute=-8;
					pattern.bottomAnchor.target=button.transform;
					pattern.bottomAnchor.relative=0f;
					pattern.bottomAnchor.absolute=-3;
					pattern.topAnchor.target=button.transform;
					pattern.topAnchor.relative=1f;
					pattern.topAnchor.absolute=13;
					pattern.ResetAnchors();
					// Anchors are reset and updated right away so the insets apply before the
					// explicit size is set.
					pattern.UpdateAnchors();
					pattern.width = button.width - 10;
					pattern.height = button.height - 18;
				}
				else
				{
					pattern.width = button.width - 15;
					// Old-style pattern is inset by 15 in each dimension, e.g. a 200 by 58 button
					// gets a 185 by 43 pattern.
					pattern.height = button.height - 15;
				}
				
				pattern.depth = button.depth + 1;
			}

		}

		// ラベル部分を変更
		label = buttonPrefabBody != null ? buttonPrefabBody.label : tempLabel;
		if (label == null)
		{
			forceOverrideLabel = false;
		}

		commonLabel = null;
		if (forceOverrideLabel) {
			commonLabel = label.GetComponent<CommonLabelSetting> ();
			if (commonLabel == null) {
				commonLabel = label.gameObject.AddComponent<CommonLabelSetting> ();
			}

			commonLabel.depth = button.depth + 5;
			commonLabel.width = button.width;
			commonLabel.height = button.height;
			// Label style follows the button's size, type and top depth.
			commonLabel.labelType = buttonType;
		}
			
		// light frame
		SetLightFrame(isLightFrame);

		// グレーベースで作成
		ChangeGrayOutMode (isGray);
	}
	
	// 色共通化(通常時、選択時、押下時)
	public void SetButtonType(ButtonType type, bool _isLightFrame = false, bool? _isGray = null)
	{
		// When _isGray is omitted the current gray state is kept. _isLightFrame defaults to false,
		// so calls that omit it turn the light frame off.
		buttonType = type;
		SetLightFrame(_isLightFrame);
		if(!_isGray.HasValue)
			_isGray = isGray;
		
		ChangeGrayOutMode(_isGray.Value);
	}

	public void SetLightFrame(bool _isLightFrame)
	{
		// Only new-style buttons have a lightFrame sprite; old-style ones just store the flag.
		isLightFrame = _isLightFrame;
		// lightFrame設定
		if(lightFrame != null)
			lightFrame.enabled = isLightFrame;
	}
	
	public void ChangeGrayOutMode(bool _isGray) {
		// Stored before the null check so a call made before Start is still applied when Start
		// ends with ChangeGrayOutMode(isGray).
		isGray = _isGray;

		if (button == null) {
			return;
		}

		if (isGray) {
			if(!isNewUI)
			{
				// Old-style gray sprites exist only for beige, orange and wineRed; any other type
				// leaves its sprites as they were. Orange and wineRed share the same off sprites.
				switch (buttonType) {
				case ButtonType.beige: // common_button_beige
					button.spriteName = "00_button_c_off";
					pattern.spriteName = "00_button_pattern_hishi";
					break;
				case ButtonType.orange: // common_button
					button.spriteName = "00_button_yr_off";
					pattern.spriteName = "00_button_pattern_yr_off";
					break;
				case ButtonType.wineRed: // common_button_wine
					button.spriteName = "00_button_yr_off";
					pattern.spriteName = "00_button_pattern_yr_off";
					break;
				}
			}
			else
			{
				// New-style gray tints every layer gray and hides the light frame. The frame stays
				// visible except on panel types.
				switch (buttonType) {
				case ButtonType.beige: 	// 遷移ボタン黄色
				case ButtonType.orange:	// 設定統一共通のオレンジ
				case ButtonType.wineRed:
				case ButtonType.yellow:
				case ButtonType.green: 
				case ButtonType.blueGray:
					frame.enabled = true;
					break;
				case ButtonType.panelOn:	// トグルボタンのオン側
				case ButtonType.panelOff:	// トグルボタンのオフ側
					frame.enabled = false;
					break;
				}
				
				button.color = BgGray;
				pattern.color = PatternGray;
				shadow.color = ShadowGray;
				frame.color = FrameGray;
				lightFrame.enabled = false;
			}
			buttonCollider.enabled = false;
		} else {
			if(!isNewUI)
			{
				switch (buttonType) {
				case ButtonType.beige: // common_button_beige
					button.spriteName = "00_button_c";
					pattern.spriteName = "00_button_pattern_hishi";
					break;
				case ButtonType.orange: // common_button
					button.spriteName = "00_button_y";
					pattern.spriteName = "00_button_pattern_y";
					break;
				case ButtonType.wineRed: // common_button_wine
					button.spriteName = "00_button_r";
					pattern.spriteName = "00_button_pattern_r";
					break;
				}
			}
			else
			{
				switch (buttonType) {
				// Beige is drawn with the yellow set, and wineRed with the green set.
				case ButtonType.beige:	// 遷移ボタン黄色
				case ButtonType.yellow:	
					button.color = BgYellow;
					pattern.color = PatternYellow;
					shadow.color = ShadowYellow;
					frame.color = FrameYellow;
					frame.enabled = true;
					break;
				case ButtonType.orange:	// 設定統一共通のオレンジ
					button.color = BgOrange;
					pattern.color = PatternOrange;
					shadow.color = ShadowOrange;
					frame.color = FrameOrange;
					frame.enabled = true;
					break;
				case ButtonType.wineRed: // 決定ボタンワインレッド
				case ButtonType.green:
					button.color = BgGreen;
					pattern.color = PatternGreen;
					shadow.color = ShadowGreen;
					frame.color = FrameGreen;
					frame.enabled = true;
					break;
				case ButtonType.blueGray: // ショップボタン
					button.color = BgBlueGray;
					pattern.color = PatternBlueGray;
					shadow.color = ShadowBlueGray;
					frame.color = FrameBlueGray;
					frame.enabled = true;
					break;
				case ButtonType.panelOn:	// トグルボタンのオン側
					button.color = BgPanelOn;
					pattern.color = PatternPanelOn;
					shadow.color = ShadowPanelOn;
					frame.enabled = false;
					break;
				case ButtonType.panelOff:	// トグルボタンのオフ側
					button.color = BgPanelOff;
					pattern.color = PatternPanelOff;
					shadow.color = ShadowPanelOff;
					frame.enabled = false;
					break;
				}
				// When a button leaves gray, the light frame is shown again only if isLightFrame
				// is set.
				lightFrame.enabled = isLightFrame;
			}
			buttonCollider.enabled = true;
		}

		if (commonLabel != null) {
			commonLabel.isButtonLabel = true;
			commonLabel.labelType = buttonType;
			// The label is restyled with the same type and gray state so its colours match the
			// button.
			commonLabel.ChangeGrayOutMode (isGray);
		}
	}

	// Set Label
	public void SetLabelText(string _text)
	{
		// Unity's bool conversion is false for a null or destroyed label, so calls made before
		// Start change nothing.
		if(label)
			label.text = _text;
	}
}
