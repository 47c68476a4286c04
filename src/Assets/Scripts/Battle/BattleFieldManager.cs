/*
 * Drives pickup items that appear on the battle map: a card that flies to a drop point once used,
 * and chakra and health items that rise in rank over turns and then respawn. The abstract base
 * holds the shared flow. Public SetInfo stores the cell data and delegates, then calls the
 * subclass SetInfo, which calls ResetItem to roll the wait, the appearance count and the position.
 * Each turn, TurnUpdate runs EmitCheck to count down to an appearance, and each frame Update
 * fades, bobs, raises, scales and places the sprite, shadow and particles. Removal takes two
 * steps: SetDestroy marks the item, and the owner then calls SafeDestroy to free its objects.
 */
using System;
using UnityEngine;
using GameBattle;

/*
 * \cond DOXYGEN_EXCLUDE
 */

/// <summary>
/// バトルに自動で出現するアイテム系オブジェクトの
/// 親クラス
/// </summary>
public abstract class BattleFieldItem
{
	protected UISprite image;					//!< 出現オブジェクト
	protected UIPanel panel;					//!< 出現先のパネル
	protected SpriteEffectController shadow;	//!< 出現オブジェクトの影エフェクト

	protected GameManager gm;					//!< ゲームシステム

	/// <summary>
	/// Bobbing phase kept in [0,1]. It advances 0.5 per second, so one up-and-down cycle takes two
	/// seconds.
	/// </summary>
	private float lerpT;						//!< 移動処理用のタイマー

	// 以下、消えるときの演出用
	private float _bFrom;						//!< 消えるときの演出用
	/// <summary>
	/// _bFrom, _bTime and _bTo drive the blend started by SetView: _bTime runs from 1 down to 0
	/// while _blend moves from _bFrom to _bTo.
	/// </summary>
	private float _bTime;						//!< 消えるときの演出用
	/// <summary>
	/// Starts at the lowered height; Update eases it toward cOffsetYEnd while rising and back while
	/// not.
	/// </summary>
	private float offsetY = cOffsetYStart;		//!< Y座標オフセット
	private bool active = true;					//!< 値を活動中かのフラグにします
	/// <summary>
	/// Differs from active only while a fade runs. SetActive stores the old value here, and Update
	/// sets it equal again once _alpha reaches 0 or 1.
	/// </summary>
	private bool _active = true;				//!< ベースのActiveフラグ
	/// <summary>
	/// Fade level that follows active. Update returns early whenever it is 0, so nothing is placed
	/// or drawn while fully faded.
	/// </summary>
	private float _alpha = 1f;					//!< 生存状態の透明度
	private float _blend = 1f;					//!< 色のブレンド情報
	private float _bTo = 1f;					//!< 消えるときの演出用
	/// <summary>
	/// Compared squared in IsHit, so the hit area is a circle of radius 60 around mapPosition.
	/// </summary>
	private float range = 60f;					//!< 当たり判定の半径
	private bool riseUp;						//!< 値を湧き上がっているフラグが true ならば上に移動して生存中を見せます
	private float riseT;						//!< Updateの遅延演算用に前回のデータを残しておきます
	/// <summary>
	/// The last riseT used for offsetY, so the eased lerp is only recomputed on frames where riseT
	/// changed.
	/// </summary>
	private float _riseT;						//!< Updateの遅延演算用に前回のデータを残しておきます

	private bool destroy;						//!< true の場合は削除をする

	private bool rankUp;						//!< rankUpMotionのフラグ
	private float rankUpT;						//!< rankUpMotionの時間

	/// <summary>
	/// 出現するマス目の情報
	/// </summary>
	protected MapItemInfo mii;

	/// <summary>
	/// 出現エフェクトを生成するデリゲート
	/// </summary>
	private Func<SpriteEffectController> emitCall;

	/// <summary>
	/// レベルアップ処理
	/// </summary>
	private Func<SpriteEffectController> levelCall;

	/// <summary>
	/// 出現させるときに出現先を決めるデリゲート
	/// </summary>
	private Func<MapItemInfo, Vector2> setPoint;

	/// <summary>
	/// マップ上の位置
	/// </summary>
	public Vector2 mapPosition = Vector2.zero;

	/// <summary>
	/// マップ上の一番描写位置
	/// </summary>
	public Vector2 mapViewPosition { get { return mapPosition - Vector2.up * offsetY; } }

	/// <summary>
	/// UIの座標を返します
	/// </summary>
	public Vector2 imagePosition { get { return (Vector2)(image != null ? image.cachedTransform.position : Vector3.zero); } }
	
	/// <summary>
	/// 持続回数です
	/// </summary>
	protected int repeat;

	/// <summary>
	/// 出現する回数です
	/// </summary>
	protected int nextEmit;

	/// <summary>
	/// 残りの出現回数です
	/// </summary>
	protected int remainEmit;

	/// <summary>
	/// 初期座標にいるときは true
	/// </summary>
	protected bool first = true;

	protected BattleParticle particle = null;	//!< 出現オブジェクトのパーティクル

	private const float cOffsetYCircle = 5f;						//!< Y座標オフセットの振動
	/// <summary>
	/// Height above the ground point before rising; riseCP's reach uses the same value.
	/// </summary>
	private const float cOffsetYStart = 35f;						//!< Y座標オフセットの初期値
	private const float cOffsetYEnd = 135f;							//!< Y座標オフセットの決定値

	/// <summary>
	/// riseT moves by 5 per second, so a full rise or fall takes 0.2 s.
	/// </summary>
	private const float cRiseUpMulTime = 5f;	//!< 湧き出す速度の係数
	private const float cCircleMulTime = 0.5f;	//!< Y座標の係数
	/// <summary>
	/// Alpha changes by 2 per second, so a fade in or out lasts 0.5 s.
	/// </summary>
	private const float cAlphaMulTime = 2f;		//!< 透明度の係数

	private const float cRankUpMulTime = 2f;	//!< RankUp時の係数
	private const float cRankUpMulScale = 0.5f;	//!< RankUpで増加する大きさ

	private const float cShadowScale = 0.5f;	//!< 足元の影の基本の大きさ

	/// <summary>
	/// _bTime drops by this much per second, so a SetView blend lasts 0.3 s.
	/// </summary>
	private const float cBlendMulTime = 3.3333333f;		//!< 消えるときの演出用

	private static readonly Vector3 cShadowOffset = Vector3.forward * 100f;	//!< 影のオフセット

	/// <summary>
	/// アイテムを使用します
	/// </summary>
	public abstract void UseItem();

	/// <summary>
	/// アイテムを使用されたら true が返る
	/// </summary>
	public abstract bool isUseItem();

	/// <summary>
	/// 出現時の情報を決めます
	/// </summary>
	protected abstract void SetInfo();

	/// <summary>
	/// ターンごとの更新
	/// </summary>
	public abstract void TurnUpdate();

	/// <summary>
	/// Particle settings used once the item has fully risen; Update picks between this and fallCP
	/// on every frame.
	/// </summary>
	protected BattleParticle.CustomParticle riseCP			= new BattleParticle.CustomParticle();	//!< riseCPの動作
	protected BattleParticle.CustomParticle fallCP			= new BattleParticle.CustomParticle();	//!< fallCPの動作

	public BattleFieldItem(UISprite image, UIPanel panel, SpriteEffectController shadow, Func<BattleParticle> particleCall)
	{
		this.image = image;
		this.panel = panel;
		this.shadow = shadow;

		gm = GameManager.instance;

		// The particle comes from particleCall now and is destroyed in Destroy. The position and
		// effect delegates only arrive later through SetInfo.
		particle = particleCall();

		ResetCustomData();
	}

	/// <summary>
	/// 生存時などに使うパーティクル用のデータの再設定をします
	/// </summary>
	protected void ResetCustomData()
	{
		// Restores defaults that subclasses overwrite. The chakra and potion items call it on
		// every respawn, so changes made in UseItem do not carry over.
		riseCP.maxDist = cOffsetYStart;
		riseCP.minSize = 30f;
		riseCP.maxSize = 50f;
		riseCP.minScalar = 0f;
		riseCP.maxScalar = 3f;
		riseCP.emitType = BattleParticle.ParticleType.RiseUp;

		fallCP.maxDist = 20f;
		fallCP.minDist = 0f;
		fallCP.minSize = 25f;
		fallCP.maxSize = 30f;
		fallCP.minScalar = 0f;
		fallCP.maxScalar = 1.5f;
		fallCP.alpha = 0.2f;
		fallCP.emitType = BattleParticle.ParticleType.RiseUp;
	}

	/// <summary>
	/// アイテムの再生成のときに初期化したいデータをここで設定します
	/// </summary>
	protected void ResetItem(bool isFirst)
	{
		// マス目に等倍においてゲームとして遊べるように
		// 見た目のデータを再設定します
		image.MakePixelPerfect();
		image.depth = 0;

		// アイテム該当位置まで進むターンを再設定
		nextEmit = (isFirst && mii.initPos) ? 1 : Mathf.Max(gm.RandomRange(mii.minTurn, mii.maxTurn + 1), 1);

		// 出現数を再設定
		if (isFirst)
		{
			// Rolled only on the first setup. Respawns keep whatever count UseItem has left, so
			// once it reaches 0 EmitCheck no longer brings the item out.
			remainEmit = gm.RandomRange(mii.minRepeat, mii.maxRepeat + 1) + 1;
		}

		// 座標を再設定
		mapPosition = setPoint(mii);

		// パーティクルによる足元の影の再設定
		if (shadow)
		{
			// Hidden here and shown again by Update once the item fades in.
			shadow.SetActive(false);
		}

		// 未実体化の処理を再設定
		SetActive(false);
		// Each appearance starts lowered and faded out. Update fades it in after EmitCheck calls
		// SetActive(true).
		SetRiseUp(false);
	}

	/// <summary>
	/// アイテムなどに表示する系の情報を決めます
	/// </summary>
	public void SetInfo(MapItemInfo mii, Func<MapItemInfo, Vector2> setPoint, Func<SpriteEffectController> emitCall, Func<SpriteEffectController> levelCall)
	{
		// Must be stored before the subclass SetInfo below, which reads mii and calls setPoint
		// through ResetItem.
		this.mii = mii;

		this.setPoint = setPoint;

		this.emitCall = emitCall;

		this.levelCall = levelCall;

		repeat = gm.RandomRange(mii.minRepeat, mii.maxRepeat);

		// アイテム情報を決めます
		SetInfo();
	}

	/// <summary>
	/// 出現してよいのかを調べ出現できるようにします
	/// </summary>
	protected bool EmitCheck()
	{
		// Returning true tells TurnUpdate to skip growth. With no appearances left, the item stays
		// hidden for good.
		if (remainEmit <= 0) return true;

		// Post-decrement, so the test uses the old nextEmit. Trace with nextEmit 2: on the first
		// turn 2>0 holds and it becomes 1, so the item keeps waiting. On the next turn 1>0 holds
		// and it becomes 0, so the item is activated and its emit effect played. After that the
		// test sees 0 or less and, with first cleared, returns false so growth can run.
		if (0 < nextEmit-- || first)
		{
			if (nextEmit <= 0 && remainEmit > 0)
			{
				SetActive(true);

				PlayEmitEffect();

				first = false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// 引数と当たった判定があると true となります
	/// </summary>
	public virtual bool IsHit(Vector2 point)
	{
		// Only an item already out (nextEmit at or below 0) with appearances left can be hit.
		// Example: a point 30,40 away gives 2500, which is within 60*60 = 3600.
		if (0 < nextEmit || remainEmit <= 0) return false;

		float dist = (point - mapPosition).sqrMagnitude;
		return dist <= range * range;
	}

	/// <summary>
	/// 出現フラグの変更をします
	/// </summary>
	protected void SetActive(bool enable)
	{
		// Only a real change records the previous state in _active, which makes Update fade toward
		// the new one. Repeated calls with the same value leave a running fade alone.
		if (active != enable)
		{
			_active = active;
		}

		// Also restarts the view blend toward full, so any activation call undoes a hidden
		// SetView.
		SetView(true);

		active = enable;
	}

	/// <summary>
	/// ベースの出現フラグからアクティブに変わったら true
	/// 演出が終わったら戻り値の指標にお使いください
	/// </summary>
	protected bool SetActiveCheck(bool enable)
	{
		SetActive(enable);
		// Reports whether the fade has finished: alpha 1 when showing, 0 when hiding. Callers poll
		// it each frame to wait out the 0.5 s fade.
		return enable ? 1f <= _alpha : _alpha <= 0f;
	}

	/// <summary>
	/// 表示したいだけでActiveには影響しません
	/// </summary>
	public void SetView(bool view)
	{
		// Starting from the current _blend avoids a jump when a running blend is interrupted.
		_bFrom = _blend;
		_bTo = view ? 1f : 0f;
		_bTime = 1f;
	}

	public void SetViewFix(bool view)
	{
		// Sets the blend at once. A blend still running from SetView overwrites it in the Update
		// called here.
		_blend = view ? 1f : 0f;
		Update();
	}

	/// <summary>
	/// レベルアップのエフェクトが生成できる場合は生成しレベルアップしま
	/// </summary>
	protected void PlayLevelUpEffect()
	{		
		// レベルアップのエフェクトを呼び出し
		SpriteEffectController sec = levelCall();
		// 座標のワープをさせる
		sec.cacheTrans.position = image.cachedTransform.position;
		// 出現エフェクトと重ならないように少し奥に設定する
		sec.cacheTrans.localPosition += Vector3.back * 3f;
		// 再生
		sec.PlayEffect();
		// The effect removes itself when it finishes, so this class keeps no reference to it.
		sec.SetPlayEndDestroy(true);
	}

	/// <summary>
	/// 敵などが出現する時にエフェクトは出してくれます
	/// </summary>
	protected void PlayEmitEffect()
	{
		// 出現エフェクトを呼び出し
		SpriteEffectController sec = emitCall();
		// 座標の決定
		Vector3 vec = default(Vector3);
		vec.x = this.mapPosition.x;
		vec.y = -this.mapPosition.y;
		// Uses the same map-to-screen mapping as Update: y is flipped, and z = y * invHeight * 100
		// matches the item's depth, offset by -3.
		vec.z = vec.y * gm.invHeight * 100f - 3f;
		sec.cacheTrans.localPosition = vec;
		// 再生
		sec.PlayEffect();
		// 再生が終わったら自分から削除をします
		sec.SetPlayEndDestroy(true);
	}

	/// <summary>
	/// 湧き上がる演出を行います
	/// </summary>
	public void SetRiseUp(bool riseUp)
	{
		this.riseUp = riseUp;
	}

	/// <summary>
	/// ランクアップモーション実行
	/// </summary>
	protected void RankUpMotion()
	{
		// Ignored while a rank-up scale animation is running, so a second rank-up within the same
		// half second does not restart it.
		if (rankUp) return;

		rankUp = true;
		rankUpT = 0;
	}

	/// <summary>
	/// true が代入されると削除をスタンバイします
	/// </summary>
	public void SetDestroy(bool destroy)
	{
		this.destroy = destroy;
	}

	/// <summary>
	/// 削除されることがあると Destroy を使用して戻り値が true となります
	/// </summary>
	public bool SafeDestroy()
	{
		// The owner polls this. The card sets the flag only after its particles are gone.
		if (!destroy) return false;
		Destroy();
		return true;
	}

	/// <summary>
	/// 削除する予定なら true
	/// </summary>
	public bool IsDestroy()
	{
		return destroy;
	}

	/// <summary>
	/// 削除する処理
	/// </summary>
	public virtual void Destroy()
	{
		// Each object is destroyed only if present; the card passes no panel, and its particle may
		// already have removed itself.
		if (image != null) UnityEngine.Object.Destroy(image.cachedGameObject);
		if (panel != null) UnityEngine.Object.Destroy(panel.cachedGameObject);
		if (shadow != null) UnityEngine.Object.Destroy(shadow.cacheObject);
		if (particle != null) UnityEngine.Object.Destroy(particle.cachedGameObject);
	}

	/// <summary>
	/// 座標の再計算を行います
	/// </summary>
	protected virtual void TransUpdate(Vector2 position)
	{
		// Places only the sprite, with no rise offset, bob, shadow or particles. The card uses it
		// during its flight to the drop point.
		if (image == null) return;

		Vector3 vec = default(Vector3);
		vec.x = position.x;
		vec.y = -position.y;
		vec.z = vec.y * gm.invHeight * 100f;
		image.cachedTransform.localPosition = vec;
	}

	/// <summary>
	/// 必要なデータは自分で取得してください
	/// パーティクル・足元の影・Y軸移動・回転・出現と快活などを自動でしてくれます
	/// </summary>
	public virtual void Update()
	{
		if (image == null) return;

		float dt = Time.deltaTime;

		// Update 中に使われる遅延演算に使われるデータを処理
		lerpT += dt * cCircleMulTime;
		// Keeps lerpT in [0,1]; a loop covers frames long enough to add more than 1.
		while (1f < lerpT)
		{
			lerpT--;
		}

		// 湧き上がる途中の出現をするかを演算
		riseT = Mathf.Clamp01(riseT + (riseUp ? 1 : -1) * dt * cRiseUpMulTime);
		if (_riseT != riseT)
		{
			// At riseT 0 the offset is 35, and at riseT 1 it is 135, eased by
			// GameUtility.EaseOutCubic.
			offsetY = Mathf.Lerp(cOffsetYStart, cOffsetYEnd, GameUtility.EaseOutCubic(riseT));
			_riseT = riseT;
		}

		// 出現と快活の演算
		if (_active != active)
		{
			// 現在の出現度から
			_alpha = Mathf.Clamp01(_alpha + (active ? 1f : -1f) * dt * cAlphaMulTime);
			// 見えなくなるなら
			if (_alpha <= 0)
			{
				// 見えなくする
				image.cachedGameObject.SetActive(false);
				if (shadow) shadow.SetActive(false);
				// Matching active again stops the fade until SetActive changes active.
				_active = false;
			}
			// 見えるなら
			else
			{
				// 見えるようにする
				image.cachedGameObject.SetActive(true);
				if (shadow) shadow.SetActive(true);
				// Stays different until fully visible, so the fade-in keeps running.
				if (1f <= _alpha) _active = true;
			}
		}

		// 見えなくなる演出
		if (0 < _bTime)
		{
			_bTime = Mathf.Max(0f, _bTime - dt * cBlendMulTime);
			// Example: blending from 0 to 1, after 0.15 s _bTime is 0.5 and _blend is 0.5.
			_blend = _bTo + (_bFrom - _bTo) * _bTime;
		}
		// Fully faded items skip all drawing, particle and position updates below.
		if (_alpha <= 0) return;

		// 合計透明度
		float alpha = _alpha * _blend;

		// 透明度を更新
		image.alpha = alpha;
		// 影があるなら
		if (shadow)
		{
			// 色を更新
			Color col = Color.white;
			col.a = alpha;
			shadow.mulColor = col;
		}

		// パーティクルがあるなら
		if (particle)
		{
			// 透明度が無いののなら
			if (alpha <= 0)
			{
				// エフェクトを止める
				particle.Stop();
			}
			// 透明度があるのなら
			else
			{
				// エフェクトを動かす
				particle.Play(true);
			}

			// 湧き上がった状態なら
			if (1f <= riseT)
			{
				// 湧き出る用のパーティクルを設定する
				particle.customData = riseCP;
			}
			// 湧き上がっている状態なら
			else
			{
				// 落ちていく演出用のパーティクルを設定する
				particle.customData = fallCP;
			}
		}

		// ランクアップならしていたら
		if (rankUp)
		{
			// ランクアップの拡大処理
			rankUpT = Mathf.Min(rankUpT + dt * cRankUpMulTime, 1f);
			// rankUpT reaches 1 after 0.5 s, and GameUtility.RankUpLerpToVec3 turns it into the
			// sprite's scale.
			image.cachedTransform.localScale = GameUtility.RankUpLerpToVec3(rankUpT);

			// 終了したかを調べる
			if (1f <= rankUpT)
			{
				rankUp = false;
			}
		}

		// 座標を計算
		Vector3 pos = default(Vector3);
		pos.x = mapPosition.x;
		pos.y = -mapPosition.y;
		// y is flipped from map to screen, and z is derived from y, so depth follows screen
		// height.
		pos.z = pos.y * gm.invHeight * 100f;

		// 湧き上がっている状態を滑らかに演算する
		float circle = Mathf.Sin(lerpT * 2f * Mathf.PI);
		// The bob adds up to ±5 around offsetY. The shadow is placed before yt is added, so it
		// stays on the ground, and it shrinks as the item rises or bobs up: riseT 0 with circle 0
		// gives 0.5, and riseT 1 with circle 1 gives 0.15.
		float yt = offsetY + circle * cOffsetYCircle;

		// 影があるなら
		if (shadow)
		{
			// 座標を更新
			shadow.cacheTrans.localPosition = pos + cShadowOffset;

			// 基本の大きさを求めて
			float shadowScale = 1f - riseT * 0.5f - circle * 0.2f;
			// 表示
			shadow.cacheTrans.localScale = Vector3.one * shadowScale * cShadowScale;
		}

		// 座標をオフセットを含めて計算
		pos.y += yt;
		// 表示
		image.cachedTransform.localPosition = pos;
		// パーティクルがあるなら
		if (particle)
		{
			// The particle object takes the depth (the sprite's z plus 0.1), while its emit point
			// is kept at z 0.
			float posz = pos.z + 0.1f;
			pos.z = 0f;
			particle.emitPoint = pos;
			particle.cachedTransform.localPosition = Vector3.forward * posz;
		}
	}
}

/// <summary>
/// 出現するカードの運用
/// </summary>
public class BattleItemCard : BattleFieldItem
{
	/// <summary>
	/// Moves from Default to Visible on UseItem, to Collect after the show time and fade-out, and
	/// to Delete when the flight ends.
	/// </summary>
	private CollectPhase phase;				//!< 回収状態なのか

	private float viewCardTime;				//!< カード見せてる時間
	private float collectTime;				//!< カード回収タイマー
	private Vector2 collectFrom = Vector2.zero;		//!< 回収時の開始地点
	private Vector2 collectNow  = Vector2.zero;		//!< 現在の座標位置
	/// <summary>
	/// Collect sets collectVec to run from collectFrom to the drop point.
	/// </summary>
	private Vector2 collectVec  = Vector2.zero;		//!< 移動座標ベクトル

	private Func<float, float> easeX;		//!< 軌道変化
	private Func<float, float> easeY;		//!< 軌道変化
	/// <summary>
	/// Called once: it is cleared after the flight ends or in Destroy, whichever runs first.
	/// </summary>
	private Action collectCall;				//!< 収穫した時の呼び出す関数

	private const float cViewCardTime = 2f;			//!< カードを表示する時間
	private const float cCollectTime = 0.5f;		//!< カードを収穫する時間
	/// <summary>
	/// The reciprocal of cCollectTime. collectTime falls from 1 to 0 at this rate, so the flight
	/// lasts 0.5 s.
	/// </summary>
	private const float cCollectTimeInv = 2f;		//!< Updateで計算する
	private const float cCardScale = 0.666666666f;	//!< カード画像の係数

	/// <summary>
	/// 出現オブジェクトの回収状態
	/// </summary>
	public enum CollectPhase
	{
		Default,	//!< 通常状態
		Visible,	//!< 自動で取得モード
		Collect,	//!< 回収移動中
		Delete,		//!< 削除を行う
	}

	public BattleItemCard(UISprite image, SpriteEffectController shadow, Func<BattleParticle> particleCall)
		: base(image, null, shadow, particleCall)
	{
		// Overrides the defaults that ResetCustomData set in the base constructor. The card never
		// resets them again.
		particle.texType = BattleParticle.TextureType.Flash;
		particle.maxEmit = 20;

		riseCP.maxDist = 20f;
		riseCP.maxWait = cCollectTime;
		riseCP.maxTime = cCollectTime;

		riseCP.minSize = 30f;
		riseCP.maxSize = 60f;
		riseCP.maxScalar = 4f;
		riseCP.emitType = BattleParticle.ParticleType.Splash;

		// fallCP takes riseCP's settings, so the card's particles look the same whether or not it
		// has risen.
		fallCP = riseCP;
	}

	/// <summary>
	/// BattleItemCard の回収完了アクションが登録されている場合は実行
	/// </summary>
	public override void Destroy()
	{
		base.Destroy();

		// Runs the collect callback if the flight never finished, so the owner is still told when
		// the card is removed early.
		if (collectCall != null) collectCall();
		collectCall = null;
	}

	/// <summary>
	/// カードに必要な情報を設定する
	/// </summary>
	public void SetParam(Action collectCallback)
	{
		collectCall = collectCallback;
	}

	/// <summary>
	/// カードを回収する
	/// </summary>
	public override void UseItem()
	{
		// Rising, the sound, the timer and the scale are applied on every call; only the phase
		// change is guarded.
		SetRiseUp(true);

		// 収穫の擬音
		SingleObject<AudioManager>.instance.SEPlay("SE_90_card_drop", SingleObject<ExternalData>.instance.getSEVolume, false);

		// 回収待ち状態なら
		if (phase == CollectPhase.Default)
		{
			// 表示状態を開始
			phase = CollectPhase.Visible;
		}

		// Shown for 2 seconds before the card fades and flies off.
		viewCardTime = cViewCardTime;

		// 大きさを合わせる
		image.cachedTransform.localScale = Vector3.one * cCardScale;
	}

	/// <summary>
	/// カードを回収したのなら true を返します
	/// </summary>
	public override bool isUseItem()
	{
		// Always true, unlike the chakra and potion items, which check their phase.
		return true;
	}

	/// <summary>
	/// 何もしない
	/// </summary>
	public override void TurnUpdate()
	{
	}

	protected override void SetInfo()
	{
	}

	public override bool IsHit(Vector2 point)
	{
		// Cards cannot be hit by position; only UseItem collects them.
		return false;
	}

	/// <summary>
	/// 回収開始の情報を送って回収の動きを変える
	/// </summary>
	private void Collect()
	{
		// 回収に必要な情報を決めて
		collectFrom = this.mapViewPosition;
		// Starts from the drawn position, including the rise offset. collectVec points from there
		// to GameManager's drop point after FlipY.
		collectVec = GameManager.instance.GetDropPoint().FlipY() - collectFrom;
		collectTime = 1f;

		// パーティクルの情報を更新する
		riseCP.maxTime = fallCP.maxTime = 0.3f;
		riseCP.maxWait = fallCP.maxWait = 0f;

		// The constructor's splash settings give way to short rising bursts along the flight.
		riseCP.emitType = fallCP.emitType = BattleParticle.ParticleType.RiseUp;

		particle.Play(true);

		// 回収軌道の操作
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			// The random choice eases either x or y with EaseInBack while the other axis moves
			// linearly, bending the path one of two ways.
			easeX = t => { return t; };
			easeY = GameUtility.EaseInBack;
		}
		else
		{
			easeX = GameUtility.EaseInBack;
			easeY = t => { return t; };
		}
	}

	/// <summary>
	/// 回収開始から回収するまでと回収
	/// </summary>
	public override void Update()
	{
		switch (phase)
		{
			// 通常状態
			case CollectPhase.Default:
				base.Update();
				break;
			// Counts down the 2 s show time, then SetActiveCheck(false) fades the card out. The
			// flight starts only once alpha reaches 0.
			case CollectPhase.Visible:
				base.Update();
				// 自動で取得する時間の更新
				viewCardTime = Mathf.Max(0, viewCardTime - Time.deltaTime);
				// 回収時間になったら
				if (viewCardTime <= 0 && SetActiveCheck(false))
				{
					// 回収移動の開始
					Collect();

					// フェイズを変更する
					phase = CollectPhase.Collect;			
				}
				break;
			// 回収移動中
			case CollectPhase.Collect:
				// 回収開始
				collectTime = Mathf.Max(0f, collectTime - Time.deltaTime * cCollectTimeInv);

				// 回収していく
				float t = 1f - collectTime;
				// t runs from 0 to 1, and x moves by collectVec.x scaled by easeX(t).
				collectNow.x = collectFrom.x + collectVec.x * easeX(t);
				// y is negated here and flipped back by TransUpdate, so the sprite's screen y
				// becomes collectFrom.y + collectVec.y * easeY(t). base.Update is not called in
				// this phase, so the faded sprite stays hidden and the particles trace the path.
				collectNow.y = -collectFrom.y - collectVec.y * easeY(t);
				TransUpdate(collectNow);

				// パーティクルの位置を更新
				particle.emitPoint = collectNow;

				// 回収が終わったのなら
				if (collectTime <= 0)
				{
					// エフェクト停止
					particle.Stop();
					// The particle removes itself when done, and the Delete phase waits for that.
					particle.SetPlayEndDestroy(true);
					particle.customData.emitType = BattleParticle.ParticleType.Splash;

					// フェイズ変更
					phase = CollectPhase.Delete;

					// 回収代行処理
					if (collectCall != null) collectCall();
					// Cleared so Destroy will not call it again.
					collectCall = null;
				}
				break;
			// 削除対象
			case CollectPhase.Delete:
				// パーティクルの稼働終了待ち
				if (!particle)
				{
					// Unity's null test becomes true once the particle object is destroyed. Only
					// then is the item marked for SafeDestroy.
					SetDestroy(true);
				}
				break;
		}
	}
}

/// <summary>
/// チャクラ回復アイテムの運用
/// </summary>
public class BattleItemChakra : BattleFieldItem
{
	/// <summary>
	/// アイテムのフェイズ
	/// </summary>
	public enum PotionPhase
	{
		Default,	//!< 通常
		Visible,	//!< 出現
		Delete,		//!< 削除
	}

	private const string cNormalImage = "06_chakura_recovery_s";	//!< ノーマル画像のリソースパス
	private const string cRareImage   = "06_chakura_recovery_m";	//!< レア   画像のリソースパス
	private const string cSRareImage  = "06_chakura_recovery_l";	//!< スパレア画像のリソースパス

	private const float cNormalEmitSize = 50f;		//!< ノーマルのパーティクルで出る大きさ
	private const float cRareEmitSize   = 60f;		//!< レアのパーティクルで出る大きさ
	private const float cSRareEmitSize  = 80f;		//!< スパレアのパーティクルで出る大きさ

	private GameUtility.ItemLevelType level = GameUtility.ItemLevelType.Normal;	//!< ポーションのレベル

	private PotionPhase phase = PotionPhase.Default;							//!< フェイズデータ

	/// <summary>
	/// Counts turns the item spends out until the next rank. It is re-rolled from minGrowthTurn and
	/// maxGrowthTurn after each rank-up and each respawn.
	/// </summary>
	private int nextLevelUp;													//!< レベルアップのカウント

	private Action<GameUtility.ItemLevelType, Vector2> healResult;				//!< 体力回復計算のデリゲート

	public BattleItemChakra(UISprite image, UIPanel panel, SpriteEffectController shadow,Func< BattleParticle> particleCall)
		: base(image, panel, shadow, particleCall)
	{
	}

	/// <summary>
	/// 出現情報を設定
	/// </summary>
	protected override void SetInfo()
	{
		// Used for the first setup. Respawns call SetChakra(false) from Update instead, which
		// keeps remainEmit.
		SetChakra(true);
	}

	/// <summary>
	/// 初期データの構成
	/// </summary>
	private void SetChakra(bool isFirst)
	{
		// Undoes particle changes from the previous cycle before UpdateLevelItem sets the
		// per-level fallCP size.
		ResetCustomData();

		particle.texType = BattleParticle.TextureType.Chakra;
		particle.maxEmit = 10;
		particle.stopEmitNum = 0;

		// mii.type 1 gives Rare, 2 gives SRare, and any other value gives Normal.
		switch (mii.type)
		{
			// ノーマル
			default:
				level = GameUtility.ItemLevelType.Normal;
				break;
			// レア
			case 1:
				level = GameUtility.ItemLevelType.Rare;
				break;
			// スーパーレア
			case 2:
				level = GameUtility.ItemLevelType.SRare;
				break;
		}

		UpdateLevelItem();

		// 使用状態を戻す
		phase = PotionPhase.Default;
		// Rolls the new wait and position and hides the item until EmitCheck brings it out.
		ResetItem(isFirst);

		// レベルアップまでの時間の再設定
		nextLevelUp = gm.RandomRange(mii.minGrowthTurn, mii.maxGrowthTurn);
	}

	/// <summary>
	/// データの設定・変更
	/// </summary>
	private void UpdateLevelItem()
	{
		switch (level)
		{
			case GameUtility.ItemLevelType.Normal:
				image.spriteName = cNormalImage;
				fallCP.minSize = fallCP.maxSize = cNormalEmitSize;
				break;
			case GameUtility.ItemLevelType.Rare:
				image.spriteName = cRareImage;
				fallCP.minSize = fallCP.maxSize = cRareEmitSize;
				break;
			case GameUtility.ItemLevelType.SRare:
				image.spriteName = cSRareImage;
				fallCP.minSize = fallCP.maxSize = cSRareEmitSize;
				break;
		}
		image.MakePixelPerfect();
	}

	/// <summary>
	/// 体力を回復する関数のアクションを設定
	/// </summary>
	public void SetResultCallback(Action<GameUtility.ItemLevelType, Vector2> callback)
	{
		healResult = callback;
	}

	/// <summary>
	/// 体力回復
	/// </summary>
	public override void UseItem()
	{
		// 出現回数を１つ減らして
		remainEmit--;
		// アクションが無いのなら
		if (healResult == null) return;

		// 回復処理を送る
		healResult(level, mapPosition.FlipY());

		// 回収完了状態
		phase = PotionPhase.Visible;

		// パーティクルを止める
		particle.maxEmit = 1;
		// remainEmit was lowered above even without a callback. In that case the phase stays
		// Default and the item can be used again. With a callback, maxEmit 1 and Stop end the
		// particle stream.
		particle.Stop();
	}

	/// <summary>
	/// アイテムが回収済みなら true
	/// </summary>
	public override bool isUseItem()
	{
		// True from use until the respawn sets the phase back to Default.
		return phase != PotionPhase.Default;
	}

	/// <summary>
	/// レベル計算とレベルアップ判定
	/// </summary>
	public override void TurnUpdate()
	{
		// Skips growth while the item is waiting, has just appeared, or has no appearances left.
		if (EmitCheck()) return;

		// Post-decrement, with SRare as the top rank. With nextLevelUp 2, the item ranks up on its
		// third turn out: 2 becomes 1, 1 becomes 0, then the old value 0 passes the test.
		if (level != GameUtility.ItemLevelType.SRare && 0 >= nextLevelUp--)
		{
			switch (level)
			{
				default:
					level = GameUtility.ItemLevelType.Normal;
					break;
				case GameUtility.ItemLevelType.Normal:
					level = GameUtility.ItemLevelType.Rare;
					break;
				case GameUtility.ItemLevelType.Rare:
					level = GameUtility.ItemLevelType.SRare;
					break;
			}

			UpdateLevelItem();
			
			RankUpMotion();

			// レベルアップのエフェクト
			PlayLevelUpEffect();

			// レベルアップまでの時間の再設定
			nextLevelUp = gm.RandomRange(mii.minGrowthTurn, mii.maxGrowthTurn);
		}
	}

	/// <summary>
	/// 表示に関するデータの更新
	/// </summary>
	public override void Update()
	{
		switch (phase)
		{
			// Nothing is drawn before the first appearance. Later Default frames run the base
			// fade-in and motion.
			case PotionPhase.Default:
				// 表示に関するデータの更新
				if (!first) base.Update();
				break;
			case PotionPhase.Visible:
				base.Update();
				// Fades out over 0.5 s after use, and Delete begins once alpha is 0.
				if (SetActiveCheck(false))
				{
					particle.Stop();
					phase = PotionPhase.Delete;
				}
				break;
			case PotionPhase.Delete:
				// Respawns only once every particle has stopped. SetChakra(false) then re-rolls
				// the level, wait and position while keeping remainEmit.
				if (particle.isAllStop())
				{
					SetChakra(false);
				}
				break;
		}
	}
}

/// <summary>
/// 体力回復アイテムの運用
/// </summary>
public class BattleItemPotion : BattleFieldItem
{
	/// <summary>
	/// アイテムのフェイズ
	/// </summary>
	public enum PotionPhase
	{
		Default,	//!< 通常
		Visible,	//!< 出現
		Delete,		//!< 削除
	}

	private const string cNormalImage = "06_kusurhi_s";		//!< ノーマル画像のリソースパス
	private const string cRareImage   = "06_kusurhi_m";		//!< レア   画像のリソースパス
	private const string cSRareImage  = "06_kusurhi_l";		//!< スパレア画像のリソースパス

	private const float cNormalEmitSize = 50f;		//!< ノーマルのパーティクルで出る大きさ
	private const float cRareEmitSize   = 60f;		//!< レアのパーティクルで出る大きさ
	private const float cSRareEmitSize  = 80f;		//!< スパレアのパーティクルで出る大きさ

	private GameUtility.ItemLevelType level = GameUtility.ItemLevelType.Normal;	//!< ポーションのレベル

	private PotionPhase phase = PotionPhase.Default;							//!< フェイズデータ

	private int nextLevelUp;													//!< レベルアップのカウント

	private Action<GameUtility.ItemLevelType, Vector2> healResult;				//!< 体力回復計算のデリゲート

	/// <summary>
	/// Follows the same cycle as BattleItemChakra; it differs in particle texture, in the position
	/// sent to healResult, and in the riseCP change on use.
	/// </summary>
	public BattleItemPotion(UISprite image, UIPanel panel, SpriteEffectController shadow, Func<BattleParticle> particleCall)
		: base(image, panel, shadow, particleCall)
	{
	}

	/// <summary>
	/// 出現情報を設定
	/// </summary>
	protected override void SetInfo()
	{
		SetPotion(true);
	}

	/// <summary>
	/// 初期データの構成
	/// </summary>
	private void SetPotion(bool isFirst)
	{
		ResetCustomData();

		particle.texType = BattleParticle.TextureType.Clean;
		particle.maxEmit = 10;
		particle.stopEmitNum = 0;

		switch (mii.type)
		{
			// ノーマル
			default:
				level = GameUtility.ItemLevelType.Normal;
				break;
			// レア
			case 1:
				level = GameUtility.ItemLevelType.Rare;
				break;
			// スーパーレア
			case 2:
				level = GameUtility.ItemLevelType.SRare;
				break;
		}

		UpdateLevelItem();

		// 使用状態を戻す
		phase = PotionPhase.Default;
		ResetItem(isFirst);

		// レベルアップまでの時間の再設定
		nextLevelUp = gm.RandomRange(mii.minGrowthTurn, mii.maxGrowthTurn);
	}

	/// <summary>
	/// データの設定・変更
	/// </summary>
	private void UpdateLevelItem()
	{
		switch (level)
		{
			case GameUtility.ItemLevelType.Normal:
				image.spriteName = cNormalImage;
				fallCP.minSize = fallCP.maxSize = cNormalEmitSize;
				break;
			case GameUtility.ItemLevelType.Rare:
				image.spriteName = cRareImage;
				fallCP.minSize = fallCP.maxSize = cRareEmitSize;
				break;
			case GameUtility.ItemLevelType.SRare:
				image.spriteName = cSRareImage;
				fallCP.minSize = fallCP.maxSize = cSRareEmitSize;
				break;
		}
		image.MakePixelPerfect();
	}

	/// <summary>
	/// 体力を回復する関数のアクションを設定
	/// </summary>
	public void SetResultCallback(Action<GameUtility.ItemLevelType, Vector2> callback)
	{
		healResult = callback;
	}

	/// <summary>
	/// 体力回復
	/// </summary>
	public override void UseItem()
	{
		// 出現回数を１つ減らして
		remainEmit--;
		// アクションが無いのなら
		if (healResult == null) return;

		// 回復処理を送る
		healResult(level, imagePosition * gm.ScreenHeight * 0.5f);

		// 回収完了状態
		phase = PotionPhase.Visible;

		// エフェクトを変更
		riseCP.emitType = BattleParticle.ParticleType.Splash;
		// The use position sent is imagePosition scaled by half the screen height, unlike the
		// chakra item. riseCP switches to small splashes for the fade-out, and SetPotion's
		// ResetCustomData restores it.
		riseCP.minSize = 10f;
		riseCP.maxSize = 20f;
		riseCP.maxScalar = 3f;
	}

	/// <summary>
	/// アイテムが回収済みなら true
	/// </summary>
	public override bool isUseItem()
	{
		return phase != PotionPhase.Default;
	}

	/// <summary>
	/// レベル計算とレベルアップ判定
	/// </summary>
	public override void TurnUpdate()
	{
		// Skips growth while the item is waiting, has just appeared, or has no appearances left.
		if (EmitCheck()) return;

		// Uses the same post-decrement count as the chakra item, and SRare stops further growth.
		if (level != GameUtility.ItemLevelType.SRare && 0 >= nextLevelUp--)
		{
			switch (level)
			{
				default:
					level = GameUtility.ItemLevelType.Normal;
					break;
				case GameUtility.ItemLevelType.Normal:
					level = GameUtility.ItemLevelType.Rare;
					break;
				case GameUtility.ItemLevelType.Rare:
					level = GameUtility.ItemLevelType.SRare;
					break;
			}

			UpdateLevelItem();
			
			RankUpMotion();

			// レベルアップのエフェクト
			PlayLevelUpEffect();

			// レベルアップまでの時間の再設定
			nextLevelUp = gm.RandomRange(mii.minGrowthTurn, mii.maxGrowthTurn);
		}
	}

	/// <summary>
	/// 表示に関するデータの更新
	/// </summary>
	public override void Update()
	{
		switch (phase)
		{
			case PotionPhase.Default:
				// 表示に関するデータの更新
				if (!first) base.Update();
				break;
			case PotionPhase.Visible:
				base.Update();
				if (SetActiveCheck(false))
				{
					particle.Stop();
					phase = PotionPhase.Delete;
				}
				break;
			case PotionPhase.Delete:
				// Waits for all particles to stop, then SetPotion(false) re-rolls the level, wait
				// and position.
				if (particle.isAllStop())
				{
					SetPotion(false);
				}
				break;
		}
	}
}
/*
 * \endcond
 */
