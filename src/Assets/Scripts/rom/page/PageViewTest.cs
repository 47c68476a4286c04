/*
 * Sets up a test scene for page open animations. After common initialization it registers one page
 * per Transform root, fades the scene out and opens the page picked by CheckStartTransitMode,
 * which defaults to the main page. Buttons ask sm to move to a transition mode. Each nested page
 * claims exactly one mode through isOnTransitMode. The back button returns to the main mode.
 */
using System.Collections;

using UnityEngine;

public class PageViewTestPageManager : ManagerPageBase
{
	/// <summary>
	/// Root objects for the pages, one per page class. Start passes each one into the constructor
	/// of its matching page.
	/// </summary>
	public Transform rootPageViewTestMain;
	public Transform rootPageUpSlideInOpenWindow;
	public Transform rootPageRightSlideOpenWindow;
	public Transform rootPageCenterScaleOpenWindow;
	public Transform rootPageUpSlideAlphaInOpenWindow;
	public Transform rootPageRightSlideAlphaOpenWindow;
	public Transform rootPageCenterScaleAlphaOpenWindow;

	/// <summary>
	/// Only forwards to the base class. It is kept so that base.Awake runs for this manager.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// Runs as a coroutine. It yields one frame at a time until SceneManager reports that common
	/// initialization is done, because the pages and the fade depend on it.
	/// </summary>
	IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon) { yield return null; }
		pages.AddPage( new PageViewTestMain(this,rootPageViewTestMain));
		pages.AddPage( new PageUpSlideInOpenWindow(this,rootPageUpSlideInOpenWindow));
		pages.AddPage( new PageRightSlideOpenWindow(this,rootPageRightSlideOpenWindow));
		pages.AddPage( new PageCenterScaleOpenWindow(this,rootPageCenterScaleOpenWindow));
		pages.AddPage( new PageUpSlideAlphaInOpenWindow(this,rootPageUpSlideAlphaInOpenWindow));
		pages.AddPage( new PageRightSlideAlphaOpenWindow(this,rootPageRightSlideAlphaOpenWindow));
		// The class name orders "Alpha" and "Window" differently from its root field. This is
		// still the pair for the centre-scale-with-alpha page.
		pages.AddPage( new PageCenterScaleOpenAlphaWindow(this,rootPageCenterScaleAlphaOpenWindow));
		
		// The page transition and isReady both wait until the fade callback runs. The manager is
		// not marked ready while the fade is still playing.
		cm.SceneFadeOut(() =>
                        {
							// ed.transitParam can override the starting mode. When it does not,
							// the scene opens on PageViewTest_Main.
							TransitPage(CheckStartTransitMode(TransitMode.PageViewTest_Main,ed.transitParam));
							isReady = true;
                        });
	}

	/// <summary>
	/// Repeats the fade-and-open sequence when the object is enabled again after common
	/// initialization has finished. Before that point, Start handles the opening.
	/// </summary>
	void OnEnable()
	{
		if( SceneManager.isInitializeCommon ){
			cm.SceneFadeOut(() =>
	                        {
								TransitPage(CheckStartTransitMode(TransitMode.PageViewTest_Main,ed.transitParam));
								isReady = true;
	                        });
		}
	}
	
	/// <summary>
	/// Each OnClick handler asks sm for one transition mode. The page whose isOnTransitMode matches
	/// that mode is the one it targets.
	/// </summary>
	public void OnClickUpSlideInOpenWindow()
	{
		sm.TransitTo(TransitMode.PageViewTest_UpIn);
	}

	public void OnClickRightSlideInOpenWindow()
	{
		sm.TransitTo(TransitMode.PageViewTest_RightIn);
	}
	public void OnClickCenterScaleInOpenWindow()
	{
		sm.TransitTo(TransitMode.PageViewTest_ScaleIn);
	}
	public void OnClickUpSlideAlphaInOpenWindow()
	{
		sm.TransitTo(TransitMode.PageViewTest_UpAlphaIn);
	}
	public void OnClickRightSlideAlphaInOpenWindow()
	{
		sm.TransitTo(TransitMode.PageViewTest_RightAlphaIn);
	}
	public void OnClickCenterScaleAlphaInOpenWindow()
	{
		sm.TransitTo(TransitMode.PageViewTest_ScaleAlphaIn);
	}

	/// <summary>
	/// Sends the scene back to the main page mode.
	/// </summary>
	public void PagebackButton()
	{
		sm.TransitTo(TransitMode.PageViewTest_Main);
	}
	
	/// <summary>
	/// Each nested page only forwards Start and Update to PageBase. What sets it apart is the
	/// single mode that its isOnTransitMode accepts.
	/// </summary>
	private class PageCenterScaleOpenAlphaWindow : PageBase
	{
		public PageCenterScaleOpenAlphaWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){ }
		
		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update ();
		}
		
		/// <summary>
		/// Returns true only for PageViewTest_ScaleAlphaIn.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PageViewTest_ScaleAlphaIn == transitMode;
		}
	}
	private class PageCenterScaleOpenWindow : PageBase
	{
		public PageCenterScaleOpenWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){ }
		
		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update ();
		}
		
		/// <summary>
		/// Returns true only for PageViewTest_ScaleIn.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PageViewTest_ScaleIn == transitMode;
		}
	}

	private class PageRightSlideAlphaOpenWindow : PageBase
	{
		public PageRightSlideAlphaOpenWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){ }
		
		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update ();
		}
		
		/// <summary>
		/// Returns true only for PageViewTest_RightAlphaIn.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PageViewTest_RightAlphaIn == transitMode;
		}
	}

	private class PageRightSlideOpenWindow : PageBase
	{
		public PageRightSlideOpenWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){ }
		
		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update ();
		}
		
		/// <summary>
		/// Returns true only for PageViewTest_RightIn.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PageViewTest_RightIn == transitMode;
		}
	}

	private class PageUpSlideAlphaInOpenWindow : PageBase
	{
		public PageUpSlideAlphaInOpenWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){ }
		
		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update ();
		}
		
		/// <summary>
		/// Returns true only for PageViewTest_UpAlphaIn.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PageViewTest_UpAlphaIn == transitMode;
		}
	}

	private class PageUpSlideInOpenWindow : PageBase
	{
		public PageUpSlideInOpenWindow(ManagerPageBase mpb, Transform root) : base(mpb, root){ }
		
		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update ();
		}
		
		/// <summary>
		/// Returns true only for PageViewTest_UpIn.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PageViewTest_UpIn == transitMode;
		}
	}

	private class PageViewTestMain : PageBase
	{
		public PageViewTestMain(ManagerPageBase mpb, Transform root) : base(mpb, root){ }
		
		public override void Start()
		{
			base.Start();
		}

		public override void Update()
		{
			base.Update ();
		}
		
		/// <summary>
		/// Returns true only for PageViewTest_Main. This mode is used both by PagebackButton and as
		/// the default start.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PageViewTest_Main == transitMode;
		}
	}
}
