/*
 * Builds the arena top screen. Start switches the shared external data into PvP battle mode, then
 * fills the floor number, floor-map arrow, point progress bar, win/loss record and tips from the
 * player's PvP data. When no PvP event is open, Start grays out the buttons. Update then runs each
 * frame, refreshing the confirm button and the time-left label from the closed flag and the
 * remaining days or hours. The main page, header and navi pages all report the Arena_Top transit
 * mode.
 */
using UnityEngine;

public partial class ArenaPageManager : ManagerPageBase
{
	[System.Serializable]
	public class DataPageArenaTop
	{
		public PvPNaviMessage pvpNaviMessage;
		public UILabel floorNumber;
		public UISprite floorMapArrow;

		public UILabel arenaPointValueLabel;
		public UILabel arenaNextPointValueLabel;
		public UISlider pointSlider;

		public UILabel recordWinValueLabel;
		public UILabel recordloseValueLabel;
		public UISprite[] pvpPointSprite;
		public GameObject pvpPointRecoverLabelObject;
		public UILabel pvpPointRecoverTimeLabel;

		public UILabel tipsWindowLabel;

		public UILabel limitTimeLabel;
		public System.Collections.Generic.List<CommonButtonSetting> buttonSettingList;
		public PvPConfirmButton pvpConfirmButton;
	}

	[System.Serializable]
	public class PageArenaTop : PageBase
	{
		/// <summary>
		/// Localized format strings are loaded in Start, which must run before Update formats the
		/// time-left label with them.
		/// </summary>
		private string limitdayString = string.Empty;
		private string limitHourString = string.Empty;
		ArenaPageManager.DataPageArenaTop _dataPageArenaTop { get { return apm.dataPageArenaTop; } }
		public PageArenaTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
			mpb.ed.SetMissionPlayMode(ExternalData.MissionPlayMode.None);
			mpb.ed.battleMode = GameConfig.BattleMode.PvP;
			mpb.ed.missionId = mpb.ed.getPvPMissionId;

			limitdayString = apm.ed.GetLanguageData("system_463");
			limitHourString = apm.ed.GetLanguageData("system_464");

			var _playerPvpFloorCount = apm.ed.getPlayerPvPFloorCount;
			_dataPageArenaTop.floorNumber.text = _playerPvpFloorCount.ToString();
			// The bar spans from the previous floor's maximum to this floor's maximum. For
			// example, with floor 3, GetFloorMaxPoint(2)=200, GetFloorMaxPoint(3)=300 and 250
			// points, the label shows 50 and the slider 0.5.
			var _currentFloorMaxCount = apm.ed.GetFloorMaxPoint(_playerPvpFloorCount - 1);
			var _arenaPoint = apm.ed.getPlayerPvPPoint;
			var _tempFloorMaxCount = apm.ed.GetFloorMaxPoint(_playerPvpFloorCount);
			if (_playerPvpFloorCount > 0 && apm.ed.getPvPFloorMaxCount > 0)
			{
				// The y offset uses integer division before the float cast, so floor 1 of 3 gives
				// 120*1/3=40 and y=-25, while the top floor gives y=55.
				_dataPageArenaTop.floorMapArrow.transform.localPosition = new Vector3(_dataPageArenaTop.floorMapArrow.transform.localPosition.x,
				-65f + (float)(120 * _playerPvpFloorCount / apm.ed.getPvPFloorMaxCount),
				_dataPageArenaTop.floorMapArrow.transform.localPosition.z);
			}
			// With no open PvP id, the arrow is pinned to the bottom position whatever floor the
			// player is on.
			if (mpb.ed.getOpenPvPId < 1)
			{
				_dataPageArenaTop.floorMapArrow.transform.localPosition = new Vector3(_dataPageArenaTop.floorMapArrow.transform.localPosition.x,
					-65f,
					_dataPageArenaTop.floorMapArrow.transform.localPosition.z);
			}
			_dataPageArenaTop.arenaPointValueLabel.text = _arenaPoint.ToString();

			// Branch order matters: a closed event empties the bar first, and the top floor shows
			// a full bar. Floor 0 with an open event matches no branch, so the slider and
			// next-point label keep their previous values.
			if (mpb.ed.getOpenPvPId < 1)
			{
				_dataPageArenaTop.pointSlider.value = 0f;
				_dataPageArenaTop.arenaNextPointValueLabel.text = "0";
			}
			else if (_playerPvpFloorCount >= apm.ed.getPvPFloorMaxCount)
			{
				_dataPageArenaTop.arenaNextPointValueLabel.text = "0";
				_dataPageArenaTop.pointSlider.value = 1f;
			}
			else if (_playerPvpFloorCount > 0 && apm.ed.getPvPFloorMaxCount > 0)
			{
				_dataPageArenaTop.arenaNextPointValueLabel.text = ((uint)(_tempFloorMaxCount - _arenaPoint)).ToString();
				_dataPageArenaTop.pointSlider.value = (float)(_arenaPoint - _currentFloorMaxCount) / (float)(_tempFloorMaxCount - _currentFloorMaxCount);
			}

			_dataPageArenaTop.recordWinValueLabel.text = apm.ed.getPvPWinCount.ToString();
			_dataPageArenaTop.recordloseValueLabel.text = apm.ed.getPvPLoseCount.ToString();

			_dataPageArenaTop.tipsWindowLabel.text = apm.ed.getPvPTips;

			// Buttons are grayed out and the confirm button disabled whenever the open PvP id is
			// zero.
			var isOpen = mpb.ed.getOpenPvPId != 0;
			for (int i = 0; i < _dataPageArenaTop.buttonSettingList.Count; i++)
				_dataPageArenaTop.buttonSettingList[i].ChangeGrayOutMode(!isOpen);

			_dataPageArenaTop.pvpNaviMessage.Initialize();
			_dataPageArenaTop.pvpConfirmButton.SetEnabled(isOpen);
		}
		public override void End() { base.End(); }
		public override void Update()
		{
			base.Update();

			// Runs every frame, so the button and label follow the closed flag as soon as it
			// changes.
			if (apm.ed.isPvPClosed)
			{
				_dataPageArenaTop.pvpConfirmButton.collider.enabled = false;
				_dataPageArenaTop.pvpConfirmButton.labelObject.color = Color.gray;
				_dataPageArenaTop.limitTimeLabel.color = Color.gray;
				_dataPageArenaTop.limitTimeLabel.text = string.Format(limitHourString, "-");
			}
			else
			{
				_dataPageArenaTop.pvpConfirmButton.collider.enabled = true;
				_dataPageArenaTop.pvpConfirmButton.labelObject.color = Color.white;
				_dataPageArenaTop.limitTimeLabel.color = Color.white;
				// Whole days are shown while at least one remains; otherwise the hour count is
				// formatted instead.
				if (apm.ed.getPvPCloseDay >= 1)
				{
					_dataPageArenaTop.limitTimeLabel.text = string.Format(limitdayString, apm.ed.getPvPCloseDay);
				}
				else
				{
					_dataPageArenaTop.limitTimeLabel.text = string.Format(limitHourString, apm.ed.getPvPCloseHour);
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode) { return (TransitMode.Arena_Top == transitMode); }

		/// <summary>
		/// Requests the Arena_Top transition, which this page and its header and navi pages match.
		/// </summary>
		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.Arena_Top);
		}
	}
	/// <summary>
	/// Adds nothing beyond PageBase except matching Arena_Top, so it is shown with the main page.
	/// </summary>
	[System.Serializable]
	public class PageArenaTopHeader : PageBase
	{
		public PageArenaTopHeader(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void End() { base.End(); }
		public override void Update() { base.Update(); }

		public override bool isOnTransitMode(TransitMode transitMode) { return (TransitMode.Arena_Top == transitMode); }
	}
	[System.Serializable]
	public class PageArenaTopNavi : PageBase
	{
		public PageArenaTopNavi(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public override void Start()
		{
			base.Start();
		}
		public override void End() { base.End(); }
		public override void Update() { base.Update(); }

		public override bool isOnTransitMode(TransitMode transitMode) { return (TransitMode.Arena_Top == transitMode); }
	}
}
