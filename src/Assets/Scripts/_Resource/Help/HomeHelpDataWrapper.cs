using UnityEngine;

[System.Serializable]
public class HomeHelpDataWrapper
{

	private HomeHelpData2 m_helpData2;

	/// <summary>
	/// コンストラクタ( ・ิω・ิ)
	/// </summary>
	public HomeHelpDataWrapper()
	{
	}

	private void CreateInstance2()
	{
		m_helpData2 = ScriptableObject.CreateInstance <HomeHelpData2>();
	}

	/// <summary>
	/// ヘルプデータ2を設定する( ゝω★)
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetHelpData2(HelpDirectoryWrapper2 data)
	{
		if(m_helpData2 == null)
			CreateInstance2();

		m_helpData2.m_wrapperData = data;
	}

	/// <summary>
	/// ヘルプデータを取得する(✿ฺ´ ꒳ ` ฺ)
	/// </summary>
	public HomeHelpData2 GetHelpData2{get{return m_helpData2;}}

}
