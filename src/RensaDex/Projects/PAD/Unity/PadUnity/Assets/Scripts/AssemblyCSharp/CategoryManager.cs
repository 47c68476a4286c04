/*
 * Owns the four category buttons and keeps the active ones in sync with a flick menu and a rolling
 * item controller. Create builds the buttons in a fixed order and then reloads. Reloading compares
 * the OR of the active ids with the OR of the ids that now pass CheckValid, and rebuilds the
 * active list only when they differ. Update passes the flick menu's index and display index to the
 * rolling controller each call.
 */
using System;
using System.Collections.Generic;
using CYSAREX;
using UnityEngine;

public class CategoryManager
{
	private List<CategoryButtonBase> m_ButtonList = new List<CategoryButtonBase>();

	/// <summary>
	/// Order follows m_ButtonList, so a page index refers to a position among the active buttons.
	/// </summary>
	private List<CategoryButtonBase> m_ActiveButtonList = new List<CategoryButtonBase>();

	private FlickMenuBase m_FlickMenu;

	private RollingItemControllerTri m_RollingController;

	private Transform m_ButtonRoot;

	private float[] m_ButtonSelect;

	public static CategoryManager Create(GameObject eventTarget, FlickMenuBase flickMenu, RollingItemControllerTri rollingController, Transform cacheRoot, Transform buttonRoot, GameObject buttonPrefab)
	{
		CategoryManager categoryManager = new CategoryManager();
		categoryManager.AddButton(new CategoryButtonMenu(cacheRoot));
		categoryManager.AddButton(new CategoryButtonStoryMission(cacheRoot));
		categoryManager.AddButton(new CategoryButtonEventMission(cacheRoot));
		categoryManager.AddButton(new CategoryButtonArena(cacheRoot));
		for (int i = 0; i < categoryManager.m_ButtonList.Count; i++)
		{
			// Buttons are instantiated before the menu fields are set, because OnReloading reads
			// ButtonMessage.
			categoryManager[i].SetButton(eventTarget, buttonPrefab);
		}
		categoryManager.m_FlickMenu = flickMenu;
		categoryManager.m_ButtonRoot = buttonRoot;
		categoryManager.m_RollingController = rollingController;
		categoryManager.Reloading();
		return categoryManager;
	}

	public void Update()
	{
		int index = m_FlickMenu.index;
		m_RollingController.OnEmulate(index, m_FlickMenu.dispIndex);
	}

	private void AddButton(CategoryButtonBase button)
	{
		m_ButtonList.Add(button);
	}

	public CategoryButtonBase this[int index]
	{
		get
		{
			return m_ButtonList[index];
		}
		set
		{
			m_ButtonList[index] = value;
		}
	}

	public void ResetMenu(int pageIndex)
	{
		// Clamps into [0, count-1] and sets both index and dispIndex. For example, with count 3,
		// page 5 becomes 2.
		m_FlickMenu.dispIndex = (m_FlickMenu.index = Mathf.Clamp(pageIndex, 0, m_FlickMenu.count - 1));
	}

	/// <summary>
	/// Rebuilds only when pageIndex differs from DefaultIndex. It uses IsEnable as left by the last
	/// parameterless Reloading, because the overload called here does not re-run CheckValid.
	/// </summary>
	public void Reloading(int pageIndex)
	{
		if (IsReload(pageIndex))
		{
			OnReloading(pageIndex);
		}
	}

	public void Reloading()
	{
		if (IsReload())
		{
			OnReloading(DefaultIndex);
		}
	}

	/// <summary>
	/// With the shown CheckValid results the active list is Menu, StoryMission, EventMission, so 2
	/// is EventMission.
	/// </summary>
	private int DefaultIndex
	{
		get
		{
			return 2;
		}
	}

	/// <summary>
	/// Has a side effect: it refreshes every button's IsEnable. For example, on the first call the
	/// active mask is 0 and the valid mask is 1|2|4 = 7, so a reload happens.
	/// </summary>
	private bool IsReload()
	{
		int num = 0;
		for (int i = 0; i < m_ActiveButtonList.Count; i++)
		{
			num |= m_ActiveButtonList[i].Id;
		}
		int num2 = 0;
		for (int j = 0; j < m_ButtonList.Count; j++)
		{
			m_ButtonList[j].IsEnable = m_ButtonList[j].CheckValid();
			if (m_ButtonList[j].IsEnable)
			{
				num2 |= m_ButtonList[j].Id;
			}
		}
		return num != num2;
	}

	private bool IsReload(int pageIndex)
	{
		return DefaultIndex != pageIndex;
	}

	private void OnReloading(int pageIndex)
	{
		m_ActiveButtonList.Clear();
		m_RollingController.itemList.Clear();
		for (int i = 0; i < m_ButtonList.Count; i++)
		{
			if (m_ButtonList[i].IsEnable)
			{
				m_ActiveButtonList.Add(m_ButtonList[i]);
				m_RollingController.itemList.Add(m_ButtonList[i].ButtonMessage.gameObject);
				m_ButtonList[i].Enable(m_ButtonRoot);
			}
			else
			{
				m_ButtonList[i].Disable();
			}
		}
		// Renew runs before ResetMenu, which clamps against m_FlickMenu.count.
		m_FlickMenu.Renew(m_ActiveButtonList.Count);
		ResetMenu(pageIndex);
		m_RollingController.ReloadItemList();
	}
}
