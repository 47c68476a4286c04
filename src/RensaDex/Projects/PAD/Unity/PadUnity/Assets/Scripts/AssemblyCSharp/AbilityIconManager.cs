/*
 * Fills a fixed set of AbilityIcon slots from a unit. The first abilityCount slots get skills
 * looked up by id, and every slot after them is ejected.
 */
using UnityEngine;

public class AbilityIconManager : MonoBehaviour
{
	[SerializeField]
	protected AbilityIcon[] m_AbilityIcons;

	protected int AbilityCount { get; set; }

	public void SetMember(Unit memberInfo, uint abilityLevel)
	{
		OnUpdate(memberInfo, abilityLevel);
	}

	private void OnUpdate(Unit memberInfo, uint abilityLevel)
	{
		AbilityCount = (int)memberInfo.abilityCount;
		for (int i = 0; i < AbilityCount; i++)
		{
			AbilitySkill abilitySkill = SingleObject<ExternalData>.instance.GetAbilitySkill(memberInfo.abilityID[i]);
			// A slot counts as learned when its index is below abilityLevel. For example, with
			// count 3 and level 2, slots 0 and 1 are learned and slot 2 is not.
			this[i].SetAbility(abilitySkill, i < abilityLevel);
		}
		for (int j = AbilityCount; j < IconCount; j++)
		{
			this[j].Eject();
		}
	}

	protected int IconCount
	{
		get
		{
			return m_AbilityIcons.Length;
		}
	}

	protected AbilityIcon this[int indexer]
	{
		get
		{
			return m_AbilityIcons[indexer];
		}
	}
}
