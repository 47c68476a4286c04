/*
 * Drives a looping horizontal list of team items in which the scroll offset, not the child order,
 * decides the current mission team. ResetAllItems moves the panel to the current team's offset and
 * lays the children out around it. Update then watches the panel's clip offset each frame, reports
 * scrolling and stopping through the callback set by SetItemCallback, and when the centred
 * position moves to another team, or after a reset, sets the current mission team and gives every
 * item its team. Update does nothing until Initialize sets initFlag.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// リスト管理
/// </summary>
public class LocationRollListAdviser : RollListAdviser {
	public float defaultWidth { get; private set; }

	public float rate;

	public bool isInit;

	private bool isReset;

	private bool isAllItemsReset;
	
	private float scrollViewY;

	private bool isPrevStatic;

	private float scrollPrevOffset;

	private int scrollStopCount;

	private Action<bool> setItemCallback;

	public override void Awake() {
		base.Awake();

		defaultWidth = scrollView.localPosition.x;
		rate = ed.getPvPTeamCount / itemSize;
	}

	void OnEnable() {
		// Re-enabling forces the next Update to reassign every item even if nothing scrolled.
		isInit = false;
		isAllItemsReset = true;
	}

	public override void Initialize(int _setIndex = 0) {
		max = contents.childCount;

		ResetAllItems();

		initFlag = true;
	}

	public void SetPanelWidgetsAreStatic(bool _static) {
		panel.widgetsAreStatic = _static;
	}

	public override void SetCenterChild(int _setIndex = 0) {
		if(contents.childCount < 1) {
			return;
		}

		// The index wraps in both directions; with 4 children, -1 becomes 3 and 5 becomes 1.
		int centerIndex = _setIndex % contents.childCount;
		if(centerIndex < 0) {
			centerIndex += contents.childCount;
		}

		centerOnChild.CenterOn(contents.GetChild(centerIndex));
	}

	public int GetCenterItemIndex() {
		// Rounding to one decimal happens before the int cast truncates, so an offset of 2.96
		// items gives index 3 while 2.94 gives 2.
		double centerIndex = Math.Round(panel.clipOffset.x / itemSize, 1);//センター表示になっているのIndex

		int returnIndex = (int)centerIndex % contents.childCount;//返却IndexがマイナスならContents.childCountを足してあげる
		if(returnIndex < 0) {
			returnIndex += contents.childCount;
		}

		return returnIndex;
	}

	public void SetItemCallback(Action<bool> callback) {
		setItemCallback = callback;
	}

	public void ExecuteItemCallback(bool isStatic) {
		if(setItemCallback != null) {
			setItemCallback(isStatic);
		}
	}

	public void Update() {
		if(!initFlag) {
			return;
		}

		var items = new List<LocationListItem>();

		for(int i = 0;i < contents.childCount;i++) {
			var item = contents.GetChild(i).GetComponent<LocationListItem>();
			if(item != null) {
				items.Add(item);
			}
		}

		// An unchanged offset counts as stopped; after two still frames a stop is reported once,
		// and only if a scroll had been reported.
		if(Mathf.Approximately(scrollPrevOffset, panel.clipOffset.x)) {
			//スクロールストップ中
			if(scrollStopCount < 2) {
				if((++scrollStopCount) >= 2 && isPrevStatic) {
					isPrevStatic = false;
					ExecuteItemCallback(false);
				}
			}
		} else {
			//スクロール中
			if(!isPrevStatic) {
				// Scrolling is reported once when movement starts, not every frame.
				isPrevStatic = true;
				ExecuteItemCallback(true);
			}

			//前回値の更新と停止カウンターリセット
			scrollPrevOffset = panel.clipOffset.x;
			scrollStopCount = 0;
		}

		//スクロールを利用して中央値を算出
		//limitTeamMaxをチーム数として暦を作っているため、現在のItem座標と、1周辺りの移動枚数からスクロールが何周しているか算出。
		//1開始のチーム番号から0開始のChildIndexに

		int limitTeamMax = ed.userInfo.playerData.u_chara_team_mission.Count;

		double centerIndex = Math.Round(panel.clipOffset.x / itemSize, 1);//センター表示になっているのIndex

		// Worked example with 4 teams: centerIndex 6.0 gives (int)7 / 4 * 4 = 4, so with the
		// current team index 1 the distance |6 - 5| is 1 and counts as a roll over; centerIndex
		// 5.0 gives distance 0.
		double overCentetIndex = (int)(centerIndex + ((centerIndex < 0) ? -1 : 1)) / limitTeamMax * limitTeamMax;//現在の周辺-1より最大値が切り捨てられているから+1した座標より全体分移動した座標

		double currentTeamNo = ed.getCurrentMissionTeamNo - 1;//現在ミッション対象中のチーム番号

		// For negative offsets the team index is mapped to its negative equivalent, so with 4
		// teams index 1 becomes -3.
		if(centerIndex < 0) {
			currentTeamNo = -((limitTeamMax - currentTeamNo) % limitTeamMax);
		}

		bool isRollOver = Math.Abs(centerIndex - (overCentetIndex + currentTeamNo)) >= 1;//ループしたかどうか

		int current = (int)centerIndex % limitTeamMax;
		if(current < 0) {
			current += limitTeamMax;
		}

		bool isChangeChild = !(ed.getCurrentMissionTeamNo - 1 == current);//センター座標が切り替わった

		// Teams switch only when the centre both rolled over and lands on a different team, or
		// when a full reset is pending.
		if((isRollOver && isChangeChild) || isAllItemsReset) {//切り替え判定
			int selectTeamNo = current + 1;
			ed.SetCurrentMissionTeam(selectTeamNo);

			// Only the host setting mode rebuilds the multiplayer list after the team changes.
			switch((TransitMode)ed.transitParam.to) {
				case TransitMode.Location_Top_mission_Host_Setting:
					ed.InitializeMultiPlayerList();
					break;
				case TransitMode.Location_Top_mission_Solo_Setting:
				case TransitMode.Location_Top_mission_Guest_Setting:
				default:
					break;
			}

			if(items.Count > 0) {
				int currentDisplayItemIndex = (int)centerIndex % items.Count;
				if(currentDisplayItemIndex < 0) {
					currentDisplayItemIndex += items.Count;
				}

				for(int i = 0;i < items.Count;i++) {
					int result = (items[i].itemIndex - currentDisplayItemIndex) % items.Count;
					if(result < 0) {
						result += items.Count;
					}

					// The item in the last relative position wraps to the team before the current
					// one; with 5 items, 4 teams and current team 0, result 4 gives (0 + 4 + 4 -
					// 5) % 4 = 3.
					int over = (result >= items.Count - 1) ? items.Count : 0;

					//チームNoにする事で変更する設定項目を-1にしている
					int selectTeam = (current + result + limitTeamMax - over) % limitTeamMax;

					ExecuteItemCallback(true);
					items[i].SetItem(selectTeam);
				}
			}

			isAllItemsReset = false;
		}

		// The drag amount is cleared once, on the first Update after ResetPosition.
		if(isReset) {
			scrollViewScript.SetDragAmount(0, 0, false);
			isReset = false;
		}

		bool allRend = true;

		foreach(var item in items) {
			if(!item.isRendered) {
				allRend = false;
				break;
			}
		}

		//Index切り替え毎に非表示アイテムへ表示リクエストを投げ続ける
		if(!allRend) {
			ExecuteItemCallback(true);
		}
	}

	public void ResetPosition() {
		isReset = true;
	}

	public void SetScrollViewY(float y) {
		scrollViewY = y;
	}

	public void ResetAllItems() {
		isAllItemsReset = true;

		// With current team 3 the index is 2, so the clip offset becomes 2 * itemSize and the
		// panel moves to the negative of that.
		int currentIndex = ed.getCurrentMissionTeamNo - 1;

		Vector3 currentPos = panel.transform.localPosition;

		Vector2 offset = panel.clipOffset;
		offset.x = currentIndex * itemSize;
		currentPos.x = -offset.x;
		currentPos.y = scrollViewY;

		panel.clipOffset = offset;
		panel.transform.localPosition = currentPos;

		int centerIndex = currentIndex % contents.childCount;

		//childCountは最大表示数と全体リスト数で違うので子供で回す
		for(int i = 0;i < contents.childCount;i++) {
			Transform item = contents.GetChild(i);

			if(!item.gameObject.activeSelf) {
				item.gameObject.SetActive(true);
			}

			int result = (i - centerIndex) % contents.childCount;
			if(result < 0) {
				result += contents.childCount;
			}

			currentPos = item.localPosition;

			// The last relative slot moves to the left of centre; with 5 children and centerIndex
			// 0, child 4 gets -1 and sits one item before the offset, while children 0 to 3 sit at
			// 0 to 3.
			result -= (result >= contents.childCount - 1) ? contents.childCount : 0;

			currentPos.x = offset.x + result * itemSize;
			item.localPosition = currentPos;
		}
	}

}
