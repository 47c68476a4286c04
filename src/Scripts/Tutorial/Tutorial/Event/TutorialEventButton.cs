/*
 * Button hook that advances a playing tutorial one page per click, passing each button once until
 * Reset.
 */
using UnityEngine;

public class TutorialEventButton : LanguageUtil
{
	public int tutorialId;
	public TutorialData tutorialData;
	public bool isSetting;
	public string eventId = string.Empty;
	public static TutorialEventButton last = null;
	
	public void Start()
	{
		//	ボタンポップアップ時のボタン以外は使えなくする
		if( gameObject.layer == 5 )
		{
			DestroyObject( this );
			return;
		}
		if( GetComponent<TutorialEventDelete>() )
		{
			DestroyObject( this );
			return;
		}
	}

	public void OnClick()
	{
		//	ボタンパーソナルタブ時に選んだアイコンを複数回クリックしても結果が1回だけ通るように
		if( last == this ){ return; }

		// Set before the checks below, so a rejected click still blocks this button until Reset.
		last = this;

		tutorialData = SingleObject<SceneManager>.instance.getNowPlayTutorialData;
		if( tutorialData == null || !SingleObject<TutorialManager>.instance.isTutorialPlay )
		{
			return;
		}

		// 通信エラー(できればエラー表示)の場合は即リターンする
		if( SingleObject<NetworkManager>.instance.IsFailed )
		{
			return;
		}

		SingleObject<TutorialManager>.instance.PlayNextPage();

		if( GetComponent<UnitIconBase>() )
		{
			SingleObject<TutorialManager>.instance.PlayTutorialEvent();
		}
	}

	public static void Reset()
	{
		last = null;
	}
}
