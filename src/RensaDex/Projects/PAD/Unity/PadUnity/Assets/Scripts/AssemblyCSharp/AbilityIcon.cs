/*
 * Shows one ability slot as a sprite. AbilityIconManager fills a slot through SetAbility, which
 * sets the sprite from the skill's icon type and tints it by whether the skill is learned. Eject
 * clears the skill and hides the sprite, so IsEnable reports whether the slot is in use. GetName
 * and GetExplanation return the skill's language ids, which callers resolve to text.
 */
using UnityEngine;

public class AbilityIcon : MonoBehaviour
{
	[SerializeField]
	private UISprite m_Icon;

	[SerializeField]
	private TweenPosition m_Tween;

	/// <summary>
	/// Null while the slot is ejected; GetName and GetExplanation then return string.Empty.
	/// </summary>
	private AbilitySkill m_AbilitySkill;

	public void Eject()
	{
		ResetAbility();
	}

	/// <summary>
	/// The sprite must be set before the tint, because the private overload also re-enables the
	/// sprite.
	/// </summary>
	public virtual void SetAbility(AbilitySkill abilitySkill, bool isLearn)
	{
		SetAbility(abilitySkill);
		SetLearn(isLearn);
	}

	/// <summary>
	/// Virtual so subclasses can extend clearing; any override should call this base, or the sprite
	/// stays visible.
	/// </summary>
	protected virtual void ResetAbility()
	{
		m_AbilitySkill = null;
		ResetIcon();
	}

	private void SetAbility(AbilitySkill abilitySkill)
	{
		m_AbilitySkill = abilitySkill;
		// abilitySkill must be non-null, since its iconType is read here with no check.
		string abilityIconName = SingleObject<ExternalData>.instance.GetAbilityIconName(abilitySkill.iconType);
		SetIcon(abilityIconName);
	}

	private void SetLearn(bool isLearn)
	{
		m_Icon.color = (isLearn ? ExternalData.COLOR_ABILITY_LEARN : ExternalData.COLOR_ABILITY_NOT_LEARN);
	}

	private void ResetIcon()
	{
		m_Icon.enabled = false;
	}

	private void SetIcon(string spriteName)
	{
		m_Icon.enabled = true;
		m_Icon.spriteName = spriteName;
	}

	public string GetName()
	{
		if (m_AbilitySkill == null)
		{
			return string.Empty;
		}
		return m_AbilitySkill.nameLangId;
	}

	public string GetExplanation()
	{
		if (m_AbilitySkill == null)
		{
			return string.Empty;
		}
		return m_AbilitySkill.explanationLangId;
	}

	/// <summary>
	/// Restarts the tween from its first frame, so a repeated select replays the whole motion
	/// instead of continuing it.
	/// </summary>
	public void OnSelect()
	{
		if (m_Tween != null)
		{
			m_Tween.ResetToBeginning();
			m_Tween.Play(true);
		}
	}

	public void OnUnSelect()
	{
	}

	public bool IsEnable
	{
		get
		{
			return m_Icon.enabled;
		}
	}

	public Vector3 LocalPosition
	{
		get
		{
			return base.transform.localPosition;
		}
	}

	public Vector3 Scale
	{
		get
		{
			return m_Icon.transform.localScale;
		}
	}

	public float IconWidth
	{
		get
		{
			return m_Icon.width;
		}
	}

	public float IconHeight
	{
		get
		{
			return m_Icon.height;
		}
	}
}
