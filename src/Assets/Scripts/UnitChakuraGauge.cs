/*
 * Shows a unit's battle gauge and attribute frame, built from character data, a friend or a Unit.
 * A tap runs the callback, or opens the unit detail scene if there is none. Holding the press
 * longer than longTapDuration opens the detail scene directly. Both paths require isLongPress, and
 * the long press is also blocked during the tutorial.
 */
using UnityEngine;
using Net;

public class UnitChakuraGauge : LanguageUtil {

	private Net.CharaData charaData;
	public GameObject unitBattleGaugePrefab;
	public GameObject unitBattleGaugeFramePrefab;

	private UnitBattleGuage gauge;
	private UnitBattleGuageFrame gaugeFrame;

	public bool isClick;

	// 長押しに関する設定
	private float unitLastTap = 0;
	private	bool unitTapFlg = false;
	public bool isLongPress = true;
	public float longTapDuration = 0.25f;

	public System.Action callback;

	public void Initialize(Net.CharaData _charaData, System.Action _callback = null){
		charaData = _charaData;
		callback = _callback;
		SetData ();
	}

	public void Initialize(Net.FriendData _friendData, System.Action _callback = null){
		charaData = new Net.CharaData (_friendData);
		callback = _callback;
		SetData ();
	}

	public void Initialize(Unit _unit, System.Action _callback = null){
		charaData = new Net.CharaData (_unit);
		callback = _callback;
		SetData ();
	}

	/// <summary>
	/// The gauge and frame are created once and reused, so calling Initialize again only refreshes
	/// their data.
	/// </summary>
	private void SetData(){
		if (charaData == null)
			return;
		if (gauge == null) {
			gauge = ResourceManager.CreateObject<UnitBattleGuage> (unitBattleGaugePrefab, transform);
		}
		if (gaugeFrame == null) {
			gaugeFrame = ResourceManager.CreateObject<UnitBattleGuageFrame> (unitBattleGaugeFramePrefab, transform);
			gaugeFrame.SetChakura (true);
			// The frame is reused here outside battle, so its player badge and under frame are
			// hidden.
			gaugeFrame.playerNumber.cachedGameObject.SetActive(false);
			gaugeFrame.underFrame.gameObject.SetActive(false);
		}
		var unit = ed.GetUnit (charaData.chara_id);

		gauge.Initialize (unit);
		gaugeFrame.AttrInit (unit);
	}

	public void OnClickCharaDetailOpen()
	{
		if (isClick == false) {
			return;
		}

		// A supplied callback replaces the default detail screen entirely.
		if (callback != null) {
			callback ();
		} else {
			CharaDetailOpen ();
		}
	}

	public void OnPress(bool isDown) {
		if (isDown) {
			this.unitLastTap = Time.realtimeSinceStartup;
			this.unitTapFlg = true;
		} else {
			this.unitLastTap = 0;
			this.unitTapFlg = false;
		}
	}

	private void Update() {
		// 指定の時間押し続けていたら、長押し画面を表示.
		if (this.unitTapFlg && Time.realtimeSinceStartup - this.unitLastTap > this.longTapDuration) {
			this.unitTapFlg = false;
			LongPress ();
		}
	}

	protected void LongPress(){
		if (!this.isLongPress || ed.isNowTutorialPlay) return;
		CharaDetailOpen ();
	}

	protected void CharaDetailOpen()
	{
		if (charaData == null)
			return;

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		ed.SetLongPressCharaDataDetail (charaData);
		ed.userInfo.DeleteNewChara (charaData);
		sm.LoadScene(SceneList.SceneUnitDetail,TransitMode.UnitDetail_Status,false, false);
	}
	
}
