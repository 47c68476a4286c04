/*
 * Keeps the help menu's main directories in a ScriptableObject through a wrapper list, with static
 * helpers for its asset, binary, text and texture paths. The editing methods add, insert or copy
 * entries in the wrapped list in place. GetData and GetList hand out clones, so changes to
 * returned entries never reach the stored data. HelpDirectoryBase supplies the title, text and
 * language id fields with their placeholder defaults.
 */
using UnityEngine;
using System.Collections.Generic;

// data2移行プロジェクトによるデータ管理クラス
[System.Serializable]
public class HomeHelpData2 : ScriptableObject
{
    public HelpDirectoryWrapper2	m_wrapperData;

    public HomeHelpData2()
    {
		// The wrapper is built here so the add and copy methods can use its list right away.
		m_wrapperData = new HelpDirectoryWrapper2();
    }

    // 以下、static系処理※（わかりづらくなるため、クエリ系メソッドは使用した場合はコメント付けを推奨）

    static public string GetDir() { return "Data/Help/"; }
    static public string GetAssetDir() { return "Assets/Resources/Data/Help/"; }
	static public string GetAssetBinDir() { return "Assets/ImportAssets/StringBin/"; }
	static public string GetLocalTextureDir() { return "Assets/SourceResources/HelpTextures/"; }
	/// <summary>
	/// Holds a {0} placeholder that a caller must fill, for example with string.Format, before the
	/// path can be used.
	/// </summary>
	static public string GetTextureDir() { return "Assets/ImportAssets/CommonTextures/{0}/download/"; }
	static public string GetAssetName() { return "HomeHelpData2"; }
	static public string GetAssetPath() { return GetAssetDir() + GetAssetName(); }
	static public string GetBinName() { return "StringBin/" + GetAssetName(); }
	static public string GetTextFileName() { return "HelpData2"; }

    // 非static系処理

	/// <summary>
	/// 基本追加時に使用する見本を追加する
	/// </summary>
	public void AddDirectory()
	{
		m_wrapperData.m_mainDirectory.Add(new HelpMainDirectory());
	}

	/// <summary>
	/// 指定した場所に見本データを追加する
	/// </summary>
	/// <param name="insertIndex"></param>
	public void AddDirectory(int insertIndex)
	{
		// insertIndex may run from 0 to the list count; outside that range List.Insert throws.
		m_wrapperData.m_mainDirectory.Insert(insertIndex, new HelpMainDirectory());
	}

	/// <summary>
	/// 後方追加
	/// </summary>
	/// <param name="item"></param>
	public void AddDirectory(HelpMainDirectory item)
	{
		m_wrapperData.m_mainDirectory.Add(item);
	}

	/// <summary>
	/// インデックス値の内容をコピーして挿入する
	/// isInsertが真ならば後方一で追加する
	/// </summary>
	/// <param name="index">指定したインデックス値.</param>
	/// <param name="isInsertEnd">Is insert end.</param>
	public void CopyDirectory(int index, bool isInsertEnd)
	{
		HelpMainDirectory mainDirectory = new HelpMainDirectory();
		// The copy's title gets " (Clone)" appended, so a copy of "Start" is named "Start
		// (Clone)".
		mainDirectory.Title = m_wrapperData.m_mainDirectory[index].Title + " (Clone)";
		mainDirectory.isSub = m_wrapperData.m_mainDirectory[index].isSub;
		mainDirectory.isText = m_wrapperData.m_mainDirectory[index].isText;
		mainDirectory.Text = m_wrapperData.m_mainDirectory[index].Text;
		mainDirectory.SetList(m_wrapperData.m_mainDirectory[index].GetList());

		// リストの先端ならば後方一致で追加する
		if (isInsertEnd)
		{
			m_wrapperData.m_mainDirectory.Add(mainDirectory);
		}
		else
		{
			// Inserting at index puts the copy in front of its source, which moves to index + 1.
			m_wrapperData.m_mainDirectory.Insert(index, mainDirectory);
		}
	}

	/// <summary>
	/// 指定したインデックス値のメインディレクトリを取得する
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="index">Index.</param>
	public HelpMainDirectory GetData(int index)
	{
		// Returns a clone, so edits to the result leave the stored entry unchanged; index must be
		// in range or the list throws.
		return m_wrapperData.m_mainDirectory[index].Clone();
	}

	/// <summary>
	/// データのリストを返す
	/// </summary>
	/// <returns>The list.</returns>
	public List<HelpMainDirectory> GetList()
	{
		List<HelpMainDirectory> mainDirectory = new List<HelpMainDirectory>();
		foreach (var mainDir in m_wrapperData.m_mainDirectory)
		{
			// Each entry is cloned, so the returned list and its items can be edited without
			// touching the asset.
			mainDirectory.Add(mainDir.Clone());
		}

		return mainDirectory;
	}
}

// 形成するデータのラッピング管理クラス
[System.Serializable]
public class HelpDirectoryWrapper2
{
	public List<HelpMainDirectory>		m_mainDirectory = new List<HelpMainDirectory>();

	public HelpDirectoryWrapper2 Clone()
	{
		// MemberwiseClone alone would share the list, so the list is replaced with a new one
		// holding cloned entries.
		var ret = (HelpDirectoryWrapper2)MemberwiseClone();

		ret.m_mainDirectory = new List<HelpMainDirectory>();
		foreach (var i in m_mainDirectory)
			ret.m_mainDirectory.Add (i.Clone ());

		return ret;
	}
}

[System.Serializable]
public class HelpDirectoryBase
{
	//共通のデフォルトデータ

	public string		m_title = "NoTitle";
	public string		m_titleLangId = "NoTitle";
	public string		m_text = "NoText";
	public string		m_textLangId = "NoText";

	//各コンストラクタ//
	public HelpDirectoryBase()
	{
		// A new entry starts with these placeholder titles, texts and language ids until an editor
		// fills them in.
		m_title = "NoTitle";
		m_titleLangId = "NoTitle";
		m_text = "NoText";
		m_textLangId = "NoText";
	}

	// (外部からのアクセスポイント）
	public string Title { get { return m_title; } set { m_title = value; } }
	public string TitleLangId { get { return m_titleLangId; } set { m_titleLangId = value; } }
	public string Text { get { return m_text; } set { m_text = value; } }
	/// <summary>
	/// LangId maps to the text's language id, not the title's; TitleLangId covers the title.
	/// </summary>
	public string LangId { get { return m_textLangId; } set { m_textLangId = value; } }
}
