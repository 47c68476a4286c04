/*
 * Drives the system-text page layer, which has four pages: top, header, footer and none. Awake
 * creates the label contents under the header root. Start waits for SceneManager.isInitialize,
 * registers the pages, enters SystemText_None and sets isReady. The open and close methods pick
 * the next TransitMode from the current transitMode. Each page's isOnTransitMode states in which
 * modes it is on, so SystemText_Top stands for header and footer together.
 */
using UnityEngine;
using System.Collections;

public class SystemTextPageManager : ManagerPageBase {

	//-----------------------
	public GameObject labelContentsPrefab;

	public SceneLabelContents labelContents;

	public Transform rootPageTop;
	public Transform rootPageHeader;
	public Transform rootPageFooter;
	public Transform rootPageNone;

	public PageTop pageTop;
	public PageHeader pageHeader;
	public PageFooter pageFooter;
	public PageNone pageNone;

	//-----------------------
	/// <summary>
	/// ﾅ･ﾈｽ・ﾝ･ﾈ
	/// </summary>
	IEnumerator Start ()
	{
		//ﾚｰﾗｫ・ﾖｹ・ﾎ､ﾇｽ・･ﾈﾊｼ・・
		while (!SceneManager.isInitialize) {
			yield return null;
		}

		//-----------------

		//ﾍｼ
		pages.AddPage(pageTop = new PageTop(this, rootPageTop));
		pages.AddPage(pageHeader = new PageHeader(this, rootPageHeader));
		pages.AddPage(pageFooter = new PageFooter(this, rootPageFooter));
		pages.AddPage(pageNone = new PageNone(this, rootPageNone));

		//ﾈｯﾌｿﾊ・
		TransitPage(TransitMode.SystemText_None);

		isReady = true;

		//ｽ・ｰ・｢ｽｪﾎｻ
		yield break;
	}

	//--------------
	public override void Awake ()
	{
		base.Awake();

		//ﾒｳ･ﾚｫﾃｸﾊ・
		labelContents = ResourceManager.CreateObject<SceneLabelContents>(labelContentsPrefab, rootPageHeader);
	}

	protected override void Update ()
	{
		base.Update ();
	}

	public SceneLabelContentsAsset GetLabelContentsData( TransitMode _mode ) {
		return SceneLabelContents.GetLabelContentsData(_mode);
	}
	
	/// <summary>
	/// ﾉｽ・ﾋﾌｿ・
	/// </summary>
	public void OpenHeader()
	{
		// This does nothing unless a SystemTextManager instance exists and stm is set. Label data
		// is looked up for the target mode of the current transition.
		if( SingleObject<SystemTextManager>.isInstance && stm != null ){
			//ｸｽ・
			SceneLabelContentsAsset contentsData = SceneLabelContents.GetLabelContentsData((TransitMode)ed.transitParam.to);
			if (contentsData != null) {
				// Label text is reset only when the asset is marked isChange and the current mode
				// is Transit_NONE.
				if( contentsData.isChange && transitMode == TransitMode.Transit_NONE ){
					labelContents.ResetLabelText();
				}
				{
					//ﾉｽ・ﾊﾌｿ・ﾏｹ譽・
					if( labelContents.IsDisableHeader(contentsData)){
						TransitPage(TransitMode.Transit_NONE);
					}
					else if(  labelContents.IsChangeHeaderText(contentsData) ){
						TransitPage(TransitMode.SystemText_Header);
					}
				}
			}
		}
	}

	public bool IsCloseHeader( TransitMode _transitMode )
	{
		// This returns true only when the header text for _transitMode would change. When no label
		// data exists, it also switches to Transit_NONE but returns false. Unchanged text leaves
		// everything as it is.
		if( SingleObject<SystemTextManager>.isInstance && stm != null ){
			SceneLabelContentsAsset contentsData = SceneLabelContents.GetLabelContentsData(_transitMode);
			if (contentsData != null) {
				if(labelContents.IsChangeHeaderText(contentsData) ){
					TransitPage(TransitMode.Transit_NONE);
					return true;
				}
			} else {
				TransitPage(TransitMode.Transit_NONE);
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// ﾆ･ﾎｿ・
	/// </summary>
	public void OpenFooter()
	{
		// This adds the footer to the current mode: None becomes Footer, Header becomes Top, and
		// Top and Footer stay the same. Any other mode matches no case and causes no transit.
		switch( transitMode ){
		case TransitMode.SystemText_Top:TransitPage(TransitMode.SystemText_Top);break;
		case TransitMode.SystemText_None:TransitPage(TransitMode.SystemText_Footer);break;
		case TransitMode.SystemText_Footer:TransitPage(TransitMode.SystemText_Footer);break;
		case TransitMode.SystemText_Header:TransitPage(TransitMode.SystemText_Top);break;
		}
	}

	/// <summary>
	/// ﾆ･ﾎｼ
	/// </summary>
	public void CloseFooter()
	{
		// This is the reverse of OpenFooter: Top drops to Header and Footer to None, while None
		// and Header stay the same.
		switch( transitMode ){
		case TransitMode.SystemText_Top:TransitPage(TransitMode.SystemText_Header);break;
		case TransitMode.SystemText_None:TransitPage(TransitMode.SystemText_None);break;
		case TransitMode.SystemText_Footer:TransitPage(TransitMode.SystemText_None);break;
		case TransitMode.SystemText_Header:TransitPage(TransitMode.SystemText_Header);break;
		}
	}

	/// <summary>
	/// ﾖｸ・▓・ｳ
	/// </summary>
	public void OpenAll()
	{
		// Open switches to SystemText_Top and Close to SystemText_None. Both do nothing before
		// Start has created pageTop.
		if(pageTop != null){
			pageTop.Open();
		}
	}
	/// <summary>
	/// ﾉｽ・ｻﾖｼ・ﾘｹ斊・
	/// </summary>
	public void CloseAll()
	{
		if(pageTop != null){
			pageTop.Close();
		}
	}

	public class PageFooter : PageBase {
		//--------------
		public PageFooter (ManagerPageBase mpb, Transform root) : base (mpb, root) {}
		public override void Start ()
		{}
		public override void End ()
		{
			base.End ();
		}
		public override void Update ()
		{
			base.Update ();
		}

		/// <summary>
		/// ﾍｳﾂ･・み ｽ・ｲﾏ｡ﾌｳﾈｯﾌｿ・︸・・
		/// </summary>
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			// The footer is on in the Top and Footer modes.
			return transitMode == TransitMode.SystemText_Top || TransitMode.SystemText_Footer == transitMode;
		}

		/// <summary>
		/// ﾍｳﾌｸﾙｸ・｡ﾅ｡ﾏｻ
		/// </summary>
		protected override void OnChange( bool isOn )
		{
			base.OnChange (isOn);
		}
	};
	//--------------
	public class PageHeader : PageBase {
		//--------------
		public PageHeader (ManagerPageBase mpb, Transform root) : base (mpb, root) {}
		public override void Start ()
		{
			// This sets the scene label for the same target mode that OpenHeader looks up.
			stpm.systemTextPageManager.labelContents.SetSceneLabel((TransitMode)mpb.ed.transitParam.to);
		}
		public override void End ()
		{
			base.End ();
		}
		public override void Update ()
		{
			base.Update ();
		}

		/// <summary>
		/// ﾍｳﾂ･・み ｽ・ｲﾏ｡ﾌｳﾈｯﾌｿ・︸・・
		/// </summary>
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			// The header is on in the Top and Header modes.
			return transitMode == TransitMode.SystemText_Top || TransitMode.SystemText_Header == transitMode;
		}

		/// <summary>
		/// ﾍｳﾌｸﾙｸ・｡ﾅ｡ﾏｻ
		/// </summary>
		protected override void OnChange( bool isOn )
		{
			base.OnChange (isOn);
		}
	};
	//--------------
	public class PageNone : PageBase {
		//--------------
		public PageNone (ManagerPageBase mpb, Transform root) : base (mpb, root) {}
		public override void Start ()
		{}
		public override void End ()
		{
			base.End ();
		}
		public override void Update ()
		{
			base.Update ();
		}

		/// <summary>
		/// ﾍｳﾂ･・み ｽ・ｲﾏ｡ﾌｳﾈｯﾌｿ・︸・・
		/// </summary>
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			// This page is on only in SystemText_None.
			return TransitMode.SystemText_None == transitMode;
		}

		/// <summary>
		/// ﾍｳﾌｸﾙｸ・｡ﾅ｡ﾏｻ
		/// </summary>
		protected override void OnChange( bool isOn )
		{
			base.OnChange (isOn);
		}
	};
	//--------------
	public class PageTop : PageBase {
		//--------------
		public PageTop (ManagerPageBase mpb, Transform root) : base (mpb, root) {}
		public override void Start ()
		{}
		public override void End ()
		{
			base.End ();
		}
		public override void Update ()
		{
			base.Update ();
		}

		/// <summary>
		/// ﾍｳﾂ･・み ｽ・ｲﾏ｡ﾌｳﾈｯﾌｿ・︸・・
		/// </summary>
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			// The top page stays on whenever the header or the footer is visible.
			return transitMode == TransitMode.SystemText_Top || transitMode == TransitMode.SystemText_Header || TransitMode.SystemText_Footer == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.SystemText_Top);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.SystemText_None);
		}

		/// <summary>
		/// ﾍｳﾌｸﾙｸ・｡ﾅ｡ﾏｻ
		/// </summary>
		protected override void OnChange( bool isOn )
		{
			base.OnChange (isOn);
		}
	};
}
