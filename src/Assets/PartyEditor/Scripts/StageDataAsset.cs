/*
 * Describes stages twice: as editor assets (StageInfoAsset holds StageListAsset objects, which
 * hold StageDataAsset components) and as plain runtime data (StageInfo, StageList, StageData). The
 * StageInfo and StageList constructors walk the asset tree and clone each StageData, so the
 * runtime data shares no mission lists with the assets. StageInfo then answers lookups by list
 * type, stage index and mission index, clamping each index into range, and supplies the asset and
 * binary paths.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class StageDataAsset : MonoBehaviour
{
    public StageData data;
}

/// <summary>
/// 	各ステージリスト配下にあるステージの情報をまとめたクラス
/// </summary>
[System.Serializable]
public class StageInfoAsset : MonoBehaviour
{
    //ステージの各カテゴリ
    public List<StageListAsset> stages = new List<StageListAsset>();
}

[System.Serializable]
public class StageInfo
{
    //ステージリストの種類
    public enum Type
    {
	    /// <summary>
	    /// These values index StageInfo.stages, so the stage lists must be stored in this order.
	    /// </summary>
	    Storys = 0,
	    Events,
	    Hards,
		//数
        Count,
    }

    //ステージの各カテゴリ
    public List<StageList> stages = new List<StageList>();

	public StageInfo() { }

	public StageInfo(StageInfoAsset stageInfo)
	{
        // The asset's lists are copied in order, so its first list becomes index 0, Storys.
        foreach (var stage in stageInfo.stages)
            stages.Add(new StageList(stage));
	}

	/// <summary>
	/// インデクサー
	/// </summary>
	public StageList this[int type]
	{
	    get { return stages[type]; }
	}

    /// <summary>
    /// 配列の大きさを得る
    /// </summary>
    public int Length
    {
        // Returns the enum's Count (3), not stages.Count, so clamped lookups assume stages holds
        // at least three lists.
        get { return (int)Type.Count; }
    }

    /// <summary>
    /// 開放できるかどうか
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool IsOpen(Type type)
    {
	    // A type past the end of stages counts as not open rather than throwing; for example,
	    // Hards is closed when only two lists are loaded.
	    if (stages.Count <= (int)type)
		{
			return false;
		}
		// A null list at a valid index is logged as an error and also reported as not open.
		if (stages [(int)type] == null) {
			string text = "Null StageData : Error from StageInfoAsset.IsOpen method\n";
			text += "Open Type : " + type.ToString () + " \n";
			CYSAREX.DebugUtility.LogError ( text );
			return false;
		}
		
		return true;
    }

    /// <summary>
    /// ミッションの情報を得る
    /// </summary>
    /// <param name="type"></param>
    /// <param name="stageIndex"></param>
    /// <param name="missionIndex"></param>
    /// <returns></returns>
    public MissionInfo GetMissionInfo(int type, int stageIndex, int missionIndex)
    {
        uint missionId = GetMissionId(type, stageIndex, missionIndex);
        // The id chosen by GetMissionId is used as the key into the shared ExternalData
        // singleton's mission info list.
        return SingleObject<ExternalData>.instance.missionInfoList[missionId];
    }

    /// <summary>
    /// ミッションIDを取得する
    /// </summary>
    /// <param name="type"></param>
    /// <param name="stageIndex"></param>
    /// <param name="missionIndex"></param>
    /// <returns></returns>
    public uint GetMissionId(int type, int stageIndex, int missionIndex)
    {
        // Each index is clamped in turn, so out-of-range input picks the nearest valid entry: type
        // 7 becomes 2 and stageIndex -3 becomes 0. An empty stage or mission list still leaves an
        // index of -1, and the indexer then throws.
        type = Mathf.Clamp(type, 0, this.Length - 1);
        stageIndex = Mathf.Clamp(stageIndex, 0, this[type].Length - 1);
        missionIndex = Mathf.Clamp(missionIndex, 0, this[type][stageIndex].missionList.Count - 1);
        return this[type][stageIndex].missionList[missionIndex];
    }

    /// <summary>
    /// ステージ情報を取得する
    /// </summary>
    /// <param name="type"></param>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
    public StageData GetStageData(int type, int stageIndex)
    {
        // Uses the same clamping as GetMissionId, so stageIndex 10 on a list of 4 stages returns
        // the stage at index 3.
        type = Mathf.Clamp(type, 0, this.Length - 1);
        stageIndex = Mathf.Clamp(stageIndex, 0, this[type].Length - 1);
        return this[type][stageIndex];
    }

    /// <summary>
    /// １回しかプレイできないステージ化どうか
    /// </summary>
    /// <param name="type"></param>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
    public bool IsOnlyOnce(int type, int stageIndex)
    {
        // Because of clamping, an out-of-range index reports the flag of the nearest stage rather
        // than false.
        StageData stage = GetStageData(type, stageIndex);
        if (stage == null)
            return false;

        return stage.onlyOnce;
    }
    
    /// <summary>
    /// ステージデータのあるフォルダ
    /// </summary>
    /// <returns></returns>
    static public string GetAssetDir() { return "Assets/SourceResources/StageData/"; }
    
    /// <summary>
    /// アセットバンドルにしたやつのディレクトリ
    /// </summary>
    /// <returns></returns>
    static public string GetAssetBinDir() { return "Assets/ImportAssets/StageDataBin/"; }
    
    /// <summary>
    /// アセットのパス
    /// </summary>
    /// <returns></returns>
    static public string GetAssetPath() { return GetAssetDir() + GetPrefix() + ".prefab"; }
    
    /// <summary>
    /// ステージのまとめの名前を取得する
    /// </summary>
    /// <returns></returns>
    static public string GetPrefix() { return "Stages"; }

    /// <summary>
    /// バイナリの名前を取得する 
    /// </summary>
    /// <returns></returns>
    static public string GetBinName()
    {
        return "StageDataBin/Stages";
    }
}

[System.Serializable]
public class StageList
{
	public StageList () { }

	public StageList(StageListAsset stageList)
	{
		foreach (var it in stageList.stageList)
		{
			// Each StageDataAsset's data is cloned, so edits to runtime stages don't reach the
			// asset components.
			this.stageList.Add(it.data.Clone());
		}
	}

	//各ステージの情報
	public List<StageData> stageList = new List<StageData>();

	/// <summary>
	/// インデクサー
	/// </summary>
	public StageData this[int index]
	{
		get { return stageList[index]; }
	}

    /// <summary>
    /// リストの大きさを得る
    /// </summary>
    public int Length
    {
        get { return stageList.Count; }
    }
}

[System.Serializable]
public class StageDataBase
{
	//ステージの名前
	public string name;
	//言語リソースのID
	public string langStageNameId;
	//有効か？
	public bool enabled = true;
	//ミッションのIDリスト
	public List<uint> missionList = new List<uint>();

	//ステージ選択用のID（選択する画像の大きさを変えているデータ）
	public int id = 1;
}

//基本データは、ステージ名とか、ステージのレアリティを決めるくらい
[System.Serializable]
public class StageData : StageDataBase
{
	//ステージのカテゴリ
	public int category;
	//背景画像のID
	public int imageId = 1;
	//このステージのクリア報酬で出現する秘石の数
	public int rewardJewel = 1;						//Master Data									

	//1回しかプレイできないステージ化どうか
	public bool onlyOnce;
	//ステージのオープンに必要なステージ
	public uint openStageId;

	//マルチミッションかどうか
	public bool isMulti = false;

	//マップの合言葉、ルームを複数作りたいときのID
	public int publicID = 0;

	public StageData Clone()
	{
		// MemberwiseClone already copies every field, including isMulti and publicID; the step
		// that matters is giving missionList a new list, so the clone and its source can change
		// mission ids separately.
		var ret = (StageData)MemberwiseClone();
		ret.id = id;
		ret.category = category;
		ret.name = name;
		ret.imageId = imageId;
		ret.missionList = new List<uint>(missionList);
		ret.enabled = enabled;
		ret.rewardJewel = rewardJewel;
		ret.onlyOnce = onlyOnce;
		ret.openStageId = openStageId;
		return ret;
	}
}


//ステージのデータ保管用
[System.Serializable]
public class StageListAsset : MonoBehaviour
{
    //各ステージの情報
    public List<StageDataAsset> stageList = new List<StageDataAsset>();

    [HideInInspector]
	static public string GetPrefix() { return "Stage_"; }
    [HideInInspector]
    static public string GetAssetName( int stageId ) { return GetPrefix() + stageId; }
    [HideInInspector]
    static public string GetAssetPath( int stageId ) { return GetAssetPath( GetAssetName( stageId ) ); }
	[HideInInspector]
	static public string GetAssetPath( string name ) { return StageInfo.GetAssetDir() + name + ".prefab"; }
  
}
