/*
 * Holds a page list and passes each lifecycle call on to the pages. Start and End go only to pages
 * whose isOnTransitMode accepts the given mode, while Update goes to every non-null page so each
 * page can detect being switched on or off. The IsAllPage queries combine each page's tween state,
 * skipping null entries; an empty list answers true.
 */
using System.Collections.Generic;

public class Pages
{
	private List<PageBase> pages = new List<PageBase>();

	public void ClearAllPages()
	{
		if (pages == null)
			return;
		pages.Clear();
	}

	public void AddPage(PageBase page)
	{
		if (pages == null)
			return;
		pages.Add(page);
	}

	public T AddPage<T>(T page) where T : PageBase
	{
		// The cast selects the non-generic overload, so this does not call itself.
		AddPage((PageBase)page);
		// Returns the argument with its own type so a caller can add a page and keep a typed
		// reference in one expression.
		return page;
	}

	public void StartAllPages(TransitMode transitMode)
	{
		if (pages == null)
			return;
		foreach (var page in pages)
		{
			if (page == null)
				continue;
			if (page.isOnTransitMode(transitMode))
				page.Start();
		}
	}

	public void EndAllPages(TransitMode transitMode)
	{
		if (pages == null)
			return;
		foreach (var page in pages)
		{
			if (page == null)
				continue;
			if (page.isOnTransitMode(transitMode))
				page.End();
		}
	}

	public void UpdateAllPages(TransitMode transitMode)
	{
		if (pages == null)
			return;
		foreach (var page in pages)
		{
			if (page == null)
				continue;
			page.Update();
		}
	}

	/// <summary>
	/// Checks every page; the overload below checks only the pages that accept the given mode.
	/// </summary>
	public bool IsAllPageOut()
	{
		if (pages == null)
			return true;
		foreach (var page in pages)
		{
			if (page == null)
				continue;
			if (!page.IsTweensClose())
				return false;
		}
		return true;
	}

	public bool IsAllPageOut(TransitMode transitMode)
	{
		if (pages == null)
			return true;
		foreach (var page in pages)
		{
			if (page == null)
				continue;
			if (page.isOnTransitMode(transitMode) && !page.IsTweensClose())
				return false;
		}
		return true;
	}

	public bool IsAllPageIn()
	{
		if (pages == null)
			return true;
		foreach (var page in pages)
		{
			if (page == null)
				continue;
			// Pages that are off are skipped, so they never hold back the result.
			if (!page.isOn)
				continue;
			if (!page.IsTweensOpen())
				return false;
		}
		return true;
	}
}
