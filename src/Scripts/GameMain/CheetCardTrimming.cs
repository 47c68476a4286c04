/*
 * Looks up display trimming for card images. CardTrimmingController asks CardTrimmingList for the
 * entry whose id matches the card. If none matches, it gets the list's defaultData, and it then
 * picks the home or gasha setting by type. Each setting turns its rect and percent scale into a
 * position and a scale vector.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カードのトリミングを編集して出力するクラス
/// </summary>
public class CardTrimmingController
{
	public CardTrimmingList trimmingList =new CardTrimmingList();

	public CardTrimmingController()
	{

	}

	/// <summary>
	/// カードのID、Typeから設定した各パラメータを取得する
	/// </summary>
	/// <param name="id"></param>
	/// <param name="type"></param>
	/// <returns></returns>
	public DataCardTrimming GetParam(uint id,TrimmingCardType type)
	{
		// The uint id is cast to int to match the stored ids.
		DataCardTrimmingList p=trimmingList.Get((int)id);
		switch (type)
		{
		case TrimmingCardType.HomeTop:
			return p.home;
		case TrimmingCardType.Gasha:
			return p.gasha;
		}
		// Any type other than HomeTop and Gasha falls back to the home setting.
		return p.home;
	}
}

/// <summary>
/// CardTrimmingController用に各カードの編集データを格納するクラス.
/// </summary>
[System.Serializable]
public class DataCardTrimming
{
	/// <summary>
	/// 矩形
	/// Rect(0,0,size.x,size.y)をUIRoot(0,0,800,1200)に適応させて用います
	/// </summary>
	public Rect rect;

	/// <summary>
	/// 拡大率
	/// </summary>
	public int scale;

	public DataCardTrimming()
	{
		
	}

	public DataCardTrimming(Rect rect, int scale)
	{
		this.rect = rect;
		this.scale = scale;
	}

	/// <summary>
	/// positionを用途に則して渡す為に反転させる 
	/// </summary>
	/// <returns></returns>
	public Vector3 GetPosition()
	{
		// Only x is negated. Example: the gasha default x of -150 gives position (150, -32, 0).
		return new Vector3(-rect.x,rect.y,0.0f);
	}

	/// <summary>
	/// 拡大率を明瞭にする為、scalefを返す
	/// </summary>
	/// <returns></returns>
	public Vector3 GetScalef()
	{
		
		// The scale is a percentage. 130 gives (1.3, 1.3, 1) and 100 gives (1, 1, 1). z is always
		// 1.
		var v = (float)scale/100;
		return new Vector3(v,v,1.0f);
	}
}

/// <summary>
/// ホームTopに置くユニットの座標変換クラス
/// </summary>
[System.Serializable]
public class DataCardHomeTopTrimming : DataCardTrimming
{

	/// <summary>
	/// Home default: a 750x1134 rect at the origin with a scale of 130 percent.
	/// </summary>
	public DataCardHomeTopTrimming()
		:base(new Rect(0,0,750,1134),130)
	{
		
	}
}

[System.Serializable]
public class DataCardGashaTrimming : DataCardTrimming
{

	/// <summary>
	/// Gasha default: the same size, offset by (-150, -32), at 100 percent.
	/// </summary>
	public DataCardGashaTrimming()
		:base(new Rect(-150,-32,750,1134),100)
	{
		
	}
}

/// <summary>
/// DataCardTrimming集波用
/// </summary>
[System.Serializable]
public class DataCardTrimmingList
{
	/// <summary>
	/// baseのcardData.unit.id
	/// </summary>
	public int id=-1;

	/// <summary>
	/// ホームTop用のtrimmingData
	/// </summary>
	public DataCardHomeTopTrimming home = new DataCardHomeTopTrimming();

	/// <summary>
	/// ガシャ用のtrimmingData
	/// </summary>
	public DataCardGashaTrimming gasha = new DataCardGashaTrimming();
	public DataCardTrimmingList(){}
	/// <summary>
	/// Takes only the unit id, cast to int. The home and gasha settings keep their defaults.
	/// </summary>
	public DataCardTrimmingList(Unit unit)
	{
		id = (int)unit.id;
	}

}
/// <summary>
/// 各カードに設定された編集データが入っているクラス
/// </summary>
[System.Serializable]
public class CardTrimmingList
{
	/// <summary>
	/// カードIDごとに設定された編集データを格納する用のリスト 
	/// </summary>
	public List<DataCardTrimmingList> trimmingDatas = new List<DataCardTrimmingList>();
	/// <summary>
	/// Returned for every id with no entry, so all such cards share this one instance and any
	/// change to it affects them all.
	/// </summary>
	public DataCardTrimmingList defaultData = new DataCardTrimmingList();
	public CardTrimmingList()
	{
		
	}

	public DataCardTrimmingList Get(int seqId)
	{
		// Linear search that returns the first entry whose id matches, or null, which is then
		// replaced by defaultData.
		var r = trimmingDatas.Find((DataCardTrimmingList data)=>{return data.id==seqId;});
		return r==null?defaultData:r;
	}
}
