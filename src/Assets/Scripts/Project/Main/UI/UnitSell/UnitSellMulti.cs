/*
 * Shows the multi-select sell panel: SetState writes the selected count over 20 and the coin
 * total, and enables both buttons only when at least one unit is selected; the handlers play a
 * sound and pass on to UIManager.
 */
using UnityEngine;

public class UnitSellMulti : MonoBehaviour
{
	public UILabel UnitSelectNumLabel;
	public UILabel GetCoinLabel;

	public CommonButtonSetting CbsOkButton;
	public CommonButtonSetting clearButton;

	public ExternalData ed
	{
		get{ return ExternalData.instance; }
	}
	public UIManager um
	{
		get{ return UIManager.instance; }
	}
	
	public void SetState()
	{
		int max = ed.selectCharaNoList.Count;
		// With 3 units selected the label reads 3/20.
		UnitSelectNumLabel.text = max + "/" + 20;
		GetCoinLabel.text 		= ed.getSellCoin.ToString();

		// With no selection both OK and clear are grayed out; any selection enables both.
		if( max < 1 )
		{
			CbsOkButton.ChangeGrayOutMode( true );
			clearButton.ChangeGrayOutMode( true );
		}else{
			CbsOkButton.ChangeGrayOutMode( false );
			clearButton.ChangeGrayOutMode( false );
		}
	}

	/*===============================================
		ユニット売却追加 マルチ決定
	=================================================*/	
	public void OnClickSellAddMultiCommit()
	{
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, ExternalData.instance.getSEVolume, false );
		um.OnClickSellAddMultiCommit();
	}
	
	/*===============================================
		ユニット売却追加　ユニットの全解除
	=================================================*/	
	public void OnClickSellAddMultiUnitsClear()
	{
		AudioManager.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, ExternalData.instance.getSEVolume, false );
		// SetState is the callback so the count, coin total and buttons refresh after clearing.
		um.OnClickSellAddMultiUnitsClear( SetState );
	}	

}
