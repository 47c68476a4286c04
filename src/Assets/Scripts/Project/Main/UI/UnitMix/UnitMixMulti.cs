/*
 * Drives the multi-select unit mix panel: SetState shows the experience gain and coin cost from
 * ExternalData and grays out buttons, and the click handlers play a sound and pass on to
 * UIManager.
 */
using UnityEngine;

public class UnitMixMulti : MonoBehaviour
{
	public UILabel expNum;
	public UILabel coinNum;

	public CommonButtonSetting CbsOkButton;
	public CommonButtonSetting clearButton;

	/// <summary>
	/// Shortcuts to the shared singletons, read each time they are used.
	/// </summary>
	public ExternalData ed
	{
		get{ return ExternalData.instance; }
	}
	public UIManager um
	{
		get{ return UIManager.instance; }
	}
	public SceneManager sm
	{
		get{ return SceneManager.instance; }
	}
	public CommonManager cm
	{
		get{ return CommonManager.instance; }
	}

	public void SetState()
	{
		uint mixCost = ed.getMixCost;
		expNum.text 	= ed.getMixAddExp.ToString();
		coinNum.text 	= mixCost.ToString();
		
		// Only a cost strictly above the player's coins turns the cost red and grays out OK; a
		// cost of 500 with 500 coins stays enabled.
		if( mixCost >  ed.getPlayerCoin )
		{
			coinNum.color = Color.red;
			CbsOkButton.ChangeGrayOutMode( true );
		}else{
			coinNum.color = Color.white;
			CbsOkButton.ChangeGrayOutMode( false );
		}
		
		//	全解除ボタングレーアウト
		clearButton.ChangeGrayOutMode( ed.selectCharaList.Count < 1 );
	}

	/*===============================================
		ユニット合成追加 マルチ決定
	=================================================*/	
	public void OnClickMixAddMultiCommit()
	{
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume, false );
		um.OnClickMixAddMultiCommit();
	}
	
	/*===============================================
		ユニット合成追加　ユニットの全解除
	=================================================*/	
	public void OnClickMixAddMultiUnitsClear()
	{
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, ExternalData.instance.getSEVolume, false );
		// SetState is passed as the callback so the labels and buttons refresh after the selection
		// is cleared.
		um.OnClickMixAddMultiUnitsClear( SetState );
	}	

}
