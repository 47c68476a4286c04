/*
 * Animates a chakura gauge made of plates laid on an arc. Initialize clones a sample sprite into
 * count normal plates and count skill plates, plus one extra plate when the unit has a special
 * skill. It also clones divider pins between plates. UpdateGauge sets a target level and resets
 * plate visibility. Update then fades plates in one after another or out together, and Finish
 * toggles the normal and skill groups.
 */
using System;
using UnityEngine;

public class UnitChakuraGuageBar : MonoBehaviour
{
	/// <summary>
	/// cGaugeTime is the base fill time, cGaugeAddNext is the delay between successive plates, and
	/// cGaugeTInv makes a drain last 0.5 s.
	/// </summary>
	private const float
		cPinLength = 66.0f,//回転スプライトのステータス上のサイズ
		cGaugeTime = 0.5f,
		cGaugeTInv = 2.0f,
		cGaugeScaleT = 2.0f,
		cGaugeAddNext = 0.1f;
	
	public GameObject
		normal,
		skill;
	
	private int
		count,
		lastGauge,
		gauge;
	
	private float
		gaugeT,
		gaugeTInv;
	
	private bool
		sskillView;
	
	public ExternalData ed{ get { return SingleObject<ExternalData>.instance;}}

	[SerializeField]
	private UISprite
		normalSprite,
		skillSprite,
		sskillSprite,
		pinSprite;
	
	private UISprite
		plate;
	
	private UISprite[]
		plateSprites;
	
	private int
		plateLen;
	
	public void Initialize(Unit _unit, int count)
	{
		if (_unit == null || _unit.id == 0 || ed.units.ContainsKey(_unit.id) == false)
			return;

		this.count = count;
		gameObject.SetActive(true);
		
		// plateSprites holds normal plates at 0..count-1, skill plates at count..2count-1, and the
		// special plate last. For example, count 3 with a special skill gives 7 slots.
		if (_unit.sSkillId != 0)
		{
			sskillView = true;
			plateLen = count * 2 + 1;
			plateSprites = new UISprite[plateLen];
			plateSprites[plateLen - 1] = sskillSprite;
			sskillSprite.cachedGameObject.SetActive(false);
		}else{
			sskillView = false;
			plateLen = count * 2;
			plateSprites = new UISprite[plateLen];
			UnityEngine.Object.Destroy(sskillSprite.cachedGameObject);
		}
		
		SetGauge(normalSprite, 0);
		SetGauge(skillSprite, count);
		skill.SetActive(false);
		SetPin();
	}
	
	public void UpdateGauge(int gauge)
	{
		gauge = Mathf.Clamp(gauge, 0, count * 2);
		
		if (this.gauge == gauge) { return; }
		
		normal.SetActive(true);
		skill.SetActive(true);
		
		lastGauge = this.gauge;
		this.gauge = gauge;
		// Clamp caps the level at count*2, which equals plateLen-1 when a special plate exists.
		// Reaching that cap bumps the target by one so the special plate lights as well.
		if (sskillView && gauge == plateLen - 1){ this.gauge++; }
		
		gaugeT = 0.0f;
		
		// A drain takes 0.5 s. A fill from 2 to 5 runs at 1/(0.5+3*0.1), which is 0.8 s.
		gaugeTInv = gauge <= lastGauge ?
			cGaugeTInv :
				1.0f /(cGaugeTime + (gauge - lastGauge) * cGaugeAddNext);
		
		// Before animating, plates below the old level are fully shown and the rest hidden, at
		// normal scale.
		for (int i = 0; i < plateLen; i++)
		{
			plate = plateSprites[i];
			plate.alpha = (i < lastGauge) ? 1.0f : 0.0f;
			plate.cachedTransform.localScale = Vector3.one;
			plate.cachedGameObject.SetActive(i < lastGauge);
		}
	}
	
	private void Finish()
	{
		lastGauge = gauge;
		
		normal.SetActive(lastGauge < count * 2);
		skill.SetActive(count <= lastGauge);
	}
	
	private void Update()
	{
		if (gauge == lastGauge) { return; }
		gaugeT = Mathf.Min(1.0f, gaugeT + gaugeTInv * Time.deltaTime);
		
		if (gauge <= lastGauge)
		{
			var outT = GameBattle.GameUtility.EaseOutCubic(gaugeT);
			// Lost plates fade out together while growing to three times their size.
			for (int i = gauge; i < lastGauge; i++)
			{
				if (plateLen <= i) { continue; }
				
				plate = plateSprites[i];
				plate.cachedGameObject.SetActive(true);
				plate.alpha = 1.0f - outT;
				plate.cachedTransform.localScale = Vector3.one * (1.0f + outT * 2.0f);
			}
		}else{
			// inT is elapsed seconds, and each later plate starts 0.1 s behind the one before. A
			// plate grows in over 0.5 s, with alpha going from 0 to 1 and scale from 3 to 1,
			// because the ease input is doubled.
			var inT = gaugeT * (cGaugeTime + (gauge - lastGauge) * cGaugeAddNext);
			
			for (int i = lastGauge; i < gauge; i++)
			{
				if (plateLen <= i) { continue; }
				
				if (inT <= 0.0f)
				{
					plateSprites[i].cachedGameObject.SetActive(false);
				}else{
					plate = plateSprites[i];
					plate.cachedGameObject.SetActive(true);
					if (cGaugeTime < inT)
					{
						plate.alpha = 1.0f;
						plate.cachedTransform.localScale = Vector3.one;
					}else{
						var e = GameBattle.GameUtility.EaseOutCubic(inT * cGaugeScaleT);//0 to 1
						
						plate.alpha = e;
						plate.cachedTransform.localScale = Vector3.one * (3.0f - cGaugeScaleT * e);
					}
					inT -= cGaugeAddNext;
				}
			}
		}
		
		// Finish sets lastGauge equal to gauge, which stops the early return in Update from
		// running further frames.
		if (1.0f <= gaugeT) { Finish(); }
	}
	
	//見分けやすいようにプレートを生成
	private void SetGauge(UISprite sample, int offset)
	{
		var parent = sample.cachedTransform.parent;
		
		float
			y,
			oneSize,
			rot;
		
		Vector3 localPosition = sample.cachedTransform.localPosition;
		y = localPosition.y;
		//ゲージの個数に応じて丁度半分の長さのゲージまでに収まるようにする
		oneSize = 1.5f / count;

		Vector2 pos = Vector2.zero;
		UISprite node = null;
		for (int i = count - 1; 0 <= i; i--)
		{
			// Plates sit on a circle whose radius is the sample's local y, with angle 0 at the
			// sample's own spot. For count 3, oneSize is 0.5, so the plate centres are at -0.75π,
			// -0.25π and 0.25π.
			rot = (-1.0f + oneSize * (i + 0.5f)) * Mathf.PI;
			pos.x = -Mathf.Sin(rot) * y;
			pos.y = Mathf.Cos(rot) * y;
			
			// Index 0 reuses the sample, and every other plate is a clone under the same parent.
			node = plateSprites[offset + i] = (i == 0) ? sample : UnityEngine.Object.Instantiate(sample) as UISprite;
			node.cachedTransform.parent = parent;
			node.cachedTransform.localScale = Vector3.one;
			node.cachedTransform.localRotation = Quaternion.AngleAxis(rot * Mathf.Rad2Deg, Vector3.forward);
			node.cachedTransform.localPosition = pos;
			node.cachedGameObject.SetActive(false);
		}
	}
	
	//見分けやすいようにゲージのスプライトを生成
	private void SetPin()
	{
		//ピン使ってない
		if (pinSprite == null) { return; }
		
		Transform parent = pinSprite.cachedTransform.parent;
		Vector2 localPos = Vector2.zero;
		float oneSize = 1.5f / count;
		float rot;
		UISprite node = null;
		
		// Only interior boundaries get a pin, so there are count-1 pins. For count 3 they sit at
		// -0.5π and 0. A count of 1 leaves the pin sprite where it was placed.
		for (int i = count - 1; 0 < i; i--)
		{
			rot = (0.5f - oneSize * i) * Mathf.PI;
			localPos.x = -Mathf.Sin(rot) * cPinLength;
			localPos.y = Mathf.Cos(rot) * cPinLength;
			
			node = (i == 1) ? pinSprite : UnityEngine.Object.Instantiate(pinSprite) as UISprite;
			node.cachedTransform.parent = parent;
			node.cachedTransform.localScale = Vector3.one;
			node.cachedTransform.localRotation = Quaternion.AngleAxis(rot * Mathf.Rad2Deg, Vector3.forward);
			node.cachedTransform.localPosition = localPos;
		}
	}
}
