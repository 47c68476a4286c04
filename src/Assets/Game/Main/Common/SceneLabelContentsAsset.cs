/*
 * Describes the header label for one transit destination: its text ID, colour, back button, change
 * and dialog flags, and optional character card data. The constructors chain from short to long
 * forms. Each one calls the shorter form first and then sets its own field, so the field the
 * longest form sets wins. Fields no constructor touches keep their initial values.
 */
using UnityEngine;

/// <summary>
/// 遷移先(TransitMode)ごとのヘッダラベルの内容と戻り先
/// </summary>
public class SceneLabelContentsAsset {

	/// <summary>
	/// ラベル背景の色
	/// </summary>
	public enum LabelColor {
		Normal,
		White,
		Gold,
		Blue,
		Red,
		Violet,
		Yellow,
		/// <summary>
		/// ExternalData.stageTypeIndex で色を決める
		/// </summary>
		StageType,
	}

	public TransitMode mode;
	public string language = string.Empty;
	public LabelColor color = LabelColor.Normal;
	public bool isBackButton = false;
	public bool isChange = true;
	public bool isDialog = false;
	public TransitParam transitParam;
	public Vector3 position = Vector3.zero;

	// キャラ表示(カード情報)
	public string charaName = string.Empty;
	public string charaSubName = string.Empty;
	public string charaId = string.Empty;
	public int rare = 0;

	/// <summary>
	/// ヘッダを出さない遷移先 (戻り先のみ)
	/// </summary>
	public SceneLabelContentsAsset( TransitMode _mode, TransitParam _transitParam ){
		// The base form leaves language empty and isBackButton false.
		mode = _mode;
		transitParam = _transitParam;
	}

	public SceneLabelContentsAsset( TransitMode _mode, string _language, TransitParam _transitParam ) : this( _mode, _transitParam ){
		// Giving a text ID also turns the back button on by default.
		language = _language;
		isBackButton = true;
	}

	public SceneLabelContentsAsset( TransitMode _mode, string _language, LabelColor _color, TransitParam _transitParam ) : this( _mode, _language, _transitParam ){
		color = _color;
	}

	public SceneLabelContentsAsset( TransitMode _mode, string _language, bool _isBackButton, TransitParam _transitParam ) : this( _mode, _language, _transitParam ){
		// Runs after the chained constructor set isBackButton true, so false given here turns it
		// off again.
		isBackButton = _isBackButton;
	}

	/// <summary>
	/// The form without a TransitParam passes a new one rather than null.
	/// </summary>
	public SceneLabelContentsAsset( TransitMode _mode, string _language, bool _isBackButton, bool _isChange ) : this( _mode, _language, _isBackButton, _isChange, new TransitParam() ){
	}

	public SceneLabelContentsAsset( TransitMode _mode, string _language, bool _isBackButton, bool _isChange, TransitParam _transitParam ) : this( _mode, _language, _isBackButton, _transitParam ){
		isChange = _isChange;
	}

	public SceneLabelContentsAsset( TransitMode _mode, string _language, bool _isBackButton, bool _isChange, bool _isDialog, TransitParam _transitParam ) : this( _mode, _language, _isBackButton, _isChange, _transitParam ){
		// Chain: this form → isChange form → isBackButton form → language form → base, each
		// setting its field after the one before.
		isDialog = _isDialog;
	}

	/// <summary>
	/// キャラ名を表示するラベル
	/// </summary>
	public SceneLabelContentsAsset( TransitMode _mode, bool _isBackButton, Net.CharaData _chara, TransitParam _transitParam ) : this( _mode, _transitParam ){
		// This form chains to the base, so language stays empty and only the back button comes
		// from the arguments.
		isBackButton = _isBackButton;
		// With no character, no ExternalData or an unknown unit, the card fields keep their empty
		// defaults and rare stays 0.
		if( _chara == null || !SingleObject<ExternalData>.isInstance ){
			return;
		}
		ExternalData ed = SingleObject<ExternalData>.instance;
		Unit unit = ed.GetUnit( _chara.chara_id );
		if( unit == null ){
			return;
		}
		charaName = ed.GetLanguageData( unit.langId );
		charaSubName = ed.GetLanguageData( unit.langId2 );
		// charaId holds the unit's album ID as text, not the character's chara_id.
		charaId = unit.albumId.ToString();
		rare = unit.rare;
	}
}
