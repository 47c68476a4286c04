/*
 * Base for NGUI lists laid out as fixed-height cells on an EndlessScroller. A subclass calls
 * SetItemSizeParameter with its item count. That sizes the table's drag collider, copies the
 * heights to the table, builds a scroll bar and starts the slide-in. The bar is created hidden,
 * and Update shows it once the slide-in ends, or at once when there is no slide-in. GetIdPos maps
 * the table's scroll offset to a row index, and ResetListItems destroys the spawned rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollBase : MonoBehaviour
{
	public PageMenuSlideIn.State state = PageMenuSlideIn.State.Start;

	public ManagerPageBase mpb;
	public EndlessScroller table;
	public GameObject listItemPrefab;
	public GameObject scrollBar;
	public UIPanel scrollPanel;
	public PageMenuSlideIn slideIn;
	public int max;
	
	protected int beforeIdPos = -1;
	
	protected float posScrollY;
	protected float totalHeight;
	
	private GameObject scrollBarObj;
	private UIPanel panel;
	private InfiniteScrollBar scrollBarClass;
	protected float contentsHeight;
	
	public float cellWidth = 602;
	public float cellHeight = 100;
	public float cellPadiding = 8;
	
	public bool isSlideCntents{
		get{ return slideIn!=null;}
	}
	public ExternalData ed{
		get{ return SingleObject<ExternalData>.instance;}
	}
	public SceneManager sm{
		get{ return SingleObject<SceneManager>.instance;}
	}
	
	
	/// <summary>
	/// Acts only while a created bar is still hidden, so after the bar is shown the state no longer
	/// changes.
	/// </summary>
	public virtual void Update()
	{
		if( scrollBarClass!=null && !scrollBarClass.gameObject.activeSelf ){
			if( slideIn!=null && state != PageMenuSlideIn.State.End ){
				if( slideIn.isEndState ){
					state = PageMenuSlideIn.State.End;
					scrollBarClass.gameObject.SetActive(true);
				}
			}else if( slideIn==null ){
				state = PageMenuSlideIn.State.End;
				scrollBarClass.gameObject.SetActive(true);
			}
		}
	}

	public virtual void UpdateList(){}
	
	/// <summary>
	/// The panel is looked up once and reused. Any earlier bar is destroyed first, and no bar is
	/// made when table.totalHeight is no more than panel.height, so table.totalHeight must already
	/// be set.
	/// </summary>
	public void CreateScrollBar()
	{
		if(panel == null)
		{
			if(scrollPanel != null){
				panel = scrollPanel.GetComponent<UIPanel>();
			}else{
				panel = table.GetComponentInParent<UIPanel>();
			}
		}
		
		if(scrollBar == null){
			return;
		}
		
		if(scrollBarObj != null){
			GameObject.Destroy(scrollBarObj);
		}
		
		if(table.totalHeight <= panel.height){
			return;
		}

		scrollBarObj = GameObject.Instantiate(scrollBar) as GameObject;
		Transform Tr = scrollBarObj.transform;
		Tr.parent = panel.transform;
		Tr.localScale = Vector3.one;
		
		// Pins the bar 10 units inside the right edge of the clip region, at its top.
		Tr.localPosition = new Vector3( panel.width/2+panel.finalClipRegion.x -10 ,panel.height/2+panel.finalClipRegion.y,0);
		scrollBarClass = scrollBarObj.GetComponent<InfiniteScrollBar>();
		if( scrollBarClass != null){
			state = PageMenuSlideIn.State.Start;
			scrollBarClass.Initalize(table,panel.height);
			scrollBarClass.gameObject.SetActive(false);
		}
	}
	public void SetActiveScrollBar( bool _flag ){
	}
	
	public void ResetScrollPosition(){
		if(table != null){ table.transform.localPosition = Vector3.zero;}
	}
	
	public void DestroyScrollBar(){
		if(scrollBarObj != null){
			GameObject.Destroy(scrollBarObj);
			scrollBarObj = null;
		}
	}
	public void SetSliderContents()
	{
		if(slideIn){
			slideIn.Initialize();
		}
	}
	public void ResetSlideInPosition()
	{
		if(slideIn){
			slideIn.ResetPosition();
		}
	}

	protected void SetItemSizeParameter( int _itemMax )
	{
		// Padding sits before, between and after cells, so 3 items of height 100 with padding 8
		// give 300 + 32 = 332.
		totalHeight = cellHeight*_itemMax + (cellPadiding*(_itemMax+1));
		BoxCollider collider = table.GetComponent<Collider>() as BoxCollider;
		collider.size = new Vector3( cellWidth,totalHeight,1);
		// Places the collider's top half a cell above the table origin: with a total of 332 and a
		// cell of 100, the center y is -166 + 50 = -116.
		collider.center = new Vector3(0,totalHeight * -0.5f + cellHeight*0.5f ,0);
		table.totalHeight = totalHeight;
		table.cellHeight = cellHeight;
		
		// Row pitch used by GetIdPos, 108 with the default sizes.
		contentsHeight = cellHeight + cellPadiding;

		// Must come after table.totalHeight is assigned, because CreateScrollBar compares it with
		// the panel height.
		CreateScrollBar();
		SetSliderContents();
	}
	
	/// <summary>
	/// Copies the entries into a new list sorted by key, largest first, so keys 3, 10, 7 come back
	/// as 10, 7, 3; the dictionary itself is not reordered.
	/// </summary>
	public static List<KeyValuePair<int, bool>> SortByMissionList( Dictionary<int, bool> dict )
	{
		List<KeyValuePair<int, bool>> myList = new List<KeyValuePair<int, bool>>(dict);
		myList.Sort(
			delegate(KeyValuePair<int, bool> kvp1, KeyValuePair<int, bool> kvp2)
		{
			return kvp2.Key- kvp1.Key;
		}
		);
		
		return myList;
	}
	
	/// <summary>
	/// Returns the row whose band strictly contains the table's y offset, so with pitch 108, y 250
	/// gives 2. An offset of zero or below, one exactly on a boundary such as 216, or one past max
	/// rows gives 0.
	/// </summary>
	protected int GetIdPos()
	{
		for( int i=0;i<max;i++ ){
			if( i*contentsHeight < table.transform.localPosition.y ){
				if( (i+1)*contentsHeight > table.transform.localPosition.y ){
					return i;
				}
			}
		}
		return 0;
	}

	public void ResetListItems( bool _isPositionReset=true )
	{
		// -1 is never returned by GetIdPos, so it marks that no row is remembered.
		beforeIdPos = -1;
		if( table ){
			// Destroy is deferred to the end of the frame, so destroying children while
			// enumerating the transform is allowed.
			foreach (Transform child in table.transform) {
				GameObject.Destroy(child.gameObject);
			}
			if( _isPositionReset )
				ResetScrollPosition();
		}
		if( _isPositionReset )
			ResetSlideInPosition();
		else
			SetActiveScrollBar(false);
	}

}
