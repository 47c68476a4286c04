/*
 * Fills in the navigator window's message, character name and character sprite from the tutorial
 * data given to SetNaviMessage, then resizes the window to fit. The message background grows by
 * however far the message label's height exceeds the four-line default, and the character group is
 * pushed down by the same amount. The name background widens by however far the name label exceeds
 * its default width. All of this runs in one call and depends on the sizing constants declared at
 * the top of the class.
 */
using UnityEngine;

public class NaviMessageWindow : LanguageUtil {

	/// <summary>
	/// 英語の"Hello World!"が13Labelなので8
	/// </summary>
	public const int	NaviMessageWidthLabelCount = 8;

	/// <summary>
	/// 改行時のサイズ
	/// </summary>
	public const int	NaviMessageLineHeight = 31;

	/// <summary>
	/// メッセージの顕在数
	/// </summary>
	public const int	NaviMessageDefaultLineCount = 4;

	/// <summary>
	/// メッセージの顕在数の高さ
	/// </summary>
	public const int	NaviMessageDefaultHeight = 126;


	/// <summary>
	/// 現在のナビウィンドウの高さ
	/// </summary>
	public const int	NaviWindowBgDefaultHeight = 230;

	/// <summary>
	/// 恐らく"コオリ"がデフォルトの横幅？
	/// </summary>
	public const int	NaviCharaNameBgDefaultWidht = 180;

	/// <summary>
	/// NaviCharaNameLabelDefault below equals NaviCharaNameDefaultCount times this width (3 × 26 =
	/// 78).
	/// </summary>
	public const int	NaviCharaNameLabelWidth = 26;

	/// <summary>
	/// Name label width threshold: at or above it, the name background widens one pixel per pixel
	/// of excess.
	/// </summary>
	public const int	NaviCharaNameLabelDefault = 78;

	public const int	NaviCharaNameDefaultCount = 3;

	/// <summary>ナビ選択範囲を押さなくても次ページに遷移させる為の親</summary>
	public Transform focusParent;

	/// <summary>
	/// ナビのメッセージラベル
	/// </summary>
	public UILabel		naviMessageLabel;

	/// <summary>
	/// ナビのウィンドウ背景
	/// </summary>
	public UISprite		naviWindowBg;

	/// <summary>
	/// ナビキャラネームテキスト
	/// </summary>
	public UILabel		charaNameLabel;

	/// <summary>
	/// ナビキャラネーム背景
	/// </summary>
	public UISprite		charaNameBg;

	/// <summary>
	/// ナビキャラの画像
	/// </summary>
	public UISprite		naviCharaImage;

	/// <summary>
	/// ナビキャラの親
	/// </summary>
	public Transform	naviCharaParent;

	/// <summary>
	/// ナビのメッセージを更新する
	/// </summary>
	public void	SetNaviMessage( TutorialManager _tm ,TutorialData _tutorialData )
	{
		// そのiDにある分のデータをとってくる
		string naviMessage = ed.GetLanguageData( _tutorialData.navigateLangId );
		string naviCharaName = ed.GetLanguageData( _tutorialData.naviNameLangId );
		// The texts are assigned before the sizing block because the sizing reads the labels'
		// height and width right after these assignments.
		naviMessageLabel.text = naviMessage;
		charaNameLabel.text = naviCharaName;
		naviCharaImage.spriteName = _tutorialData.navigateImage;

		// 大きさを求める
		// メッセージの大きさ--------------------------------------------
		if( naviMessageLabel.height < NaviMessageDefaultHeight )
		{
			// Messages shorter than the default height keep the standard 230 background and leave
			// the character group at its origin.
			naviWindowBg.height = NaviWindowBgDefaultHeight;
			naviCharaParent.localPosition = Vector3.zero;
		}
		else
		{
			// Excess height is added to the background: e.g. a label of 157 (one 31 line over 126)
			// gives 230 + 31 = 261.
			naviWindowBg.height = NaviWindowBgDefaultHeight + ( naviMessageLabel.height - NaviMessageDefaultHeight );
			// The character group moves down by the same excess, e.g. y = 126 − 157 = −31, so it
			// stays aligned with the taller window.
			naviCharaParent.localPosition = new Vector3( 0 , NaviMessageDefaultHeight - naviMessageLabel.height );
		}


		// キャラの大きさ-------------------------------------
		if( charaNameLabel.width < NaviCharaNameLabelDefault )
		{
			// Names narrower than 78 keep the 180-wide background.
			charaNameBg.width = NaviCharaNameBgDefaultWidht;
		}
		else
		{
			// E.g. a name label 104 wide gives 180 + (104 − 78) = 206.
			charaNameBg.width = NaviCharaNameBgDefaultWidht + ( charaNameLabel.width - NaviCharaNameLabelDefault );
		}
	}
}
