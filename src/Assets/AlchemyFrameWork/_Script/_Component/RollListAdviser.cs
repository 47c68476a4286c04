/*
 * Tracks which item of a wrapped, scrolled list sits at the center. Initialize counts the children
 * of contents and centers one of them through UICenterOnChild. Update does nothing until
 * Initialize has run. After that, while the SpringPanel is running, it derives target from the
 * scroll view's local position measured in itemSize steps.
 */
using UnityEngine;
using System;

public class RollListAdviser : MonoBehaviour {
	public float	itemSize;						// 項目の大きさ(固定値)
	public UIPanel	panel;
	public Transform scrollView;
	public SpringPanel springPanel;
	public UIWrapContent wrapContent;
	public UICenterOnChild centerOnChild;
	public Transform contents;

	public int current;						// 現時点での中心位置のインデックス
	public int target;						// 中心にくるインデックス
	public int max { get; protected set; }	// 項目の総数

	// 現時点での座標
	public float positionValue { get; protected set; }
	public float positionRate { get; protected set; }

	protected UIScrollView scrollViewScript;
	protected InputManager input;
	protected bool initFlag;

	public ExternalData ed { get { return ExternalData.instance; } }

	public virtual void Awake(){
		if( !InputManager.getInstance ){ InputManager.Create(); }
		scrollViewScript = scrollView.GetComponent<UIScrollView>();
		input = InputManager.getInstance;
		initFlag = false;
	}

	public virtual void Initialize( int _setIndex = 0 ){
		max = contents.childCount;
		SetCenterChild( _setIndex );
		initFlag = true;
	}

	public virtual void SetCenterChild( int _setIndex = 0 ) {
		// Returns early on an empty list, but _setIndex is not checked against childCount.
		if( contents.childCount < 1 ) return;
		centerOnChild.CenterOn( contents.GetChild( _setIndex ) );
	}

	public void Update(){
		if( !initFlag ) return;
	
		//------------------------------
		// SpringPanel作動時に現時点でどのアイテムが中央にあるか算出
		if( springPanel.isActiveAndEnabled ){
			double temp = 0;
			if( scrollViewScript && scrollViewScript.movement == UIScrollView.Movement.Horizontal ){
				// The position is rounded to one decimal, and the cast below then truncates toward
				// zero, so -2.7 becomes -2.
				temp = Math.Round( scrollView.localPosition.x / itemSize, 1 );
			}else if( scrollViewScript && scrollViewScript.movement == UIScrollView.Movement.Vertical ){
				temp = Math.Round( scrollView.localPosition.y / itemSize, 1 );
			}
			int mod = (int)temp % max;
			// With max 5 at -3 items, mod is -3 and target is 3. At +2 items, mod is 2, which
			// becomes 2-5 = -3, so target is again 3.
			target = Mathf.Abs( ( mod > 0 ) ? mod - max : mod );
		}
	}

	public void SetWrapCount(){
		// Counts the children of this component's own transform, not of contents.
		wrapContent.maxIndex = this.transform.childCount;
	}

	public virtual void Start(){}

	public void ResetListItems(){
		if( contents ){
			foreach( Transform child in contents.transform ) {
				// Destroy takes effect at the end of the frame, so contents.childCount still
				// includes these children until then.
				Destroy( child.gameObject );
			}
		}
	}
}
