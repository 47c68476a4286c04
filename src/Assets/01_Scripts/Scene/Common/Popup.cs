/*
 * Fills a balloon's title and description, sizes its background to the wider printed text, and
 * places it near a given point. The offset rule depends on the transit destination in
 * ExternalData. Battle screens centre the balloon above the point; all others place it to the left
 * and below. The result is then clamped against a 750 by 1334 design area.
 */
using UnityEngine;
using P31RestKit;

    /// <summary>
    /// ポップアップのバルーン表示、文字列の更新
    /// </summary>
	public class Popup : LanguageUtil {

		public UIPanel panel;
		public UISprite Bg;			//背景
		public UILabel Title;		//タイトル
		public UILabel Des;			//説明文
		public UISprite Dec;
        /// <summary>
        /// 初期化
        /// </summary>
		public void Initialize( string _title, string _text , UISprite _generator )
		{
			// Uses the sprite's local position and size as the anchor point.
			Initialize( _title, _text, _generator.transform.localPosition, _generator.width, _generator.height );
		}
        /// <summary>
        /// POPUPを出現させる
        /// </summary>
		public void Initialize( string _title, string _text, Vector3 setPosition, float width, float height )
		{
			// Without the background, title or description, nothing changes, not even the texts.
			if( Bg == null || Title == null || Des == null ) { return; } 

			Title.text = _title;
			Des.text = _text;

			int wid = 0;
			// For example, a title printed 180 wide and a description printed 220 wide give 220 +
			// 43 = 263.
			wid = (int)( Title.printedSize.x >  Des.printedSize.x  ? Title.printedSize.x : Des.printedSize.x ) ;
            wid += 43;

            Bg.width = wid;

			Vector3 myPos = setPosition;

            switch ( (TransitMode)ed.transitParam.to)
            {
			case TransitMode.Battle_Main:
			case TransitMode.Battle_Menu:
			case TransitMode.Battle_Continue:
			case TransitMode.Battle_ContinueConfirm:
			case TransitMode.Battle_GiveUp:
			case TransitMode.Battle_CharaDetail:
			case TransitMode.Battle_Shop_AgeConfirm:
			case TransitMode.Battle_Shop_AgeReconfirm:
			case TransitMode.Battle_Shop_AgeError:
			case TransitMode.Battle_Shop_AgeRegistryComplete:
			case TransitMode.Battle_Shop_JewellPurchase:
			case TransitMode.Battle_Shop_JewellPaymentBonus:
			case TransitMode.Battle_Shop_ParentAgreePaymentConfirm:
			case TransitMode.Battle_OtherMenu_Setting:
                    // On battle screens the balloon is centred over the point and raised 60; for
                    // example, wid 263 shifts x left by 131 (integer division).
                    myPos.x = myPos.x - (wid/2);
				myPos.y = myPos.y + 60;
                break;
            default:
                // Elsewhere, the balloon's right edge sits 20 left of the point and the balloon
                // drops by the given height.
                myPos.x = myPos.x - wid - 20;
				myPos.y = myPos.y - height;
                break;
            }
            this.transform.localPosition = myPos;
            // チュートリアルの吹き出しが左上からちょっとはみ出てしまうので対応
            float DESIGN_WIDTH  = 750;
			float DESIGN_HEIGHT = 1334;
			// Multiplying world coordinates by 667 gives design pixels with the origin at the
			// centre, so the checks below compare against ±375 and 667.
			float posX = this.transform.position.x * (DESIGN_HEIGHT / 2); // 遠近法によるオフセットに合わせる
            float posY = this.transform.position.y * (DESIGN_HEIGHT / 2); // 遠近法によるオフセットに合わせる

            // A balloon overflowing on the right is moved so its right edge meets the design edge.
            // For example, posX 200 with wid 300 exceeds 375, so x becomes 75 / 667 in world
            // units. Past the left edge, the balloon snaps to -375 / 667.
            if( ( posX + wid ) >= ( DESIGN_WIDTH * 0.5 ) )
            {
                this.transform.position = new Vector3( (( DESIGN_WIDTH * 0.5f ) - wid ) / ( DESIGN_HEIGHT / 2 ), this.transform.position.y, this.transform.position.z);
            }
            else if ( posX < ( DESIGN_WIDTH * -0.5 ) )
            {
                this.transform.position = new Vector3( ( DESIGN_WIDTH * 0.5f ) * -1 / ( DESIGN_HEIGHT / 2 ) , this.transform.position.y, this.transform.position.z);
            }
            // Only the top edge is clamped; overflow at the bottom stays as it is.
            if( ( posY + Bg.height ) > ( DESIGN_HEIGHT * 0.5 ) )
            {
                this.transform.position = new Vector3(this.transform.position.x, (( DESIGN_HEIGHT * 0.5f ) - Bg.height ) / ( DESIGN_HEIGHT / 2 ), this.transform.position.z);
            }

			if( Dec != null )
			{
				// Refreshes the decoration's anchors after the move.
				Dec.UpdateAnchors();
			}
		}		
	}
