/*
 * Runs the gasha view scene, which has one page. Start waits for common scene setup, registers the
 * top page, then fades and transits. OnEnable repeats the fade and transit only once common setup
 * is done. The page starts the GashaUXManager and loads the result scene once play reports it has
 * ended.
 */
using System.Collections;

public class GashaViewPageManager : ManagerPageBase
{
	public UnityEngine.Transform rootPageGashaViewTop;

	public GashaUXManager gashaUXManager;

	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		// Adding the page must come before TransitPage, which runs in the fade callback.
		pages.AddPage(new PageGashaViewTop(this, rootPageGashaViewTop));
		cm.SceneFadeOut(delegate
		{
			TransitPage(CheckStartTransitMode(TransitMode.GashaView_Top, ed.transitParam));
			// isReady is set only after the transit, inside the fade-out callback.
			isReady = true;
		});
	}

	private void OnEnable()
	{
		if (!SceneManager.isInitializeCommon)
		{
			return;
		}
		cm.SceneFadeOut(delegate
		{
			TransitPage(CheckStartTransitMode(TransitMode.GashaView_Top, ed.transitParam));
			isReady = true;
		});
	}

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneGashaView);
	}

	protected override void Update()
	{
		base.Update();
	}

	public class PageGashaViewTop : PageBase
	{
		private bool isEnd;

		private GashaUXManager _gasha;

		/// <summary>
		/// Looked up on first use and cached. The `!` uses Unity's object check, so a destroyed
		/// manager is looked up again.
		/// </summary>
		private GashaUXManager gasha
		{
			get
			{
				if (!_gasha)
				{
					_gasha = gvpm.gashaViewPageManager.gashaUXManager;
				}
				return _gasha;
			}
		}

		public PageGashaViewTop(ManagerPageBase mpb, UnityEngine.Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			// Creates the input singleton if no scene has yet, and gives it the main camera's
			// VirtualResolution.
			if (!InputManager.getInstance)
			{
				InputManager.Create();
				InputManager.getInstance.SetVR(base.mpb.mainCamera.GetComponent<VirtualResolution>());
			}
			gasha.StartPlay();
			cm.pageManager.dataPageCommon.FooterColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			gasha.End();
			cm.pageManager.dataPageCommon.FooterColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			// isEnd makes the scene load fire once, even though gasha.isEnd() keeps returning true
			// on later frames.
			if (gasha.isEnd() && !isEnd)
			{
				isEnd = true;
				SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGachaResult, TransitMode.GashaResult_Result);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.GashaView_Top;
		}
	}
}
