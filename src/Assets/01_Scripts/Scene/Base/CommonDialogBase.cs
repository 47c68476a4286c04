	/*
	 * Builds an NGUI dialog by instantiating a window prefab in place of a placeholder background
	 * sprite. It then adds one or two buttons, stores texts and callbacks, and writes them to the
	 * labels. The calls are meant to run in this order: CreateWindow (which sets windowObject,
	 * windowBg, the labels and the original size), CreateButton, SetState, then UpdateUI. UpdateUI
	 * reads the stored texts and can resize the window to the body's line count. When the root has
	 * a Tween with isAutoColors set, the widgets created here are added to that tween's alpha
	 * list.
	 */
	using UnityEngine;
	using System;

	[System.Serializable]
	public class CommonDialogSetting
	{
		/// <summary>
		/// ウィンドウ作成
		/// 第一引数:root ウィンドウ表示/非表示可能 各Pageの コンテンツ両親の1つ上の GameObject
		/// 第二引数:yesClick:OKボタン押されたときに呼ばれるメソッド、第三引数:noClick:NOボタン押されたときに呼ばれるメソッド　（NULLならYesのみの1ボタン式）
		/// </summary>
		public CommonDialogBase CreateWindow(Transform root, System.Action onYesClick, System.Action onNoClick = null, UILabel label = null)
		{
			// Builds the window first. CreateButton does nothing while windowObject is null, so a
			// failed window yields no buttons and a null return.
			CreateWindow(root, label);
			CreateButton(onYesClick, onNoClick);
			return windowObject;
		}
        /// <summary>
        /// ウィンドウ作成
        /// 引数:root ウィンドウ表示/非表示可能 各Pageの コンテンツ両親の1つ上の GameObject
        /// </summary>
        public CommonDialogBase CreateWindow(Transform root, UILabel label = null)
		{
			// Both the prefab and the placeholder windowBg are required; without either, no window
			// is built and null is returned.
			if(windowPrefab == null){ return null; }
			if(windowBg == null){ return null; }

			windowObject = windowPrefab.Instantiate<CommonDialogBase>(root);
			// Every transform in the new window, its root included, takes the placeholder's layer,
			// so the window lies on the same layer as the sprite it replaces.
			foreach(Transform child in windowObject.GetComponentsInChildren<Transform>())
			{
				child.gameObject.layer = windowBg.gameObject.layer;
			}

			if(windowObject == null){ return null; }
			// The scene's windowBg is kept as originalBg and hidden. From here on, windowBg refers
			// to the instantiated window's background, which takes the placeholder's position,
			// size and depth. A second call therefore treats the previous window's background as
			// its placeholder.
			originalBg = windowBg;
			originalWidth = originalBg.width;
			originalHeight = originalBg.height;
			originalBg.enabled = false;

			windowBg = windowObject.baseBg;
			windowBg.transform.localPosition = originalBg.transform.localPosition;
			windowBg.width = originalWidth;
			windowBg.height = originalHeight;
			windowBg.depth = originalBg.depth;

			windowObject.contents.gameObject.layer = windowBg.gameObject.layer;
			// Contents draw one depth above the background; for example, a background depth of 5
			// gives a contents depth of 6.
			windowObject.contents.depth = windowBg.depth +1;

            titleBg = windowObject.titleBg;
			headerLabel = windowObject.titleLabel;
			// A caller-supplied label replaces the window's own body label, which is disabled so
			// only one body text shows.
			if(label != null)
			{
				bodyLabel = label;
				windowObject.bodyLabel.enabled = false;
            }
            else
			{
				bodyLabel = windowObject.bodyLabel;
			}

            // UpdateUI restarts its vertical adjustment from this baseline on each call, so
            // repeated updates do not pile up shifts.
            originalBodyY = bodyLabel.transform.localPosition.y;

			// Only a Tween on root itself is used. With isAutoColors set, the background and every
			// label and sprite under contents, inactive ones included, join its alpha list.
			pageTween = root.gameObject.GetComponent<Tween>();
			if(pageTween!=null && pageTween.isAutoColors)
			{
				pageTween.AddAlphaList(windowBg);
				foreach(UILabel componentLabel in windowObject.contents.transform.GetComponentsInChildren<UILabel>(true))
				{
					pageTween.AddAlphaList(componentLabel);
				}
				foreach(UISprite componentSprite in windowObject.contents.transform.GetComponentsInChildren<UISprite>(true))
				{
					pageTween.AddAlphaList(componentSprite);
				}
			}

			return windowObject;
		}
        /// <summary>
        /// ボタン作成
        /// </summary>
        public void CreateButton(System.Action onYesClick, System.Action onNoClick)
		{
			if(windowObject==null){ return; }

			// Buttons are made only when the window has none yet, has a button prefab, and
			// isYesButton is set. Whether one or two buttons are made follows isNoButton, not
			// whether onNoClick is null.
			if(windowObject.buttons.Length == 0 && windowObject.buttonPrefab != null && isYesButton)
			{
				if(isNoButton)
				{
					CommonButton[] commonButtons = windowObject.CreateButton(2);
					// The two buttons sit left and right of centre. For example, a button 200 wide
					// gives a span of 100 + 32 = 132, so the centres are at -132 and +132 with 64
					// between their edges.
					int span = commonButtons[0].baseBg.width/2 + buttonSspanX;
                    
					// Index 0 is the left button and is wired to onNoClick; index 1, on the right,
					// gets onYesClick.
					commonButtons[0].callback = onNoClick;
					commonButtons[0].setting.buttonType = CommonButtonSetting.ButtonType.green;
                    SetAnchorPoint(commonButtons[0].baseBg, windowBg.transform, commonButtons[0].originalWidth, commonButtons[0].originalHeight, verticalPoint.bottom, -span, windowObject.buttonOffsetY);
					noButtonLabel = commonButtons[0].label;

					commonButtons[1].callback = onYesClick;
					commonButtons[1].setting.buttonType = CommonButtonSetting.ButtonType.orange;
                    SetAnchorPoint(commonButtons[1].baseBg, windowBg.transform, commonButtons[1].originalWidth, commonButtons[1].originalHeight, verticalPoint.bottom, span, windowObject.buttonOffsetY);
					yesButtonLabel = commonButtons[1].label;

				}
				else
				{
					// In the single-button case the yes button is centred horizontally.
					// noButtonLabel stays unset, so UpdateUI skips it.
					CommonButton button = windowObject.CreateButton(1)[0];
					button.callback = onYesClick;
                    SetAnchorPoint(button.baseBg, windowBg.transform, button.originalWidth, button.originalHeight, verticalPoint.bottom, 0, windowObject.buttonOffsetY);
					yesButtonLabel = button.label;
				}

				// Each button's six visual parts join the page tween's alpha list, matching what
				// CreateWindow did for the contents.
				if(pageTween!=null && pageTween.isAutoColors)
				{
					for(int i=0; i<windowObject.buttons.Length; i++)
					{
						pageTween.AddAlphaList(windowObject.buttons[i].baseBg);
						pageTween.AddAlphaList(windowObject.buttons[i].pattern);
						pageTween.AddAlphaList(windowObject.buttons[i].shadow);
						pageTween.AddAlphaList(windowObject.buttons[i].frame);
						pageTween.AddAlphaList(windowObject.buttons[i].lightFrame);
						pageTween.AddAlphaList(windowObject.buttons[i].label);
					}
				}
			}
		}
        /// <summary>
        /// 表示前処理　
        /// またはYesNo
        /// </summary>
        public void SetState(string _headerText, string _bodyText, string _yesButtonLabelText, string _noButtonLabelText, Action<Action> _yesCallback, Action<Action> _noCallback)
		{
			// Only stores values; nothing reaches the labels until UpdateUI runs. Null or empty
			// button texts fall back to language data looked up by key through ed.
			headerText = _headerText;
			bodyText = _bodyText;

			if(string.IsNullOrEmpty(_yesButtonLabelText)){
                yesButtonLabelText = ed.GetLanguageData("ui_other_0053");
            } else
            {
                yesButtonLabelText = _yesButtonLabelText;
            }
			if(string.IsNullOrEmpty(_noButtonLabelText)){
                noButtonLabelText = ed.GetLanguageData("ui_other_0052");
            }else
            {
                noButtonLabelText = _noButtonLabelText;
            }

			// The callbacks are kept in public fields; nothing in this class invokes them.
			yesCallback = _yesCallback;
			noCallback = _noCallback;
		}
        /// <summary>
        /// OKダイアログ
        /// </summary>
        public void SetState(string _headerText, string _bodyText, string _yesButtonLabelText = null, System.Action<System.Action> _yesCallback = null)
		{
			headerText = _headerText;
			bodyText = _bodyText;

			// The one-button form uses its own default label key. It also clears the no text and
			// callback, so values left over from an earlier two-button SetState do not remain.
			if(string.IsNullOrEmpty(_yesButtonLabelText)){ 
                yesButtonLabelText = ed.GetLanguageData("common_name_372");
            }else
            {
                yesButtonLabelText = _yesButtonLabelText;
            }
			
			yesCallback = _yesCallback;

			noButtonLabelText = string.Empty;
			noCallback = null;
		}
        /// <summary>
        /// ラベル更新処理
        /// </summary>
        public void UpdateUI()
		{
			// Requires CreateWindow to have set headerLabel and bodyLabel.
			headerLabel.text = headerText;
            // The body gets an NGUI colour tag prefix that renders it black; bodyText itself stays
            // unprefixed for the line count below.
            bodyLabel.text = "[000000]"+bodyText;
            if (yesButtonLabel != null){
				yesButtonLabel.text = yesButtonLabelText;
			}
			if(noButtonLabel != null){
				noButtonLabel.text = noButtonLabelText;
			}
			if(titleBg != null){
				// The title background shows only when there is header text.
				titleBg.enabled = !string.IsNullOrEmpty(headerText);
			}

			if(isAutoWindowSize)
			{
				int height = originalHeight;
				float bodyY = originalBodyY;

				// With no header, the window loses one header font size of height and the body
				// moves up by the same amount.
				if(headerLabel.text == string.Empty)
				{
					height -= headerLabel.fontSize;
					bodyY += headerLabel.fontSize;
				}

				// Counts explicit line breaks only: a body with two newline characters counts as 3
				// lines, and null text counts as 1. Word-wrapped lines are not counted.
				int line = bodyText != null ? bodyText.Length - bodyText.Replace("\n".ToString(), string.Empty).Length + 1 : 1;
				int lineHeight = line * (bodyLabel.fontSize + bodyLabel.spacingY);
				// The body label only grows: it keeps its current height if that is larger. For
				// example, 3 lines at font size 24 with spacing 4 need 84.
				bodyLabel.height   = bodyLabel.height > lineHeight ? bodyLabel.height : lineHeight;
				// The window grows by the body height beyond one line, and the body shifts by half
				// that growth using integer division. For example, originalHeight 400 with a body
				// of 84 and font size 24 gives a height of 460 and a shift of 30.
				height = height + (bodyLabel.height - bodyLabel.fontSize);
				bodyY += (height-originalHeight)/2;  // 0 = 0  heightのサイズ X/2 bodyのズレ Y/2

				windowBg.height = height;
				// The hidden placeholder is resized too, keeping both backgrounds at the same
				// height.
				originalBg.height = height;

				Vector3 pos = bodyLabel.transform.localPosition;
				pos.y = bodyY;
				bodyLabel.transform.localPosition = pos;
			}
        }

        /// <summary>
        /// アンカー設定
        /// </summary>
        public void SetAnchorPoint(UIWidget target, Transform parent, int width, int height, verticalPoint vertical, int posX, int posY)
		{
			// Horizontally the widget is centred on the parent plus posX. For example, width 200
			// with posX 132 puts its edges at 32 and 232 from the parent's centre.
			target.leftAnchor.target = parent;
			target.leftAnchor.relative = 0.5f;
			target.leftAnchor.absolute = -width/2 + posX;
			target.rightAnchor.target = parent;
			target.rightAnchor.relative = 0.5f;
			target.rightAnchor.absolute = width/2 + posX;

			// For bottom, the edges are measured up from the parent's bottom (posY to posY +
			// height). For top, they are measured down from the parent's top (-posY to -(posY +
			// height)).
			float centerPadding = vertical == verticalPoint.bottom ? 0f : 1f;
			target.topAnchor.target = parent;
			target.topAnchor.relative = centerPadding;
			target.topAnchor.absolute = vertical == verticalPoint.bottom ? posY + height : -posY;
			target.bottomAnchor.target = parent;
			target.bottomAnchor.relative = centerPadding;
			target.bottomAnchor.absolute = vertical == verticalPoint.bottom ? posY : -(posY + height);

			target.ResetAnchors();
			target.UpdateAnchors();
		}

		public enum verticalPoint{ top, bottom }
		/// <summary>
		/// Placeholder background in the page; after CreateWindow this field holds the window's own
		/// background instead.
		/// </summary>
		public UISprite windowBg;								 // 表示ウィンドウ
		public GameObject windowPrefab;							 // 窓Prefab
		public bool isAutoWindowSize = true;					 // 自動サイズ調整
		/// <summary>
		/// Without isYesButton, CreateButton adds no buttons at all, even when isNoButton is set.
		/// </summary>
		public bool isYesButton;								 // はいボタンあるか
		public bool isNoButton;									 // いいえボタンあるか
		public System.Action<System.Action> yesCallback;				 // はいコールバック
		public System.Action<System.Action> noCallback;				 // いいえコールバック
		/// <summary>
		/// Gap added to half a button width when spacing two buttons.
		/// </summary>
		public const int buttonSspanX = 32;						 // ボタン間幅
		protected Tween pageTween;
		protected UISprite originalBg;
		protected UISprite titleBg;
		protected UILabel headerLabel;
		protected UILabel bodyLabel;
		protected UILabel yesButtonLabel;
		protected UILabel noButtonLabel;
		protected CommonDialogBase windowObject;				 // 表示オブジェクト
		protected string headerText = string.Empty;
		protected string bodyText = string.Empty;
		protected string yesButtonLabelText = string.Empty;
		protected string noButtonLabelText = string.Empty;

		/// <summary>
		/// The placeholder's size and the body's local Y, captured by CreateWindow; UpdateUI sizes
		/// everything relative to these.
		/// </summary>
		public int originalWidth { get; protected set; }
		public int originalHeight { get; protected set; }
		public float originalBodyY { get; protected set; }

        /// <summary>
        /// Resolves the shared ExternalData instance on each access; used here for language
        /// lookups.
        /// </summary>
        public ExternalData ed
        {
            get { return SingleObject<ExternalData>.instance; }
        }
        // =============================================================================
        // ほかのインスタンスから参照させるプロパティ
        // =============================================================================
        public CommonDialogBase window
		{
			get { return windowObject; }
		}
	}
