/*
 * Drives an HP bar, a back bar, labels and an optional VS gauge from shared HP and max-HP values,
 * polling both each frame. A change in HP snaps one bar to the new value and slides the other
 * there over 0.5 s. Healing tints the back bar with the heal colour and damage tints it with the
 * damage colour. Simulate previews a pending change while idle. The frame tint turns gray at zero
 * HP and pulses at or below 20% of max.
 */
using GameBattle;
using System.Linq;
using UnityEngine;

public class LifeGaugeAnimator : MonoBehaviour
{
	[SerializeField] UISprite hpBar;
	[SerializeField] UISprite hpBarBack;
	[SerializeField] UISprite hpFrame;
	[SerializeField] UILabel maxLabel;
	[SerializeField] UILabel nowLabel;

	[SerializeField] BattleVSGauge vsBar;

	[SerializeField] UnityEngine.Color damageColor = UnityEngine.Color.red;
	[SerializeField] UnityEngine.Color healColor = GameBattle.GameUtility.cClearGreen;

	[SerializeField] UnityEngine.Color warningColor = UnityEngine.Color.red;
	[SerializeField] UnityEngine.Color normalColor = UnityEngine.Color.white;

	const float cLerpHpTime = 0.5f;
	/// <summary>
	/// This is the reciprocal of cLerpHpTime, so lerpT × cLerpHpInv runs from 1 down to 0. Change
	/// both together.
	/// </summary>
	const float cLerpHpInv = 2.0f;

	const float cWarningLife = 0.2f;

	EntangledInt hp;
	EntangledInt maxHp;

	/// <summary>
	/// The -1 values differ from any real value, so the first Update always refreshes both max and
	/// current HP.
	/// </summary>
	private int _hp = -1;
	private int _maxHp = -1;

	Transform _cachedTransform;
	public Transform cachedTransform{ get { if(!_cachedTransform) _cachedTransform = this.transform; return _cachedTransform; } }
	GameObject _cachedGameObject;
	public GameObject cachedGameObject{ get { if(!_cachedGameObject) _cachedGameObject = this.gameObject; return _cachedGameObject; } }
	
	public bool labelActive;

	public Vector3 GetGlobalBarCenterPoint ()
	{
		Vector3 pos = this.hpFrame.cachedTransform.position;
		pos.x = 0.0f;
		return pos;
	}
	
	public void SetLife(EntangledInt hp, EntangledInt maxHp)
	{
		this.hp = hp;
		this.maxHp = maxHp;
	}
	
	int simulateValue = 0;
	float lerpT = 0.0f;
	int fromHP = 0;
	int currentHP = 0;
	float maxInv = 0;

	float circleT = 0.0f;

	int hpWidth;
	int hpBackWidth;

	int minLife = 0;
	public void SetMinLife(int life){
		minLife = life;
	}

	void Start ()
	{
		if (hpBar) {
			hpWidth = hpBar.width;
		}
		if (hpBarBack) {
			hpBackWidth = hpBarBack.width;
		}
	}

	void Update ()
	{
		if(hp == null || maxHp == null)
			return;
		
		if (_maxHp != maxHp.Value) {
			_maxHp = maxHp.Value;
			// Clearing _hp forces the HP branch below to redraw using the new maxInv.
			_hp = -1;
			this.UpdateMaxHP ();
		}
		if (_hp != hp.Value) {
			_hp = hp.Value;
			this.UpdateHP ();
		}

			if (hpFrame) {
				if (_hp == 0) {
					hpFrame.color = Color.gray;
					if (nowLabel) {
						nowLabel.color = Color.gray;
					}
				} else if (_hp * maxInv <= cWarningLife) {
				// circleT wraps within 0–1 at 1.5 cycles per second, so one pulse lasts about 0.67
				// s.
				circleT += Time.deltaTime * 1.5f;
					while (1.0f < circleT) {
						circleT -= 1.0f;
					}
					hpFrame.color = Color.Lerp (normalColor, warningColor, GameUtility.EaseCircle (circleT));
					if (nowLabel) {
						nowLabel.color = warningColor;
					}
				} else {
					circleT = 0;
					hpFrame.color = normalColor;
					if (nowLabel) {
						nowLabel.color = normalColor;
					}

				}
			}
		
		if(lerpT <= 0)
			return;

		lerpT = Mathf.Max(0.0f, lerpT - Time.deltaTime);
		// On the final frame, the sliding bar snaps exactly to the target so no rounding gap
		// remains.
		if (lerpT == 0.0f) {
			currentHP = _hp;
			if (vsBar) {
				vsBar.UpdateGauge (_hp * maxInv, _hp * maxInv);
			}
			if (fromHP < _hp) {
				UpdateGauge (hpBar, hpWidth, _hp * maxInv);
			} else {
				UpdateGauge (hpBarBack, hpBackWidth, _hp * maxInv);
			}
		} else {
			// With fromHP 100, _hp 60 and lerpT 0.25, w = 60 + 40 × 0.25 × 2 = 80, halfway through
			// the slide.
			float w = _hp + (fromHP - _hp) * lerpT * cLerpHpInv;
			currentHP = (int)w;

			if (vsBar) {
				if (fromHP < _hp) {
					vsBar.UpdateGauge (w * maxInv, _hp * maxInv);
				} else {
					vsBar.UpdateGauge (_hp * maxInv, w * maxInv);
				}
			}
			if (fromHP < _hp) {
				UpdateGauge (hpBar, hpWidth, w * maxInv);
			} else {
				UpdateGauge (hpBarBack, hpBackWidth, w * maxInv);
			}
		}
	}

	void UpdateMaxHP ()
	{
		// With a max of 0, the previous maxInv is kept so no division by zero occurs.
		if (_maxHp != 0) {
		maxInv = 1.0f / _maxHp;
		}
		if (maxLabel) {
			maxLabel.text = _maxHp.ToString ();
		}
	}

	void UpdateHP ()
	{
		lerpT = cLerpHpTime;
		simulateValue = 0;
		this.SetHp ();
	}

	void SetHp ()
	{
		fromHP = currentHP;
		// A non-zero simulateValue previews _hp plus the pending amount, clamped between minLife
		// and the current max.
		int nextHP = simulateValue != 0 ? Mathf.Clamp (_hp + simulateValue, minLife, maxHp.Value) : _hp;
		if (vsBar) {
			if (fromHP < nextHP) {
				vsBar.UpdateGauge (fromHP * maxInv, nextHP * maxInv);
			} else {
				vsBar.UpdateGauge (nextHP * maxInv, fromHP * maxInv);
			}
		}
		// On heal, the front bar holds the old value and the back bar shows the target, then the
		// front bar grows. On damage, the front bar drops at once and the back bar shrinks
		// afterwards.
		if (fromHP < nextHP) {
			if (hpBarBack) {
				hpBarBack.color = healColor;
			}
			this.UpdateGauge (hpBar, hpWidth, fromHP * maxInv);
			this.UpdateGauge (hpBarBack, hpBackWidth, nextHP * maxInv);
		} else {
			if (hpBarBack) {
				hpBarBack.color = damageColor;
			}
			this.UpdateGauge (hpBar, hpWidth, nextHP * maxInv);
			this.UpdateGauge (hpBarBack, hpBackWidth, fromHP * maxInv);
		}
		
		if (nowLabel) {
			nowLabel.text = nextHP.ToString ();
		}
		if (labelActive) {
			if (nowLabel) {
				nowLabel.cachedGameObject.SetActive (true);
			}
			if (maxLabel) {
				maxLabel.cachedGameObject.SetActive (true);
			}
		}
	}

	public void Simulate (int value)
	{
		// Previews are refused while a slide is running and accumulate otherwise. A real HP change
		// resets them through UpdateHP.
		if (0.0f < lerpT) {
			return;
		}
		simulateValue += value;
		SetHp ();
	}

	void UpdateGauge (UISprite bar, int baseWidth, float t)
	{
		if (!bar) {
			return;
		}
		int minW = bar.minWidth;
		int nowW = (int)(baseWidth * t);

		//これ以上小さくFillできない
		if (nowW < minW) {
			bar.width = minW;
			bar.cachedTransform.localScale = new Vector3 (minW != 0 ? nowW / (float)minW : 0.0f, 1.0f, 1.0f);
		} else {
			bar.width = nowW;
			bar.cachedTransform.localScale = Vector3.one;
		}
	}
}
