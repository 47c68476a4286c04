using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// ストーリー用データライブラリ
/// </summary>
[System.Serializable]
public class StoryDataLibrary : LanguageUtil
{
	public List<GameObject> m_cildDataList = new List<GameObject>();			// 子データリスト

	/// <summary>
	/// Startメソッド
	/// </summary>
	new protected void Start()
	{
		GameObject parent = transform.gameObject;
		
		if(transform.parent != null)
		{
				parent.gameObject.layer = transform.parent.gameObject.layer;
				foreach(GameObject cild in m_cildDataList)
				{
					cild.layer = parent.gameObject.layer;
				}
		}
	}
	
	/// <summary>
	/// 汎用データを子じゃないのに子にして子のリストに入れる
	/// </summary>
	/// <param name="cild"> 登録するデータ</param>
	public void AddCild(GameObject cild)
	{
		cild.transform.parent = transform;
		m_cildDataList.Add(cild);
	}
	
	/// <summary>
	/// 子なのに子じゃないようにして子のリストから外す
	/// </summary>
	/// <param name="cild"> 登録するデータ</param>
	public void RemoveCild(GameObject cild)
	{
		cild.transform.parent = null;
		m_cildDataList.Remove(cild);
	}
}
