/*
 * Drives floating battle text (miss, damage, accumulated damage, critical, heal, hit count and
 * status) as timed animations. AddLabel clones a template label and attaches UI objects built by
 * the registered creation callbacks. It also lets earlier labels of the same kind or the same
 * uniqueId react to the newcomer, then calls Start and sets a frame countdown. Each Update walks
 * the list from the end, removes expired labels and turns the remaining frame count into a
 * normalized time. The label's own Update splits that time into phases by integer ratios through
 * GetPhaseTimer. A negative ratio marks a hold point: IsStopPhase stops the countdown there until
 * DisablePause clears enablePause or SkipPhase moves the frame past it.
 */
using UnityEngine;
using System.Collections.Generic;
using GameBattle;

/// <summary>
/// Owns the list of live labels. All animation state lives in the label objects, and the static
/// helpers below convert a label's overall time into per-phase times.
/// </summary>
public class BattleLabelManager : RoutineManagerBase
{
	//--------------------------------------------------------------------------
	// 吹き出しの種類のBase
	//--------------------------------------------------------------------------
	public abstract class BaseLabel
	{
		/// <summary>
		/// Kinds a label reports through GetLabelType. AddLabel, DisablePause and SkipPhase switch
		/// on these values, so kinds not named in those switches (such as BaseLabel and RiseLabel)
		/// get no merging, replacement or pause release.
		/// </summary>
		public enum LabelType
		{
			BaseLabel,					// ベース
			RiseLabel,					// 細かい吹き出し
			MissLabel,					// Missの吹き出し
			DamageLabel,				// ダメージの吹き出し
			CriticalDamageLabel,		// Criticalのダメージ吹き出し
			UniqueDamageLabel,			// 蓄積ダメージの吹き出し
			UniqueSubDamageLabel,		// 蓄積ダメージ(副属性)の吹き出し
			UniqueCriticalDamageLabel,	// 蓄積Criticalダメージの吹き出し
			UniqueSubCriticalDamageLabel,	// 蓄積Criticalダメージ（副属性)の吹き出し
			HealLabel,					// 回復の吹き出し
			ComboLabel,					// コンボの吹き出し
			HitsLabel,					// 多段ヒットの吹き出し
			StatusLabel,				// 状態異常の吹き出し
		}

		/// <summary>
		/// Counter text widget, created by AddLabel only when activateLabel is true. The Start and
		/// Update methods of most subclasses use it without a null check.
		/// </summary>
		public DamageCountLabel label;					// 吹き出しのUIですー
		public UISprite sprite;							// 脇に出すスプライトUIですー
		public TextureString strTex;					// 脇に出すテクスチャー文字UIですー
		/// <summary>
		/// Compared by RemoveUniqueDamageLabelType to find an earlier label; any label type with an
		/// equal id matches.
		/// </summary>
		public int uniqueId;							// ユニークなid;

		/// <summary>
		/// Remaining frames. AddLabel sets it to the requested count plus one, Update decrements it
		/// only while the label advances, and the first Update that finds it at zero or below
		/// removes the label.
		/// </summary>
		public int frame;								// 生存フレーム
		/// <summary>
		/// Frame count passed to AddLabel, kept so GetPhaseFrame can map a phase start back to a
		/// frame value.
		/// </summary>
		public int maxFrame;							// 生存フレーム
		/// <summary>
		/// Equals 1/maxFrame, or 0 when maxFrame is zero or negative; Update multiplies frame by it
		/// to get the normalized time.
		/// </summary>
		public float invFrame;							// 生存フレームの逆数(表示時間の割合を求めるために使用)

		/// <summary>
		/// While true, a negative ratio in the phase table can hold the label in place with its
		/// countdown stopped; once false the label always advances. RemoveUniqueDamageLabelType and
		/// both DisablePause overloads clear it.
		/// </summary>
		public bool enablePause = true;					// ポーズ状態の影響を受ける

		/// <summary>
		/// Relative lengths of consecutive phases. Their absolute values set the durations, and a
		/// negative entry also marks its phase start as a hold point for IsStopPhase.
		/// </summary>
		public abstract int		[]	GetPhaseRatios();			// 各フェーズの生存フレーム比率
		public abstract LabelType	GetLabelType();				// Labelタイプの判定
		/// <summary>
		/// Called with the previous and next normalized time; returning false freezes the frame
		/// counter for this Update.
		/// </summary>
		public abstract bool		IsUpdate(float startT, float endT);	// 処理更新するか判定
		public abstract void		Start();					// 吹き出しの起動確認
		/// <summary>
		/// Receives the normalized time endT in 0..1 and applies position, scale, color and counter
		/// to the UI objects.
		/// </summary>
		public abstract void		Update(float t);			// 処理更新

		//--------------------------------------------------------------------------
		// クローン作成
		//--------------------------------------------------------------------------
		public BaseLabel clone{get{ return MemberwiseClone() as BaseLabel;}}
		//--------------------------------------------------------------------------
		// 指定のフェーズ（１～６）の生存フレームを求める
		//--------------------------------------------------------------------------
		public virtual int GetPhaseFrame(int phase)
		{
			// Finds the normalized start of the phase whose zero-based loop index equals phase,
			// then converts it back to a value for frame. Example: HitsLabel ratios sum to 80 and
			// phase 4 starts at 61/80, so with maxFrame 80 the result is 80 - 61 + 1 = 20. A phase
			// index beyond the table leaves perStartT at 1, giving 1; an empty table returns 0,
			// which makes Update remove the label.
			int frame = 0;
			int[] phaseRatios = GetPhaseRatios();
			if (0 < phaseRatios.Length)
			{
				int ratioTotal = 0;
				for (int i=0; i<phaseRatios.Length; ++i)
				{
					// Absolute values, so a negative hold-marker phase still takes its share of
					// time.
					ratioTotal += Mathf.Abs(phaseRatios[i]);
				}
				float perStartT = 0f;
				float perEndT = 0f;
				int baseRatio = 0;
				for (int i=0; i<phaseRatios.Length; ++i)
				{
					baseRatio += Mathf.Abs(phaseRatios[i]);
					perEndT = baseRatio / (float)ratioTotal;
					if (i == phase)
					{
						break;
					}
					perStartT = perEndT;
				}
				// The +1 mirrors the extra frame AddLabel adds, so the following Update draws endT
				// at (about) this phase's start.
				frame = maxFrame - (int)(maxFrame * perStartT) + 1;
			}
			return frame;
		}
		//--------------------------------------------------------------------------
		// 開放処理
		//--------------------------------------------------------------------------
		public virtual void Destroy()
		{
			// The implicit Unity bool test skips pieces that were never created or are already
			// destroyed. The fields are cleared afterwards, so a second Destroy call does nothing.
			if (label)			GameObject.Destroy(label.cachedGameObject);
			if (sprite)			GameObject.Destroy(sprite.cachedGameObject);
			if (strTex)			GameObject.Destroy(strTex.cachedGameObject);
			label = null;
			sprite = null;
			strTex = null;
		}
		//--------------------------------------------------------------------------
		// フェーズを飛ばす
		//--------------------------------------------------------------------------
		public virtual void SkipPhase()
		{
		}
	}

	//--------------------------------------------------------------------------
	// ヒットの吹き出し
	//--------------------------------------------------------------------------
	public class RiseLabel : BaseLabel
	{
		public float toUp;
		/// <summary>
		/// Base position. Subclasses add offsets to it on every Update instead of accumulating, so
		/// drawing the same t twice gives the same result.
		/// </summary>
		public Vector2 labelP = Vector2.zero;		// 吹き出しのUIの座標ですー

		/// <summary>
		/// One phase covering the whole lifetime: the label rises from labelP by toUp along an
		/// ease-out curve and is never held.
		/// </summary>
		public override int[] GetPhaseRatios()	{ return new int[]{1}; }
		public override LabelType GetLabelType(){ return LabelType.BaseLabel; }
		public override bool IsUpdate(float startT, float endT){ return true; }
		//--------------------------------------------------------------------------
		// 起動時処理
		//--------------------------------------------------------------------------
		public override void Start()
		{
			// Places the label at its base position before the first Update.
			label.cachedTransform.localPosition = labelP;
		}
		//--------------------------------------------------------------------------
		// 更新処理
		//--------------------------------------------------------------------------
		public override void Update(float t)
		{
			label.cachedTransform.localPosition = labelP + (Vector2.up * toUp * GameUtility.EaseOutQuad(t));
		}
		//--------------------------------------------------------------------------
		// 開放処理
		//--------------------------------------------------------------------------
		public override void Destroy()
		{
			base.Destroy();
		}
		//--------------------------------------------------------------------------
		// Labelの幅を取得
		//--------------------------------------------------------------------------
		public float GetLabelWidth()
		{
			return label.labelWidth;
		}
	}

	//--------------------------------------------------------------------------
	// Missの吹き出し
	//--------------------------------------------------------------------------
	public class MissLabel : RiseLabel
	{
		// 各フェーズの比率
		private static readonly int[] cPhaseRatios = new int[]{
			1,	// ポッ
			2,	// フェードアウト,上昇
		};

		/// <summary>
		/// Phases take 1/3 and 2/3 of the lifetime; with no negative entry IsStopPhase never holds
		/// it.
		/// </summary>
		public override int[] GetPhaseRatios()			{ return cPhaseRatios; }
		public override LabelType GetLabelType()		{ return LabelType.RiseLabel; }
		public override bool IsUpdate(float startT, float endT){ return IsStopPhase(startT, endT, GetPhaseRatios()); }
		//--------------------------------------------------------------------------
		// 起動時処理
		//--------------------------------------------------------------------------
		public override void Start()
		{
			base.Start();
			// Opaque white text with a half-transparent black effect color.
			label.color = new Color(1f, 1f, 1f, 1f);
			label.effectColor = new Color(0f, 0f, 0f, 0.5f);
			label.text = "Miss";
		}
		//--------------------------------------------------------------------------
		// 更新処理
		//--------------------------------------------------------------------------
		public override void Update(float t)
		{
			// Alpha is t1 × (1 − t2), so the text fades in over the first third and out over the
			// rest. Position combines a rightward drift of 0.2·toUp, a fixed −toUp offset, a sine
			// rise of up to 0.5·toUp in phase 0 and a cosine term falling from +toUp to 0 in phase
			// 1. At t = 0 these cancel to labelP, at t = 1/3 the text is at labelP + (toUp/15,
			// toUp/2), and at t = 1 it ends at labelP + (0.2, −0.5)·toUp.
			PhaseTimer phaseTimer = GetPhaseTimer(t, GetPhaseRatios());
			float t1 = phaseTimer.times[0];
			float t2 = phaseTimer.times[1];

            Vector2 labelPos     = labelP + (Vector2.right * t * this.toUp * 0.2f) - (Vector2.up * this.toUp * 1f);
			Vector2 labelPPos1   = (Vector2.up * this.toUp) * EaseSin(t1) * 0.5f;
			float alpha			 = t1;
			Vector2 labelPPos2   = (Vector2.up * this.toUp) * EaseCos(t2);
			// Used only as the fade-out factor of alpha; the transform scale is not changed here.
			float scale			 = 1f - t2;
			label.color          = new Color(label.color.r, label.color.g, label.color.b, alpha * scale);
			label.cachedTransform.localPosition = labelPos + labelPPos1 + labelPPos2;
		}
	}

	//--------------------------------------------------------------------------
	// ダメージの吹き出し
	//--------------------------------------------------------------------------
	public class DamageLabel : RiseLabel
	{
		// 各フェーズの比率
		private static readonly int[] cPhaseRatios = new int[]{
			2,	// ポッ, 左右振動
			2,	// 拡大, 上昇
			2,	// 縮小, サイズダウン
			0,	// (色変化)
			0,	// (色変化)
			6,	// フェードアウト
		};
		// 各フェーズの比率
		private static readonly int[] cIncPhaseRatios = new int[]{
			2,	// ポッ, 左右振動
			2,	// 拡大, 上昇
			4,	// 縮小, サイズダウン
			2,	// 色変化
			4,	// フェードアウト, 上昇
			6,	// フェードアウト
		};
		// 各フェーズの比率
		private static readonly int[] cDecPhaseRatios = new int[]{
			2,	// ポッ, 左右振動
			2,	// 拡大, 上昇
			4,	// 縮小, サイズダウン
			4,	// 色変化
			0,	// (魔法陣の回転が5/12になる 非活性ならここに該当する)
			6,	// フェードアウト
		};

		/// <summary>
		/// Value the counter counts up to during phase 0.
		/// </summary>
		public int fromDamage;
		/// <summary>
		/// Target value. Start replaces it with toDamage − fromDamage, and from then on its sign
		/// picks the phase table, the tint and the final direction of movement.
		/// </summary>
		public int toDamage;
		public Color color = GameUtility.cPurple;
		/// <summary>
		/// Base scale multiplied into every frame's scale.
		/// </summary>
		public float rootScale = 0.9f;

		/// <summary>
		/// An increase selects the 20-unit table with a 4-unit yellow phase, a decrease the 18-unit
		/// table with a 4-unit gray phase, and no change the 12-unit table whose color phases have
		/// zero length. This runs after Start, so it sees the difference rather than the target.
		/// </summary>
		public override int[] GetPhaseRatios()			{ return (toDamage > 0) ? cIncPhaseRatios : (toDamage < 0) ? cDecPhaseRatios : cPhaseRatios; }
		public override LabelType GetLabelType()		{ return LabelType.DamageLabel; }
		public override bool IsUpdate(float startT, float endT){ return IsStopPhase(startT, endT, GetPhaseRatios()); }
		//--------------------------------------------------------------------------
		// 起動時処理
		//--------------------------------------------------------------------------
		public override void Start()
		{
			label.color = color;
			label.counter = fromDamage;
			// Random offset. EaseRotate keeps each component in 0..1, so the base moves by 0 to 30
			// on each axis.
			labelP += EaseRotate(Random.Range(0f, 360f)) * 30f;
			// From here toDamage holds the change; for example, from 100 to 80 gives −20, which
			// selects the decrease table and the gray tint.
			toDamage = toDamage - fromDamage;
		}
		//--------------------------------------------------------------------------
		// 更新処理
		//--------------------------------------------------------------------------
		public override void Update(float t)
		{
			// Reads phases 0, 1, 3 and 5; phases 2 and 4 only add time. The counter is
			// fromDamage·t1 + change·t3, counting up to fromDamage in phase 0 and then to the
			// target in phase 3. Scale shrinks from 2 to 1 in phase 0 and gains up to 10% in phase
			// 1. For an increase it also pulses from 1.5 to 1, but only while inside phase 3.
			PhaseTimer phaseTimer = GetPhaseTimer(t, GetPhaseRatios());
			float t1 = phaseTimer.times[0];
			float t2 = phaseTimer.times[1];
			float t3 = phaseTimer.times[3];
			float t4 = phaseTimer.times[5];
			bool  t3in = phaseTimer.inPhase[3];

			int        dmg1      = (int)(this.fromDamage * Mathf.Clamp01(t1));
			float      rScale1   = 1f + EaseCos(t1);
			float      rScale2   = 1f + GameUtility.EaseCircle(t2) * 0.1f;
			int        dmg2      = (int)(this.toDamage   * Mathf.Clamp01(t3));
			Color      color     = this.color;
			float      cScale    = 1f;
			// Gray tint for a decrease and yellow for an increase; no change keeps the base color.
			if      (toDamage < 0){
				color		 = Color.Lerp(this.color, Color.gray, t3);
			}else if(toDamage > 0){
				color        = Color.Lerp(this.color, Color.yellow, t3);
				cScale       = 1f + EaseCos(t3) * ((t3in) ? 0.5f : 0f);
			}
			Vector2    labelPPos;
			// In the last phase a decrease sinks by half of toUp while other cases rise by the
			// full toUp; alpha falls to 0 over the same phase.
			if      (toDamage < 0){
				labelPPos = this.labelP + (Vector2.down * this.toUp * GameUtility.EaseOutQuad(t4) * 0.5f);
			}else{
				labelPPos = this.labelP + (Vector2.up   * this.toUp * GameUtility.EaseOutQuad(t4));
			}
			color.a               = 1f - t4;
			label.color           = color;
			label.counter         = dmg1 + dmg2;
			label.cachedTransform.localPosition = labelPPos;
			label.cachedTransform.localScale = Vector3.one * this.rootScale * rScale1 * rScale2 * cScale;
		}
	}

	//--------------------------------------------------------------------------
	// ダメージの吹き出し(蓄積系ダメージ見本)
	//--------------------------------------------------------------------------
	public abstract class BaseUniqueDamageLabel : RiseLabel
	{
		public int fromDamage;
		public int toDamage;

		public bool isAdd;

		//--------------------------------------------------------------------------
		// 蓄積対象のLabelTypeか判定
		//--------------------------------------------------------------------------
		public abstract bool IsOverrideLabelType(LabelType labelType);

		//--------------------------------------------------------------------------
		// 蓄積用のダメージ追加
		//--------------------------------------------------------------------------
		public void AddDamage(BaseLabel label)
		{
			// Only accumulated-damage labels contribute. Once the other label's Start has turned
			// its toDamage into a difference, its fromDamage + toDamage is its final value. That
			// value becomes this label's start and is also added to this label's toDamage.
			if(label is BaseUniqueDamageLabel) {
				BaseUniqueDamageLabel dmgLabel = (BaseUniqueDamageLabel)label;
				int damage = dmgLabel.fromDamage + dmgLabel.toDamage;
				this.fromDamage = damage;
				this.toDamage += damage;
				this.isAdd = true;
			}
		}
	}

	//--------------------------------------------------------------------------
	// メイン属性のダメージの吹き出し
	//--------------------------------------------------------------------------
	public class UniqueDamageLabel : BaseUniqueDamageLabel
	{
		// 各フェーズの比率
		private static readonly int[] cPhaseRatios = new int[]{
			2,	// ポッ, 左右振動
			2,	// 拡大, 上昇, エフェクト表示
			2,	// 縮小, サイズダウン
			0,	// (ダメージ表示)
			8,	// ダメージ表示
			6,	// フェードアウト
			4,	// 上昇
		};
		// 各フェーズの比率
		private static readonly int[] cDiffPhaseRatios = new int[]{
			2,	// ポッ, 左右振動
			2,	// 拡大, 上昇, エフェクト表示
			2,	// 縮小, サイズダウン
			4,	// ダメージ表示
			8,	// ダメージ表示
			6,	// フェードアウト
			0,	// (上昇)
		};

		public Color color		= Color.red;
		public float rootScale	= 1f;

		/// <summary>
		/// Both tables total 24. With no change, damage phase 3 has zero length and 4 units of
		/// trailing time follow the fade. With a change, phase 3 gets 4 units to count to the new
		/// value. This is read after Start, so toDamage is the difference.
		/// </summary>
		public override int[] GetPhaseRatios()						{ return (toDamage == 0) ? cPhaseRatios : cDiffPhaseRatios; }
		public override LabelType GetLabelType()					{ return LabelType.UniqueDamageLabel; }
		public override bool IsUpdate(float startT, float endT)		{ return IsStopPhase(startT, endT, GetPhaseRatios()); }
		//--------------------------------------------------------------------------
		// 蓄積対象のLabelTypeか判定
		//--------------------------------------------------------------------------
		public override bool IsOverrideLabelType(LabelType labelType)
		{
			// Main-attribute normal and critical types count as one group.
			switch(labelType) {
			case LabelType.UniqueDamageLabel:
			case LabelType.UniqueCriticalDamageLabel:
				return true;
			}
			return false;
		}
		//--------------------------------------------------------------------------
		// 起動時処理
		//--------------------------------------------------------------------------
		public override void Start()
		{
			// label.color takes the field's value before the branch below replaces it; the new
			// color reaches the widget in the first Update.
			label.color = color;
			label.counter = fromDamage;
			// Examples: from 100 to 150 gives +50, so cDamageTColor at scale 1. Going to 60 gives
			// −40, so cDamageRColor at 0.8. Unchanged gives 0, so cDamageNColor at 0.9.
			toDamage = toDamage - fromDamage;
			if(toDamage > 0) {
				color = GameUtility.cDamageTColor;
				rootScale = 1f;
			}else if(toDamage < 0){
				color = GameUtility.cDamageRColor;
				rootScale = 0.8f;
			}else{
				color = GameUtility.cDamageNColor;
				rootScale = 0.9f;
			}
		}
		//--------------------------------------------------------------------------
		// 更新処理
		//--------------------------------------------------------------------------
		public override void Update(float t)
		{
			// Same curves as DamageLabel without a direction tint: phase 3 counts the difference
			// and pulses scale from 1.4 to 1, and phase 5 rises by toUp while alpha goes to 0. On
			// the no-change table phase 3 has zero length, so t3 jumps from 0 to 1 and inPhase[3]
			// is true only when t sits exactly on that point.
			PhaseTimer phaseTimer = GetPhaseTimer(t, GetPhaseRatios());
			float t1 = phaseTimer.times[0];
			float t2 = phaseTimer.times[1];
			float t3 = phaseTimer.times[3];
			float t4 = phaseTimer.times[5];
			bool  t3in = phaseTimer.inPhase[3];

			int        dmg1      = (int)(this.fromDamage * Mathf.Clamp01(t1));
			float      rScale1   = 1f + EaseCos(t1);
			float      rScale2   = 1f + GameUtility.EaseCircle(t2) * 0.1f;
			int        dmg2      = (int)(this.toDamage   * Mathf.Clamp01(t3));
			Color      color     = this.color;
			float      cScale    = 1f;

			cScale       = 1f + EaseCos(t3) * ((t3in) ? 0.4f : 0f);
			Vector2    labelPPos = this.labelP + (Vector2.up * this.toUp * GameUtility.EaseOutQuad(t4));
			color.a               = 1f - t4;
			label.color           = color;
			label.counter         = dmg1 + dmg2;
			label.cachedTransform.localPosition = labelPPos;
			label.cachedTransform.localScale = Vector3.one * this.rootScale * rScale1 * rScale2 * cScale;
		}
		//--------------------------------------------------------------------------
		// フレーム
		//--------------------------------------------------------------------------
		public override void SkipPhase()
		{
			// Jumps to the start of fade-out phase 5. For a 24-frame label that is 14/24 on the
			// no-change table (frame 24 − 14 + 1 = 11) and 18/24 with a change (frame 7).
			frame = GetPhaseFrame(5);
		}
	}

	//--------------------------------------------------------------------------
	// サブ属性のダメージの吹き出し
	//--------------------------------------------------------------------------
	public class UniqueSubDamageLabel : UniqueDamageLabel
	{
		/// <summary>
		/// Reuses all of UniqueDamageLabel's animation; only the reported type and the grouping
		/// differ.
		/// </summary>
		public override LabelType GetLabelType() { return LabelType.UniqueSubDamageLabel; }

		//--------------------------------------------------------------------------
		// 蓄積対象のLabelTypeか判定
		//--------------------------------------------------------------------------
		public override bool IsOverrideLabelType(LabelType labelType)
		{
			// Sub-attribute normal and critical types form their own group, separate from the main
			// ones.
			switch(labelType) {
			case LabelType.UniqueSubDamageLabel:
			case LabelType.UniqueSubCriticalDamageLabel:
				return true;
			}
			return false;
		}
	}

	//--------------------------------------------------------------------------
	// Criticaのダメージの吹き出し
	//--------------------------------------------------------------------------
	public class UniqueCriticalDamageLabel : BaseUniqueDamageLabel
	{
		// 各フェーズの比率
		private static readonly int[] cPhaseRatios = new int[]{
			4,	// ポッ, 左右振動, Criticalの文章登場
			5,	// 縮小, Criticalの文章退場
			0,	// (ダメージの表示)
			5,	// ダメージの表示
			6,	// フェードアウト, 上昇
		};
		
		// 各フェーズの比率
		private static readonly int[] cDiffPhaseRatios = new int[]{
			4,	// ポッ, 左右振動, Criticalの文章登場
			3,	// 縮小, Criticalの文章退場
			4,	// ダメージの表示
			3,	// ダメージの表示
			6,	// フェードアウト, 上昇
		};

		public Color color		= Color.red;
		public float rootScale	= 1f;

		/// <summary>
		/// Both tables total 20. Phase 2 counts the change and has zero length when there is none,
		/// and phase 4 fades and rises; the shown Update reads no time from phases 1 and 3.
		/// </summary>
		public override int[] GetPhaseRatios()						{ return (toDamage == 0) ? cPhaseRatios : cDiffPhaseRatios; }
		public override LabelType GetLabelType()					{ return LabelType.UniqueCriticalDamageLabel; }
		public override bool IsUpdate(float startT, float endT)		{ return IsStopPhase(startT, endT, GetPhaseRatios()); }
		//--------------------------------------------------------------------------
		// 蓄積対象のLabelTypeか判定
		//--------------------------------------------------------------------------
		public override bool IsOverrideLabelType(LabelType labelType)
		{
			switch(labelType) {
			case LabelType.UniqueDamageLabel:
			case LabelType.UniqueCriticalDamageLabel:
				return true;
			}
			return false;
		}
		//--------------------------------------------------------------------------
		// 起動時処理
		//--------------------------------------------------------------------------
		public override void Start()
		{
			// As in UniqueDamageLabel, the widget gets the old color here and the chosen one from
			// the first Update; rootScale is left as set on the template.
			label.color = color;
			label.counter = fromDamage;
			toDamage = toDamage - fromDamage;
			if(toDamage > 0) {
				color = GameUtility.cDamageTColor;
			}else if(toDamage < 0){
				color = GameUtility.cDamageRColor;
			}else{
				color = GameUtility.cDamageNColor;
			}
			// The critical caption is optional: it is set up only when AddLabel created strTex,
			// and it sits 70 units above labelP at z −1.
			if(strTex) {
				strTex.fileName = "critical_txt";
				strTex.SetTexture(ResourceManager.ShaderFormat.RGBA);
				strTex.cachedTransform.localPosition = new Vector3(this.labelP.x, this.labelP.y + 70f, -1f);
			}
		}
		//--------------------------------------------------------------------------
		// 更新処理
		//--------------------------------------------------------------------------
		public override void Update(float t)
		{
			// The number is scaled by GameUtility.Lerp from 3 to 0.8 over phase 0 and shows
			// fromDamage at once. Once phase 2 starts, a decrease moves from 0.8 toward 0.7
			// (EaseInBack) and an increase toward 0.9 (EaseOutBack) while the counter moves to the
			// target. Phase 4 fade and rise follow EaseOutQuad instead of linear time.
			PhaseTimer phaseTimer = GetPhaseTimer(t, GetPhaseRatios());
			float t1 = phaseTimer.times[0];
			float t3 = phaseTimer.times[2];
			float t5 = GameUtility.EaseOutQuad(phaseTimer.times[4]);

			float      rScale1 =  GameUtility.Lerp(3f, 0.8f, t1);
			int        dmg2    = (int)(this.toDamage   * Mathf.Clamp01(t3));
			if(0 < t3) {
				if(toDamage < 0) {
					rScale1  = GameUtility.Lerp(0.8f, 0.7f, GameUtility.EaseInBack (Mathf.Clamp01(t3)));
				}else if(toDamage > 0) {
					rScale1  = GameUtility.Lerp(0.8f, 0.9f, GameUtility.EaseOutBack(Mathf.Clamp01(t3)));
				}
			}
			Vector2    labelPPos = this.labelP + (Vector2.up * this.toUp * t5);
			color.a               = 1f - t5;
			label.color           = color;
			label.counter         = fromDamage + dmg2;
			label.cachedTransform.localScale    = Vector3.one * (rScale1 * this.rootScale);
			label.cachedTransform.localPosition = labelPPos;
			// Rotation is reset on every frame.
			label.cachedTransform.localRotation = Quaternion.identity;

			// The caption scales from 1.5 to 1 during phase 0 and fades together with the number.
			if(strTex) {
				float rScale1txt =  1f + EaseCos(t1) * 0.5f;
				float alpha = 1f - t5;
				strTex.color = new Color(1f, 1f, 1f, alpha);
				strTex.cachedTransform.localScale = Vector3.one * rScale1txt;
			}
		}
	}

	//--------------------------------------------------------------------------
	// サブ属性のCriticalダメージの吹き出し
	//--------------------------------------------------------------------------
	public class UniqueSubCriticalDamageLabel : UniqueCriticalDamageLabel
	{
		/// <summary>
		/// Reuses the critical animation; only the reported type and the sub-attribute grouping
		/// differ.
		/// </summary>
		public override LabelType GetLabelType() { return LabelType.UniqueSubCriticalDamageLabel; }
		//--------------------------------------------------------------------------
		// 蓄積対象のLabelTypeか判定
		//--------------------------------------------------------------------------
		public override bool IsOverrideLabelType(LabelType labelType)
		{
			switch(labelType) {
			case LabelType.UniqueSubDamageLabel:
			case LabelType.UniqueSubCriticalDamageLabel:
				return true;
			}
			return false;
		}
	}

	//--------------------------------------------------------------------------
	// 回復の吹き出し
	//--------------------------------------------------------------------------
	public class HealLabel : RiseLabel
	{
		// 各フェーズの比率
		private static readonly int[] cPhaseRatios = new int[]{
			1,	// ポット出る,右に拡大
			1,	// 通常サイズ
			6,	// フェードアウト, 上昇
		};
		
		/// <summary>
		/// Amount the counter counts up to during the first phase.
		/// </summary>
		public int heal;

		/// <summary>
		/// Shares of 1/8, 1/8 and 6/8 of the lifetime, with no hold point.
		/// </summary>
		public override int[] GetPhaseRatios()			{ return cPhaseRatios; }
		public override LabelType GetLabelType()		{ return LabelType.HealLabel; }
		public override bool IsUpdate(float startT, float endT){ return IsStopPhase(startT, endT, GetPhaseRatios()); }
		//--------------------------------------------------------------------------
		// 起動時処理
		//--------------------------------------------------------------------------
		public override void Start()
		{
			// base.Start puts the label at labelP before Update takes over.
			base.Start();
			label.counter = heal;
			label.color = healColor;
		}
		//--------------------------------------------------------------------------
		// 更新処理
		//--------------------------------------------------------------------------
		public override void Update(float t)
		{
			// In phase 0 the counter counts up to heal while scale grows from 0.8 to 1.0. Phase 1
			// is not read, so the label just stays put. In phase 2 it rises by toUp, gains up to
			// 10% scale and fades; for example, at t = 0.625 phase 2 is half done, so alpha is
			// 0.5.
			PhaseTimer phaseTimer = GetPhaseTimer(t, GetPhaseRatios());
			float t1 = phaseTimer.times[0];
			float t3 = phaseTimer.times[2];

			int        dmg      = (int)(this.heal * Mathf.Clamp01(t1));
			float      rScale1   = 0.8f + EaseSin(t1) * 0.2f;
			float      rScale2   = 1f + GameUtility.EaseCircle(t3) * 0.1f;
			Vector2    labelPPos = this.labelP + (Vector2.up * this.toUp * GameUtility.EaseOutQuad(t3));
			Color      color     = new Color(label.color.r, label.color.g, label.color.b, 1f-t3);
			this.label.color = color;
			this.label.counter         = dmg;
			this.label.cachedTransform.localPosition = labelPPos;
			this.label.cachedTransform.localScale = Vector3.one * rScale1 * rScale2;
		}
	}

	//--------------------------------------------------------------------------
	// コンボの吹き出し
	//--------------------------------------------------------------------------
	public class HitsLabel : RiseLabel
	{
		// 各フェーズの比率
		private static readonly int[] cPhaseRatios = new int[]{
			1,  // 見やすく表示するためのポッ
			9,	// シーキング, 下からニョキっと上昇
			50, // 文言が出ている間（一定時間になっても動作しないように途中下がlるような動きを入れる)
			-1, // 縮小
			1,  // テクスチャを出す
			9,	// テクスチャの振動
			9,	// シーキング,上昇しながら消える
		};

		/// <summary>
		/// Number written to the counter in Start.
		/// </summary>
		public int hits;
		public Vector2 spriteP = Vector2.zero;		// 脇に出すスプライトUIの座標ですー

		/// <summary>
		/// The ratios sum to 80. The −1 at index 3 makes the start of phase 3 (60/80 = 0.75) a hold
		/// point. While enablePause is true the countdown stops there and the same frame is redrawn
		/// until DisablePause or SkipPhase.
		/// </summary>
		public override int[] GetPhaseRatios()			{ return cPhaseRatios; }
		public override LabelType GetLabelType()		{ return LabelType.HitsLabel; }
		public override bool IsUpdate(float startT, float endT){ return IsStopPhase(startT, endT, GetPhaseRatios()); }
		//--------------------------------------------------------------------------
		// 起動時処理
		//--------------------------------------------------------------------------
		public override void Start()
		{
			// Requires the six-argument AddLabel with activateStrTex set, because strTex is used
			// here and in Update without a null check.
			base.Start();
			label.counter = hits;
			label.color = hitsColor;
			label.countSet = false;
			strTex.fileName   = "ani_Hits";
			strTex.SetTexture(ResourceManager.ShaderFormat.RGBA);
			label.cachedTransform.localPosition = labelP;
			strTex. cachedTransform.localPosition = spriteP;
		}
		//--------------------------------------------------------------------------
		// 更新処理
		//--------------------------------------------------------------------------
		public override void Update(float t)
		{
			// Vertical stretch only. A first pulse peaks at 2.1× at the end of phase 0 and decays
			// through phase 1. A second pulse of up to 3× in phases 4–5 applies to both the number
			// and the caption. The label is shifted left by half its width on every frame, and
			// phases 2, 3 and 6 change nothing here.
			PhaseTimer phaseTimer = GetPhaseTimer(t, GetPhaseRatios());
			float t1 = phaseTimer.times[0];
			float t2 = phaseTimer.times[1];
			float t5 = phaseTimer.times[4];
			float t6 = phaseTimer.times[5];

			Vector2    labelPPos = new Vector2(this.labelP.x - GetLabelWidth() * 0.5f	, this.labelP.y);
			float      rScale1   = EaseSin(t1);
			float      rScale2   = EaseCos(t2);
			float      rScale3   = EaseSin(t5);
			float      rScale4   = EaseCos(t6);
			Vector3    vScale    = new Vector3(1f, 1f + rScale1 * rScale2 * 1.1f + rScale3 * rScale4 * 2f, 1f);
			Vector3    vScale2   = new Vector3(1f, 1f + rScale3 * rScale4 * 2f, 1f);
			this.label.cachedTransform.localPosition = labelPPos;
			this.label.cachedTransform.localScale    = vScale;
			this.strTex.cachedTransform.localScale       = vScale2;
		}
		//--------------------------------------------------------------------------
		// 開放処理
		//--------------------------------------------------------------------------
		public override void Destroy()
		{
			base.Destroy();
		}
		//--------------------------------------------------------------------------
		// フレーム
		//--------------------------------------------------------------------------
		public override void SkipPhase()
		{
			// Jumps to phase 4, just past the hold point; with maxFrame 80 that is frame 20 (see
			// GetPhaseFrame).
			frame = GetPhaseFrame(4);
		}
	}

	//--------------------------------------------------------------------------
	// ステータス変化の吹き出し
	//--------------------------------------------------------------------------
	public class StatusLabel : RiseLabel
	{
		/// <summary>
		/// Text written to the widget in Start.
		/// </summary>
		public string text = string.Empty;
		//--------------------------------------------------------------------------
		// Labelタイプの判定
		//--------------------------------------------------------------------------
		public override LabelType GetLabelType()
		{
			return LabelType.StatusLabel;
		}
		//--------------------------------------------------------------------------
		// 起動時処理
		//--------------------------------------------------------------------------
		public override void Start()
		{
			// Uses RiseLabel's single phase and Update, which moves the label but never touches
			// scale, so the 0.6 scale set here stays for the whole life.
			base.Start();
			label.color = new Color(1f, 1f, 1f, 1f);
			label.effectColor = new Color(0f, 0f, 0f, 1f);
			label.text = text;
			label.cachedTransform.localScale = Vector3.one * 0.6f;
		}
	}

	// コール
	public delegate DamageCountLabel CreateDCLabel(bool idHud);
	/// <summary>
	/// Null until SetCreateDCLabelCall; AddLabel invokes it without a check whenever activateLabel
	/// is true.
	/// </summary>
	private CreateDCLabel createUICall = null;
	public delegate UISprite CreateDCSprite();
	private CreateDCSprite createSpriteCall = null;
	public delegate TextureString CreateTextureString(bool idHud);
	private CreateTextureString createStrTexCall = null;
	/// <summary>
	/// Live labels in insertion order. Every loop that may remove entries walks the list backwards
	/// so RemoveAt does not skip elements.
	/// </summary>
	private List<BaseLabel> labels = new List<BaseLabel>();

	//--------------------------------------------------------------------------
	// フェーズ情報
	//--------------------------------------------------------------------------
	public class PhaseTimer
	{
		public float[] times;		// 各フェーズの経過ｔ
		/// <summary>
		/// A time exactly on a boundary counts as inside both neighbouring phases.
		/// </summary>
		public bool []  inPhase;	// 各フェーズの範囲内ならtrue
	}

	// 各属性の色
	private static readonly Color healColor	= new Color32(0, 246, 180, 255);
	private static readonly Color hitsColor = new Color32(255, 255, 255, 255);

	//--------------------------------------------------------------------------
	// 角を滑らかにする
	//--------------------------------------------------------------------------
	public static float EaseRoundQuad(float t)
	{
		// The argument rises from 0 to 1 over the first half of t and falls from 1 to 0 over the
		// second half, giving a there-and-back curve.
		return (t < 0.5f) ? GameUtility.EaseInQuad(t*2f) : GameUtility.EaseInQuad(1f - (t - 0.5f)*2f);
	}
	//--------------------------------------------------------------------------
	// sin(0～1)
	//--------------------------------------------------------------------------
	public static float EaseSin(float t)
	{
		// Goes from 0 to 1 as t goes from 0 to 1, starting fast and finishing slowly.
		return Mathf.Sin(t * Mathf.PI * 0.5f);
	}
	//--------------------------------------------------------------------------
	// cos(0～1)
	//--------------------------------------------------------------------------
	public static float EaseCos(float t)
	{
		// Goes from 1 to 0 as t goes from 0 to 1; used for pulses that start at full strength.
		return Mathf.Cos(t * Mathf.PI * 0.5f);
	}
	//--------------------------------------------------------------------------
	// 円周※表現
	//--------------------------------------------------------------------------
	public static Vector2 EaseRotate(float t)
	{
		// Point on a circle of radius 0.5 centred at (0.5, 0.5), one turn per unit of t: t = 0
		// gives (0, 0.5) and t = 0.25 gives (0.5, 0). Each component stays in 0..1.
		float x = -Mathf.Cos(t * 2f * Mathf.PI) * 0.5f + 0.5f;
		float y = -Mathf.Sin(t * 2f * Mathf.PI) * 0.5f + 0.5f;
		return new Vector2(x, y);
	}

	//--------------------------------------------------------------------------
	// 吹き出しを追加
	//--------------------------------------------------------------------------
	public void AddLabel(BaseLabel label, int frame, bool activateLabel, bool activateSprite){ AddLabel(label, frame, activateLabel, activateSprite, false, false); }
	/// <summary>
	/// Forms without a caption texture; this one forwards the HUD flag.
	/// </summary>
	public void AddLabel(BaseLabel label, int frame, bool activateLabel, bool activateSprite, bool labelHud){ AddLabel(label, frame, activateLabel, activateSprite, false, labelHud); }
	/// <summary>
	/// The six-argument form does the work; a null label is ignored.
	/// </summary>
	public void AddLabel(BaseLabel label, int frame, bool activateLabel, bool activateSprite, bool activateStrTex, bool labelHud)
	{
		// The passed label serves as a template: a shallow clone is stored, so the caller's object
		// is not added. Any UI references not replaced below stay shared with the template.
		if(label != null) {
			// 同じデザインの吹き出しを別管理しないように共通をまとめる
			label = label.clone;
			// 吹き出しの種類で初期化を行う
			if(activateLabel) {
				// Throws if the matching callback was never registered.
				label.label = createUICall(labelHud);
				label.label.cachedGameObject.SetActive(true);
			}
			if(activateSprite) {
				label.sprite = createSpriteCall();
				label.sprite.cachedGameObject.SetActive(true);
			}
			if(activateStrTex) {
				label.strTex = createStrTexCall(labelHud);
				label.strTex.cachedGameObject.SetActive(true);
			}
			// 同属性の吹き出しを整理する
			BaseLabel.LabelType labelType = label.GetLabelType();
			// For accumulated-damage labels, an earlier label with the same uniqueId stops
			// holding. Combo and hit labels instead replace every existing label of the same type
			// and destroy its UI at once. This runs before Start, so Start sees any shifted
			// labelP.
			switch(label.GetLabelType()) {
			case BaseLabel.LabelType.UniqueDamageLabel:
			case BaseLabel.LabelType.UniqueSubDamageLabel:
			case BaseLabel.LabelType.UniqueCriticalDamageLabel:
			case BaseLabel.LabelType.UniqueSubCriticalDamageLabel:
				RemoveUniqueDamageLabelType(label);
				break;
			case BaseLabel.LabelType.ComboLabel:
			case BaseLabel.LabelType.HitsLabel:
				for(int i=labels.Count - 1; i>=0; --i) {
					BaseLabel dmgLabel = labels[i];
					if(dmgLabel.GetLabelType() == labelType) {
						labels.RemoveAt(i);
						dmgLabel.Destroy();
					}
				}
				break;
			}
			// 更新に必要なものをここでまとめて処理
			label.Start();
			// Example: frame 10 gives maxFrame 10, invFrame 0.1 and a stored frame of 11. The
			// first Update computes startT = endT = 0 and draws t = 0, and the eleventh draws t =
			// 1 before the next one removes the label. A frame of 0 or less gives invFrame 0, so
			// its single Update draws t = 1.
			label.frame = frame;
			label.maxFrame = frame;
			label.invFrame = (label.frame <= 0) ? 0f : (1f/label.frame);
			label.frame += 1;
			this.labels.Add(label);
		}
	}
	//--------------------------------------------------------------------------
	// 蓄積ダメージの吹き出しを削除
	//--------------------------------------------------------------------------
	public void RemoveUniqueDamageLabelType(BaseLabel label)
	{
		// Scans newest first for a label with the same uniqueId. The first match that is still
		// holding has enablePause cleared so it runs out, and the new label's base position moves
		// 100 units in a random direction. Labels already released are passed over, and nothing is
		// removed from the list. The new label is not in the list yet, so it cannot match itself.
		if(label is BaseUniqueDamageLabel) {
			BaseUniqueDamageLabel dmgLabel = (BaseUniqueDamageLabel)label;
			for(int i=labels.Count - 1; i>=0; --i) {
				BaseLabel checkLabel = labels[i];
				if(checkLabel.uniqueId == dmgLabel.uniqueId && checkLabel.enablePause) {
					checkLabel.enablePause = false;
					float θ = Random.value * 2f * Mathf.PI;
					dmgLabel.labelP.x += Mathf.Sin (θ) * 100f;
					dmgLabel.labelP.y += Mathf.Cos (θ) * 100f;
					break;
				}
			}
		}
	}
	//--------------------------------------------------------------------------
	// 初期化処理
	//--------------------------------------------------------------------------
	public void Initialize()
	{
	}
	//--------------------------------------------------------------------------
	// 吹き出しのLabel生成用のコールの登録をしますー
	//--------------------------------------------------------------------------
	public void SetCreateDCLabelCall(CreateDCLabel callback)
	{
		this.createUICall = callback;
	}
	//--------------------------------------------------------------------------
	// 吹き出しのSprite生成用のコールの登録をしますー
	//--------------------------------------------------------------------------
	public void SetCreateDCSpriteCall(CreateDCSprite callback)
	{
		this.createSpriteCall = callback;
	}
	//--------------------------------------------------------------------------
	// 吹き出しのテクスチャー文字生成用のコールの登録をしますー
	//--------------------------------------------------------------------------
	public void SetCreateTextureStringCall(CreateTextureString callback)
	{
		this.createStrTexCall = callback;
	}
	//--------------------------------------------------------------------------
	// 更新処理
	//--------------------------------------------------------------------------
	public void Update()
	{
		// Walks backwards so removals keep indices valid. A label whose frame reached 0 is removed
		// and destroyed here, one Update after its final draw.
		for(int i=labels.Count - 1; i>=0; --i) {
			BaseLabel label = labels[i];
			if(label.frame <= 0) {
				labels.RemoveAt(i);
				label.Destroy();
			}else{
				// カウントは必ず処理
				if(label.label) {
					label.label.UpdateCounter();
				}

				// startT equals the time drawn on the previous advance and endT the time for this
				// one, both clamped to 0..1.
				float startT = Mathf.Clamp01(1f - label.frame                * label.invFrame);
				float endT   =        1f - Mathf.Clamp01(( label.frame - 1) * label.invFrame);

				// A held label (IsUpdate false and enablePause true) is redrawn at the same endT
				// without decrementing frame, so the next Update sees the same times again.
				if(label.IsUpdate(startT, endT) || (!label.enablePause)) {
					label.frame--;
					label.Update(endT);
				}else{
					label.Update(endT);
				}
			}
		}
	}
	//--------------------------------------------------------------------------
	// 開放処理
	//--------------------------------------------------------------------------
	public void Destroy()
	{
		// Destroys every label's UI objects and empties the list; the manager can still accept new
		// labels afterwards.
		foreach(BaseLabel label in labels)
		{
			label.Destroy();
		}
		labels.Clear();
	}
	//--------------------------------------------------------------------------
	// 経過ｔから各フェーズの経過ｔを求める
	//--------------------------------------------------------------------------
	private static PhaseTimer GetPhaseTimer(float t, int[] phaseRatios)
	{
		// Splits normalized time t into one local 0..1 time per phase, with lengths proportional
		// to the absolute ratios. Example with HealLabel's {1, 1, 6} and t = 0.5: boundaries at
		// 0.125 and 0.25 give times {1, 1, 0.333} and inPhase {false, false, true}. An empty table
		// yields empty arrays.
		PhaseTimer phaseTimer = new PhaseTimer();
		List<float> tlist = new List<float>();
		List<bool> inlist = new List<bool>();
		int         len   = phaseRatios.Length;
		if(0 < len) {
			int ratioTotal = 0;
			for(int i=0; i<len; ++i) {
				ratioTotal += Mathf.Abs(phaseRatios[i]);
			}
			float perStartT = 0f;
			int baseRatio = 0;
			float invTotal = 1f / ratioTotal;
			for(int i=0; i<len; ++i) {
				baseRatio += Mathf.Abs(phaseRatios[i]);
				float perEndT = baseRatio * invTotal;
				tlist.Add(CalculatePhaseT(t, perStartT, perEndT));
				inlist.Add(t >= perStartT && t <= perEndT);
				perStartT   = perEndT;
			}
		}
		phaseTimer.times   = tlist.ToArray();
		phaseTimer.inPhase = inlist.ToArray();
		return phaseTimer;
	}
	//--------------------------------------------------------------------------
	// 全体の経過ｔ の中で、各フェーズの経過ｔでフェーズが実行可能か調べる
	//--------------------------------------------------------------------------
	private static bool IsStopPhase(float startT, float endT, int[] phaseRatios)
	{
		// Returns false only when the step from startT to endT reaches the start of a
		// negative-ratio phase from before it (startT < boundary ≤ endT). For HitsLabel the
		// boundary is 0.75: a step from 0.74 to 0.7525 holds, while a step starting at 0.75 or
		// later does not. Tables without negative entries always return true.
		int         len   = phaseRatios.Length;
		if(0 < len) {
			int ratioTotal = 0;
			for(int i=0; i<len; ++i) {
				ratioTotal += Mathf.Abs(phaseRatios[i]);
			}
			float perStartT = 0f;
			int baseRatio = 0;
			for(int i=0; i<len; ++i) {
				baseRatio += Mathf.Abs(phaseRatios[i]);
				float perEndT   = (float)baseRatio / (float)ratioTotal;
				if(phaseRatios[i] < 0 && startT < perStartT && endT >= perStartT) {
					// 負の比率のフェーズの開始時点で止める
					return false;
				}
				perStartT   = perEndT;
			}
		}
		return true;
	}
	//--------------------------------------------------------------------------
	// 各フェーズの経過ｔ
	//--------------------------------------------------------------------------
	private static float CalculatePhaseT(float t, float startT, float endT)
	{
		// A zero-length phase acts as a step: 0 before its position and 1 from it on.
		if(endT - startT == 0f) {
			return (endT <= t) ? 1f : 0f;
		}
		// Example: t = 0.5 in a phase from 0.25 to 1 gives 0.333; values outside the phase clamp
		// to 0 or 1.
		return Mathf.Clamp01((t - startT) / (endT - startT));
	}

	//--------------------------------------------------------------------------
	// ポーズを外す
	//--------------------------------------------------------------------------
	public void DisablePause(BaseLabel.LabelType labelType)
	{
		// Releases every current label of the given type from holding; labels added later take
		// enablePause from their template, which is true by default.
		foreach(BaseLabel label in labels)
		{
			if(label.GetLabelType() == labelType) {
				label.enablePause = false;
			}
		}
	}
	//--------------------------------------------------------------------------
	// ポーズを外す
	//--------------------------------------------------------------------------
	public void DisablePause()
	{
		foreach(BaseLabel label in labels)
		{
			// Releases all accumulated-damage, combo and hit labels at once; other kinds keep
			// their flag.
			switch(label.GetLabelType()) {
			case BaseLabel.LabelType.UniqueDamageLabel:
			case BaseLabel.LabelType.UniqueSubDamageLabel:
			case BaseLabel.LabelType.UniqueCriticalDamageLabel:
			case BaseLabel.LabelType.UniqueSubCriticalDamageLabel:
			case BaseLabel.LabelType.ComboLabel:
			case BaseLabel.LabelType.HitsLabel:
				label.enablePause = false;
				break;
			}
		}
	}
	//--------------------------------------------------------------------------
	// フレーム
	//--------------------------------------------------------------------------
	public void SkipPhase()
	{
		foreach(BaseLabel label in labels)
		{
			// Only ComboLabel types are forwarded; each label's own SkipPhase decides where its
			// frame jumps.
			switch(label.GetLabelType()) {
			case BaseLabel.LabelType.ComboLabel:
				label.SkipPhase();
				break;
			}
		}
	}
	//--------------------------------------------------------------------------
	// ダメージ吹き出し情報
	//--------------------------------------------------------------------------
	public class DamageParams
	{
		public int  fromMainDamage;
		public int  toMainDamage;
		public int? fromSubDamage;
		public int? toSubDamage;
		public bool  isCritical;
		public bool  isCombo;
		
		//--------------------------------------------------------------------------
		// コンストラクタ
		//--------------------------------------------------------------------------
		public DamageParams(BattleCompute.DamageResult dr)
		{
			// Copies the start and end values of the main damage and of the sub-attribute damage;
			// the sub fields are int? and may be null.
			this.fromMainDamage = dr.mainS;
			this.toMainDamage   = dr.mainE;
			this.fromSubDamage  = dr.subS;
			this.toSubDamage    = dr.subE;
			this.isCritical     = dr.critical;
			this.isCombo        = dr.isCombo;
		}
	}
}
