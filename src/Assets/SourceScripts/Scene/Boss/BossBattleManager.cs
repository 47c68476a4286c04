/*
 * Keeps at most one boss per camp, friend and foe, creating it when a character unit joins and
 * destroying it when its Update returns true. CreateBoss reads HP rates from external data, links
 * the unit's sprite to the camp's map object and starts the Appear phase. Later units with the
 * same boss id join the existing boss.
 */
using UnityEngine;

public class BossBattleManager : SingleObject<BossBattleManager>
{
	private BossUnit friendBoss;

	private BossUnit foeBoss;

	public ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}

	public GameManager gm
	{
		get
		{
			return GameManager.instance;
		}
	}

	protected void Awake()
	{
	}

	public void Start()
	{
	}

	public void Update()
	{
		if (friendBoss != null && friendBoss.Update())
		{
			DestroyBoss(BossBase.Camp.Friend);
		}
		if (foeBoss != null && foeBoss.Update())
		{
			DestroyBoss(BossBase.Camp.Foe);
		}
	}

	public void Destroy()
	{
		DestroyBoss(BossBase.Camp.Friend);
		DestroyBoss(BossBase.Camp.Foe);
	}

	public bool IsBossEvent()
	{
		if (friendBoss != null && friendBoss.IsBossEvent())
		{
			return true;
		}
		if (foeBoss != null && foeBoss.IsBossEvent())
		{
			return true;
		}
		return false;
	}

	public BossUnit GetBossUnit(BossBase.Camp camp)
	{
		// Any camp other than Friend maps to the foe slot.
		return (camp == BossBase.Camp.Friend) ? friendBoss : foeBoss;
	}

	public void SetBossUnit(BossBase.Camp camp, BossUnit bossUnit)
	{
		if (camp == BossBase.Camp.Friend)
		{
			friendBoss = bossUnit;
		}
		else
		{
			foeBoss = bossUnit;
		}
	}

	public bool IsValidBoss(CharacterUnit unit)
	{
		if (!BossBase.IsValidParts(unit.bossParts))
		{
			return false;
		}
		if (!ed.bosses.ContainsKey(unit.bossId))
		{
			return false;
		}
		return true;
	}

	public void CreateBoss(BossBase.Camp camp, CharacterUnit unit)
	{
		BossUnit bossUnit = GetBossUnit(camp);
		if (bossUnit == null)
		{
			// Defaults of 50 and 20 are used when the boss id has no entry in ed.bosses.
			int num = 50;
			int num2 = 20;
			if (ed.bosses.ContainsKey(unit.bossId))
			{
				BossList bossList = ed.bosses[unit.bossId];
				num = bossList.warningHpRate;
				num2 = bossList.dangerHpRate;
			}
			bossUnit = new BossUnit(camp, num, num2);
			SetBossUnit(camp, bossUnit);
			MapObjSort bossMapObjSort = gm.GetBossMapObjSort(camp);
			bossUnit.SetBossMapObj(bossMapObjSort);
			unit.ParentLinkController(bossMapObjSort.spriteController);
			bossUnit.ChangePhase(BossUnit.Phase.Appear);
		}
		else if (bossUnit.bossId != unit.bossId)
		{
			// A unit whose boss id differs from the camp's current boss is dropped and not added.
			return;
		}
		bossUnit.AddCharacterUnit(unit);
	}

	public void DestroyBoss(BossBase.Camp camp)
	{
		BossUnit bossUnit = GetBossUnit(camp);
		if (bossUnit != null)
		{
			bossUnit.Destroy();
			// Clearing the slot stops Update from driving the destroyed boss and lets the next
			// CreateBoss build a new one.
			SetBossUnit(camp, null);
		}
	}
}
