/*
 * Drives one battle character. It holds the unit's chakra, HP changes, buffs and per-turn compute
 * results, and mirrors them onto a SpriteUnitController (the controller field) and its optional
 * shadow, afterimage, gauge and effect objects. Setup goes through SetSpriteController, which
 * wires the controller's hit, ink and boss callbacks back into this class, then SetUnitData and
 * the many Set...Call methods that inject effect factories and emitters; many methods use
 * controller and these delegates without checks, so they must be set first. Each frame
 * BattleUpdate turns _viewPosition, the push displacement and the mount flag into a draw position
 * and refreshes effects, while the static GlobalUpdate advances loop timers shared by every unit.
 * Turn logic runs through TurnUpdate, AnimDamage (called on animation hits), DamageMotion,
 * ComputeCommit and CalculateHP, which may end in DeadAction, and the nested IUnitData classes are
 * small step machines polled until Update returns true.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameBattle;

public class CharacterUnit : CharacterBase
{
    /// <summary>
    /// Added to mapPosition by mapTutorialCenterPosition, so a tutorial pointer sits 100 units
    /// below the unit's map point on the map's Y axis.
    /// </summary>
    private static readonly Vector2 cCenterTutorialPositionOffset = new Vector2(0f, -100f);

    private const float cTouchCollisionPositionOffset = 70f;

    /// <summary>
    /// Added after the waist position is scaled to screen units in WaistTopPosition, lifting label
    /// and heal emit points 100 units above the waist.
    /// </summary>
    private static readonly Vector2 cTopPositionOffset = new Vector2(0f, 100f);

    /// <summary>
    /// Applied to the HUD player-number sprite's local position in BattleUpdate, after the sprite
    /// has been moved onto the controller's head position.
    /// </summary>
    private static readonly Vector3 cHudSpriteOffset = new Vector3(0f, 55f, 0f);

    /// <summary>
    /// Equals (0, 0, -10). It is added to the stand-by effect's local position and to the start
    /// effect spawned from it, so both are offset on the depth axis from the sprite they follow.
    /// </summary>
    private static readonly Vector3 cStandEfOffset = Vector3.back * 10f;

    /// <summary>
    /// When _mount is false, BattleUpdate draws the controller at this point far above the field,
    /// which takes the sprite out of view without deactivating it; InvertMapPosition subtracts it
    /// again.
    /// </summary>
    private static readonly Vector3 cNoMountOffset = Vector3.up * 5000f;

    /// <summary>
    /// Sprite names picked by _playerNumber in SetPlateSprite and by the index in SetHudNumber.
    /// With three entries only indexes 0 to 2 are valid; any other index throws
    /// IndexOutOfRangeException.
    /// </summary>
    private static readonly string[] cPlayerNumberList = new string[]
    {
        "06_1P_s", "06_2P_s", "06_3P_s"
    };

    /// <summary>
    /// Length in seconds of the push slide: UpdatePushPoint sets pushDispT to it and BattleUpdate
    /// counts it down to 0. GlobalUpdate also uses it as the amplitude of oneAddLoop.
    /// </summary>
    private const float cPushDispT = 0.6f;

    /// <summary>
    /// Reciprocal of cPushDispT (1 / 0.6), so pushDispT * cPushDispTInv maps the remaining push
    /// time 0.6..0 onto 1..0 before easing.
    /// </summary>
    private const float cPushDispTInv = 1.6666666f;

    /// <summary>
    /// Moves the unit's drawn position from 'from' to 'to'. Start_Dash plays a start motion, waits
    /// in Wait for it to finish, plays the unique move and then enters Move; Start_Run goes
    /// straight to Move. Update returns true on the frame the move completes, after calling
    /// endCall.
    /// </summary>
    public class MoveUnitData : IUnitData
    {
        public enum Type
        {
            Start_Dash,
            Start_Run,
            Wait,
            Move,
        }
        /// <summary>
        /// Always replaced in the constructor by Start_Dash or Start_Run, so Wait is only reached
        /// through the dash path.
        /// </summary>
        private MoveUnitData.Type type = Type.Wait;

        private CharacterUnit unit;

        private System.Action endCall;

        /// <summary>
        /// Normalised progress of the Move phase; it grows by deltaTime * inv and is compared
        /// against end.
        /// </summary>
        private float time;

        /// <summary>
        /// Progress per second. It stays 1 when the motion length is not positive, so the move then
        /// takes one second.
        /// </summary>
        private float inv = 1f;

        /// <summary>
        /// Progress at which the move stops. The constructor sets 1 (full distance); SetEndT can
        /// end the move earlier on the eased curve.
        /// </summary>
        private float end;

        private Vector2 from = Vector2.zero;

        private Vector2 to = Vector2.zero;

        public MoveUnitData(CharacterUnit unit, Vector2 from, Vector2 to, bool startDash, System.Action endCall)
        {
            this.unit = unit;
            // The view position is set at once, so the unit is drawn at the start point even
            // before the first Update.
            unit._viewPosition = this.from = from;
            this.to = to;
            this.endCall = endCall;
            this.type = (startDash ? Type.Start_Dash : Type.Start_Run);
            this.end = 1f;
        }

        /// <summary>
        /// Takes effect only if called before Move completes. Example: t = 0.5 ends the move once
        /// time passes 0.5 and snaps the unit to Lerp(from, to, EaseOutCubic(0.5)).
        /// </summary>
        public void SetEndT(float t)
        {
            this.end = t;
        }

        public bool Update()
        {
            switch (type)
            {
                case Type.Start_Dash:

                    // 移動時間取得
                    float waist, start;
                    // The span used is start minus waist, the part of the unique motion during
                    // which the unit actually travels.
                    unit.controller.GetUniqueMoveTime(out waist, out start);

                    // 逆数取得
                    start -= waist;
                    // Example: waist 0.2 and start 0.7 give a span of 0.5, so inv is 2 and the
                    // later Move phase covers the path in about 0.5 seconds.
                    inv = (0f < start) ? 1f / start : 1f;

                    // モーション再生
                    type = Type.Wait;
                    // Assigning dir runs its setter, which turns the sprite to face the target
                    // side before the motion starts.
                    unit.dir = to - from;
                    unit.controller.PlayMoveStart();

                    break;

                case Type.Start_Run:

                    // 移動時間取得
                    float getMax;
                    // Reuses the waist variable declared in the Start_Dash case, which shares the
                    // switch scope.
                    unit.controller.GetMoveTime(out waist, out getMax);

                    // 逆数取得
                    getMax -= waist;
                    inv = (0f < getMax) ? 1f / getMax : 1f;

                    // モーション再生
                    type = Type.Move;
                    unit.dir = to - from;
                    unit.controller.PlayMove();

                    break;

                // Holds until the controller's current motion (the move-start motion from
                // Start_Dash) stops playing, then starts the unique move. time is still 0 here, so
                // travel begins on the next frame.
                case Type.Wait:
                    // キャラクターのユニークモーション待ち
                    if (!unit.controller.isPlay())
                    {
                        // 再生
                        type = Type.Move;
                        unit.controller.PlayMoveUnique();
                    }
                    break;

                // Each frame advances time by deltaTime * inv; at 60 fps and inv 2 that is about
                // 0.033 per frame. Once time passes end, the position snaps to the eased value at
                // end, not at time, so an overshooting frame never draws past the end point. The
                // animation is scrubbed with EaseOutQuad while the position uses EaseOutCubic on
                // the same time.
                case Type.Move:
                    // 移動モーション
                    time += Time.deltaTime * inv;

                    // 終了処理
                    if (this.end < time)
                    {
                        // 座標設定
                        unit._viewPosition = Vector2.Lerp(this.from, this.to, GameUtility.EaseOutCubic(this.end));

                        // コールバック
                        if (this.endCall != null)
                        {
                            // endCall runs before true is returned, so the caller's continuation
                            // sees the final position already set.
                            this.endCall();
                        }
                        return true;
                    }

                    // モーション再生
                    unit.controller.SetLerpPlayer(GameUtility.EaseOutQuad(time));

                    // 座標設定
                    unit._viewPosition = Vector2.Lerp(this.from, this.to, GameUtility.EaseOutCubic(time));

                    break;

            }
            return false;
        }
    }

    /// <summary>
    /// Hides the unit behind a teleport effect at its waist and shows it again at 'to'. The first
    /// constructor is the chain form: it uses the chain effect plus a second one-shot chain effect
    /// and holds hidden until exitPoint is set and wait has run out. The second constructor has
    /// stop false, wait 0 and chain false, so the unit reappears as soon as the start effect stops
    /// playing.
    /// </summary>
    public class TeleportUnitData : IUnitData
    {
        public enum Type
        {
            Start,
            Out,
            In,
        }

        /// <summary>
        /// Starts at Start, the enum's first value, in both constructors; Update moves it Start to
        /// Out to In.
        /// </summary>
        private TeleportUnitData.Type type;

        private CharacterUnit unit;

        private System.Func<bool> callback;

        private SpriteEffectController effect;

        private Transform teleportTs;

        private Vector2 to = Vector2.zero;

        /// <summary>
        /// While true, the Out phase keeps the unit hidden indefinitely; only the exitPoint setter
        /// clears it.
        /// </summary>
        private bool stop;

        /// <summary>
        /// Extra seconds of hiding, counted down in Out only after stop has been cleared.
        /// </summary>
        private float wait;

        /// <summary>
        /// Chooses chainTeleportCreate instead of teleportEffectCreate and adds a second,
        /// self-destroying chain effect at start.
        /// </summary>
        private bool chain;

        public TeleportUnitData(CharacterUnit unit, float wait, System.Func<bool> callback)
        {
            this.unit = unit;
            this.callback = callback;

            this.wait = wait;
            this.stop = true;
            this.chain = true;
        }

        /// <summary>
        /// The Vector3 target is stored as a Vector2, so its z component is dropped.
        /// </summary>
        public TeleportUnitData(CharacterUnit unit, Vector3 to, System.Func<bool> callback)
        {
            this.unit = unit;
            this.to = to;
            this.callback = callback;
        }

        /// <summary>
        /// Only the first assignment while stop is true is kept; it sets the destination and
        /// releases the wait. Later assignments are ignored.
        /// </summary>
        public Vector2 exitPoint
        {
            set
            {
                if (!stop)
                {
                    return;
                }

                this.to = value;
                stop = false;
            }
        }

        public bool isWaiting
        {
            // True once the out effect has finished and the data is still waiting for exitPoint.
            // It reads effect, so it is only valid after the first Update has run the Start phase.
            get { return this.type == Type.Out && stop && !effect.isPlay(); }
        }

        /// <summary>
        /// Called once per frame by the owner; each call performs one phase step and returns true
        /// only when the In effect has been destroyed.
        /// </summary>
        public bool Update()
        {
            switch (this.type)
            {
                case Type.Start:
                    // 足元のトランスフォーム取得
                    this.teleportTs = this.unit.controller.waistTransform;

                    // Uses the unit's injected creation delegates, so the matching
                    // Set...EffectCreateCall must have been made before a teleport starts.
                    this.effect = chain ? this.unit.chainTeleportCreate() : this.unit.teleportEffectCreate();

                    // 位置調整
                    effect.cacheTrans.localScale = new Vector3(this.unit.controller.GetReverse() ? -1f : 1f, 1f, 1f);
                    // Mirrored with the controller's facing and placed on the waist transform so
                    // the effect lines up with the sprite.
                    effect.cacheTrans.position = this.teleportTs.position;

                    effect.PlayEffect(string.Empty, "Start");

                    effect.parentLink = this.unit.controller;

                    // チェイン演出
                    if (chain)
                    {
                        // This extra effect destroys itself when done, while the main effect is
                        // kept and replayed for the arrival in the Out phase.
                        SpriteEffectController chainEffect = this.unit.chainTeleportCreate();

                        chainEffect.cacheTrans.localScale = new Vector3(this.unit.controller.GetReverse() ? -1f : 1f, 1f, 1f);
                        chainEffect.cacheTrans.position = this.teleportTs.position;

                        chainEffect.PlayEffect(string.Empty, "Start");
                        chainEffect.SetPlayEndDestroy(true);
                        chainEffect.parentLink = this.unit.controller;
                    }

                    // キャラの非表示
                    this.unit.controller.SetActive(false);
                    // With _localPause set, BattleUpdate pauses the hidden controller until the
                    // arrival clears it again.
                    this.unit._localPause = true;
                    if(unit.shadow) this.unit.shadow.SetActive(false);
                    if(unit.chakraEf) this.unit.chakraEf.SetActive(false);

                    this.type = Type.Out;
                    break;


                case Type.Out:
                    // While the out effect plays it keeps following the waist transform, even
                    // though the sprite itself is hidden.
                    if (this.effect.isPlay())
                    {
                        this.effect.cacheTrans.position = this.teleportTs.position;
                    }
                    else if (stop || 0f < wait)
                    {
                        // Example: wait 0.5 with stop cleared keeps the unit hidden for about 30
                        // more frames at 60 fps, with the effect object deactivated.
                        if (!stop)
                        { 
                            wait = Mathf.Max(0f, wait - Time.deltaTime); 
                        }

                        this.effect.SetActive(false);
                    }
                    else
                    { 
                        // Arrival: the same effect object is detached, reactivated and replayed
                        // before the unit is shown at 'to'.
                        this.effect.parentLink = null;
                        this.effect.Pause(false);
                        this.effect.SetActive(true);
                        this.effect.PlayEffect("Start", string.Empty);

                        this.unit._viewPosition = this.to;
                        this.unit.controller.SetActive(true);
                        // The callback decides the mount state for this frame; with no callback it
                        // is false. The In phase sets _mount to true on the next call.
                        this.unit._mount = (callback != null) && callback();
                        if(this.unit.shadow) this.unit.shadow.SetActive(true);
                        if(unit.chakraEf) this.unit.chakraEf.SetActive(true);
                        // The arrival effect now destroys itself when done; the In phase waits for
                        // exactly that.
                        this.effect.SetPlayEndDestroy(true);

                        this.effect.cacheTrans.localScale = new Vector3(this.unit.controller.GetReverse() ? -1f : 1f, 1f, 1f);
                        this.unit._localPause = false;
                        this.type = Type.In;
                    }

                    break;


                case Type.In:
                    // Unity's overloaded bool test on effect becomes false once it has been
                    // destroyed, which ends the teleport and releases the waist transform
                    // reference.
                    this.unit._mount = true;
                    // 消えたら終わり
                    if (this.effect)
                    {
                        this.effect.cacheTrans.position = this.teleportTs.position;
                    }
                    else
                    {
                        this.teleportTs = null;

                        return true;
                    }

                    break;
            }
            return false;
        }
    }

    /// <summary>
    /// Two-step timed animation: the first Update plays the chain motion, later calls add deltaTime
    /// until more than one second has passed, then endCall runs and true is returned. Resurrect,
    /// Create, Split and Buff use the same steps.
    /// </summary>
    public class ChangeUnitData : IUnitData
    {
        public enum UniqueType
        {
            Wait,
            Change,
        }
        /// <summary>
        /// The constructor overwrites this with Wait, so the chain motion always plays first.
        /// </summary>
        private ChangeUnitData.UniqueType unique = UniqueType.Change;
        private CharacterUnit unit;

        private float currentT;

        private System.Action endCall;

        public ChangeUnitData(CharacterUnit unit, System.Action endCall)
        {
            this.unit = unit;

            this.endCall = endCall;

            this.unique = UniqueType.Wait;
        }

        public bool Update()
        {
            switch(this.unique)
            {
                case UniqueType.Wait:
                    unique = UniqueType.Change;
                    this.unit.controller.PlayChain();
                    break;

                case UniqueType.Change:
                    this.currentT += Time.deltaTime;
                    // The comparison is strict: at 60 fps about 61 frames pass after the motion
                    // starts before endCall runs.
                    if (1f < this.currentT)
                    {
                        if (this.endCall != null)
                        {
                            this.endCall();
                        }
                        return true;
                    }
                    break;
            }
            return false;
        }
    }

    /// <summary>
    /// Same timing as ChangeUnitData: chain motion on the first call, then completion once more
    /// than one second has accumulated.
    /// </summary>
    public class ResurrectUnitData : IUnitData
    {
        public enum UniqueType
        {
            Wait,
            Resurrect,
        }
        private ResurrectUnitData.UniqueType unique = UniqueType.Resurrect;
        private CharacterUnit unit;

        private float currentT;

        private System.Action endCall;

        public ResurrectUnitData(CharacterUnit unit, System.Action endCall)
        {
            this.unit = unit;

            this.endCall = endCall;

            this.unique = UniqueType.Wait;
        }

        public bool Update()
        {
            switch (this.unique)
            {
                case UniqueType.Wait:
                    unique = UniqueType.Resurrect;
                    this.unit.controller.PlayChain();
                    break;

                case UniqueType.Resurrect:
                    this.currentT += Time.deltaTime;
                    if (1f < this.currentT)
                    {
                        if (this.endCall != null)
                        {
                            this.endCall();
                        }
                        return true;
                    }
                    break;
            }
            return false;
        }
    }

    /// <summary>
    /// Same timing as ChangeUnitData: chain motion on the first call, then completion once more
    /// than one second has accumulated.
    /// </summary>
    public class CreateUnitData : IUnitData
    {
        public enum UniqueType
        {
            Wait,
            Create,
        }
        private CreateUnitData.UniqueType unique = UniqueType.Create;
        private CharacterUnit unit;

        private float currentT;

        private System.Action endCall;

        public CreateUnitData(CharacterUnit unit, System.Action endCall)
        {
            this.unit = unit;

            this.endCall = endCall;

            this.unique = UniqueType.Wait;
        }

        public bool Update()
        {
            switch(this.unique)
            {
                case UniqueType.Wait:
                    unique = UniqueType.Create;
                    this.unit.controller.PlayChain();
                    break;

                case UniqueType.Create:
                    this.currentT += Time.deltaTime;
                    if (1f < this.currentT)
                    {
                        if (this.endCall != null)
                        {
                            this.endCall();
                        }
                        return true;
                    }
                    break;
            }
            return false;
        }
    }

    /// <summary>
    /// Same timing as ChangeUnitData: chain motion on the first call, then completion once more
    /// than one second has accumulated.
    /// </summary>
    public class SplitUnitData : IUnitData
    {
        public enum UniqueType
        {
            Wait,
            Split,
        }
        private SplitUnitData.UniqueType unique = UniqueType.Split;
        private CharacterUnit unit;

        private float currentT;

        private System.Action endCall;

        public SplitUnitData(CharacterUnit unit, System.Action endCall)
        {
            this.unit = unit;

            this.endCall = endCall;

            this.unique = UniqueType.Wait;
        }

        public bool Update()
        {
            switch (this.unique)
            {
                case UniqueType.Wait:
                    unique = UniqueType.Split;
                    this.unit.controller.PlayChain();
                    break;

                case UniqueType.Split:
                    this.currentT += Time.deltaTime;
                    if (1f < this.currentT)
                    {
                        if (this.endCall != null)
                        {
                            this.endCall();
                        }
                        return true;
                    }
                    break;
            }
            return false;
        }
    }

    /// <summary>
    /// Same timing as ChangeUnitData: chain motion on the first call, then completion once more
    /// than one second has accumulated.
    /// </summary>
    public class BuffUnitData : IUnitData
    {
        public enum UniqueType
        {
            Wait,
            Buff,
        }
        private BuffUnitData.UniqueType unique = UniqueType.Buff;
        private CharacterUnit unit;

        private float currentT;

        private System.Action endCall;

        public BuffUnitData(CharacterUnit unit, System.Action endCall)
        {
            this.unit = unit;

            this.endCall = endCall;

            this.unique = UniqueType.Wait;
        }

        public bool Update()
        {
            switch (this.unique)
            {
                case UniqueType.Wait:
                    unique = UniqueType.Buff;
                    this.unit.controller.PlayChain();
                    break;

                case UniqueType.Buff:
                    this.currentT += Time.deltaTime;
                    if (1f < this.currentT)
                    {
                        if (this.endCall != null)
                        {
                            this.endCall();
                        }
                        return true;
                    }
                    break;
            }
            return false;
        }
    }

    //---

    protected SpriteUnitController controller;

    /// <summary>
    /// Afterimage copy of controller, created once by UpdateShadowPosition and moved toward
    /// mapPosition there; destroyed in RemoveSpriteController.
    /// </summary>
    protected SpriteUnitController clone_unit;

    /// <summary>
    /// Ground shadow placed under the waist each BattleUpdate with a depth offset of 100.
    /// </summary>
    protected SpriteEffectController shadow;

    /// <summary>
    /// Copy of shadow that follows clone_unit; its active state drives isShadowUnit.
    /// </summary>
    protected SpriteEffectController clone_shadow;

    /// <summary>
    /// Stand-by effect for the chosen attack type, rebuilt in BattleUpdate when changeAtkType is
    /// set and replaced by a start effect in AtkStandEffectDestroy.
    /// </summary>
    protected SpriteEffectController standEf;

    /// <summary>
    /// Gauge plate effect for the current attack type; rebuilt only when atkType differs from
    /// lastPlateAtkType.
    /// </summary>
    protected SpriteEffectController plateEf;

    /// <summary>
    /// Looping effect shown while enough chakra is stored for a skill or secret; scrubbed with the
    /// shared g_SkillMaxEfLoop phase.
    /// </summary>
    protected SpriteEffectController chakraMaxEf;

    /// <summary>
    /// Chakra effect shown at the unit's feet while a skill is affordable and chakra is not bound.
    /// </summary>
    protected SpriteEffectController chakraEf;

    /// <summary>
    /// Set by CreateStatusUp; the effect destroys itself after playing, which is what
    /// IsFinishedStatusUp waits for.
    /// </summary>
    protected SpriteEffectController statusUpEf;

    /// <summary>
    /// Set by CreateStatusDown; the effect destroys itself after playing, which is what
    /// IsFinishedStatusDown waits for.
    /// </summary>
    protected SpriteEffectController statusDownEf;

    /// <summary>
    /// Heal effect kept under the waist each BattleUpdate; assigned by AttachHealEffectFakeTrans.
    /// </summary>
    protected SpriteEffectController healEf;

    protected UISprite hudSprite;

    private BattleTutorialManager _btm;

    /// <summary>
    /// Fetched lazily from SingleObject, and fetched again while the cached reference tests false.
    /// </summary>
    private BattleTutorialManager btm
    {
        get
        {
            if(!_btm) { _btm = SingleObject<BattleTutorialManager>.instance; }
            return _btm;
        }
    }

    private UnitBattleGuage battleGauge;

    private UnitBattleGuageFrame battleGaugeFrame;

    private BattleComboSphere comboSphere;

    /// <summary>
    /// Disabled by DeadAction so a dead unit no longer shows its marker.
    /// </summary>
    public MarkerManager.LineMarker line_marker = new MarkerManager.LineMarker();

    protected UnitSpriteCreate.OrderInfo _order;

    protected BattleCompute.BuffStatus _buff = new BattleCompute.BuffStatus();

    private BattleScript.AbilityBuff _ability;

    private BattleScript.FieldBuff _fieldBuff;

    private BattleScript.BuddyBuff _buddyBuff;

    private BattleCompute.ComputeResult _computeResult = new BattleCompute.ComputeResult();

    private BattleScript.PassiveStatus _passive = new BattleScript.PassiveStatus();

    protected float _atkRate = 1f;

    protected float _defRate = 1f;

    /// <summary>
    /// Set by the attackType setter when the type actually changes; BattleUpdate consumes it to
    /// rebuild standEf and clears it.
    /// </summary>
    protected bool changeAtkType = false;

    /// <summary>
    /// Seconds left of the start effect spawned by AtkStandEffectDestroy; BattleUpdate counts it
    /// down and IsAtkStandEffectWait stays true until it reaches 0.
    /// </summary>
    protected float standEndEfTime;

    /// <summary>
    /// Set whenever chakra changes; UpdateChakraEffect skips its effect refresh on such frames and
    /// clears the flag at its end, so effects update one frame later.
    /// </summary>
    protected bool changeChakra = false;

    /// <summary>
    /// Attack type whose plate effect is shown; reset to Attack by PlateEffectDestroy so the next
    /// change rebuilds it.
    /// </summary>
    protected CharacterBase.UseAttackType lastPlateAtkType;

    /// <summary>
    /// Attack type whose chakra-max effect is shown; UpdateChakraEffect rebuilds the effect only
    /// when currentMaxType differs from it.
    /// </summary>
    protected CharacterBase.UseAttackType lastPlateMaxAtkType;

    /// <summary>
    /// Set by the attackType setter for defenders on a type change; consumed by BattleUpdate's
    /// plate-effect block.
    /// </summary>
    private bool changePlateEffect;

    /// <summary>
    /// Last rise-up state passed to SetFrontRiseUp or SetBackRiseUp; BattleUpdate and the mount
    /// methods use it to drive the gauge addition.
    /// </summary>
    private bool lastRiseUp;

    /// <summary>
    /// When set, hits this unit lands register its ink callbacks on the hit effect in AnimDamage.
    /// </summary>
    private bool chainHit = false;

    /// <summary>
    /// True between AnimEx_Action and AnimIdle; BattleUpdate then moves the sprite 1 unit further
    /// on z.
    /// </summary>
    bool isSkillMotion = false;

    /// <summary>
    /// Field buffs of the unit's own side, from SetFieldBuff; enumerated without null checks by
    /// UpdatePassiveStatus and TurnUpdate.
    /// </summary>
    private IEnumerable<BattleScript.FieldBuff> _fieldEnumerator;

    /// <summary>
    /// Enemy-side field buffs, from SetFieldBuffEnemy; enumerated without null checks by
    /// UpdatePassiveStatus and TurnUpdate.
    /// </summary>
    private IEnumerable<BattleScript.FieldBuff> _fieldEnumeratorEnemy;

    private IEnumerable<CharacterUnit> _currentDeck;

    private IEnumerable<CharacterUnit> _enemyDeck;

    /// <summary>
    /// Hit type read by a defender's AnimDamage to pick the hit effect when this unit is the
    /// attacker.
    /// </summary>
    private BattleScript.ComHitType comHit = BattleScript.ComHitType.None;

    /// <summary>
    /// Target selection used by GetAIActionInfo to build the target deck.
    /// </summary>
    protected System.Func<CharacterUnit, Skill.TargetType, IEnumerable<CharacterUnit>> select;

    /// <summary>
    /// Clamps a desired point to the allowed move area in GetAIActionInfo.
    /// </summary>
    protected System.Func<CharacterUnit, Vector2, Vector2> moveAreaCall;

    /// <summary>
    /// Wanted visibility of the current buff effect; BattleUpdate applies it whenever the effect's
    /// state differs.
    /// </summary>
    public bool buffVisible = true;

    /// <summary>
    /// Source of buff effect objects; BattleUpdate calls MoveNext on it without a null check, so it
    /// must be set before the first BattleUpdate.
    /// </summary>
    private IEnumerator<GameObject> _buffEnumerator;

    private GameObject _buffEffect;

    private Transform _buffTrans;

    /// <summary>
    /// Set by BlindBegin and cleared by BlindEnd; BlindClear and BlindRestart do nothing unless it
    /// is set.
    /// </summary>
    private bool blindEnabled;

    private Transform _cacheTrans;

    private GameObject _cacheObj;

    /// <summary>
    /// Passed to controller.Pause every BattleUpdate; the teleport data toggles it.
    /// </summary>
    private bool _localPause;

    private bool _isMounted;

    /// <summary>
    /// True between MountController and UnMountController; the chakra-max effect is only rebuilt
    /// while it is set.
    /// </summary>
    private bool _isFieldMount;

    /// <summary>
    /// Index into cPlayerNumberList used by SetPlateSprite.
    /// </summary>
    protected int _playerNumber;

    protected CharacterUnit.AttackParamInfo _attackInfo = new CharacterUnit.AttackParamInfo();

    /// <summary>
    /// Skill and secret attack data in the order SetUnitData adds them: index 0 skill, index 1
    /// secret, which paramInfo relies on.
    /// </summary>
    protected List<CharacterUnit.AttackParamInfo> _skillsInfo = new List<CharacterUnit.AttackParamInfo>();

    /// <summary>
    /// Facing vector; starts pointing along +x.
    /// </summary>
    private Vector2 _dir = new Vector2(1f, 0f);

    /// <summary>
    /// Remaining push-slide time, from cPushDispT down to 0.
    /// </summary>
    private float pushDispT;

    /// <summary>
    /// Offset from the old drawn point to the new map point, recorded by UpdatePushPoint.
    /// </summary>
    private Vector2 pushDispVector = Vector2.zero;

    /// <summary>
    /// When false, BattleUpdate draws the sprite at cNoMountOffset and AddSumiBlur stops extending
    /// ink trails.
    /// </summary>
    private bool _mount = true;

    /// <summary>
    /// False when no gauge is set.
    /// </summary>
    public bool IsPlateCover() { return battleGauge && battleGauge.cover; }

    protected GameManager gm;

    /// <summary>
    /// Wraps this unit as a one-element sequence for APIs that take a deck.
    /// </summary>
    public IEnumerable<CharacterUnit> CurrentEnumerable()
    {
        yield return this;
    }

    protected void Start()
    {

    }

    /// <summary>
    /// Only the first call sets the id; once uniqueId is non-null later calls are ignored.
    /// </summary>
    public void SetUniqueId(int id)
    {
        if(info.uniqueId != null)
        {
            return;
        }
        info.uniqueId = new EntangledInt(id);
    }

    /// <summary>
    /// Falls back to this object's own transform when no controller is set.
    /// </summary>
    public Transform ControllerTrans { get { return controller ? controller.cacheTrans : cacheTrans; } }

    public Vector3 HeadPosition { get { return controller ? controller.headPosition : Vector3.zero; } }

    public Vector3 RootPosition { get { return controller ? controller.cacheTrans.position : Vector3.zero; } }

    public Vector3 WaistPosition { get { return controller ? controller.waistPosition : Vector3.zero; } }

    public UnitSpriteCreate.OrderInfo order { get { return this._order; } }

    public BattleCompute.BuffStatus buff { get { return this._buff; } }

    public BattleScript.AbilityBuff ability { get { return this._ability; } }

    public BattleScript.FieldBuff fieldBuff { get { return this._fieldBuff; } }

    public BattleScript.BuddyBuff buddyBuff { get { return this._buddyBuff; } }

    public BattleCompute.ComputeResult computeResult { get { return this._computeResult; } }

    public BattleScript.PassiveStatus passive { get { return this._passive; } }

    public float atkRate { get { return this._atkRate; } }

    public float defRate { get { return this._defRate; } }

    public IEnumerable<BattleScript.FieldBuff> fieldEnumerator { get { return this._fieldEnumerator; } }

    public IEnumerable<BattleScript.FieldBuff> fieldEnumeratorEnemy { get { return this._fieldEnumeratorEnemy; } }

    public IEnumerable<CharacterUnit> currentDeck { get { return this._currentDeck; } }

    public IEnumerable<CharacterUnit> enemyDeck { get { return this._enemyDeck; } }

    /// <summary>
    /// Requires controller and gm. The waist world position is scaled by half the screen height and
    /// lifted by cTopPositionOffset; example: waist y 0.5 and ScreenHeight 1280 give 320, plus 100
    /// gives 420.
    /// </summary>
    public Vector2 WaistTopPosition {

        get {
            Vector2 p = (Vector2)(controller.waistPosition * gm.ScreenHeight * 0.5f);
            return p + cTopPositionOffset;
        }
    }

    public AttackParamInfo attackInfo { get { return this._attackInfo; } }

    /// <summary>
    /// Skill and Secret read _skillsInfo[0] and [1], so SetUnitData must have added both; any other
    /// type returns the normal attack data.
    /// </summary>
    public AttackParamInfo paramInfo
    {
        get
        {
            switch (attackType)
            {
                case UseAttackType.Skill:
                    return _skillsInfo[0];

                case UseAttackType.Secret:
                    return _skillsInfo[1];

                default:
                    return _attackInfo;
            }
        }
    }

    /// <summary>
    /// Cached after the first access.
    /// </summary>
    public Transform cacheTrans
    {
        get { if (this._cacheTrans == null) { this._cacheTrans = this.transform; } return this._cacheTrans; }
    }

    public GameObject cacheObj
    {
        get { if (this._cacheObj == null) { this._cacheObj = this.gameObject; } return this._cacheObj; }
    }

    /// <summary>
    /// Turns the sprite toward the x sign of the new direction; with x exactly 0 it faces by which
    /// side of the map origin the unit stands. Boss parts keep their facing.
    /// </summary>
    public Vector2 dir
    {
        get { return this._dir; }
        set
        {
            // Boss parts are never flipped here, but the vector is still stored.
            if (controller != null && !isBossParts)
            {
                if (value.x == 0f)
                { controller.SetReverse(this.mapPosition.x < 0); }
                else
                { controller.SetReverse(0f < value.x); }
            }

            this._dir = value;
        }
    }

    /// <summary>
    /// Mirror of dir: flips the sprite the opposite way and stores the negated vector, so dir reads
    /// as -value afterwards.
    /// </summary>
    public Vector2 dirInverse
    {
        set
        {
            if (controller != null && !isBossParts)
            {
                if (value.x == 0f)
                { controller.SetReverse(0 < this.mapPosition.x); }
                else
                { controller.SetReverse(value.x < 0f); }
            }

            this._dir = -value;
        }
    }

    /// <summary>
    /// Asking for an unaffordable type falls back to Attack. Example: max_chakra 4 and chakra 3
    /// make Skill unaffordable, so the type becomes Attack.
    /// </summary>
    public UseAttackType attackType
    {
        get
        {
            return this.atkType;
        }
        set
        {
            UseAttackType last = (this.atkType);
            // isUseChakra also returns false for Attack, which leaves Attack itself unchanged.
            this.atkType = (this.isUseChakra(value)) ? value : UseAttackType.Attack;

            switch(this.atkType)
            {
                case UseAttackType.Attack:
                    break;

                case UseAttackType.Skill:
                    controller.SetExIndex(0);
                    break;

                case UseAttackType.Secret:
                    controller.SetExIndex(1);
                    break;
            }

            // changeAtkType is true only when the stored type actually changed; defenders also
            // flag the plate effect for rebuild.
            this.changeAtkType = (this.atkType != last);
            this.changePlateEffect = this.changeAtkType && isDefender;
        }
    }

    /// <summary>
    /// Maps a controller-local position back to map coordinates. It cancels the no-mount offset,
    /// flips Y and re-adds the eased push offset that BattleUpdate subtracted when drawing. Without
    /// a controller the input is ignored and zero is used.
    /// </summary>
    public Vector2 InvertMapPosition(Vector3 localP)
    {
        // 座標定義
        Vector3 local_pos = controller != null ? localP : Vector3.zero;

        // マウント修正
        if (!_mount) { local_pos -= cNoMountOffset; }

        // Example: pushDispT 0.3 gives 0.3 * 1.6667 = 0.5, so the offset added is pushDispVector *
        // EaseInQuint(0.5); at pushDispT 0 no offset remains.
        return (Vector2)local_pos.FlipY() + pushDispVector * GameUtility.EaseInQuint(pushDispT * cPushDispTInv);
    }

    public bool isReverse { get { return controller && controller.GetReverse(); } }

    public virtual bool isAttacker { get { return false; } }

    public virtual bool isDefender { get { return true; } }

    public bool localPause { get { return this._localPause; } set { this._localPause = value; } }

    public bool isMounted { get { return this._isMounted; } set { this._isMounted = value; } }

    public bool isFieldMount {  get { return this._isFieldMount; } }

    private Vector2 _viewPosition = Vector2.zero;

    /// <summary> 現在描画している基本座標 </summary>
    public Vector2 viewPosition { get { return this._viewPosition; } }
    
    /// <summary>
    /// Requires clone_shadow to exist whenever clone_unit does, since it reads
    /// clone_shadow.isActive.
    /// </summary>
    public bool isShadowUnit
    {
        get
        {
            return (bool)clone_unit && clone_shadow.isActive;
        }
    }

    /// <summary>
    /// Position of the afterimage, advanced toward mapPosition by UpdateShadowPosition.
    /// </summary>
    private Vector2 _shadowPosition;

    public Vector2 shadowPosition { get { return this._shadowPosition; } }
    
    /// <summary>
    /// Uses the afterimage position while the clone is active, otherwise the drawn position, then
    /// adds the shared centre offset.
    /// </summary>
    public Vector2 viewCenterPosition
    {
        get
        {
            // 基準位置
            Vector2 viewPos = (((bool)(this.clone_unit) && this.clone_unit.isActive) ? this._shadowPosition : _viewPosition);

            // オフセット適用
            return viewPos + GameUtility.cCenterOffset;
        }
    }

    public Vector2 mapTutorialCenterPosition
    {
        get
        {
            return (this.mapPosition + cCenterTutorialPositionOffset);
        }
    }
    
    /// <summary>
    /// Stored chakra, kept between 0 and twice max_chakra by AddChakra and AddHiddenChakra.
    /// </summary>
    private int _chakra;

    public int current_chakra { get { return this._chakra; } }

    private int _reactiveType;

    public int reactiveType { get { return this._reactiveType; } protected set { this._reactiveType = value; } }

    private bool _enableSumiBlur;

    public bool enableSumiBlur { get { return this._enableSumiBlur; } set { this._enableSumiBlur = value; } }

    public void SetTargetSelectCall(System.Func<CharacterUnit, Skill.TargetType, IEnumerable<CharacterUnit>> callback)
    {
        this.select = callback;
    }

    public void SetMoveAreaCall(System.Func<CharacterUnit, Vector2, Vector2> callback)
    {
        this.moveAreaCall = callback;
    }

    public void SetBattleGauge(UnitBattleGuage battleGauge, UnitBattleGuageFrame battleGaugeFrame)
    {
        this.battleGauge = battleGauge;
        this.battleGaugeFrame = battleGaugeFrame;
    }

    public void SetComboSphere(System.Func<BattleParticle> bpCreateCall)
    {
        this.comboSphere = new BattleComboSphere(bpCreateCall, this, ChakraCountStart);
    }

    /// <summary>
    /// Only multi-battle mode shows player numbers. The sprite is created once and reused; its
    /// active state copies the controller's, so controller must be set.
    /// </summary>
    public virtual void SetPlateSprite(System.Func<UISprite> spriteCreate)
    {
        // マルチバトルでなければ生成しない
        if(battleMode != GameConfig.BattleMode.Multi) 
        { return; }

        // 生成
        if (!hudSprite)
        {
            // The creation delegate runs only when no sprite exists yet, so repeated calls keep
            // one object.
            hudSprite = spriteCreate();
        }

        // 位置の初期化
        hudSprite.pivot = UIWidget.Pivot.Bottom;

        // プレイヤー番号設定
        hudSprite.spriteName = cPlayerNumberList[this._playerNumber];

        // サイズ設定
        this.hudSprite.MakePixelPerfect();

        // マウント操作
        this.hudSprite.cachedGameObject.SetActive(this.controller.isActive);
    }
    
    /// <summary>
    /// Requires hudSprite, which exists only after SetPlateSprite ran in multi mode.
    /// </summary>
    public void SetHudNumber(int index)
    {
        hudSprite.spriteName = cPlayerNumberList[index];
    }

    /// <summary>
    /// Writes the rare cut-in icon into texture slot 1; returns false when the controller has no
    /// such icon or the effect is missing.
    /// </summary>
    public bool SetRareCutInEffect(SpriteEffectController effect)
    {
        // 固有カットインアイコン設定
        if (controller.rareCutInIcon == null) { return false; }

        if (!effect) { return false; }

        effect.TextureChange(1, controller.rareCutInIcon);
        return true;
    }

    /// <summary>
    /// Writes the cut-in icon into texture slot 0; returns false when the icon or the effect is
    /// missing.
    /// </summary>
    public bool SetCutInEffect(SpriteEffectController effect)
    {
        // カットインアイコン設定
        if (controller.cutInIcon == null) { return false; }

        if (!effect) { return false; }

        effect.TextureChange(0, controller.cutInIcon);
        return true;
    }

    public bool IsCutInIcon()
    {
        return controller.cutInIcon != null;
    }

    public bool IsRareCutInIcon()
    {
        return controller.rareCutInIcon != null;
    }

    /// <summary>
    /// True while a stand-by effect exists or the start effect's hold time is still running.
    /// </summary>
    public bool IsAtkStandEffectWait() 
    {
        return (this.standEf != null) || (0f < standEndEfTime);
    }

    /// <summary>
    /// The true flag requests the unit's own-side field buffs; the enemy variant passes false.
    /// </summary>
    public void SetFieldBuff(System.Func<CharacterUnit, bool, IEnumerable<BattleScript.FieldBuff>> fieldCall)
    {
        this._fieldEnumerator = fieldCall(this, true);
    }

    public void SetFieldBuffEnemy(System.Func<CharacterUnit, bool, IEnumerable<BattleScript.FieldBuff>> fieldCall) 
    {
        this._fieldEnumeratorEnemy = fieldCall(this, false);
    }

    public void SetCurrentDeck(IEnumerable<CharacterUnit> deck)
    {
        this._currentDeck = deck;
    }

    public void SetEnemyDeck(IEnumerable<CharacterUnit> deck)
    {
        this._enemyDeck = deck;
    }

    /// <summary>
    /// A buddy skill id of 0 means none, in which case _buddyBuff stays as it was.
    /// </summary>
    public void SetBuddyBuff(CharacterUnit buddy)
    {
        PassiveSkill skill = SingleObject<ExternalData>.instance.GetBuddySkill(buddy.info.unit.buddySkillId);
        if (skill.id == 0) { return; }

        this._buddyBuff = new BattleScript.BuddyBuff(skill.script);
    }

    public void SetHPInt(System.Func<int, EntangledInt> func)
    {
        this.getHPInt = func;
    }

    public void SetMaxHPInt(System.Func<int, EntangledInt> func)
    {
        this.getMaxHPInt = func;
    }

    public void SetNumber(int number)
    {
        this._playerNumber = number;
    }

	/// <summary>
	/// The front unit turns the frame cloud and shows the gauge addition.
	/// </summary>
	public void SetFrontRiseUp(bool riseUp)
	{
        this.lastRiseUp = riseUp;

        if (this.battleGaugeFrame)
        {
            this.battleGaugeFrame.CloudRotate(riseUp);
        }

        if (this.battleGauge)
        {
            this.battleGauge.SetActiveAddition(riseUp);
        }
    }
    
    /// <summary>
    /// A unit in the back only records the state and always hides the gauge addition.
    /// </summary>
    public void SetBackRiseUp(bool riseUp)
    {
        this.lastRiseUp = riseUp;

        if(this.battleGauge)
        {
            this.battleGauge.SetActiveAddition(false);
        }
    }
    
    /// <summary>
    /// Restores the state saved for this unit's uniqueId. Chakra is reset to 0 and re-added, so a
    /// chakra bind at this point leaves it at 0.
    /// </summary>
    public void SetInterruption(Net.BattleInterruptedData bid)
    {
        this._chakra = 0;
        this.AddChakra(bid.chakras[this.uniqueId]);
        // The saved buff entry for this unit receives _buff through its Set method.
        bid.buffs[this.uniqueId].Set(_buff);
    }
    
    /// <summary>  バフエフェクトのエニュメレータを引っ付け  </summary>
    public void SetBuffEffectEnumerator(IEnumerator<GameObject> enumerator)
    {
        // BattleUpdate pulls a new effect from it whenever no buff effect is present.
        this._buffEnumerator = enumerator;
    }

    /// <summary> SpriteUnitControllerが設定される前に処理 </summary>
    protected void DefaultAttackPreset()
    {
        // Uses only unit data, so it can run before a controller exists; it also caches gm for
        // later methods.
        ExternalData ed = SingleObject<ExternalData>.instance;
        gm = GameManager.instance;

        // アビリティの加算値取得
        int abilityCount = Mathf.Min((int)this.info.unit.abilityCount, (int)this.info.unitData.ability_count);
        // The ability count is the smaller of the two counts given, so abilityID is only read
        // within both; with none an empty script is used.
        if (0 < abilityCount)
        {
            string[] scripts = (new string[abilityCount]);
            for(int i = 0; i < abilityCount; i++)
            {
                scripts[i] = ed.GetAbilitySkill(this.info.unit.abilityID[i]).script;
            }
            this._ability = new BattleScript.AbilityBuff(scripts);
        }
        else
        {
            this._ability = new BattleScript.AbilityBuff(string.Empty);
        }
        // The ability's HP rise raises both max and current HP, so the unit starts at full health
        // relative to the new max.
        this.maxHp += this._ability.hpRise;
        this.hp += this.ability.hpRise;
        
        // フィールド効果取得
        this._fieldBuff = new BattleScript.FieldBuff(this);

        // 通常攻撃の初期化
        this._attackInfo.owner = this;
        // The normal attack gets a fixed script and the unit's normal circle, targeting all
        // enemies.
        this._attackInfo.compute.SetOwner(this, UseAttackType.Attack);
        this._attackInfo.compute.SetScriptDetail("attack:x1");
        this._attackInfo.circle = ed.GetCircleData(this.info.unit.circleNormalId);
        this._attackInfo.targetType = Skill.TargetType.EnemyAll;
        this._attackInfo.rotTarget = false;
    }

    /// <summary>
    /// Returns the index of the added entry; SetUnitData relies on skill landing at 0 and secret at
    /// 1.
    /// </summary>
    public int AddSkillParamInfo(Skill skill, UseAttackType type)
    {
        // スキル
        AttackParamInfo _newInfo = new AttackParamInfo();
        _newInfo.owner = this;
        _newInfo.compute.SetOwner(this, type);
        _newInfo.compute.SetSkill(skill);
        _newInfo.circle = SingleObject<ExternalData>.instance.GetCircleData(skill.circleId);
        _newInfo.targetType = skill.targetType;
        _newInfo.rotTarget = false;

        // 追加してインデックスを返却
        this._skillsInfo.Add(_newInfo);
        return this._skillsInfo.Count - 1;
    }

    /// <summary> フレームワーク化する前の段階でこちらを生成 </summary>
    public virtual void SetUnitData(Net.CharaData unitData)
    {
        // Order matters: chakra is reset, attack data built, gauge initialised (which may change
        // max_chakra), and only then the start chakra added, so clamping uses the final max.
        this.unitData = unitData;

        // チャクラの初期化
        this._chakra = 0;
        this._reactiveType = 0;

        // スキルとか
        DefaultAttackPreset();

        // バトルゲージのアイコン生成
        if (this.battleGauge)
        {
            // max_chakra comes from the gauge's initialisation with the ability's chakra rise;
            // without a gauge it stays unchanged.
            this.info.max_chakra.Value = this.battleGauge.Initialize(unitData, _ability.chakraRise);
            if (this.battleGauge.charaIcon)
            {
                // Remembered so DragBuddy can return the icon here when a drag ends.
                this.dragStartPos = this.battleGauge.charaIcon.cachedTransform.localPosition;
            }
        }
        // Example: max 4 with start chakra 3 and ability bonus 6 clamps to the cap of 8.
        this.AddChakra(this.info.unit.start_chakura + this._ability.startUpChakra);

        // Skill first, secret second; paramInfo reads them by these indexes.
        AddSkillParamInfo(this.skill, UseAttackType.Skill);
        AddSkillParamInfo(this.secret, UseAttackType.Secret);

        // 順番を割り出し
        this._order = GameUtility.OrderCreate(info.unit, new Skill[] { info.skill, info.secret });
    }

    public void SetHitType(BattleScript.ComHitType comHit)
    {
        this.comHit = comHit;
    }
    
    /// <summary> バトル詳細画面を表示 </summary>
    public void OpenDetail(BattlePageManager bpMng)
    {
        bpMng.OpenCharaDetail(info.unitData, this._buff, skill, secret);
    }
    
    /// <summary> ステータスの更新 </summary>
    public void UpdatePassiveStatus()
    {
        // アビリティバフのリセット
        this._computeResult.Reset();
        // Results are cleared first so the passive status is rebuilt from scratch: abilities, then
        // buddy, then own-side and enemy-side field buffs.
        this._passive.ResetBuffResult();

        // パッシブ計算
        this._ability.AddBuff(this._passive);
        
        // バディバフ計算
        if (this._buddyBuff != null)
        {
            this._buddyBuff.AddBuff(this._passive);
        }

        // フィールドバフ計算
        foreach (BattleScript.FieldBuff fb in this._fieldEnumerator)
        {
            // true marks buffs from the unit's own side, false buffs from the enemy side.
            fb.AddBuff(this, this._passive, true);
        }
        foreach (BattleScript.FieldBuff fb in this._fieldEnumeratorEnemy)
        {
            fb.AddBuff(this, this._passive, false);
        }

    }

    /// <summary>
    /// Starts a push slide when the logical position has moved away from the drawn one. The drawn
    /// position jumps to mapPosition at once, and BattleUpdate subtracts the eased offset so the
    /// sprite visibly slides from its old place over cPushDispT seconds. Example: view (0,0) and
    /// map (100,0) give pushDispVector (100,0).
    /// </summary>
    public void UpdatePushPoint()
    {
        // No slide is started when nothing moved.
        if (this._viewPosition == this.mapPosition) { return; }

        this.pushDispVector = this.mapPosition - this._viewPosition;
        this.pushDispT = cPushDispT;
        this._viewPosition = this.mapPosition;
    }


    #region EFFECT_COMMUNICATE

    private Func<SpriteEffectController> teleportEffectCreate;

    private Func<SpriteEffectController> chainTeleportCreate;

    private Func<SpriteEffectController> smokeEffectCreate;

    private Func<Transform, SpriteEffectController> removeShadowEfCreate;

    private Func<Transform, SpriteEffectController> scapeGoatEffectCreate;

    private Func<Transform, bool, SumiLine> sumiLineCreate;

    private Action<BattleLabelManager.DamageParams, CharacterUnit, CharacterUnit> damageEmit;

    private Action<CharacterUnit, CharacterUnit> hitEmit;

    private Action<int, int, Vector2> slipEmit;

    private Action<int, Vector2> healEmit;

    private Action<Vector2> missEmit;

    private Func<SpriteEffectController> standSkillEffect;

    private Func<SpriteEffectController> standSecretEffect;

    private Func<SpriteEffectController> chakraEffect;

    private Func<SpriteEffectController> startSkillEffect;

    private Func<SpriteEffectController> startSecretEffect;

    private Func<SpriteEffectController> plateSkillEffect;

    private Func<SpriteEffectController> plateSecretEffect;

    private Func<SpriteEffectController> plateSkillMaxEffect;

    private Func<SpriteEffectController> plateSecretMaxEffect;

    /// <summary> 死んだときに呼ばれるコールバック。trueで死亡、falseで蘇生 </summary>
    private Predicate<CharacterUnit> deadReceiveCall;

    private Action<CharacterUnit> escapeReceiveCall;

    private Action<int> sharedRemoveCall;

    private Action<int> simulate;

    private Func<Transform, SpriteEffectController> statusUpEffectCreate;

    private Func<Transform, SpriteEffectController> statusDownEffectCreate;

    private Action<string, Vector2> statusLabelCreate;

    private Func<SpriteUserSettingManager.HitType, Transform, SpriteEffectController> hitTypeCall;

    private Func<BattleScript.ComHitType, Transform, SpriteEffectController> comHitCall;


    public void SetSmokeEffectCreateCall(Func<SpriteEffectController> callback)
    {
        smokeEffectCreate = callback;
    }

    public void SetRemoveShadowEfCreateCall(Func<Transform, SpriteEffectController> callback)
    {
        removeShadowEfCreate = callback;
    }

    public void SetTeleportEffectCreateCall(Func<SpriteEffectController> callback)
    {
        teleportEffectCreate = callback;
    }

    public void SetChainTeleportEffectCreateCall(Func<SpriteEffectController> callback)
    {
        chainTeleportCreate = callback;
    }

    public void SetScapeGoatEffectCreateCall(Func<Transform, SpriteEffectController> callback)
    {
        scapeGoatEffectCreate = callback;
    }

    public void SetSumiLineCreateCall(Func<Transform, bool, SumiLine> callback)
    {
        this.sumiLineCreate = callback;
    }


    public void SetDamageEmitCall(Action<BattleLabelManager.DamageParams, CharacterUnit, CharacterUnit> callback)
    {
        damageEmit = callback;
    }

    public void SetHitEmitCall(Action<CharacterUnit, CharacterUnit> callback)
    {
        this.hitEmit = callback;
    }

    public void SetSlipEmitCall(Action<int, int, Vector2> callback)
    {
        slipEmit = callback;
    }

    public void SetHealEmitCall(Action<int, Vector2> callback)
    {
        healEmit = callback;
    }

    public void SetMissEmitCall(Action<Vector2> callback)
    {
        missEmit = callback;
    }

    public void SetStandBySkillEffect(Func<SpriteEffectController> callback)
    {
        standSkillEffect = callback;
    }

    public void SetStandBySecretEffect(Func<SpriteEffectController> callback)
    {
        standSecretEffect = callback;
    }

    public void SetChakraEffect(Func<SpriteEffectController> callback)
    {
        chakraEffect = callback;
    }

    public void SetStartSkillEffect(Func<SpriteEffectController> callback)
    {
        startSkillEffect = callback;
    }

    public void SetStartSecretEffect(Func<SpriteEffectController> callback)
    {
        startSecretEffect = callback;
    }

    public void SetPlateSkillEffect(Func<SpriteEffectController> callback)
    {
        this.plateSkillEffect = callback;
    }

    public void SetPlateSecretEffect(Func<SpriteEffectController> callback)
    {
        this.plateSecretEffect = callback;
    }

    public void SetPlateSkillMaxEffect(Func<SpriteEffectController> callback)
    {
        this.plateSkillMaxEffect = callback;
    }

    public void SetPlateSecretMaxEffect(Func<SpriteEffectController> callback)
    {
        this.plateSecretMaxEffect = callback;
    }

    public void SetDeadReceiveCall(Predicate<CharacterUnit> callback)
    {
        this.deadReceiveCall = callback;
    }

    public void SetEscapeReceiveCall(Action<CharacterUnit> callback)
    {
        this.escapeReceiveCall = callback;
    }

    public void SetSharedRemoveCall(Action<int> callback)
    {
        this.sharedRemoveCall = callback;
    }

    public void SetSimulateCall(Action<int> callback)
    {
        this.simulate = callback;
    }

    public void SetStatusUpEffectCreateCall(Func<Transform, SpriteEffectController> callback)
    {
        statusUpEffectCreate = callback;
    }

    public void SetStatusDownEffectCreateCall(Func<Transform, SpriteEffectController> callback)
    {
        statusDownEffectCreate = callback;
    }

    public void SetStatusLabelCreateCall(Action<string, Vector2> callback)
    {
        statusLabelCreate = callback;
    }
    
    public void SetHitTypeCall(Func<SpriteUserSettingManager.HitType, Transform, SpriteEffectController> callback)
    {
        this.hitTypeCall = callback;
    }

    public void SetComHitCall(Func<BattleScript.ComHitType, Transform, SpriteEffectController> callback)
    {
        this.comHitCall = callback;
    }

    /// <summary>
    /// Only acts when a buff was applied. Each gained status adds a label; with at least one the
    /// status-up effect plays, otherwise only the ineffective label is shown. Requires
    /// statusLabelCreate and controller.
    /// </summary>
    public void CreateStatusUp()
    {
        if (statusUpEffectCreate == null) { return; }

        List<string> statusNames = new List<string>();
        if (computeResult.isBuff)
        {
            if (computeResult.isAtkUp)
            {
                statusNames.Add(GameUtility.AtkUpLabel);
            }

            if (computeResult.isProtect)
            {
                statusNames.Add(GameUtility.ProtectLabel);
            }

            if (computeResult.isBarrier)
            {
                statusNames.Add(GameUtility.BarrierLabel);
            }

            if (0 < statusNames.Count)
            {
                // エフェクト生成
                this.statusUpEf = statusUpEffectCreate(controller.cacheTrans);
                this.statusUpEf.SetPlayEndDestroy(true);
                this.statusUpEf.PlayEffect();
            }
            else
            {
                statusNames.Add(GameUtility.IneffLabel);
            }

            // テキスト設置
            string endTextLabels = string.Empty;
            // Labels are joined with line breaks; example: attack up plus barrier yields two lines
            // in that order.
            for (int i = 0; i < statusNames.Count; i++)
            {
                if ( 0 < i ) { endTextLabels += "\n"; }
                endTextLabels += statusNames[i];
            }
            // The label is placed at the controller's local position.
            statusLabelCreate(endTextLabels, (Vector2)controller.cacheTrans.localPosition);
        }
    }

    public bool IsFinishedStatusUp()
    {
        return this.statusUpEf == null;
    }

    /// <summary>
    /// Mirrors CreateStatusUp for debuffs and also counts a Disease sub-mission for defenders. When
    /// no debuff applied but a debuff attack landed, a miss label is emitted instead.
    /// </summary>
    public void CreateStatusDown()
    {
        if (statusDownEffectCreate == null) { return; }

        List<string> statusNames = new List<string>();
        if (computeResult.isDeBuff)
        {
            if (computeResult.isAtkDown)
            {
                statusNames.Add(GameUtility.AtkDownLabel);
            }

            if (computeResult.isSlip)
            {
                statusNames.Add(GameUtility.SlipLabel);
            }
            
            if (computeResult.isHealBind)
            {
                statusNames.Add(GameUtility.HealBindLabel);
            }

            
            if (computeResult.isBind)
            {
                statusNames.Add(GameUtility.BindLabel);
            }

            if (computeResult.isSkillbind)
            {
                statusNames.Add(GameUtility.SkillBindLabel);
            }

            if (computeResult.isChangeBind)
            {
                statusNames.Add(GameUtility.ChangeBindLabel);
            }

            if (computeResult.isChakraBind)
            {
                statusNames.Add(GameUtility.ChakraBindLabel);
            }

            if (0 < statusNames.Count)
            {
                // エフェクト生成
                this.statusDownEf = statusDownEffectCreate(controller.cacheTrans);
                this.statusDownEf.SetPlayEndDestroy(true);
                this.statusDownEf.PlayEffect();

                // デバフ処理
                if(isDefender) { gm.AddSubAchivement(GameConfig.SubMissionConditionType.Disease, 1); }
            }
            else
            {
                statusNames.Add(GameUtility.IneffLabel);
            }

            // テキスト設置
            string endTextLabels = string.Empty;
            for (int i = 0; i < statusNames.Count; i++)
            {
                if (0 < i) { endTextLabels += "\n"; }
                endTextLabels += statusNames[i];
            }
            statusLabelCreate(endTextLabels, (Vector2)controller.cacheTrans.localPosition);
        }
        else if(computeResult.isDeBuffAtk)
        {
            // The waist position is scaled by half the virtual screen height to get the emit
            // point.
            this.missEmit(this.WaistPosition * (SystemConfig.virtualScreenHeight * 0.5f));
        }
    }

    public bool IsFinishedStatusDown()
    {
        return this.statusDownEf == null;
    }

    /// <summary>
    /// Replaces the stand-by effect with a one-shot start effect for skill or secret.
    /// standEndEfTime is set to that effect's label length plus 0.3 s so IsAtkStandEffectWait stays
    /// true a little longer; a plain attack only destroys the stand-by effect.
    /// </summary>
    public void AtkStandEffectDestroy()
    {
        if (this.standEf)
        {
            SpriteEffectController cef = null;

            switch (this.lastPlateAtkType)
            {
                case UseAttackType.Attack:
                    break;

                case UseAttackType.Skill:
                    cef = this.startSkillEffect();
                    break;

                case UseAttackType.Secret:
                    cef = this.startSecretEffect();
                    break;
            }

            if (cef)
            {
                // The start effect sits where the stand-by effect was, with the same depth offset
                // applied again.
                cef.cacheTrans.localPosition = this.standEf.cacheTrans.localPosition + cStandEfOffset;
                cef.parentLink = this.controller;
                cef.PlayEffect();
                cef.SetPlayEndDestroy(true);

                // 少し長めに設定する
                standEndEfTime = cef.GetCurrentLabelTime() + 0.3f;
            }

            // オブジェクト削除
            UnityEngine.Object.Destroy(this.standEf.cacheObject);
        }
    }

    /// <summary>
    /// Resetting lastPlateAtkType to Attack makes the next skill or secret choice rebuild the plate
    /// effect.
    /// </summary>
    public void PlateEffectDestroy()
    {
        if (this.plateEf)
            { UnityEngine.Object.Destroy(this.plateEf.cacheObject); }

        this.lastPlateAtkType = UseAttackType.Attack;
    }

    #endregion

    /// <summary> 攻撃タイプ変更 </summary>
    public bool UseAtkChange()
    {
        // Cycles Attack, Skill, Secret, Attack through the setter, which falls back to Attack when
        // chakra is short. Example: from Skill with too little chakra for Secret it lands on
        // Attack. Returns whether the type actually changed, and pushes the gauge frame when it
        // did.
        switch (this.atkType)
        {
            case UseAttackType.Attack:
                this.attackType = UseAttackType.Skill;
                break;

            case UseAttackType.Skill:
                this.attackType = UseAttackType.Secret;
                break;

            case UseAttackType.Secret:
                this.attackType = UseAttackType.Attack;
                break;
        }

        if (this.changeAtkType && this.battleGaugeFrame)
            { this.battleGaugeFrame.PushFrame(); }

        return this.changeAtkType;
    }

    /// <summary>
    /// Icon rest position saved by SetUnitData; DragBuddy returns the icon here when released.
    /// </summary>
    private Vector3 dragStartPos = Vector3.zero;

    /// <summary> ドラッグ操作 </summary>
    public void DragBuddy(bool isFront, bool isDrag, Vector2 position)
    {
        // Does nothing without a gauge. Dragging enlarges the icon (1.28 times for the front unit,
        // 2 times otherwise), moves it to the given point and raises its depth to 10; releasing
        // restores scale, position and depth -20.
        if(!battleGauge) { return; }

        if(isDrag)
        {
            // ドラッグ操作
            this.battleGauge.charaIcon.cachedTransform.localScale = Vector3.one * (isFront ? 1.28f : 2.0f);
            this.battleGauge.charaIcon.cachedTransform.localPosition = position;
            this.battleGauge.charaIcon.depth = 10;
        }
        else
        {
            // ドラッグ開放
            this.battleGauge.charaIcon.cachedTransform.localScale = Vector3.one;
            this.battleGauge.charaIcon.cachedTransform.localPosition = this.dragStartPos;
            this.battleGauge.charaIcon.depth = -20;
        }
    }

    /// <summary> ドラッグ開始・開放 (アイコンは今の位置のまま) </summary>
    public void DragBuddy(bool isFront, bool isDrag)
    {
        // Keeps the icon where it currently is while switching drag state.
        DragBuddy(isFront, isDrag, this.battleGauge ? (Vector2)this.battleGauge.charaIcon.cachedTransform.localPosition : Vector2.zero);
    }

    /// <summary>
    /// Adds one chakra unless chakra is bound.
    /// </summary>
    public virtual void PileUpChakra()
    {
        this.AddChakra(1);
    }

    /// <summary> チャクラ加算 </summary>
    private void AddChakra(int value)
    {
        // バインド下与えない
        if (0 < value && this._buff.isChakraBind())
            return;

        // 値設定
        int max = this.max_chakra;
        // Positive values are refused under chakra bind, negative ones are always applied. The
        // result is clamped to 0..2*max; example: max 4, chakra 7, +3 gives 8. Any pending
        // hidden-chakra visuals are discarded.
        int chakraMax = max * 2;
        this._chakra = Mathf.Clamp(this._chakra + value, 0, chakraMax);
        // Stale hidden-chakra values would otherwise be replayed by EmitComboChakra after the real
        // total has changed.
        this.collects.Clear();
        
        // ゲージ更新
        if (this.battleGauge && 0 < max)
            { this.battleGauge.UpdateGauge(this._chakra); }

        // The combo sphere is updated even when max is 0, unlike the gauge.
        if (this.comboSphere != null)
            { this.comboSphere.UpdateValue(this._chakra); }

        // チャクラエフェクト
        if (value != 0)
            { this.changeChakra = true; }
    }

    // 非表示チャクラ加算
    private Stack<int> collects = new Stack<int>();

    /// <summary> 非表示チャクラ加算 </summary>
    public bool AddHiddenChakra(int value)
    {
        // バインド下与えない
        if (value <= 0 || this._buff.isChakraBind())
            return false;

        // Adds chakra without touching gauge or sphere, pushing each intermediate value so
        // EmitComboChakra can animate them later. Example: chakra 2, max 4, value 3 pushes 3, 4,
        // 5. At the cap the same value is pushed repeatedly; zero, negative or bound input returns
        // false.
        int max = this.max_chakra;
        int chakraMax = max * 2;
        for (int i = 0; i < value; i++)
        {
            this._chakra = Mathf.Clamp(this._chakra + 1, 0, chakraMax);

            // 回収してビジュアル表示
            this.collects.Push(this._chakra);
        }
        return true;
    }

    /// <summary>
    /// Pops up to value pending values, latest first, and sends each to the sphere from emitPoint;
    /// stops early when none are left. Without a sphere the values stay pending.
    /// </summary>
    public void EmitComboChakra(int value, Vector2 emitPoint)
    {
        // コンボが無い状態で実行
        if (this.comboSphere == null) { return; }

        // 回収して見た目指定を出させる
        for (int i = 0; i < value; i++)
        {
            if (0 == this.collects.Count)
            { break; }

            this.comboSphere.Collect(this.collects.Pop(), emitPoint);
        }
    }

    /// <summary>
    /// Callback given to the combo sphere; it pulses the gauge frame, shows the counted value and
    /// flags a chakra change.
    /// </summary>
    private void ChakraCountStart(int count)
    {
        if(this.battleGaugeFrame)
        {
            this.battleGaugeFrame.MultiScaleFrame(1.05f);
        }
        if(this.battleGauge)
        {
            this.battleGauge.UpdateGauge(count);
        }
        this.changeChakra = true;
    }

    /// <summary> チャクラのエフェクト更新 </summary>
    private void UpdateChakraEffect()
    {
        // プレートにチャクラが表示されているとき 最大チャクラ使用可能ならスプライト表示
        if(!changeChakra && this.isDefender)
        {
            // チャクラのエフェクト表示
            if (!this.buff.isChakraBind() && isUseChakra(CharacterBase.UseAttackType.Skill))
            {
                // Called from BattleUpdate; this block runs only for defenders on frames without a
                // chakra change. The foot effect is created when a skill is affordable and chakra
                // is not bound, and destroyed otherwise.
                if (!chakraEf)
                {
                    chakraEf = chakraEffect();
                    chakraEf.parentLink = controller;
                    chakraEf.PlayEffect(true, false);
                    chakraEf.SetActive(controller.isActive);
                }
            }
            else
            {
                if (chakraEf)
                {
                    Destroy(chakraEf.cacheObject);
                }
            }

            // 最大チャクラモードのエフェクト表示
            UseAttackType currentType = currentMaxType;
            // The max effect is rebuilt only when the reachable type changed and the unit is on
            // the field; an Attack result leaves it destroyed.
            if (lastPlateMaxAtkType != currentType && _isFieldMount)
            {
                if (chakraMaxEf) { Destroy(chakraMaxEf.cacheObject); }

                switch (currentType)
                {
                    case UseAttackType.Attack:
                        break;

                    case UseAttackType.Skill:
                        chakraMaxEf = plateSkillMaxEffect();
                        // The shared loop rate is taken from the first max effect created by any
                        // unit and then kept, since g_SkillMaxEfLoopInv is static.
                        if(g_SkillMaxEfLoopInv < 0f && chakraMaxEf)
                            g_SkillMaxEfLoopInv = 1f / chakraMaxEf.GetTimeLength();
                        break;

                    case UseAttackType.Secret:
                        chakraMaxEf = plateSecretMaxEffect();
                        if (g_SkillMaxEfLoopInv < 0f && chakraMaxEf)
                            g_SkillMaxEfLoopInv = 1f / chakraMaxEf.GetTimeLength();
                        break;

                    default:
                        break;
                }
                lastPlateMaxAtkType = currentType;
                if (chakraMaxEf)
                {
                    // Aligns the effect with the gauge transform, so battleGauge must exist for
                    // defenders here.
                    GameUtility.SetTransIdentity(chakraMaxEf.cacheTrans, battleGauge.cachedTransform);
                    chakraMaxEf.parentLink = controller;
                    chakraMaxEf.PlayEffect();
                }
            }
        }

        if (chakraEf && chakraEf.isActive)
        {
			// 座標をキャラの足元に
			Vector3 chakraMaxPos = controller.waistPosition;
			// The effect sits at the waist's x but at the feet's height, then is nudged 0.1 back
			// on z.
			chakraMaxPos.y = controller.cacheTrans.position.y;
			chakraEf.cacheTrans.position = chakraMaxPos;
			
            // チャクラのZ座標を調整
            chakraEf.cacheTrans.localPosition += (Vector3.back * 0.1f);
        }

        if (chakraMaxEf && chakraMaxEf.isActive)
        {
            // All units' max effects are scrubbed with the same global phase, so they play in
            // step.
            chakraMaxEf.SetLerpPlayer(g_SkillMaxEfLoop);
        }

        this.changeChakra = false;
    }

    public virtual bool isUseChakra(UseAttackType uat)
    {
        switch (uat)
        {
            case UseAttackType.Skill:
                // Skill needs a skill id and at least max chakra, secret at least twice max.
                // Example with max 4: chakra 5 allows Skill but not Secret. Attack returns false.
                return this.skill.id != 0 && !(this.max_chakra > this._chakra);

            case UseAttackType.Secret:
                return this.secret.id != 0 && !(this.max_chakra * 2 > this._chakra);
        }
        return false;
    }

    private UseAttackType currentMaxType
    {
        get
        {
            // Prefers Secret when both are reachable.
            if (this.secret.id != 0 && this.max_chakra * 2 <= this._chakra)
            {
                return UseAttackType.Secret;
            }
            else if (this.skill.id != 0 && this.max_chakra <= this._chakra)
            {
                return UseAttackType.Skill;
            }
            return UseAttackType.Attack;
        }
    }


    /// <summary>
    /// Chakra cost of the current type: 0 for Attack, max for Skill, twice max for Secret.
    /// </summary>
    private int execPoint
    {
        get
        {
            switch (this.atkType)
            {
                case UseAttackType.Skill:
                    return this.max_chakra;

                case UseAttackType.Secret:
                    return this.max_chakra * 2;
            }
            return 0;
        }
    }

    public virtual void ChakraConsumption()
    {
        // The cost is subtracted through AddChakra, so the result never drops below 0.
        this.AddChakra(-this.execPoint);
    }

    public void TutorialChakraMax()
    {
        if (btm.isTutorial)
        {
            // Adding twice max always clamps to the cap, so the unit ends at full chakra.
            AddChakra(max_chakra * 2);
        }
    }
    
    /// <summary> 反応条件の追加 </summary>
    public override void AddReactiveType(AIPattern.AIReactiveType.Flag flag)
    {
        
    }

    /// <summary> 反応条件のリセット </summary>
    public virtual void ResetReactiveType()
    {
        // Clears all reactive flags at once.
        this._reactiveType = 0;
    }

    /// <summary>
    /// Only the boss or a boss body part can trigger the finishing effect, and only when the damage
    /// reaches its current HP.
    /// </summary>
    private bool isFinishDamage(int damage)
    {
        return (isBoss || bossParts == BossBase.Parts.Body) && (this.hp <= damage);
    }
    
    public void SetMotionSpeed(float speed)
    {
        this.controller.SetPlaySpeed(speed);
    }

    public bool AnimIdle()
    {
        // 再生速度調整
        this.SetMotionSpeed(1.0f);

        // Always returns false after switching to the stand motion and clearing the skill-motion
        // depth shift.
        this.controller.PlayStand();
        this.isSkillMotion = false;
        return false;
    }

    public void AnimChainIdle()
    {
        if (!controller)
            return;

        this.controller.PlayChain();
    }

    /// <summary> 連続攻撃かどうかを判断 </summary>
    public bool isMultiAttackMotion()
    {
        return this.controller.isMultiLabel();
    }

    public void AnimAttack()
    {
        this.controller.SetVoice(new string[] { this.info.unit.attackVoice1,this.info.unit.attackVoice2 });
        this.controller.PlayAttack();
    }

    public void AnimAttackChain()
    {
        this.controller.SetVoice(new string[] { this.info.unit.attackVoice1, this.info.unit.attackVoice2 });
        this.controller.PlayAttackChain();
    }

    public void AnimEx_Idle()
    {
        if (!controller)
            return;

        this.controller.PlayEx_Wait();
    }

    /// <summary>
    /// Picks the skill or secret voice by the current type and makes the camera follow the
    /// controller, unless this is a boss part.
    /// </summary>
    public void AnimEx_Action()
    {
        isSkillMotion = true;
        this.controller.SetVoice(new string[] { attackType == UseAttackType.Skill ? this.info.unit.skillVoice : this.info.unit.sSkillVoice });
        this.controller.PlayEx_Action();

        // カメラ追従
        if(this.gm && !this.isBossParts)
            { this.gm.SafeTargetFollowRoot(this.controller.cameraTransform, this.controller.cameraTransform); }
    }

    /// <summary>
    /// Hit callback from the controller, registered in SetSpriteController. It plays the damage,
    /// applies counter, absorb and heal displays once per attacker, shows status text and returns
    /// whether a hit effect was spawned.
    /// </summary>
    public bool AnimDamage(CharacterUnit attacker, SpriteUserSettingManager.HitType hitType, string endLabel, bool lastHit)
    {
        bool isHit = false;
        Vector2 effPos = WaistTopPosition;
        
        // Protection applies if the compute result lists this attacker or the damage result says
        // so.
        bool isShowProtect = this.computeResult.buffProtect.Contains(attacker);
        bool isShowBarrier = false;
        bool isHealBind = false;
        bool isBindChakra = false;
        bool isFinish = this.computeResult.lastView;
        bool emitFinish = false;
        
        BattleCompute.DamageResult dr = this.computeResult.GetDamageResult(attacker);
        // The finishing effect and push slide happen only on the attacker's last hit of the final
        // view.
        if (lastHit && isFinish)
        {
            // トドメ演出
            if(this.isFinishDamage(this.computeResult.totalDamage))
            {
                gm.PlayFinishEffect();
                emitFinish = true;
            }

            // 押し出し
            if(this.computeResult.isPush)
            {
                this.UpdatePushPoint();
            }
        }

        // ダメージ計算
        if (dr != null)
        {
            // DamageMotion's result decides the hit effect, but may be overridden below.
            isHit = this.DamageMotion(attacker, dr, effPos, endLabel, lastHit, isFinish, emitFinish);

            isShowProtect |= dr.isProtect;
            isShowBarrier |= dr.isBarrier;

            this.controller.BossDamageCallback();
        }

        // 反撃と吸収
        if (lastHit && !this.computeResult.viewUnit.Contains(attacker))
        {
            // 反撃対象
            if (attacker.computeResult.counterDmg.ContainsKey(this))
            {
                // ダメージを取得
                int counterDmg = attacker.computeResult.counterDmg[this];

                // シミュレート反映
                if(attacker.simulate != null)
                {
                    // The attacker's simulation receives the counter damage as a negative change.
                    attacker.simulate.Invoke(-counterDmg);
                }

                // フィニッシュ
                if(attacker.isFinishDamage(counterDmg))
                {
                    gm.PlayFinishEffect();
                }

                // 反撃ダメージ表示
                this.slipEmit(counterDmg, counterDmg, attacker.WaistTopPosition);

                // The counter alone counts as a hit even if this unit took no damage.
                isHit = true;
            }

            // ダメージ吸収
            if (this.computeResult.absDmg.ContainsKey(attacker))
            {
                // Under heal bind the absorb is not applied and a heal-bind label is shown
                // instead.
                if(this.buff.isHealBind())
                {
                    isHealBind = true;
                }
                else
                {
                    int absValue = this.computeResult.absDmg[attacker];
                    if (this.simulate != null)
                        { this.simulate.Invoke(absValue); }
                    this.healEmit(absValue, effPos);
                }

                isHit = true;
            }

            // 回復
            if (this.computeResult.heal != 0)
            {
                if(this.buff.isHealBind())
                {
                    isHealBind = true;
                }
                else
                {
                    if (this.simulate != null)
                        { this.simulate.Invoke(this.computeResult.heal); }
                    // Heal is shown once per attacker because viewUnit records attackers already
                    // handled.
                    this.healEmit(this.computeResult.heal, effPos);
                }
            }

            // チャクラバインド
            if (0 < this.computeResult.chakra)
            {
                // Only reported when chakra would have been gained while bound.
                isBindChakra = this.buff.isChakraBind();
            }   

            // 表示相手リストに登録
            this.computeResult.viewUnit.Add(attacker);
        }

        // シールド、バリアテキスト
        string showText = string.Empty;
        if(isShowProtect)
        {
            showText += GameUtility.ProtectLabel + "\n";
        }
        if(isShowBarrier)
        {
            showText += GameUtility.BarrierLabel + "\n";
        }

        // 回復無効
        if (isHealBind)
        {
            showText += GameUtility.HealBindLabel + "\n";
        }

        // チャクラバインド
        if(isBindChakra)
        {
            showText += GameUtility.ChakraBindLabel + "\n";
        }


        // A shielded or barriered hit shows only its label, not a hit effect.
        if (isShowProtect || isShowBarrier)
        {
            isHit = false;
        }

        // テキスト生成
        if (!string.IsNullOrEmpty(showText))
        {
            // Status text is placed at the map position flipped to display Y.
            statusLabelCreate(showText, mapPosition.FlipY());
        }

        // 当たり判定
        if(isHit)
        {
            // 演出を呼ぶ
            var hitEffect = (hitType == SpriteUserSettingManager.HitType.Attack) ? comHitCall(attacker.comHit, controller.waistTransform) : hitTypeCall(hitType, controller.waistTransform);
            if (hitEffect)
            {
                hitEffect.parentLink = this.controller;
                hitEffect.SetPlayEndDestroy(true);

                if (dr != null)
                {   
                    // Attribute 1 enlarges and tints the effect, -1 uses the relief scale and
                    // colour; other values keep the default look.
                    switch (dr.attr)
                    {
                        case 1:
                            hitEffect.cacheTrans.localScale = GameUtility.cTwiceHitScale;
                            hitEffect.mulColor = GameUtility.cTwiceColor;
                            break;

                        case -1:
                            hitEffect.cacheTrans.localScale = GameUtility.cReliefHitScale;
                            hitEffect.mulColor = GameUtility.cReliefColor;
                            break;
                    }
                }
            }

            // 攻撃者がチェインエフェクトを所持していたらヒット側にコールバックを登録する
            if(attacker.chainHit && hitEffect != null)
            {
                // The attacker's ink callbacks are attached so the hit effect can trigger the
                // attacker's ink trail and splashes.
                hitEffect.SetSumiBlurOnCallback(attacker.controller.SumiBlurOnCallback);
                hitEffect.SetSumiBlurOffCallback(attacker.controller.SumiBlurOffCallback);
                hitEffect.SetSumiDamageSplashCallerCallback(attacker.controller.SumiDamageSplashCallerCallback);
                hitEffect.SetSumiDamageSplashTargetCallback(attacker.controller.SumiDamageSplashTargetCallback);
            }
        }

        return isHit;
    }

    /// <summary>
    /// Plays one hit on this unit. A result with calculate false is a scapegoat dodge: the sprite
    /// and shadow are hidden, a miss plays and false is returned. Otherwise the sprite is shown
    /// again and hit, and the damage label and simulation change happen only once, on the last hit
    /// of a result not yet shown.
    /// </summary>
    private bool DamageMotion(CharacterUnit attacker, BattleCompute.DamageResult dr, Vector2 topPos, 
        string endLabel, bool lastHit, bool lastView, bool finish)
    {
        // Without a damage result the hit still counts.
        if (dr == null) { return true; }

        if (!dr.calculate)
        {
            SpriteEffectController se = scapeGoatEffectCreate(controller.cacheTrans);
            se.SetPlayEndDestroy(true);
            se.PlayEffect();
            controller.SetActive(false);

            if(shadow)
                { shadow.SetActive(false); } 

            // SE再生
            SingleObject<AudioManager>.instance.SEPlay("SE_21_hit_miss", SingleObject<ExternalData>.instance.getSEVolume, false);

            this.missEmit(topPos);

            if (!dr.isView && lastHit)
            {
                dr.isView = true;
            }

            return false;
        }

        if (!controller.isActive)
        {
            controller.SetActive(true);
        }

        if(shadow && !shadow.isActive)
        {
            shadow.SetActive(true);
        }

        if (!dr.isProtect && !dr.isBarrier)
        {
            // The second argument is true unless this is the last hit of the final view that
            // finishes the unit.
            controller.PlayHit(endLabel, (!lastHit || !lastView || !finish));    
        }

        // ヒット演出
        this.hitEmit(attacker, this);

        // Earlier hits and already shown results stop here, so the damage number appears only once
        // per result.
        if (dr.isView || !lastHit)
        {
            // 最後でない
            return true; 
        }

        this.damageEmit(new BattleLabelManager.DamageParams(dr), attacker, this);

        if(this.simulate != null)
        {
            this.simulate.Invoke(-dr.total);
        }

        // Marks the result shown so later calls for it skip the label and simulation.
        dr.isView = true;

        return true;
    }

    public SpriteUserSettingManager.UserDataDetail GetAnimDetail()
    {
        return controller.GetCurrentAnimDetail();
    }

    public int GetAttackHitCount()
    {
        return controller.GetAttackHitCount();
    }

    public int GetChainAttackHitCount()
    {
        return controller.GetChainAttackHitCount();
    }

    public int GetExAttackHitCount()
    {
        return controller.GetExAttackHitCount();
    }

    public bool isPlay()
    {
        return this.controller.isPlay();
    }

    public void Stop()
    {
        this.controller.Stop();
    }

    public void SetTargetState(bool isTarget)
    {
        SetMask(isTarget, StateColor.Target);
    }

    public void SetSelectState(bool isTarget)
    {
        SetMask(isTarget, StateColor.Select);
    }

    public void SetTranslucentState(bool isTarget)
    {
        SetMask(isTarget, StateColor.Translucent);
    }

    public void SetPauseLockState(bool isTarget)
    {
        SetMask(isTarget, StateColor.PauseLock);
    }

    public bool isTargetState()
    {
        return IsMask(StateColor.Target);
    }

    public bool isTranslucentState()
    {
        return IsMask(StateColor.Translucent);
    }

    public bool isPauseLockState()
    {
        return IsMask(StateColor.PauseLock);
    }

    /// <summary>
    /// Does nothing without a controller; otherwise adds or removes the state mask.
    /// </summary>
    private void SetMask(bool isTarget, StateColor state)
    {
        if (!controller)
        { return; }

        // 何れか
        if(isTarget)
        {
            controller.SetStateMask(state);
        }
        else
        {
            controller.RemoveStateMask(state);
        }
    }

    private bool IsMask(StateColor state)
    {
        return (controller ? controller.IsStateMask(state) : false);
    }

    public void SetChainHitEffect(bool value)
    {
        this.chainHit = value;
    }

    /// <summary>
    /// Turn start order: idle motion, plain attack type (set directly, so no effect flags), buff
    /// countdown, passive recompute and cleared results; then field healing and chakra, ability
    /// heal, then field and slip damage.
    /// </summary>
    public virtual void TurnUpdate() 
    {
        // エフェクト表示位置
        Vector2 effPos = this.WaistTopPosition;

        // 待機状態
        if (controller)
        {
            this.AnimIdle();
        }

        // Writing atkType directly skips the setter, so stand and plate effects are not rebuilt
        // here.
        this.atkType = UseAttackType.Attack;

        // バフ更新
        this._buff.TurnUpdate();

        // バフ計算
        this.UpdatePassiveStatus();

        // 被処理リセット
        this._computeResult.Reset();

        // 回復と変動チャクラ　*******************************************
        int heal = 0;
        int rChakra = 0;

        // フィールド判定
        foreach (BattleScript.FieldBuff fb in this._fieldEnumerator)
        {
            fb.AddBuffPoint(this.mapPosition, ref heal, ref rChakra);
        }
        
        // 能力固定値の加算
        heal += this.ability.heal;

        // 回復
        if (0 < heal)
        {
            // Under heal bind the amount becomes 0 and CalculateHP ignores it.
            if(this._buff.isHealBind()){
                heal = 0;
            }
            this.CalculateHP(heal);
            this.healEmit(heal, effPos);
        }

        // チャクラ
        if (0 < rChakra) 
        { 
            this.AddChakra(rChakra); 
        }

        // スリップダメージの取得 *******************************************
        int bulletDmg = 0;

        // フィールド判定
        foreach (BattleScript.FieldBuff fb in this._fieldEnumeratorEnemy)
        {
            bulletDmg += fb.GetFixDamage(this.mapPosition);
        }
        
        // スリップダメージの加算
        if (this._buff.isSlip())
        {
            SingleObject<AudioManager>.instance.SEPlay("SE_95_slipdamage", SingleObject<ExternalData>.instance.getSEVolume, false);
            // Slip damage is a rate of current HP rounded up; example: rate 0.1 and HP 95 give
            // 9.5, so 10.
            bulletDmg += Mathf.CeilToInt(BattleCompute.BuffStatus.gGetSlipRate(this._buff.GetSlipIdx()) * this.hp);
        }

        // スリップダメージ計算
        if (0 < bulletDmg)
        {
            // Slip and field damage are shown as one combined number.
            this.slipEmit(bulletDmg, bulletDmg, effPos);
            this.CalculateHP(-bulletDmg);
        }

    }


    public void ContinueRefresh()
    {
        // デバフリフレッシュ
        buff.DebuffReset();

        // 隠されたコンボ加算
        this.AddHiddenChakra(1);
        // One hidden chakra is added (if not bound) and emitted at once from the unit's flipped
        // map point.
        this.EmitComboChakra(1, mapPosition.FlipY());
        this.changeChakra = true;
    }
    
    /// <summary>
    /// Hides the HUD number and, except for boss parts, the stand, chakra and shadow objects, and
    /// applies the blind mask.
    /// </summary>
    public virtual void BlindBegin()
    {
        this.blindEnabled = true;

        // マスク表示
        controller.SetStateMask(StateColor.Blind);

        if(hudSprite)
        {
            hudSprite.cachedGameObject.SetActive(false);
        }

        if(!isBossParts)
        {
            if(standEf)
            { 
                standEf.cacheObject.SetActive(false);
            }

            if(chakraEf)
            { 
                chakraEf.cacheObject.SetActive(false); 
            }

            if (shadow) 
            { 
                shadow.cacheObject.SetActive(false); 
            }
        }

        // バフ表示
        this.buffVisible = false;
    }

    public void BlindClear()
    {
        // Only acts while blind is active; removes the mask without restoring the hidden objects.
        if (!this.blindEnabled) { return; }

        // マスク表示
        controller.RemoveStateMask(StateColor.Blind);

        // バフ表示
        this.buffVisible = false;
    }

    public void BlindRestart()
    {
        // Only acts while blind is active; reapplies the mask.
        if (!this.blindEnabled) { return; }

        // マスク表示
        controller.SetStateMask(StateColor.Blind);

        // バフ表示
        this.buffVisible = false;
    }

    /// <summary>
    /// Undoes BlindBegin: removes the mask and shows the hidden objects again.
    /// </summary>
    public virtual void BlindEnd()
    {
        this.blindEnabled = false;

        // マスク表示
        controller.RemoveStateMask(StateColor.Blind);

        if (hudSprite)
        {
            hudSprite.cachedGameObject.SetActive(true);
        }

        if(!isBossParts)
        {
            if(standEf)
            { 
                standEf.cacheObject.SetActive(true);
            }

            if(chakraEf)
            { 
                chakraEf.cacheObject.SetActive(true); 
            }

            if(shadow) 
            { 
                shadow.cacheObject.SetActive(true); 
            }
        }

        // バフ表示
        this.buffVisible = true;
    }

    public virtual void UpdateReset()
    {
        if (!controller)
            return;

        // Pauses the controller and clears its target, select and translucent masks; the clone
        // only has its target mask cleared.
        controller.Pause(true);
        controller.RemoveStateMask(StateColor.Target);
        controller.RemoveStateMask(StateColor.Select);
        controller.RemoveStateMask(StateColor.Translucent);

        if (clone_unit)
        {
            clone_unit.RemoveStateMask(StateColor.Target);
        }
    }

    /// <summary>
    /// Keeps an afterimage that trails mapPosition. The clone and its shadow are created on first
    /// use, then each call moves the clone 20% of the remaining distance. Example: gap (100,0)
    /// moves 20 with play speed 1; gap (10,0) moves 2 with speed 0.36.
    /// </summary>
    public void UpdateShadowPosition()
    {
        // 残像の作成
        if (!this.clone_unit)
        {
            if (controller)
            {
                // 親オブジェクトを一時的に変更
                Transform parent = this._buffTrans != null ? this._buffTrans.parent : null;
                // The buff effect transform is detached while cloning, so it is not copied if it
                // hangs under the controller, then reattached.
                if (this._buffTrans)
                { this._buffTrans.parent = null; }

                this.clone_unit = UnityEngine.Object.Instantiate<SpriteUnitController>(controller);

                // 親オブジェクトを再設定
                if (this._buffTrans)
                    this._buffTrans.parent = parent;

                // キャラ本体とリンク
                this.clone_unit.parentLink = this.controller;

                // マスク解除
                this.clone_unit.StateMaskClear();

                // 残像マスク設定
                this.clone_unit.SetStateMask(StateColor.Shadow);

                // 鏡映し
                this.clone_unit.CopyShadow(this.controller);

                // A new clone starts at the drawn position.
                _shadowPosition = _viewPosition;
            }
        }
        if (this.clone_unit)
        {
            // An inactive clone restarts from the drawn position, not from where it was hidden.
            if (!clone_unit.isActive)
            { _shadowPosition = _viewPosition; }
        }

        // 残像影の作成
        if (!this.clone_shadow)
        {
            if (this.shadow)
            {
                this.clone_shadow = UnityEngine.Object.Instantiate<SpriteEffectController>(this.shadow);
                // The shadow copy gets the original's parent, scale and render queue.
                this.clone_shadow.CloneSet();

                this.clone_shadow.cacheTrans.parent = this.shadow.cacheTrans.parent;
                clone_shadow.cacheTrans.localScale = this.shadow.cacheTrans.localScale;
                this.clone_shadow.SetRenderQueue(this.shadow.GetRenderQueue());
            }
        }

        // 理想の位置へ
        Vector2 deltaPosition = (mapPosition - _shadowPosition) * 0.2f;

        // 残像の移動
        if (this.clone_unit)
        {
            this.clone_unit.SetActive(true);
            this.clone_unit.SetReverse(0f < deltaPosition.x);

            // Squared length of this call's step, not of the whole gap.
            float getDistance = deltaPosition.sqrMagnitude;

            // 一定の距離まだ近づいていたら歩いてない
            if (getDistance <= 0.5f)
            {
                // A step with squared length up to 0.5 is treated as arrived, so the clone stands
                // instead of walking.
                this.clone_unit.SetPlaySpeed(1f);
                this.clone_unit.PlayStand();
            }
            else
            {
                this._shadowPosition += deltaPosition;

                // 座標更新
                Vector3 nlp = this._shadowPosition.FlipY();
                // Depth follows the screen Y so lower units draw in front, the same rule
                // BattleUpdate uses.
                nlp.z = nlp.y * gm.invHeight * 100f;
                this.clone_unit.cacheTrans.localPosition = nlp;

                // 速度の割合の強さに合わせる
                this.clone_unit.SetPlaySpeed(Mathf.Clamp01(Mathf.Sqrt(getDistance) * 0.1f) * 0.8f + 0.2f);
                this.clone_unit.PlayMove();
            }
        }

        if(this.clone_shadow)
        {
            this.clone_shadow.SetActive(true);
        }
    }

    /// <summary>
    /// Hides an active afterimage, plays a removal effect at its position and optionally a cancel
    /// sound; requires removeShadowEfCreate when the clone is active.
    /// </summary>
    public void ShadowUnitReset(bool cancelSE)
    {
        if (this.clone_unit && this.clone_unit.isActive)
        {
            this.clone_unit.PlayStand();
            this.clone_unit.SetActive(false);

            #region TargetEffectRemove

            SpriteEffectController cef = removeShadowEfCreate(controller.cacheTrans.parent);
            cef.cacheTrans.localScale = Vector3.one;
            cef.cacheTrans.localPosition = this.clone_unit.cacheTrans.localPosition;
            cef.SetPlayEndDestroy(true);
            cef.PlayEffect();
            #endregion

            if (cancelSE)
            {
                // SE再生
                SingleObject<AudioManager>.instance.SEPlay("SE_86_buddy_change", SingleObject<ExternalData>.instance.getSEVolume, false);
            }
        }

        if (this.clone_shadow && this.clone_shadow.isActive)
        {
            this.clone_shadow.SetActive(false);
        }
    }

    /// <summary>
    /// Hit test for a fan shape: the target must be within length, and its direction rotated by
    /// -rot must lie within ±halfArc degrees of the local +y axis. Example: halfArc 45 accepts
    /// targets up to 45 degrees to either side.
    /// </summary>
    public virtual bool IsHitCircle(Vector2 position, float rot, int length, float halfArc)
    {
        // Distances are compared squared, so no square root is needed.
        if (length * length < (this.mapPosition - position).sqrMagnitude)
            { return false; }

        Vector2 posDir = GameUtility.VectorRotate((this.mapPosition - position).FlipY(), -rot);
        // Atan2(x, y) measures the angle from the +y axis, giving 0 straight ahead.
        float arcAngle = Mathf.Atan2(posDir.x, posDir.y) * Mathf.Rad2Deg;

        if (arcAngle < -halfArc || halfArc < arcAngle) { return false; }

        return true;
    }
        
    public virtual bool IsHitBox(Vector2 position, Vector2 normal, int width, int length)
    {
        Vector2 tar = this.mapPosition - position;

        // normal is taken as a unit vector; the projection is doubled so length is the full box
        // size centred on position. Example: length 200 accepts up to 100 along the normal.
        float value = Mathf.Abs(Vector2.Dot(tar, normal)) * 2.0f;
        if (length < value) { return false; }

        // The same test across the box against width, using the normal turned 90 degrees.
        value = Mathf.Abs(Vector2.Dot(new Vector2(normal.y, -normal.x), tar)) * 2.0f;
        if (width < value) { return false; }

        return true;
    }

    public virtual bool IsHitCross(Vector2 position, Vector2 normal, int width, int length)
    {
        // A cross of two boxes: the given one and one turned 90 degrees, with width and length
        // passed in the order shown.
        if (this.IsHitBox(position, normal, length, width))
            { return true; }

        return IsHitBox(position, new Vector2(normal.y, -normal.x), length, width);
    }

    /// <summary> 腰の真下の足元に配置 </summary>
    private void SetFakeWaistUnder(SpriteUnitController controller, Transform trans, float zOffset)
    {
        // x comes from the waist, y from the controller's root, and z from that y plus zOffset;
        // shadows use 100, buff and heal effects -0.1.
        trans.position = controller.waistPosition;
        Vector3 localPos = trans.localPosition;
        localPos.y = controller.cacheTrans.localPosition.y;
        localPos.z = localPos.y * gm.invHeight * 100f + zOffset;
        trans.localPosition = localPos;
    }

    /// <summary>
    /// Per-frame sync: pause state, draw position and depth, controller update, timers, afterimage,
    /// combo sphere, buff effect, waist-anchored objects, HUD, ink trail, stand effect, chakra
    /// effects and plate effect, in that order.
    /// </summary>
    public override void BattleUpdate()
    {
        if (!controller) { return; }

        controller.Pause(this._localPause);

        // 描画座標
        Vector3 drawPos;
        // Unmounted units go to the off-screen point; during a push the drawn point slides from
        // the old position to _viewPosition as the eased factor falls to 0.
        if (!this._mount)
            { drawPos = cNoMountOffset; }
        else if (0f < this.pushDispT)
            { drawPos = (this._viewPosition - this.pushDispVector * GameUtility.EaseInQuint(this.pushDispT * cPushDispTInv)).FlipY(); }
        else
            { drawPos = this._viewPosition.FlipY(); }

        // Depth follows screen Y; during a skill motion it is 1 lower.
        drawPos.z = drawPos.y * gm.invHeight * 100f + (this.isSkillMotion ? -1f : 0f);
        controller.cacheTrans.localPosition = drawPos;
        controller.BattleUpdate();

        // 演出終了待ち
        if (0f < this.standEndEfTime)
            { this.standEndEfTime = Mathf.Max(0f, this.standEndEfTime - Time.deltaTime); }

        if (this.clone_unit && this.clone_unit.isActive)
            { this.clone_unit.BattleUpdate(); }

        if (this.comboSphere != null)
            { this.comboSphere.Update(); }

        // バフエフェクト取得
        if (!this._buffEffect && this._buffEnumerator.MoveNext())
        {
            // A new effect is taken only when none is present or the last one was destroyed.
            this._buffEffect = this._buffEnumerator.Current;
            this._buffTrans = this._buffEffect ? this._buffEffect.transform : null;
        }

        // SetActive is called only on a change of visibility.
        if (this._buffEffect && this._buffEffect.activeInHierarchy != this.buffVisible)
            { this._buffEffect.SetActive(this.buffVisible); }

        // 押し出し時間
        if (0f < this.pushDispT)
            { this.pushDispT = Mathf.Clamp(this.pushDispT - Time.deltaTime, 0f, 1f); }

        // While risen up, the gauge addition pulses with the shared oneAddLoop value.
        if (this.lastRiseUp && this.battleGaugeFrame && this.battleGauge)
            { this.battleGauge.SetAddition(oneAddLoop); }

        // 足元に配置
        if (this.shadow)
            { SetFakeWaistUnder(controller, this.shadow.cacheTrans, 100f); }

        if (this._buffTrans)
            { SetFakeWaistUnder(controller, this._buffTrans, -0.1f); }

        if (this.healEf)
            { SetFakeWaistUnder(controller, this.healEf.cacheTrans, -0.1f); }

        if (this.clone_shadow && this.clone_unit && this.clone_shadow.isActive)
            { SetFakeWaistUnder(this.clone_unit, this.clone_shadow.cacheTrans, 100f); }

        // プレイヤー番号の位置
        if (this.hudSprite)
        {
            this.hudSprite.cachedTransform.position = controller.headPosition;
            // The HUD sprite sits at the head, then moves by cHudSpriteOffset in local space.
            this.hudSprite.cachedTransform.localPosition += cHudSpriteOffset;
        }

        if (this.enableSumiBlur)
            { this.AddSumiBlur(); }

        // 攻撃タイプ変更時の待機エフェクト
        if (this.changeAtkType)
        {
            // Boss parts get no stand-by effect, but the flag is still cleared.
            if (!this.isBossParts)
            {
                if (this.standEf)
                    { UnityEngine.Object.Destroy(this.standEf.cacheObject); }

                switch (this.atkType)
                {
                    case UseAttackType.Attack:
                        break;

                    case UseAttackType.Skill:
                        this.standEf = this.standSkillEffect();
                        break;

                    case UseAttackType.Secret:
                        this.standEf = this.standSecretEffect();
                        break;
                }

                if (this.standEf)
                {
                    this.standEf.parentLink = controller;
                    this.standEf.PlayEffect(true, false);
                }
            }
            this.changeAtkType = false;
        }

        if (this.standEf)
        {
            Vector3 standPos = controller.waistPosition;
            standPos.y = controller.cacheTrans.position.y;
            this.standEf.cacheTrans.position = standPos;
            // Follows the waist's x at foot height, then offset on depth.
            this.standEf.cacheTrans.localPosition += cStandEfOffset;
        }

        this.UpdateChakraEffect();

        // プレートエフェクト
        if (this.changePlateEffect && this.isDefender)
        {
            // The plate effect is rebuilt only when the type differs from the one shown; its
            // position is refreshed either way.
            if (this.atkType != this.lastPlateAtkType)
            {
                if (this.plateEf)
                    { UnityEngine.Object.Destroy(this.plateEf.cacheObject); }

                switch (this.atkType)
                {
                    case UseAttackType.Attack:
                        break;

                    case UseAttackType.Skill:
                        this.plateEf = this.plateSkillEffect();
                        break;

                    case UseAttackType.Secret:
                        this.plateEf = this.plateSecretEffect();
                        break;
                }

                if (this.plateEf)
                    { this.plateEf.PlayEffect(true, false); }

                this.lastPlateAtkType = this.atkType;
            }

            if (this.plateEf)
            {
                this.plateEf.cacheTrans.position = this.cacheTrans.position;
                this.plateEf.parentLink = controller;
            }
            // Cleared so the block runs once per attack-type change.
            this.changePlateEffect = false;
        }
    }

    public void BackUpdate()
    {
        if (this.comboSphere != null)
            { this.comboSphere.Update(); }
    }

    public virtual void DeadUpdate()
    {
    }

    public void BackDeadUpdate()
    {
    }

    /// <summary> フィールドに配置 </summary>
    public virtual void MountController()
    {
        // Defenders flag plate and chakra effects for refresh; the drawn position jumps to
        // mapPosition with no push slide.
        this.changePlateEffect = this.changeChakra = this.isDefender;
        this._viewPosition = this.mapPosition;
        this._isFieldMount = true;

        if (this.controller)
            { this.controller.SetActive(true); }
        if (this.shadow)
            { this.shadow.SetActive(!this.isBossParts); }
        if (this.hudSprite)
            { this.hudSprite.cachedGameObject.SetActive(true); }
        if (this.standEf)
            { this.standEf.SetActive(true); }
        if (this.chakraEf)
            { this.chakraEf.SetActive(true); }

        this.pushDispT = 0f;
        this.pushDispVector = Vector2.zero;

        if (this.lastRiseUp && this.battleGauge)
            { this.battleGauge.SetActiveAddition(true); }
    }

    /// <summary> フィールドから外す </summary>
    public virtual void UnMountController()
    {
        // Hides the unit's objects; the plate effect is destroyed while others are only
        // deactivated. lastPlateMaxAtkType is reset so the max effect is rebuilt after remounting.
        this.changePlateEffect = false;
        this.lastPlateMaxAtkType = UseAttackType.Attack;
        this._viewPosition = this.mapPosition;
        this._isFieldMount = false;

        if (this.controller)
            { this.controller.SetActive(false); }
        if (this.shadow)
            { this.shadow.SetActive(false); }
        if (this.hudSprite)
            { this.hudSprite.cachedGameObject.SetActive(false); }
        if (this.plateEf)
            { UnityEngine.Object.Destroy(this.plateEf.cacheObject); }
        if (this.chakraMaxEf)
            { this.chakraMaxEf.SetActive(false); }
        if (this.standEf)
            { this.standEf.SetActive(false); }
        if (this.chakraEf)
            { this.chakraEf.SetActive(false); }

        if (this.lastRiseUp && this.battleGauge)
            { this.battleGauge.SetActiveAddition(false); }
    }

    private void OnDestroy()
    {
        if (this.hudSprite) 
        {
            Destroy(this.hudSprite.cachedGameObject);
        }
    }

    /// <summary>
    /// Returns a new object each call; unknown types fall back to a plain AttackInfo.
    /// </summary>
    public virtual AttackInfo GetAttackInfo()
    {
        switch (this.attackType)
        {
            case UseAttackType.Attack:
            default:
                return new AttackInfo();

            case UseAttackType.Secret:
                return new SecretInfo();

            case UseAttackType.Skill:
                return new SkillInfo();
        }
    }

    public virtual bool IsAITurn() 
    { 
        return false; 
    }

    public virtual bool IsResurrected() { return false; }

    public virtual bool IsActionWait() { return false; }

    public virtual void StartAddAction() { }

    public virtual void WaveTurn() { }

    public virtual void AIPreRefresh() { }
    
    public virtual void AIRefresh() { }

    public void SetChainEffect(SpriteEffectController effect, int index)
    {
        if (controller.chainIcon == null) { return; }

        if (!effect) { return; }
        
        effect.TextureChange(index, controller.chainIcon);
    }

    /// <summary>
    /// AI action choice. Defenders always use a plain attack; others roll: below 0.5 Skill, above
    /// 0.75 Secret, else Attack, each still subject to the setter's chakra fallback and to skill
    /// bind. Then targets, move point and search point are derived from the chosen attack's circle.
    /// </summary>
    public virtual ActionManager.ActionInfo GetAIActionInfo()
    {
        // 攻撃タイプ取得
        if (this.isDefender)
        {
            // The setter is used here, so stand and plate effects are flagged as on a player
            // choice.
            this.attackType = UseAttackType.Attack;
        }
        else
        {
            float r = UnityEngine.Random.value;
            if (r < 0.5f)
                { this.attackType = UseAttackType.Skill; }
            else if (0.75f < r)
                { this.attackType = UseAttackType.Secret; }
            else
                { this.attackType = UseAttackType.Attack; }


            // Skill bind overrides the roll after it, so a bound unit always attacks plainly.
            if (this.buff.isSkillBind())
            {
                this.attackType = UseAttackType.Attack;
            }
        }
        if (this.attackType != UseAttackType.Attack)
        {
            AnimEx_Idle();
        }
        
        AttackParamInfo info = this.paramInfo;

        // 攻撃情報取得
        AttackInfo attackInfo = this.GetAttackInfo();
        // Requires select, moveAreaCall and circle data to be set.
        attackInfo.searchRot = info.circle.circleAngle;
        attackInfo.targetDeck = this.select(this, info.targetType);

        attackInfo.paramInfo = info;

        // 移動目標
        CharacterUnit nearTarget = GameUtility.GetNearTarget(mapPosition, attackInfo.targetDeck, this);

        // With no target the unit aims at its own position, passed through the move-area clamp.
        Vector2 selPos = this.moveAreaCall(this, (nearTarget != null ? GameUtility.GetAutoRangeRandomPoint(info.circle, nearTarget.mapPosition, -1.0f) : mapPosition));
        
        // HPが無くなったら回避目標
        if(isDefender && this._HpRatio < 0.4f)
        {
            // Defenders below 40% HP head to the front potion point instead, when one exists.
            Vector2? potion = gm.GetFrontPotionPoint();
            if (potion != null)
            {
                selPos = potion.Value;
            }
        }

        attackInfo.selectPos = selPos;

        // 探索位置
        Vector2 searchPos = selPos + new Vector2(info.circle.circleOffsetX, info.circle.circleOffsetY);
        // The search point is the chosen position plus the circle offset, with the offset's y
        // added unflipped.
        attackInfo.searchPos = searchPos;

        return attackInfo;
    }

    /// <summary>
    /// Only the first controller is accepted. It becomes owner of the sprite and routes hit, ink
    /// and boss callbacks back here; boss parts also get the damage flash.
    /// </summary>
    public void SetSpriteController(SpriteUnitController controller)
    {
        // すでにあるときは処理しない
        if (this.controller)
            { return; }

        this.controller = controller;
        this.controller.SetOwner(this);
        this.controller.SetHitCallBack(this.AnimDamage);

        // 連鎖演出
        this.controller.SetSumiBlurOnCallback(this.EmitSumiBlur);
        this.controller.SetSumiBlurOffCallback(this.ResetSumiLine);
        this.controller.SetSumiDamageSplashCallerCallback(this.SumiDamageSplashCaller);
        this.controller.SetSumiDamageSplashTargetCallback(this.SumiDamageSplashTarget);

        // ボス演出
        this.controller.SetBossAnimationCallback(this.BossAnimation);

        if(this.isBossParts)
        { this.controller.SetBossDamageCallback(this.BossDamage); }

        // ポジションを設置しておく
        this._viewPosition = this.mapPosition;
    }

    public void SetCutInCallBack(Action callback)
    {
        if (!controller)
            return;

        controller.SetCutInCallBack(callback);
    }
    
    /// <summary>
    /// Destroys the sprite, afterimage, shadows, chakra effect and HUD sprite; the field references
    /// are left as Unity-null objects.
    /// </summary>
    public virtual void RemoveSpriteController()
    {
        if (this.controller) 
        { UnityEngine.Object.Destroy(this.controller.cacheObject); } 

        if (this.clone_unit) 
        { UnityEngine.Object.Destroy(this.clone_unit.cacheObject); }

        if (this.clone_shadow) 
        { UnityEngine.Object.Destroy(this.clone_shadow.cacheObject); }

        if (this.shadow)
        { UnityEngine.Object.Destroy(this.shadow.cacheObject); }

        if (this.chakraEf) 
        { UnityEngine.Object.Destroy(this.chakraEf.cacheObject); }
        
        if(hudSprite)
        { UnityEngine.Object.Destroy(hudSprite.cachedGameObject); } 
    }

    public void SetShadowSprite(Func<SpriteEffectController> createShadowCall)
    {
        // Requires controller, since the shadow is linked to it and used as its blind-linked
        // effect. The shadow starts hidden until MountController.
        this.shadow = createShadowCall();
        this.shadow.parentLink = this.controller;
        this.shadow.SetActive(false);
        this.controller.SetBlindLinkEffect(this.shadow);

        // ボスだったら非表示
        if(isBossParts)
            { this.shadow.SetActive(false); }
    }

    public void ParentLinkController(SpriteController sprite)
    {
        if (sprite == null) { return; }
        
        sprite.parentLink = this.controller;
    }
    
    // ターゲットの選択を設定しておく
    public void SetUserSetting_Targets(params CharacterUnit[] units)
    {
        this.controller.SetTarget(ConvertController(units));
    }

    private SpriteController[] ConvertController(CharacterUnit[] units)
    {
        // Null input gives null; null units inside the array are skipped.
        if (units == null) { return null; }

        List<SpriteController> result = new List<SpriteController>();
        foreach(CharacterUnit u in units)
        {
            if (!u) { continue; }
            result.Add(u.controller);
        }
        return result.ToArray();
    }

    /// <summary> ダメージ計算 </summary>
    public bool ComputeCommit()
    {
        // ダメージ
        int damage = this.computeResult.totalDamage;
        // Applies this turn's results to HP in order: damage, each absorb, heal, then chakra.
        // Visibility follows the final alive state, a buff with no pending hidden chakra flags a
        // chakra refresh, and all pending hidden chakra is emitted. Returns true only when a
        // counter was registered and the unit is still alive.
        if(damage != 0)
        {
            this.CalculateHP(-damage);
            this.AnimIdle();
        }

        // 吸収
        foreach (int abs in this.computeResult.absDmg.Values)
        {
            // Absorbs are added one by one, so heal bind is checked for each.
            this.CalculateHP(abs);
        }
        
        // 回復
        if (this.computeResult.heal != 0)
        {
            this.CalculateHP(this.computeResult.heal);
        }

        // チャクラ増減
        if (this.computeResult.chakra != 0)
        {
            this.AddChakra(this.computeResult.chakra);
        }

        // 生存状態を表示に反映
        bool isAlive = this.isAlive;
        controller.SetActive(isAlive);

        if(shadow)
            { shadow.SetActive(isAlive); }

        // バフの場合カウント0でチャクラ消してビジュアル表示
        if (this.computeResult.isBuff && 0 == this.collects.Count)
        { this.changeChakra = true; }

        // コンボ強制表示
        this.EmitComboChakra(collects.Count, mapPosition.FlipY());

        // 反応系が来たか
        if (0 < this.computeResult.counterList.Count) 
        {
            // 生きてる時は成功
            if (isAlive)
            { return true; }
        }

        return false;
    }

    /// <summary> アニメーションからのダメージ計算 </summary>
    private void CalculateHP(int value)
    {
        // 死んでる時は計算しない
        if (!this.isAlive) { return; }

        // 回復、ダメージなし
        if (0 == value) { return; }

        // 回復バインドで回復禁止
        if (0 < value && this.buff.isHealBind())
            { return; }

        // HP加算処理
        this.hp += value;

        // 味方の処理
        if (this.isDefender)
        {
            // チュートリアル中は死亡しない
            if (this.btm.isTutorial)
            {
                // CalculateHP ignores dead units, zero values and heals under heal bind. Defenders
                // in the tutorial never go below 1 HP, and their damage and healing count toward
                // sub-missions.
                this.hp = Mathf.Max(this.hp, 1);
            }

            // 被ダメージ、回復
            if (value < 0)
            {
                // Damage counts as a positive amount, so the sign is flipped.
                gm.AddSubAchivement(
                    GameConfig.SubMissionConditionType.Damage, -value);
            }
            else
            {
                gm.AddSubAchivement(
                    GameConfig.SubMissionConditionType.HealUsed, value);
            }
        }

        // 死んでたら
        if (!this.isAlive)
        {
            // コールバックを読んで自身を殺すか死なないか決める(基本的に死ぬ)
            if (this.deadReceiveCall == null || this.deadReceiveCall(this))
            {
                // When death goes ahead, a positive shared id is released through the callback and
                // reset to -1 before DeadAction.
                if(0 < buff.GetSharedId() && sharedRemoveCall != null)
                {
                    sharedRemoveCall(buff.GetSharedId());
                    buff.SetSharedId(-1);
                }
                this.DeadAction();
            }
        }
    }

    /// <summary> ロードマップのアビリティ </summary>
    public void NextFloorAbility()
    { 
        // デバフ除去
        if(_ability.nextMapDispel)
        { this._buff.DebuffReset(); }

        // 回復とか
        this.CalculateHP(_ability.nextMapHeal);

        // チャクラ数計算
        this.AddChakra(_ability.nextMapChakra);
    }
    
    /// <summary>
    /// Does nothing while HP leaves the unit alive. Only the boss body emits the smoke effect; the
    /// sprite, shadow and HUD are hidden and the stand, chakra, buff and heal effects destroyed.
    /// </summary>
    public void DeadAction()
    {
        // 生きてる場合は処理しない
        if (this.isAlive)
            { return; }

        // 死亡煙エフェクト
        if (this.smokeEffectCreate != null && bossParts == BossBase.Parts.Body)
        {
            SpriteEffectController se = smokeEffectCreate();
            GameUtility.SetTransFakeIdentity(se.cacheTrans, controller.cacheTrans);
            se.parentLink = this.controller;
            se.SetPlayEndDestroy(true);
            se.PlayEffect();
        }

        // 本体を非表示
        if (this.controller) 
            { this.controller.SetActive(false); }
        if (this.shadow) 
            { this.shadow.SetActive(false); }
        if (this.hudSprite)
            { this.hudSprite.cachedGameObject.SetActive(false); }

        // エフェクトも一応非表示
        if (this.standEf) 
            { GameObject.Destroy(this.standEf.cacheObject); }
        if (this.chakraEf) 
            { GameObject.Destroy(this.chakraEf.cacheObject); }
        if (this._buffEffect)
            { GameObject.Destroy(this._buffEffect); }
        
        // 回復エフェクトも一応非表示
        if(this.healEf)
            { GameObject.Destroy(this.healEf); }

        this.line_marker.enable = false;
    }

    /// <summary> 脱走時に呼び出し </summary>
    public void EscapeSet()
    {
        // HP is forced to 0 so DeadAction goes ahead; the escape callback runs first.
        this.hp = 0;
        if (this.escapeReceiveCall != null)
            { this.escapeReceiveCall(this); }
        this.DeadAction();
    }

    public void AttachHealEffectFakeTrans(SpriteEffectController effect)
    {
        healEf = effect;
        if (healEf) { healEf.parentLink = controller; }
        // Visibility follows the controller's blind mask, so a heal effect attached during blind
        // starts hidden.
        healEf.SetActive(!controller.IsStateMask(GameBattle.StateColor.Blind));
    }
    
    /// <summary>
    /// Attack data for one attack type: owner, compute setup, area circle and target type.
    /// </summary>
    public class AttackParamInfo
    {
        public CharacterUnit owner;

        public BattleCompute.CharacterUnitCompute compute = new BattleCompute.CharacterUnitCompute();

        public CircleData circle;

        public Skill.TargetType targetType = Skill.TargetType.EnemyAll;

        /// <summary> ターゲットを軸にした探索範囲 </summary>
        public bool rotTarget;

        /// <summary>
        /// True for single-target types, own side or enemy.
        /// </summary>
        public bool isSingle { get { return this.targetType == Skill.TargetType.Mine || this.targetType == Skill.TargetType.Enemy; } }

        /// <summary>
        /// Computes where to centre the area and its rotation. With rotTarget and a nearest target
        /// other than the owner, angle and offset turn toward that target; otherwise the circle's
        /// angle is used and the offset added with y inverted. Example: offset (0, 50) moves the
        /// point by (0, -50).
        /// </summary>
        public void GetSearchPointRot(IEnumerable<CharacterUnit> targets, Vector2 point, out Vector2 search, out float rot)
        {
            if(this.rotTarget)
            {
                CharacterUnit nearTarget = GameUtility.GetNearTarget(point, targets, owner);

                if(nearTarget && nearTarget != owner)
                {
                    float sub = 0f;

                    Vector2 logport = point - nearTarget.mapPosition;
                    // Angle in degrees of the vector from target to point, measured from the +y
                    // axis.
                    sub = Mathf.Atan2(-logport.x, logport.y) * Mathf.Rad2Deg;

                    rot = circle.circleAngle + sub;
                    search = point + GameUtility.VectorRotate(new Vector2(circle.circleOffsetX, circle.circleOffsetY), sub).FlipY();
                    return;
                }
            }

            rot = circle.circleAngle;
            search = point;
            search.x += circle.circleOffsetX;
            search.y -= circle.circleOffsetY;
        }
    }

    /// <summary>
    /// Step object polled each frame; Update returns true when finished.
    /// </summary>
    public interface IUnitData
    {
        bool Update();
    }

    /// <summary>
    /// Phase in 0..1 advanced by GlobalUpdate; shared by every unit.
    /// </summary>
    protected static float oneLoop = 0f;

    /// <summary>
    /// Eased pulse of oneLoop scaled by cPushDispT, used for the gauge addition.
    /// </summary>
    protected static float oneAddLoop = 0f;

    /// <summary>
    /// Shared 0..1 phase of the chakra-max effects; advances only once its rate is known.
    /// </summary>
    protected static float g_SkillMaxEfLoop = 0f;

    /// <summary>
    /// Negative means not yet known; UpdateChakraEffect sets it once from the first max effect's
    /// length.
    /// </summary>
    protected static float g_SkillMaxEfLoopInv = -1f;

    /// <summary>
    /// Call once per frame for all units. oneLoop wraps every second; example: 0.98 plus 0.033
    /// becomes about 0.013.
    /// </summary>
    public static void GlobalUpdate()
    {
        // エフェクトのループ
        oneLoop += Time.deltaTime;
        // A loop rather than one subtraction, so a long frame still lands in 0..1.
        while (1f < oneLoop) { oneLoop -= 1f; }

        oneAddLoop = GameUtility.EaseCircle(oneLoop) * cPushDispT;

        if (0f < g_SkillMaxEfLoopInv)
        {
            g_SkillMaxEfLoop += Time.deltaTime * g_SkillMaxEfLoopInv;
            while (1f < g_SkillMaxEfLoop) { g_SkillMaxEfLoop -= 1f; }
        }
    }

    /// <summary>
    /// Stops every active ink trail and clears the list; also registered as the controller's
    /// ink-off callback.
    /// </summary>
    public void ResetSumiLine()
    {
        this.enableSumiBlur = false;
        foreach (SumiLine sl in this.sumiLines)
            { sl.StopSumiBlur(); }
        this.sumiLines.Clear();
    }

    /// <summary>
    /// Starts a new ink trail from the unit. The height is the head-to-waist distance in screen
    /// units, at least 100, and sets the spacing; with one shot the line starts at y = -2 * height
    /// / 5. Example: height 128 gives -51.2. Lines are reused from the pool before new ones are
    /// created.
    /// </summary>
    public void EmitSumiBlur(SpriteUserSettingManager.SumiData sumiData)
    {
        this.ResetSumiLine();

        // Start位置の調整
        float height = Mathf.Max(100f, (this.HeadPosition.y - this.WaistPosition.y) * gm.ScreenHeight * 0.5f);
        Vector3 scale = Vector3.one;

        // １演出間隔
        float shotPow = height / 5f;
        int shot = 1;
        for (int i = 0; i < shot; i++)
        {
            SumiLine sl = SumiLine.Get();
            if (sl == null)
            {
                // 生成
                sl = gm.CreateSumiLine(ControllerTrans, false);
            }

            Vector3 pos = new Vector3(0f, -2f * shotPow + i * shotPow * Mathf.Pow(UnityEngine.Random.value, 3f), 0f);

            // 開始位置
            Vector2 orizin = gm.GetSumiMapPosition(this);

            sl.cacheTransform.localPosition = pos;
            sl.cacheTransform.localScale = scale;
            sl.SetSumiBlur((SumiLine.SumiType)sumiData.textureNo,
                sumiData.color, 50, orizin,
                sumiData.startWidth, sumiData.endWidth,
                sumiData.splashMin, sumiData.splashMax);
            // Stored so AddSumiBlur can extend them each frame and ResetSumiLine can stop them.
            this.sumiLines.Add(sl);
        }

        // 残像格納
        this.enableSumiBlur = true;
    }

    List<SumiLine> sumiLines = new List<SumiLine>();

    /// <summary>
    /// Called each BattleUpdate while enableSumiBlur is set; extends each trail to the unit's
    /// current ink point, but not while unmounted.
    /// </summary>
    public void AddSumiBlur()
    {
        if (!this.enableSumiBlur) { return; }

        if (!_mount)
        { return; }

        // 残像修正
        foreach (SumiLine sl in this.sumiLines)
        {
            Vector2 orizin = gm.GetSumiMapPosition(this);
            sl.AddSumiBlur(orizin);
        }
    }

    /// <summary>
    /// Tells each target of the controller, other than itself, to draw an ink splash, flipped when
    /// the target stands to the right.
    /// </summary>
    public void SumiDamageSplashCaller(SpriteUserSettingManager.SumiData sumiData)
    {
        if (!controller) { return; }

        SpriteController[] targets = controller.getTargets;
        if (targets == null) { return; }

        foreach (SpriteController sc in targets)
        {
            if (!sc) { continue; }

            // 自分自身は数えない
            if (sc == this.controller) { continue; }

            SpriteUnitController target = sc as SpriteUnitController;
            if (!target) { continue; }

            // 反転を取っておく
            bool isFlipX = (WaistPosition.x - target.owner.WaistPosition.x) < 0f;

            // 飛沫を相手側に通知
            target.SumiDamageSplashTargetCallback(sumiData, isFlipX);
        }
    }

    /// <summary>
    /// Creates a splash line on this unit with a random length in the data's range.
    /// </summary>
    public void SumiDamageSplashTarget(SpriteUserSettingManager.SumiData sumiData, bool isFlipX)
    {
        Transform target = controller.cacheTrans;
        SumiLine sl = this.sumiLineCreate(target, isFlipX);
        sl.SumiWordDamage((SumiLine.SumiType)sumiData.textureNo,
            sumiData.color, sumiData.startWidth, sumiData.endWidth,
            UnityEngine.Random.Range(sumiData.lengthMin, sumiData.lengthMax));
    }

    #region BossSync

    /// <summary>
    /// Makes the foe boss play the given labels in sync with this controller, when a foe boss
    /// exists.
    /// </summary>
    public void BossAnimation(SpriteUserSettingManager.BossData bossData)
    {
        BossUnit boss = this.gm.GetBossUnit(BossBase.Camp.Foe);
        if (boss != null)
        {
            boss.PlaySyncAnim(bossData.startLabel, bossData.endLabel, this.controller);
        }
    }

    /// <summary>
    /// Flashes the foe boss red and shakes it; registered only for boss parts.
    /// </summary>
    public void BossDamage()
    {
        BossUnit boss = this.gm.GetBossUnit(BossBase.Camp.Foe);
        if (boss != null)
        {
            boss.Flash(new Color(0.5f, 0.0f, 0.0f, 0.8f), 15);

            boss.SafeShakeRight(10f, 3, 20);
        }
    }

    #endregion
}
