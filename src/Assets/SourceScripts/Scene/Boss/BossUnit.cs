/*
 * Runs one boss through the phases Appear, Idle, Warning, Danger, Dead and Destroy. Phases change
 * when an animation ends or when the body-HP percentage crosses a threshold. A separate Sync phase
 * plays an animation tied to another sprite controller and then returns to Idle. The caller must
 * invoke Update once per frame. Update advances the phase, then the shake, then the flash, and
 * returns true once Destroy is reached so the owner can discard the boss. Flash and shake each
 * keep a progress value that counts down from 1 to 0 over a length set in frames.
 */
using GameBattle;
using UnityEngine;

public class BossUnit : BossBase
{
	public enum Phase
	{
		None,
		Appear,
		Idle,
		Warning,
		Danger,
		Dead,
		Destroy,
		Sync
	}

	/// <summary>
	/// One sixtieth of a second, used to turn a frame count into seconds at 60 fps.
	/// </summary>
	private const float fpsInv = 0.016666668f;

	private BossUnit.Phase phase;

	private Color flashColor;

	/// <summary>
	/// Progress of the current flash, counting down from 1 to 0. It is 0 when no flash is running.
	/// </summary>
	private float flashTime;

	/// <summary>
	/// Reciprocal of the flash length in seconds, so each frame subtracts deltaTime divided by that
	/// length.
	/// </summary>
	private float flashTimeInverse;

	private Vector2 shakeScalar;

	private Vector2 shakeSpeed;

	/// <summary>
	/// Progress of the current shake, counting down from 1 to 0, paired with shakeTimeInverse in
	/// the same way as the flash.
	/// </summary>
	private float shakeTime;

	private float shakeTimeInverse;

	public int bossId
	{
		get
		{
			// Takes its value from the first unit added and returns -1 while the boss has no
			// units.
			if (bossUnits.Count > 0)
			{
				return bossUnits[0].unit.bossId;
			}
			return -1;
		}
	}

	public int bodyHp
	{
		get
		{
			int num = 0;
			// Only Body parts count. Destructible parts never affect the phase thresholds.
			foreach (BossCharacterUnit bossUnit in bossUnits)
			{
				if (bossUnit.unit.bossParts != BossBase.Parts.Body)
				{
					continue;
				}
				num += bossUnit.unit.hp;
			}
			return num;
		}
	}

	public int maxBodyHp
	{
		get
		{
			int num = 0;
			foreach (BossCharacterUnit bossUnit in bossUnits)
			{
				if (bossUnit.unit.bossParts != BossBase.Parts.Body)
				{
					continue;
				}
				num += bossUnit.unit.maxHp;
			}
			return num;
		}
	}

	public int bodyHpRate
	{
		get
		{
			// Integer percentage, rounded down. The result is raised to 1 while any body HP
			// remains, so a nearly dead boss is not treated as dead. Example: 5 HP of 1000 gives
			// 500 / 1000 = 0, which becomes 1.
			int num = bodyHp * 100 / maxBodyHp;
			if (num == 0 && bodyHp > 0)
			{
				num = 1;
			}
			return num;
		}
	}

	public BossUnit(BossBase.Camp camp, int warningHpRate, int dangerHpRate)
		: base(camp, warningHpRate, dangerHpRate)
	{
		phase = BossUnit.Phase.None;
		flashColor = Color.black;
		flashTime = 0f;
		flashTimeInverse = 1f;
		shakeScalar = Vector2.zero;
		shakeSpeed = Vector2.one;
		shakeTime = 0f;
		shakeTimeInverse = 1f;
	}

	public bool Update()
	{
		UpdatePhase();
		UpdateShake();
		UpdateFlash();
		return phase == BossUnit.Phase.Destroy;
	}

	/// <summary>
	/// The map object is hidden here and shown again when the Appear phase starts.
	/// </summary>
	public void SetBossMapObj(MapObjSort mapObj)
	{
		bossMapObj = mapObj;
		ActivateBossMapObj(false);
	}

	public void ActivateBossMapObj(bool isActive)
	{
		if (null != bossMapObj)
		{
			bossMapObj.gameObject.SetActive(isActive);
		}
	}

	private void PlayAnim_Appear()
	{
		if ((bool)bossMapObj)
		{
			bossMapObj.spriteController.PlayEffect("AppearStart", "AppearEnd", 1);
		}
	}

	private void PlayAnim_Idle()
	{
		if ((bool)bossMapObj)
		{
			bossMapObj.spriteController.PlayEffect("IdleStart", "IdleEnd");
		}
	}

	private void PlayAnim_Warning()
	{
		if ((bool)bossMapObj)
		{
			bossMapObj.spriteController.PlayEffect("WarningStart", "WarningEnd");
		}
	}

	private void PlayAnim_Danger()
	{
		if ((bool)bossMapObj)
		{
			bossMapObj.spriteController.PlayEffect("DangerStart", "DangerEnd");
		}
	}

	private void PlayAnim_Dead()
	{
		if ((bool)bossMapObj)
		{
			bossMapObj.spriteController.PlayEffect("DeadStart", "DeadEnd", 1);
		}
	}

	/// <summary>
	/// Ties the boss sprite to the parent's playback and plays the given labels. It then enters
	/// Sync, which UpdatePhase leaves for Idle once the animation stops. Nothing happens when there
	/// is no map object.
	/// </summary>
	public void PlaySyncAnim(string startLabel, string endLabel, SpriteController parent)
	{
		if ((bool)bossMapObj)
		{
			MapObjSpriteController spriteController = bossMapObj.spriteController;
			spriteController.SetSyncPlayer(parent);
			spriteController.PlayEffect(startLabel, endLabel, 1);
			ChangePhase(BossUnit.Phase.Sync);
		}
	}

	private void ResetSyncParent()
	{
		if ((bool)bossMapObj)
		{
			bossMapObj.spriteController.ResetSyncPlayer();
		}
	}

	/// <summary>
	/// Returns false when there is no map object, so phases that wait for an animation to end
	/// (Appear, Dead, Sync) move on at the next update.
	/// </summary>
	private bool IsAnimPlaying()
	{
		if ((bool)bossMapObj)
		{
			return bossMapObj.spriteController.isPlay();
		}
		return false;
	}

	public void AddCharacterUnit(CharacterUnit unit)
	{
		BossCharacterUnit bossCharacterUnit = new BossCharacterUnit();
		bossCharacterUnit.unit = unit;
		bossUnits.Add(bossCharacterUnit);
	}

	/// <summary>
	/// Setting the current phase again is ignored, so a phase's animation starts once and is not
	/// restarted each frame.
	/// </summary>
	public void ChangePhase(BossUnit.Phase phase)
	{
		if (this.phase == phase)
		{
			return;
		}
		this.phase = phase;
		switch (phase)
		{
		case BossUnit.Phase.None:
			break;
		case BossUnit.Phase.Appear:
			ActivateBossMapObj(true);
			PlayAnim_Appear();
			break;
		case BossUnit.Phase.Idle:
			PlayAnim_Idle();
			break;
		case BossUnit.Phase.Warning:
			PlayAnim_Warning();
			break;
		case BossUnit.Phase.Danger:
			PlayAnim_Danger();
			break;
		case BossUnit.Phase.Dead:
			PlayAnim_Dead();
			KillAllBossUnits();
			break;
		case BossUnit.Phase.Destroy:
			ActivateBossMapObj(false);
			break;
		case BossUnit.Phase.Sync:
			break;
		}
	}

	/// <summary>
	/// Threshold checks run from lowest to highest and use &lt;=. Example: with warning 50 and
	/// danger 20, a rate of 35 gives Warning, and a later 15 gives Danger. From Idle onward the
	/// phase only moves toward Dead, except for the Sync phase returning to Idle.
	/// </summary>
	private void UpdatePhase()
	{
		switch (phase)
		{
		case BossUnit.Phase.None:
			break;
		case BossUnit.Phase.Appear:
			if (!IsAnimPlaying())
			{
				ChangePhase(BossUnit.Phase.Idle);
			}
			break;
		case BossUnit.Phase.Idle:
		{
			int num = bodyHpRate;
			if (num <= 0)
			{
				ChangePhase(BossUnit.Phase.Dead);
			}
			else if (num <= dangerHpRate)
			{
				ChangePhase(BossUnit.Phase.Danger);
			}
			else if (num <= warningHpRate)
			{
				ChangePhase(BossUnit.Phase.Warning);
			}
			break;
		}
		case BossUnit.Phase.Warning:
		{
			int num = bodyHpRate;
			if (num <= 0)
			{
				ChangePhase(BossUnit.Phase.Dead);
			}
			else if (num <= dangerHpRate)
			{
				ChangePhase(BossUnit.Phase.Danger);
			}
			break;
		}
		case BossUnit.Phase.Danger:
			if (bodyHpRate <= 0)
			{
				ChangePhase(BossUnit.Phase.Dead);
			}
			break;
		case BossUnit.Phase.Dead:
			if (!IsAnimPlaying())
			{
				ChangePhase(BossUnit.Phase.Destroy);
			}
			break;
		case BossUnit.Phase.Destroy:
			break;
		case BossUnit.Phase.Sync:
			if (!IsAnimPlaying())
			{
				ResetSyncParent();
				ChangePhase(BossUnit.Phase.Idle);
			}
			break;
		}
	}

	public bool IsBossEvent()
	{
		switch (phase)
		{
		case BossUnit.Phase.Appear:
		case BossUnit.Phase.Dead:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Example: 30 frames gives 0.5 seconds of flash.
	/// </summary>
	public void Flash(Color color, int frame)
	{
		if (null != bossMapObj)
		{
			SetFlash(color, fpsInv * (float)frame);
		}
	}

	private void SetFlash(Color flashColor, float flashTime)
	{
		this.flashTime = 1f;
		// Lengths shorter than 0.1 seconds are raised to 0.1 seconds, which also prevents division
		// by zero when frame is 0.
		flashTimeInverse = 1f / Mathf.Max(0.1f, flashTime);
		this.flashColor = flashColor;
	}

	private void UpdateFlash()
	{
		if (0f < flashTime)
		{
			// Progress is clamped at 0, so the last frame of a flash writes a colour with alpha 0.
			flashTime = Mathf.Max(0f, flashTime - Time.deltaTime * flashTimeInverse);
			float num = flashTime * Mathf.PI * 0.5f;
			float num2 = GameUtility.EaseOutCubic(flashTime);
			Color color = default(Color);
			color.r = flashColor.r;
			color.g = flashColor.g;
			color.b = flashColor.b;
			// Alpha equals sin(t·π/2) × the colour's alpha × EaseOutCubic(t). Since t falls from 1
			// to 0, the tint fades out and reaches exactly 0 when t reaches 0.
			color.a = Mathf.Sin(num) * flashColor.a * num2;
			if (null != bossMapObj)
			{
				bossMapObj.spriteController.addColor = color;
			}
		}
	}

	/// <summary>
	/// Shakes only on the x axis, with amplitude scalar and count full oscillations over the given
	/// number of frames.
	/// </summary>
	public void SafeShakeRight(float scalar, int count, int frame)
	{
		SetShake(Vector2.right * scalar, Vector2.right * (float)count, fpsInv * (float)frame);
	}

	private void SetShake(Vector2 shakeScalar, Vector2 shakeSpeed, float shakeTime)
	{
		this.shakeTime = 1f;
		shakeTimeInverse = 1f / Mathf.Max(0.1f, shakeTime);
		this.shakeScalar = shakeScalar;
		this.shakeSpeed = shakeSpeed;
	}

	private void UpdateShake()
	{
		if (0f < shakeTime)
		{
			shakeTime = Mathf.Max(0f, shakeTime - Time.deltaTime * shakeTimeInverse);
			// The angle spans 2π across the whole shake, so multiplying by shakeSpeed gives that
			// many full sine cycles. At t = 0 the sine is 0, which brings the sprite back to its
			// rest position.
			float num = shakeTime * 2f * Mathf.PI;
			float num2 = GameUtility.EaseOutCubic(shakeTime);
			Vector2 vector = default(Vector2);
			vector.x = Mathf.Sin(num * shakeSpeed.x) * shakeScalar.x;
			vector.y = Mathf.Sin(num * shakeSpeed.y) * shakeScalar.y;
			if (null != bossMapObj)
			{
				// Overwrites the sprite's local position directly, so any other offset on that
				// transform is lost while a shake runs.
				bossMapObj.spriteController.cacheTrans.localPosition = vector * num2;
			}
		}
	}
}
