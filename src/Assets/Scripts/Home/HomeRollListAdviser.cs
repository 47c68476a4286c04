/*
 * Drives the home carousel on top of RollListAdviser. Awake stores the scroll view's height and
 * points homeScroll at this transform, the x that HomeListItem measures from. Update hooks the
 * drag callbacks once, derives target from the scroll x each frame, and snaps back to it when the
 * list is at rest. ImageMove steps target with wraparound.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeRollListAdviser : RollListAdviser {
	public float defaultHeight	{ get; private set; }

	public const float range = 450.0f;

	public List<HomeListItem> 	homeListItems 	= new List<HomeListItem>();
	public float 			  	angle 			= 60f;
	public Transform 			homeScroll;
	public float				stockScrollWidth;
	public Transform [] 		homeRings;
	public bool 			  	isInitialize 	{ get; private set; }
	public GameObject			sceneHome;

	private bool          		isSet;
	private bool          		isScrollDrag;

	public override void Awake () {

		base.Awake ();

		defaultHeight	= scrollView.localPosition.y;
		homeScroll 		= this.transform;
	}



	public override void Start () {
		
		base.Start();

		Initialize();
		stockScrollWidth = scrollView.localPosition.x;
	}
	
	
	public void SetIListItem(){
		
		int i = 0;
		foreach(HomeListItem li in homeListItems){
			// With four items, the indexes come out 1, 2, 3, 0.
			li.index = ((i + 1) % homeListItems.Count);
			li.rollListAdviser = this;
			++i;
		}

		Initialize();
		stockScrollWidth = scrollView.localPosition.x;
		isInitialize = true;
	}

	public void Update()
	{
		if(!isSet)
		{
			scrollViewScript.onDragStarted = () =>
			{
				isScrollDrag = true;
			};

			scrollViewScript.centerOnChild.onFinished = () =>
			{
				isScrollDrag = false;
			};
			SetCenterChild(0);
			isSet = true;
		}

		float moveValue = Mathf.Round(scrollView.localPosition.x / itemSize);
		int index = (int)moveValue % max;
		// With max and Count both 4, x = -2·itemSize gives index -2 and target 2, while x =
		// +1·itemSize gives index 1 and target |1-4| = 3.
		target = Mathf.Abs( index > 0 ? index - homeListItems.Count : index);

		if (!scrollViewScript.isDragging)
		{
			if (!springPanel.isActiveAndEnabled)
			{
				// isScrollDrag stays true from drag start until centerOnChild finishes, so no snap
				// interrupts that centring.
				if (!isScrollDrag)
				{
					if (scrollView.localPosition.x != springPanel.target.x)
					{
						SetCenterChild(target);
					}
				}
			}
		}


		if (SingleObject<ExternalData>.instance.isNowTutorialPlay) {

			SingleObject<TutorialManager>.instance.ChangeCursorHome(
				homeListItems[target].isOn
			);
		}

	}

	public void ImageMove(int _dir){
		
		int childIndex = target;
		childIndex += _dir;
		if (childIndex >= max){
			childIndex = 0;
		}else if (childIndex < 0){
			childIndex = max - 1;
		}
		SetCenterChild(childIndex);
	}
}
