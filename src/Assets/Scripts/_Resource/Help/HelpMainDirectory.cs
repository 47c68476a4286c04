/*
 * Holds one top-level help category with an ordered list of sub-entries and two flags. It edits
 * that list by index: add, insert, duplicate, delete, clear and move. Clone, SetData and SetList
 * build fresh lists from copied or cloned entries, while GetList hands out the live list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class HelpMainDirectory : HelpDirectoryBase
{
	public List<HelpSubDirectory> m_subDirectory;			// サブカテゴリリスト

	public bool m_isHelpText = false;

	public bool m_isSub = true;

	public HelpMainDirectory()
	{
		m_subDirectory = new List<HelpSubDirectory>();
	}

	public bool isSub
	{
		get{ return m_isSub; }
		set{ m_isSub = value; }
	}

	public bool isText
	{
		get{ return m_isHelpText; }
		set{ m_isHelpText = value; }
	}

	/// <summary>
	/// サブカテゴリを追加する
	/// </summary>
	public void AddDirectory()
	{
		m_subDirectory.Add( new HelpSubDirectory() );
	}

	public void AddDirectory(int insertIndex)
	{
		m_subDirectory.Insert(insertIndex,new HelpSubDirectory() );
	}

	public void AddDirectory(HelpSubDirectory item)
	{
		m_subDirectory.Add(item);
	}

	/// <summary>
	/// サブカテゴリを複製する
	/// </summary>
	/// <param name="index">複製対象</param>
	/// <param name="isInsertEnd">後方に挿入するか</param>
	public void CopyDirectory(int index,bool isInsertEnd)
	{
		// Only Title and Text are copied, with " (Clone)" appended to the title. Inserting at
		// index places the copy before the original, which moves to index + 1.
		HelpSubDirectory cloneItem = new HelpSubDirectory();
		cloneItem.Title = m_subDirectory[index].Title + " (Clone)";
		cloneItem.Text = m_subDirectory[index].Text;

		if(isInsertEnd)
			m_subDirectory.Add(cloneItem);
		else
			m_subDirectory.Insert(index,cloneItem);
	}

	/// <summary>
	/// サブカテゴリを削除する
	/// </summary>
	/// <param name="index">削除対象</param>
	public void DeleteDirectory(int index)
	{
		m_subDirectory.RemoveAt(index);
	}

	/// <summary>
	/// サブカテゴリを全部削除
	/// </summary>
	public void ClearDirectory()
	{
		m_subDirectory.Clear();
	}

	public void MoveDirectory(bool isNext,int moveTargetIndex)
	{
		// Moves an entry one place toward the end or the start; at either edge the clamp below
		// keeps it in place.
		MoveDirectory( isNext?moveTargetIndex + 1:moveTargetIndex - 1,moveTargetIndex );
	}

	public void MoveDirectory(int insertIndex,int moveTargetIndex)
	{
		// The clamp uses the count before removal, and insertIndex is then applied to the list
		// after removal, so it is the entry's final position. moveTargetIndex must already be a
		// valid index.
		insertIndex = Mathf.Clamp(insertIndex,0,m_subDirectory.Count - 1);
	
		HelpSubDirectory moveTarget = m_subDirectory[moveTargetIndex];
		m_subDirectory.RemoveAt(moveTargetIndex);
		m_subDirectory.Insert(insertIndex,moveTarget);
	}

	public HelpSubDirectory GetDirectoryData(int index)
	{
		return m_subDirectory[index];
	}

	public void SetHelpSubDirectory(int index,HelpSubDirectory item)
	{
		m_subDirectory[index] = item;
	}

	public int DirectoryLength
	{
		get{return m_subDirectory.Count;}
	}

	public List<HelpSubDirectory> GetList()
	{
		// Returns the live list, so changes by the caller affect this category.
		return m_subDirectory;
	}

	public void SetList(List<HelpSubDirectory> list)
	{
		// Builds new entries holding only each source item's Title and Text, so later edits to the
		// passed items do not reach this list.
		m_subDirectory = new List<HelpSubDirectory>();
		foreach(var s in list)
		{
			m_subDirectory.Add(new HelpSubDirectory() );
			HelpSubDirectory res = m_subDirectory[m_subDirectory.Count-1];
			res.Title = s.Title;
			res.Text = s.Text;
			m_subDirectory[m_subDirectory.Count-1] = res;
		}
	}

	/// <summary>
	/// データコピーする(ディープクローン)
	/// </summary>
	/// <returns>自分( ゝω★)</returns>
	public HelpMainDirectory Clone()
	{
		HelpMainDirectory res = (HelpMainDirectory)MemberwiseClone();

		res.m_subDirectory = new List<HelpSubDirectory>();
		foreach(var s in m_subDirectory)
		{
			res.m_subDirectory.Add( s.Clone() );
		}

		return res;
	}

	public void SetData(HelpMainDirectory data)
	{
		// Copies the title, flags and text from data, then rebuilds the list from clones of its
		// entries.
		this.Title = data.Title;
		this.isSub = data.isSub;
		this.isText = data.isText;
		this.Text = data.Text;

		m_subDirectory = new List<HelpSubDirectory>();
		foreach(var s in data.m_subDirectory)
		{
			m_subDirectory.Add( s.Clone() );
		}
	}
}
