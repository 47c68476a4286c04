/*
 * Defines the serializable record for one tutorial step and its extra focus rectangles, and copies
 * a step so its lists can be changed without touching the original.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/*! 指定矩形の座標群を保持 */
[System.Serializable]
public class FocusDataParam
{
	public float x;
	public float y;
	public float w;
	public float h;

	//	フォーカスの点滅、拡大の有無
	public int emphasis;

	public Rect GetRect()
	{
		return new Rect( x , y , w , h );
	}
	public void SetRect( Rect val )
	{
		x = val.x;
		y = val.y;
		w = val.width;
		h = val.height;
	}
}

[System.Serializable]
public class TutorialData
{
	public uint tutorialId;
	public string startScene;
	public ushort reelButtonId;
	public ushort category = (ushort)TutorialDataAsset.Categorys.StartEvent;
	public byte isCursor = 0;
	public ushort cursorPos = (ushort)TutorialDataAsset.TutorialCursorPos.BottomRight;
	public float cursorFromX;
	public float cursorFromY;
	public float cursorToX;
	public float cursorToY;
	public float focusPosX;
	public float focusPosY;
	public float focusWidth;
	public float focusHeight;
	
	//	フォーカスを入れる矩形(穴)の表示
	public byte isMask;
	public float focusMaskAlpha = 100.0f;
	
	//	フォーカスのサイズ
	public byte isFocus;
	
	//	ナビメッセージ
	public ushort naviEntry = (ushort)TutorialDataAsset.TutorialNaviEntry.Top;
	public string naviNameLangId = string.Empty;
	public string naviName = string.Empty;
	public string navigateImage = string.Empty;
	public string navigateLangId = string.Empty;
	public string navigateMemo = string.Empty;
	
	//	チュートリアル終了時に行うもの
	public ushort endTutorial = (ushort)TutorialDataAsset.TutorialEndTutorial.Mission;
		
	//	それぞれのパーツどれだけ、開ける必要があるか
	public uint endTutorialValue;

	//	矩形リスト
	public List<FocusDataParam> focusList = new List<FocusDataParam>();

	public List<bool> footerIcon = new List<bool>();

	public TutorialData Clone()
	{		
		// MemberwiseClone copies the list references too, so both lists are replaced below; the
		// new focusList still holds the same FocusDataParam objects.
		var result = (TutorialData)MemberwiseClone();

		result.focusList = new List<FocusDataParam>();

		foreach( var rect in focusList )
		{
			result.focusList.Add( rect );
		}

		result.footerIcon = new List<bool>();
		// footerIcon always ends with FooterIcon.Max (6) entries: a source [a, b] becomes [a, b,
		// false, false, false, false], and extra values are dropped.
		for( int i = 0 ; i < (int)TutorialDataAsset.FooterIcon.Max ; ++i )
		{
			if( i < footerIcon.Count )
			{
				result.footerIcon.Add( footerIcon[ i ] );
			}
			else{
				result.footerIcon.Add( false );
			}
		}

		return result;
	}
}
