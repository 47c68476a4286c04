/*
 * Turns battle touch input into a unit selection, a drag target, and the range, chain, cursor and
 * field-skill visuals drawn around them. TouchUpdate runs once per frame. In it, MarkerCheck
 * registers the shared line marker once through addMarker. FirstUpdate then reads InputManager's
 * touch phase and updates selectUnit, selectPos, searchPos and searchList, and ViewUpdate rebuilds
 * the marker points and pooled effects from that state. Inside ViewUpdate the pooled lists follow
 * a Begin, Get, End cycle, so only objects requested in the current frame stay active. Initialize,
 * the deck setters, SetCurrentBuddy and the marker and chain-link callbacks have to be set before
 * the first TouchUpdate, because these paths use them unchecked.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GameBattle;
using UnityEngine;

/// <summary>
/// 戦闘時におけるタッチ入力で発生する処理全般をまとめる
/// </summary>
public class BattleTouchManager : RoutineManagerBase {
    /// <summary>
    /// Assigned to marker.polyStartY in Reset.
    /// </summary>
    const float cPolyLineStartOffsetY = 60.0f;

    /// <summary>
    /// Progress from 0 to 1 of the range-circle fade-in for the buddy's front unit; it restarts at
    /// 0 whenever that unit's attack parameters change.
    /// </summary>
    float blockT = 1.0f;
    /// <summary>
    /// The same progress for a tapped non-buddy unit's range circle; it is held at 0 while nothing
    /// is selected.
    /// </summary>
    float subBlockT = 1.0f;

    /// <summary>
    /// Rates per second for blockT and subBlockT: 2.5 completes its fade in 0.4 s and 3.3333333
    /// completes its fade in about 0.3 s.
    /// </summary>
    const float cBlockTimeInv = 2.5f;
    const float cSubBlockTimeInv = 3.3333333f;
    InputManager input;
    GameManager gm;
    BattleTutorialManager btm;
    /// <summary>
    /// Set on a successful release by the buddy's front unit when not spectating; only Reset clears
    /// it.
    /// </summary>
    bool fix;
    bool spector;
    //ゲームの移動範囲、タップ範囲
    Rect TouchArea;
    //画面の半分のサイズ
    Vector2 halfScreen = Vector2.zero;
    //タップして移動させた位置
    Vector2 selectPos = Vector2.zero;
    //タップを離した際にキャラクターの攻撃範囲から参照して補正した位置
    Vector2 searchPos = Vector2.zero;
    //タップした位置（画面内の座標）
    Vector2 touchViewPos = Vector2.zero;
    //タップして選択されたキャラクター
    CharacterUnit selectUnit;
    //タップして選んだキャラクターの射程距離（円筒形）
    CharacterUnit.AttackParamInfo paramInfo;
    //タップして取得された攻撃範囲の回転情報
    float searchRot;
    //攻撃範囲内にいるキャラクターのリスト
    List<CharacterUnit> searchList;
    /// <summary>
    /// lastParam is the parameter set the fade was last started for. ViewUpdate refreshes
    /// selectParam from the buddy's front unit each frame, and a mismatch between the two detects a
    /// change.
    /// </summary>
    CharacterUnit.AttackParamInfo lastParam, selectParam;
    GameManager.BuddyUnit currentBuddy;
    //攻撃範囲内にいるキャラクターの頭上に表示するカーソル演出のリスト
    CursorList cursorEffects = new CursorList();

    /// <summary>
    /// Pools for the circles drawn at arrow ends: supportFields for ally buffs (blue) and
    /// noSupportFields for enemy buffs (red).
    /// </summary>
    FieldList supportFields = new FieldList();
    FieldList noSupportFields = new FieldList();
    FieldLabelList fieldLabels = new FieldLabelList();
    /// <summary>
    /// Units currently showing the chain-link effect. Each plays it once on entering the chain set,
    /// and again only after leaving and re-entering.
    /// </summary>
    List<CharacterUnit> chainList = new List<CharacterUnit>();

    /// <summary>
    /// Units whose field-skill link was showing on the previous call. SelectUnitFieldArrow diffs
    /// against it to play the on and off sounds.
    /// </summary>
    List<CharacterUnit> fieldSkillList = new List<CharacterUnit>();

    /// <summary>
    /// Collects the lines of one label between a ResetFieldLabel or SubmitFieldLabel call and the
    /// next submit.
    /// </summary>
    StringBuilder fStr = new StringBuilder();

    //射程の矢印演出
    MarkerManager.LineMarker marker = new MarkerManager.LineMarker();

    //矢印の色
    Color lineColor = Color.white;

    /// <summary>
    /// True only when not spectating, a unit is selected, a buddy is set and the selection is that
    /// buddy's front unit. Dragging, releasing as an attack and the aiming visuals all require it.
    /// </summary>
    bool isSelectBuddy { get { return !spector && selectUnit && currentBuddy != null && selectUnit == currentBuddy.front; } }
    /// <summary>
    /// タップしたキャラが存在するかどうか
    /// </summary>
    public bool isSelectUnit { get { return selectUnit != null; } }
    /// <summary>
    /// ViewUpdate reassigns selectParam from the buddy's front unit on every call where a buddy is
    /// set.
    /// </summary>
    public void DetachParamter() {
        selectParam = null;
    }

    /// <summary>
    /// selectPos is rounded at the end of each FirstUpdate, so the floor here returns those rounded
    /// values.
    /// </summary>
    public BattleInfoConnecter.ConnectInfo GetSendInfo() {
        return new BattleInfoConnecter.ConnectInfo() {
            px = Mathf.FloorToInt(selectPos.x),
            py = Mathf.FloorToInt(selectPos.y),
        };
    }
    
    /// <summary>
    /// 代理が来てキャラの選択後にfixされているかどうか
    /// </summary>
    /// <returns></returns>
    public bool isFix() { return fix; }
    /// <summary>
    /// A drag counts as cancelled in three cases: no search has run yet, the touch lies outside
    /// TouchArea in screen coordinates, or the drag from the unit's view position is under 30
    /// units. For example, a drag of (20, 20) gives 800 &lt; 900 and cancels. selectUnit is
    /// dereferenced only after the first two tests pass, so callers check isSelectBuddy first.
    /// </summary>
    bool isCancel() {
        return
            searchList == null ||
            !TouchArea.Contains(touchViewPos + halfScreen) ||
            (selectUnit.viewPosition - selectPos).sqrMagnitude < 30 * 30;
    }
    public void Initialize() {
        input = InputManager.getInstance;
        gm = GameManager.instance;
        btm = SingleObject<BattleTutorialManager>.instance;
    }

    /// <summary>
    /// Restores the shadowed unit before dropping it. It unregisters the marker and clears
    /// markerCheck so the next MarkerCheck adds it again, and it zeroes both fades so the range
    /// circles animate in anew.
    /// </summary>
    public void Reset() {
        //搭乗機のシャドウ状態を戻す
        if (selectUnit) {
            selectUnit.ShadowUnitReset(false);
        }
        fix = false;
        selectUnit = null;
        currentBuddy = null;
        Disable();
        paramInfo = null;
        searchList = null;
        chainList.Clear();
        fieldSkillList.Clear();
        //タップ前の座標
        marker.topView = true;
        marker.blockTexType = BattleRangeBlock.TextureType.Normal;
        marker.color = Color.white;
        marker.ClearPoint();
        marker.polyStartY = cPolyLineStartOffsetY;
        removeMarker(marker);
        markerCheck = false;
        lastParam = selectParam = null;
        blockT = 0f;
        subBlockT = 0f;
    }
    /// <summary>
    /// Puts every pool into its hidden state; CursorList animates its cursors out instead of hiding
    /// them at once.
    /// </summary>
    public void Disable() {
        cursorEffects.DisableObject();
        supportFields.DisableObject();
        noSupportFields.DisableObject();
        fieldLabels.DisableObject();
    }

    IEnumerable<CharacterUnit> allDeck;
    IEnumerable<CharacterUnit> myDeck;
    public void SetUpAllDeck(IEnumerable<CharacterUnit> allDeck, IEnumerable<CharacterUnit> myDeck) {
        this.allDeck = allDeck;
        this.myDeck = myDeck;
    }

    public void SetSpector(bool spector) {
        this.spector = spector;
    }
    /// <summary>
    /// Touch positions are offset by this to get view coordinates, and isCancel and
    /// SelectUnitFieldArrow add it back to test TouchArea.
    /// </summary>
    public void SetHalfScreen(Vector2 halfScreen) {
        this.halfScreen = halfScreen;
    }
    IEnumerable<CharacterUnit> targetDeck;
    public void SetTargetDeck(IEnumerable<CharacterUnit> targetDeck) {
        this.targetDeck = targetDeck;
    }
    public void SetCurrentBuddy(GameManager.BuddyUnit current) {
        currentBuddy = current;
    }

    Action<MarkerManager.LineMarker> addMarker, removeMarker;
    Action<CharacterUnit> selectDeckCallBack;
    Func<SpriteEffectController> chainLinkCall;
    public void SetSelectDeckCallBack(Action<CharacterUnit> callback) { selectDeckCallBack = callback; }
    public void SetFieldNameCall(Action<string, Vector2> callback) {
    }
    public void SetArea(Rect Area, Rect TouchArea) {
        this.TouchArea = TouchArea;
    }
    public void SetMarkerCall(Action<MarkerManager.LineMarker> addMarker, Action<MarkerManager.LineMarker> removeMarker) {
        this.addMarker = addMarker;
        this.removeMarker = removeMarker;
    }
    public void SetFieldSkillLabelCreateCall(UseObjectList<UILabel>.CreateT callback) {
        fieldLabels.creator = callback;
    }

    public void SetCursorEffectCall(UseObjectList<SpriteEffectController>.CreateT cursorCall) {
        cursorEffects.creator = cursorCall;
    }
    public void SetFieldEffectCall(UseObjectList<SpriteEffectController>.CreateT supportCall) {
        supportFields.creator = supportCall;
    }
    public void SetNoFieldEffectCall(UseObjectList<SpriteEffectController>.CreateT supportCall) {
        noSupportFields.creator = supportCall;
    }

    public void SetChainLinkEffectCall(Func<SpriteEffectController> callback) {
        chainLinkCall = callback;
    }

    /// <summary>
    /// The order matters: the marker must be registered before drawing, and ViewUpdate draws from
    /// the selection FirstUpdate has just updated.
    /// </summary>
    public void TouchUpdate() {
        MarkerCheck();
        FirstUpdate();
        ViewUpdate();
    }

    bool markerCheck = false;
    /// <summary>
    /// markerCheck guards the call, so the marker is added once until Reset removes it.
    /// </summary>
    private void MarkerCheck() {
        if (markerCheck) return;
        addMarker(marker);
        markerCheck = true;
    }

    /// <summary>
    /// Draws field-skill arrows and labels for the selected unit in two passes. First come buffs
    /// acting on it: blue from allies and red from enemies. Then its own field buff reaching units
    /// inside its circle. Returns early when the touch is outside TouchArea.
    /// </summary>
    private void SelectUnitFieldArrow() {
        if (!TouchArea.Contains(touchViewPos + halfScreen))
            return;
        List<CharacterUnit> supportUnits = new List<CharacterUnit>();
        // Only the first arrow of each group gets a circle effect at its end; later arrows draw a
        // line only.
        bool circleFieldFirst = true;

        ResetFieldLabel();
        foreach (var item in selectUnit.fieldEnumerator) {
            if (!supportUnits.Contains(item.owner)) supportUnits.Add(item.owner);
            float fScale = SupportFieldLabel(selectUnit, item);
            AddFieldLine(item.owner.mapPosition, selectUnit.mapPosition, selectUnit,fScale, PolyLine.ArrowType.Blue, circleFieldFirst);
            circleFieldFirst = false;
        }
        circleFieldFirst = true;
        foreach (var item in selectUnit.fieldEnumeratorEnemy) {
            if (!supportUnits.Contains(item.owner)) supportUnits.Add(item.owner);
            float fScale = NoSupportFieldLabel(selectUnit, item);
            AddFieldLine(item.owner.mapPosition, selectUnit.mapPosition, selectUnit, fScale, PolyLine.ArrowType.Red, circleFieldFirst);
            circleFieldFirst = false;
        }
        // The labels of all incoming buffs are merged into one label at the unit, placed at its
        // shadow position while it has a shadow.
        SubmitFieldLabel(selectUnit.isShadowUnit ? selectUnit.shadowPosition : selectUnit.mapPosition);

        var fb = selectUnit.fieldBuff;
        // Finds the units inside the selected unit's field-buff circle around its map position,
        // across the whole deck.
        var circleUnit = GameUtility.SearchUnit_Simple(selectUnit.fieldBuff.circle, selectUnit.mapPosition, allDeck);
        foreach (CharacterUnit item in circleUnit) {
            if (item == selectUnit)
                continue;
            bool isCircleEnemy = item.isDefender != selectUnit.isDefender;
            if (fb.friendSupport && !isCircleEnemy) {
                if (!supportUnits.Contains(item)) supportUnits.Add(item);
                float fScale = SupportFieldLabel(item, fb);
                AddFieldLine(selectUnit.mapPosition, item.mapPosition, item,fScale, PolyLine.ArrowType.Blue, true);
            }
            if (fb.enemySupport && isCircleEnemy) {
                if (!supportUnits.Contains(item)) supportUnits.Add(item);
                float fScale = NoSupportFieldLabel(item, fb);
                AddFieldLine(selectUnit.mapPosition, item.mapPosition, item, fScale, PolyLine.ArrowType.Red, true);
            }
            // Runs for every circle unit; it creates no label when neither support flag matched
            // for that unit.
            SubmitFieldLabel(item.mapPosition);
        }

        // Compares this call's linked units with the previous call's. New units set newSet and
        // dropped units set beginSet, so each sound plays at most once per call however many units
        // changed.
        bool newSet=false;
        bool beginSet=false;
        foreach (var item in allDeck) {
            if (item==selectUnit) continue;
            if (supportUnits.Contains(item)) {
                if (!fieldSkillList.Contains(item)) {
                    fieldSkillList.Add(item);
                    newSet = true;
                }
            }
            else {
                if (fieldSkillList.Contains(item)) {
                    fieldSkillList.Remove(item);
                    beginSet = true;
                }
            }
        }
        
        if (newSet) SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_FIELDSKILL_ON_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
        if (beginSet) SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_FIELDSKILL_OFF_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
    }
    #region 支援射程矢印上に表示するラベル系
    void ResetFieldLabel() {
        fStr.Length = 0;
    }
    /// <summary>
    /// Appends the buff name, plus its level label when levelField is set, and returns the scale
    /// GetLevelLabel writes back; non-level buffs return 0.
    /// </summary>
    float SupportFieldLabel(CharacterUnit unit, BattleScript.FieldBuff fb) {
        float scale = 0;
        if (fb.levelField) {
            fStr.AppendFormat("{0}{1}\n", fb.passiveName, fb.GetLevelLabel(unit.mapPosition, ref scale));
        }
        else {
            fStr.AppendLine(fb.passiveName);
        }
        return scale;
    }
    /// <summary>
    /// Works like SupportFieldLabel but wraps the line in [ff0000]...[-] colour markup so enemy
    /// effects show in red.
    /// </summary>
    float NoSupportFieldLabel(CharacterUnit unit, BattleScript.FieldBuff fb) {
        float scale = 0;
        if (fb.levelField) {
            fStr.AppendFormat("[ff0000]{0}{1}[-]\n", fb.passiveName, fb.GetLevelLabel(unit.mapPosition, ref scale));
        }
        else {
            fStr.AppendLine("[ff0000]" + fb.passiveName + "[-]");
        }
        return scale;
    }

    static readonly UnityEngine.Vector3 cFieldSkillLabelViewOffset = new UnityEngine.Vector3(0, 160, 0);
    /// <summary>
    /// Creates a label only when text is pending, places it 160 units above the Y-flipped map
    /// point, and empties the buffer for the next unit.
    /// </summary>
    void SubmitFieldLabel(UnityEngine.Vector3 mapPoint) {
        if (fStr.Length == 0) return;
        var label = fieldLabels.Get();
        label.text = fStr.ToString();
        label.cachedTransform.localPosition = mapPoint.FlipY() + cFieldSkillLabelViewOffset;
        fStr.Length = 0;
    }
    /// <summary>
    /// Continues the marker from fromP to toP. The width is widthScale * 5 + 1, so scale 0 gives
    /// width 1 and scale 1 gives width 6.
    /// </summary>
    void AddFieldLine(Vector2 fromP, Vector2 toP, CharacterUnit effectUnit, float widthScale, PolyLine.ArrowType type, bool circleField) {
        marker.SetLastPoint(fromP);
        marker.AddLinePoint(toP, type, widthScale * 5f + 1f);
        if (!circleField) return;

        SpriteEffectController s;
        if (type == PolyLine.ArrowType.Blue) {
            s = supportFields.Get();
        }
        else {
            s = noSupportFields.Get();
        }
        // The circle effect is parented to the affected unit and placed at toP.
        effectUnit.ParentLinkController(s);
        s.cacheTrans.localPosition = toP.FlipY();
    }
    #endregion
    /// <summary>
    /// Animation name pairs passed to PlayEffect. The first starts a cursor;
    /// CursorList.DisableObject plays the second on looping cursors.
    /// </summary>
    static readonly KeyValuePair<string, string>[] cursorPlays ={
        new KeyValuePair<string, string>("Start_Wait", "End_Wait"),
        new KeyValuePair<string, string>("End_Wait", "End_Fix"),
    };
    /// <summary>
    /// Places a target cursor above the unit. Boss parts use a fixed depth of -50; other units get
    /// a depth computed from their map y and scaled by invHeight, so the cursor's depth follows the
    /// unit's row.
    /// </summary>
    void CursorSet(CharacterUnit unit) {
        UnityEngine.Vector3 cPosition = unit.viewCenterPosition.FlipY();
        if (unit.isBossParts) {
            cPosition.z = -50;
        }
        else {
            cPosition.z = (-unit.mapPosition.y - 1) * gm.invHeight * 100;
        }
        // Targets are drawn opaque and flagged as targeted, undoing the translucency ViewUpdate
        // sets on all units.
        unit.SetTranslucentState(false);
        unit.SetTargetState(true);

        SpriteEffectController s = cursorEffects.Get();
        unit.ParentLinkController(s);
        s.cacheTrans.localPosition = cPosition;
    }

    /// <summary>
    /// Handles the touch phases. Touch picks a unit and jumps to Hold with goto, so the first frame
    /// already aims. Hold and Move drag the buddy's front unit within the map. End either confirms
    /// the attack or restores the unit.
    /// </summary>
    void FirstUpdate() {
        switch (input.Action) {
            case InputManager.TouchAction.Touch: {
                    Vector2 touchPos = input.TouchPos;
                    // A selection starts only when the tutorial allows field touches and the
                    // screen position is inside TouchArea.
                    if (btm.isCtrlMask(BattleTutorialManager.ControlMask.FieldTouch) && TouchArea.Contains(touchPos)) {
                        touchViewPos = touchPos - halfScreen;
                        gm.SafeFollowConvertToPoint(ref touchViewPos);

                        //タップした位置（移動ユニット）を取得
                        selectUnit = GameUtility.GetTouchTarget(touchViewPos, currentBuddy.front, allDeck);
                        // Clears the chain and field-skill sets, so a new selection replays their
                        // effects and sounds.
                        chainList.Clear();
                        fieldSkillList.Clear();
                        //攻撃するキャラクターを選択していなかったら
                        if (!selectUnit) {
                            // Tapping empty ground selects the buddy's front unit. When spectating
                            // or when the buddy has no front unit out, break leaves selectUnit
                            // null instead.
                            if (spector || !currentBuddy.isFront)
                                break;
                            selectUnit = currentBuddy.front;
                        }

                        // From here on, Hold/Move, isCancel and ViewUpdate use this unit's attack
                        // parameters.
                        paramInfo = selectUnit.paramInfo;
                        //ユニットがパイロットでなくば
                        if (currentBuddy.front != selectUnit) {
                            // Any other unit stays at its current place and is only inspected.
                            // Because it is not the buddy's front unit, the goto into Hold does
                            // nothing for it.
                            selectUnit.mapPosition = selectPos = searchPos = selectUnit.viewPosition;
                            selectUnit.attackType = CharacterBase.UseAttackType.Attack;
                            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CHAEA_TAP_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
                        }
                        else {
                            // The buddy's front unit jumps straight to the touch point.
                            selectUnit.mapPosition = selectPos = searchPos = touchViewPos;
                        }
                        lineColor = GameUtility.GetAtkLineColor(selectUnit.attackType);
                        //ラインのアニメーションをさせるかどうかの判定
                        selectUnit.line_marker.enable = false;

                        if (selectDeckCallBack != null)
                            selectDeckCallBack(selectUnit);
                        goto case InputManager.TouchAction.Hold;
                    }
                }
                break;
            case InputManager.TouchAction.Hold:
            case InputManager.TouchAction.Move: {
                    //攻撃するキャラクターを選択している && 選んだキャラの使用ボタンが押せる状態か
                    if (isSelectBuddy) {
                        touchViewPos = input.TouchPos - halfScreen;
                        gm.SafeFollowConvertToPoint(ref touchViewPos);

                        // The drag offset is measured from the unit's view position and passed to
                        // the map's MoveCircle along with the unit's radius. The returned offset
                        // becomes both selectPos and the unit's map position.
                        Vector2 convert = selectUnit.viewPosition;
                        Vector2 sub = touchViewPos - convert;
                        sub = gm.container.map.MoveCircle(convert + halfScreen + GameUtility.cMapGridOffset, sub, selectUnit.radius);

                        //スライド先の座標
                        selectPos = convert + sub;
                        selectUnit.mapPosition = selectPos;

                        // The item point follows a valid drag and is cleared with null while the
                        // drag counts as cancelled.
                        bool isActive = !isCancel();
                        //回復アイテム座標を設定 && アクティブにする
                        if (isActive)
                        {
                            gm.CheckItemPoint(selectPos);
                        }
                        //ユーザーが誰も選ばれてなくて、ユーザーが動かしていない時はリセット
                        else
                        {
                            gm.CheckItemPoint(null);
                        }

                        FirstSelectUpdate();
                    }
                }
                break;
            case InputManager.TouchAction.End: {
                    //攻撃するキャラクターを選択している && 選んだキャラの使用ボタンが押せる状態か
                    if (!isSelectBuddy) { selectUnit = null; break; }

                    //タップ終了位置から攻撃目標を指定できないと判断したら
                    if (isCancel() || !btm.isAttackCheck(selectUnit, searchList)) {
                        //タップした位置をリセット
                        selectUnit.mapPosition = selectUnit.viewPosition;
                        // A cancelled or tutorial-rejected release returns the unit to its view
                        // position, resets its shadow, clears the item point and drops the
                        // selection.
                        selectUnit.ShadowUnitReset(true);
                        gm.CheckItemPoint(null);
                        selectUnit = null;
                    }
                    //攻撃対象を指定できると判断したら
                    else {
                        //攻撃ターゲットを指定
                        selectUnit.mapPosition = selectUnit.viewPosition;
                        // A confirmed release keeps selectUnit set and searchList as the targets;
                        // fix stays false for a spectator.
                        fix = !spector;
                    }
                }
                break;
        }

        // Rounded on every call whatever the phase, so GetSendInfo reports whole numbers.
        selectPos.x = Mathf.Round(selectPos.x);
        selectPos.y = Mathf.Round(selectPos.y);
    }

    //スライド先から攻撃範囲内のキャラクターを探す
    void FirstSelectUpdate() {
        // Gets the search centre and rotation of the range from selectPos against the target deck,
        // then lists the target units inside the rotated range.
        paramInfo.GetSearchPointRot(targetDeck, selectPos, out searchPos, out searchRot);
        searchList = GameUtility.SearchUnit_Custom(paramInfo.circle, searchPos, searchRot, targetDeck);
        // Single-target attacks keep only the unit nearest selectPos, never the attacker itself,
        // so the list may end up empty.
        if (paramInfo.isSingle) {
            CharacterUnit nearUnit = GameUtility.GetNearTarget(selectPos, searchList, selectUnit);
            if (nearUnit == selectUnit) {
                nearUnit = null;
            }
            searchList.Clear();
            if (nearUnit) {
                searchList.Add(nearUnit);
            }
        }
    }

    /// <summary>
    /// Rebuilds all aiming visuals on every call: marker points are cleared and pooled effects
    /// re-requested, so anything not redrawn on this call is turned off at End.
    /// </summary>
    public void ViewUpdate() {
        if (currentBuddy != null) {
            selectParam = currentBuddy.front.paramInfo;
        }
        MarkerCheck();

        cursorEffects.Begin();
        supportFields.Begin();
        noSupportFields.Begin();
        fieldLabels.Begin();
        marker.ClearPoint();
        bool isSelect = isSelectBuddy;
        marker.skill = false;
        marker.lastBack = true;
        marker.topView = false;
        // Aiming view: only while the buddy's front unit is being dragged, the drag is not
        // cancelled and the tutorial allows attacks.
        if (isSelect && !isCancel() && btm.isCtrlMask(BattleTutorialManager.ControlMask.Attack)) {

            // Draws a dotted line at half alpha from the unit's resting view position to the drag
            // point, then the range at searchPos. Secret attacks use the Multiply texture.
            marker.SetColor(lineColor, 0.5f);
            #region ラインマーカーで点線表示
            marker.AddPoint(selectUnit.viewPosition);
            marker.AddPoint(selectPos);
            #endregion
            marker.color = Color.white;
            marker.blockTexType = (selectUnit.attackType == CharacterBase.UseAttackType.Secret) ? BattleRangeBlock.TextureType.Multiply : BattleRangeBlock.TextureType.Normal;

            marker.AddRangeCircle_Custom(searchPos + GameUtility.cCenterOffset, searchRot, paramInfo.circle);
            marker.blockTexType = BattleRangeBlock.TextureType.Sub;
            selectUnit.UpdateShadowPosition();

            //選ばれたキャラの射程範囲内
            if (searchList != null) {
                // Every unit except the attacker is made translucent first. Chain partners are
                // processed only when the attack's compute is a chain base; otherwise all other
                // units stay translucent.
                bool chainAction = !paramInfo.compute.isChainBase();
                var chainList = GameUtility.SearchChainUnit(myDeck, searchList);
                foreach (var item in allDeck) {
                    item.SetTranslucentState(true);
                    if (item == selectUnit)
                        continue;

                    if (chainAction)
                        continue;
                    //	半透明にしてアニメーションを止める
                    if (chainList.Contains(item)) {
                        // The link effect is spawned only when a unit enters the chain set. It
                        // destroys itself after playing and takes its depth from the unit's
                        // flipped y.
                        if (!this.chainList.Contains(item)) {
                            this.chainList.Add(item);
                            var effect = chainLinkCall();
                            UnityEngine.Vector3 cPos = item.mapPosition.FlipY();
                            cPos.z = cPos.y * gm.invHeight * 100;
                            effect.cacheTrans.localPosition = cPos;
                            effect.SetPlayEndDestroy(true);
                            effect.PlayEffect();
                        }

                        item.AnimChainIdle();
                        item.SetTranslucentState(false);
                        //射程範囲を表示
                        marker.AddRangeCircle_Simple(item.viewCenterPosition, item.attackInfo.circle);
                    }
                    //半透明するアニメーションを流す
                    else {
                        if (this.chainList.Contains(item)) this.chainList.Remove(item);
                        item.AnimIdle();
                    }
                }

                // Cursors go only on target-deck units that the search found.
                foreach (var item in targetDeck) {
                    //選ばれたキャラクターと同じ色を格納
                    if (searchList.Contains(item)) {
                        CursorSet(item);
                    }
                }
            }
            // Field arrows are drawn last with lastBack off; afterwards the target-deck units are
            // made opaque again.
            marker.lastBack = false;
            SelectUnitFieldArrow();
            foreach (var item in targetDeck) {
                item.SetTranslucentState(false);
            }
        }
        else {
            #region MyUpdate
            // Idle view: every unit except the buddy's front unit returns to its idle animation.
            foreach (var item in allDeck) {
                if (currentBuddy != null && item == currentBuddy.front)
                    continue;
                item.AnimIdle();
            }
            #endregion

            #region MyPanelUpdate
            // Shows the range circle of the buddy's front unit, fading it in over 0.4 s each time
            // its parameter set changes.
            if (currentBuddy != null && currentBuddy.isFront) {
                marker.blockTexType = (currentBuddy.front.attackType == CharacterBase.UseAttackType.Secret) ? BattleRangeBlock.TextureType.Multiply : BattleRangeBlock.TextureType.Normal;
                //パラメーターが切り替わったのを判定
                if (selectParam != lastParam) { blockT = 0f; lastParam = selectParam;       }
                if (blockT < 1.0f) {
                    // The third argument passed below is 3 - 2 * EaseOutCubic(blockT). With an
                    // easing that runs from 0 to 1 it falls from 3 at the start to 1 at the end.
                    blockT = Mathf.Min(1f, blockT + Time.deltaTime * cBlockTimeInv);
                    marker.SetColor(Color.white, blockT);

                    //射程範囲を表示
                    if (lastParam != null) {
                        marker.AddRangeCircle_Simple(currentBuddy.front.viewCenterPosition, lastParam.circle, 1.5f * 2 - GameUtility.EaseOutCubic(blockT) * 2f);
                    }
                }
                else if (lastParam != null) {
                    // After the fade the circle is drawn at default size in full white.
                    marker.color = Color.white;
                    marker.AddRangeCircle_Simple(currentBuddy.front.viewCenterPosition, lastParam.circle);
                }
                // A selection that remains here is either a tapped non-buddy unit or the buddy's
                // front unit with a cancelled drag. Its shadow resets and it stays marked as a
                // target.
                if (selectUnit) {
                    selectUnit.ShadowUnitReset(true);
                    selectUnit.SetTargetState(true);
                    // Only a non-buddy selection gets its own range circle. It fades in over about
                    // 0.3 s with the same shrink and uses Multiply for attacker units and Sub
                    // otherwise.
                    if (!isSelect) {
                        marker.color = Color.white;
                        marker.blockTexType = selectUnit.isAttacker ? BattleRangeBlock.TextureType.Multiply : BattleRangeBlock.TextureType.Sub;
                        subBlockT = Mathf.Min(1f, subBlockT + Time.deltaTime*cSubBlockTimeInv);
                        marker.SetColor(Color.white, subBlockT);
                        marker.AddRangeCircle_Simple(selectUnit.viewCenterPosition, paramInfo.circle, 1.5f * 2 - GameUtility.EaseOutCubic(subBlockT) * 2f);
                        marker.lastBack = false;
                    }
                    SelectUnitFieldArrow();
                }
                else {
                    // With no selection, the sub fade starts from 0 the next time a unit is
                    // tapped.
                    subBlockT = 0;
                    currentBuddy.front.SetTargetState(true);
                }
            }
            #endregion
        }
        // Closes the pools in reverse order of Begin, turning off pooled objects not requested on
        // this call.
        fieldLabels.End();
        noSupportFields.End();
        supportFields.End();
        cursorEffects.End();
    }

    /// <summary>
    /// Releases the pooled objects and drops the selection and input references.
    /// </summary>
    public void Destroy() {
        cursorEffects.Destroy();
        supportFields.Destroy();
        noSupportFields.Destroy();
        fieldLabels.Destroy();
        selectUnit = null;
        input = null;
    }

    public delegate SpriteEffectController CreateEffectCall();
    public delegate UISprite CreateUISprite();
    public abstract class EffectList : UseObjectList<SpriteEffectController> {
    }
    /// <summary>
    /// Manages target cursors. A fresh cursor plays the start pair in a loop and disabled ones play
    /// the end pair. End plays the lock-on sound once if any cursor started on this call.
    /// </summary>
    public class CursorList : EffectList {
        bool lockSE;
        /// <summary>
        /// Plays the end pair on active looping cursors rather than hiding them, so they animate
        /// out.
        /// </summary>
        public override void DisableObject() {
            foreach (var item in this) {
                if (item && item.isActive && item.isPlayLoop())
                    item.PlayEffect(cursorPlays[1].Key, cursorPlays[1].Value, false, false);
            }
        }
        public override void Begin() {
            lockSE = false;
            base.Begin();
        }

        /// <summary>
        /// A cursor that is inactive or has stopped is restarted and set to disable itself when it
        /// stops; this also marks the lock-on sound for End.
        /// </summary>
        public override SpriteEffectController Get() {
            var e = base.Get();
            if (!e.isActive || !e.isPlay()) {
                e.SetActive(true);
                e.PlayEffect(cursorPlays[0].Key, cursorPlays[0].Value, true, false);
                e.SetStopDisable(true);
                lockSE = true;
            }
            return e;
        }
        public override void End() {
            if (lockSE) {
                SingleObject<AudioManager>.instance.SELockOn(SingleObject<ExternalData>.instance.getSEVolume);
            }
            // Deactivates pooled cursors at or past index and any that have stopped playing, then
            // sets index to len.
            for (int i = 0; i < len; i++) {
                var item = getList[i];
                if (index <= i || !item.isPlay()) item.SetActive(false);
            }
            index = len;
            lockSE = false;
        }
    }

    public class FieldList : EffectList {
        public override SpriteEffectController Get() {
            var e = base.Get();
            // Restarts an effect only when it is both inactive and not playing, so an active one
            // keeps running.
            if (!e.isActive && !e.isPlay()) {
                e.SetActive(true);
                e.PlayEffect(true, false);
            }
            return e;
        }
    }

    //ステータスから射程距離で支援できるor敵に影響するフィールドを探してラベルをつける処理をすると負荷が出るので
    //毎フレームラベルの文字列を作る→設定するのではなく分けた。
    //ラベルの文字列を置いておくためのリストクラス
    public class FieldLabelList : UseObjectList<UILabel> {
        /// <summary>
        /// New labels grow in height with no line limit, because one label can hold several buff
        /// lines.
        /// </summary>
        protected override UILabel Create() {
            var item = base.Create();
            item.overflowMethod = UILabel.Overflow.ResizeHeight;
            item.maxLineCount = 0;
            item.text = string.Empty;
            return item;
        }
    }
}
