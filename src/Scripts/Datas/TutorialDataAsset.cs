/*
 * Holds a tutorial's steps as a list of TutorialData on a Unity component, plus the enums,
 * constants and lookups the tutorial scripts share when turning a step into mask, focus, cursor
 * and navi message. Clone copies the step list, and the static cursor lookups map a
 * TutorialCursorPos value to a bounce direction and a rotation.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TutorialDataAsset : MonoBehaviour
{
	public static string[] TutorialScenesList = 
	{		
		"SceneEvolve",
		"SceneNotes",
		"SceneFriendMenu",
		"SceneFriend",
		"SceneGacha",
		"SceneGachaResult",
		"SceneGashaView",
		"SceneHome",
		"SceneLobby",
		"SceneLocation",
		"SceneMission",
		"SceneShop",
		"SceneUnit",
		"SceneUnitDetail",
		"SceneUnitMenu",
		"SceneBattle",
		"SceneBoot",
		"SceneConnect",
		"SceneDownLoader",
		"SceneOtherMenu",
		"SceneTitle",
		"SceneArena",
		"SceneMix",
		"SceneBattleResult",
		"SceneStoryPlayer",
		"ScenePresentBox",
		"SceneMailBox",
		"SceneDebugAPI",
	};

	public const float offSetSize = 35.0f;// フォーカスを入れる矩形に対してどれくらい余白をとるか
	public const float movingRange = 40.0f;// カーソルが動く範囲
	public const float focusFlashing = 0.6f; //フォーカスを点滅させる時の不透明率
	public const float focusScaling = 0.6f; //フォーカスを大きくさせる時を大きくさせる倍率
	/// <summary>
	/// TutorialPageManager enables the touch collider only for TouchEvent, creates the hole
	/// collider only for FocusEvent, and disables touch for Wait.
	/// </summary>
	public enum Categorys : int
	{
		None = 0,
		StartEvent = 1,//初回に走るもの
		TouchEvent = 2,//タッチ判定あり、ナビ付きのタッチ待ち
		FocusEvent = 3,//ターゲットをキャッチできたことを報告するもの、タッチは不可
		Wait = 4,

		EndEvent = 5,
		Connect = 6,
	};

	//	カーソルの位置
	public enum TutorialCursorPos : ushort
	{
		TopLeft = 0,
		BottomLeft,
		BottomRight,
		TopRight,
	};

	//	ナビの位置
	public enum TutorialNaviEntry : ushort
	{
		Top	= 1,
		Center,
		Bottom,
	};

	//	フォーカスが点滅、拡大の有無
	public enum FocusEmphasis : int
	{
		None = 0,		//!< なし
		Flashing,		//!< 点滅
		Scaling,		//!< 拡大
	};

	//	チュートリアル終了の種類
	public enum TutorialEndTutorial : ushort
	{
		Mission = 1,
		PvP,
		Team,
		Growth,
		Evolve,
		Sell,
		Gasha,
		PresentBox,
	};

	//	フッターのアイコンの種類
	public enum FooterIcon : int
	{
		Home = 0,
		Unit,
		Gasha,
		Shop,
		Friend,
		Other,

		/// <summary>
		/// Count entry, not an icon: TutorialData.Clone pads or trims footerIcon to exactly this
		/// many entries.
		/// </summary>
		Max
	};

	public int tutorialId;
	public List<TutorialData> tutorialDataList = new List<TutorialData>();

	//	チュートリアルファイルのパス取得
	public static string GetAssetBinDir(){ return "Assets/ImportAssets/TutorialData/"; }
	public static string GetAssetDir(){ return "Assets/SourceResources/TutorialData/"; }
	public static string GetAssetFile( int id ){ return "Tutorial_" + id; }
	/// <summary>
	/// Example: id 3 gives Assets/SourceResources/TutorialData/Tutorial_3.prefab.
	/// </summary>
	public static string GetAssetPath( int id ){return GetAssetDir() + GetAssetFile( id ) + ".prefab";}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Returns a new list with a TutorialData.Clone of each step, so reordering or replacing steps
	/// in the copy leaves this list as it was.
	/// </summary>
	public List<TutorialData> Clone()
	{

		List<TutorialData> _tdl = new List<TutorialData>();

		for( int i=0 ; i<tutorialDataList.Count ; i++ )
		{
			_tdl.Add( tutorialDataList[ i ].Clone() );
		}
		
		return _tdl;
	}

	//	カーソルの左右バウンド
	public static float CursorDirectionX( ushort cursorPos )
	{
		// Indexed by TutorialCursorPos, so cursorPos must be 0 to 3; BottomRight (2) gives 1,
		// which TutorialPageManager scales by movingRange to a bounce of +40.
		float[] xlist = new float[]{ -1.0f , -1.0f ,  1.0f  , 1.0f  };
		return xlist[ (int)cursorPos ];
	}
	
	//	カーソルの上下バウンド
	public static float CursorDirectionY( ushort cursorPos )
	{
		float[] ylist = new float[]{  1.0f , -1.0f , -1.0f  , 1.0f  };
		return ylist[ (int)cursorPos ];
	}

	//	カーソルの回転
	public static float CursorRotation( ushort cursorPos )
	{
		float[] rotlist = new float[]{ -135.0f , -45.0f , 45.0f , 135.0f };
		return rotlist[ (int)cursorPos ];
	}
}
