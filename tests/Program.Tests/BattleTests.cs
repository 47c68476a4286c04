/*
 * Drives the battle logic through its own entry points and checks the figures it settles on:
 * damage by attribute, buffs and barriers, chain and counter attacks, skill scripts, the AI state
 * machine, time scale, saved interruptions and arena master data. Helpers build the shared state
 * first. StartBattle fills the GameManager and the ExternalData singleton, AddUnit registers unit
 * data under an id, Spawn builds a CharacterUnit from that id, and Actions gives an ActionManager
 * whose queue RunActions steps frame by frame with EngineLoop. ExternalData is one singleton
 * across tests, so tests set the entries they read before spawning units or loading data.
 */
using System.Collections.Generic;
using System.Reflection;
using AIPattern;
using BattleCompute;
using BattleScript;
using GameBattle;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this Reset runs before every test body.
	/// </summary>
	public BattleTests() { EngineLoop.Reset(); }

	/// <summary>
	/// Shorthand for the ExternalData singleton; its unit, skill and arena tables outlive each
	/// test, so a test overwrites just the keys it reads.
	/// </summary>
	static ExternalData Ed { get { return SingleObject<ExternalData>.instance; } }

	/// <summary>What the battle scene's load (GameManager.Start and its load routine) sets up for the logic: the seeded generator,
	/// the tutorial manager, the default settings, the sub-mission counters; and a circle of radius 300 for the units.</summary>
	static GameManager StartBattle(uint seed)
	{
		GameObject obj = new GameObject("GameManager");
		obj.AddComponent<GameReferenceContainer>();
		GameManager gm = obj.AddComponent<GameManager>();
		// rMT and tutorialMng are private, so reflection sets them; all battle tests pass seed
		// 5489, and two generators with one seed draw the same numbers, so their figures repeat.
		BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
		typeof(GameManager).GetField("rMT", flags).SetValue(gm, new RandomMT(seed));
		typeof(GameManager).GetField("tutorialMng", flags).SetValue(gm, SingleObject<BattleTutorialManager>.instance);
		GameUtility.DefaultSetting();
		CharacterUnitCompute.DefaultSetting();
		BuffStatus.DefaultSetting();
		// Registers counters for the two condition kinds the tests read back through Achieved:
		// Damage, expected 1300 after one hit of 1300, and SkillUsed, expected 1 after one skill.
		Ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(new List<SubMissionInfo> {
			new SubMissionInfo { state = (int)GameConfig.SubMissionConditionType.Damage },
			new SubMissionInfo { state = (int)GameConfig.SubMissionConditionType.SkillUsed } });
		// Circle id 7 is what AddUnit gives every unit as its normal circle and what the skill and
		// field tests use; with width 300, a target 50 from the attack point is inside and one 850
		// away is not.
		Ed.rm.circleDatas[7] = new CircleData { id = 7, type = 0, width = 300, param = 360 };
		return gm;
	}

	static Unit AddUnit(uint id, int attr, int atk, int def, int hp)
	{
		// chakuraMax and start_chakura are both 3, so a spawned unit starts with 3 chakra, which
		// the skill test sees fall to 0.
		Unit u = new Unit { id = id, attr = attr, circleNormalId = 7, chakuraMax = 3, start_chakura = 3 };
		// The tests' damage figures use atk, def and hp as given here, for example 1000 attack
		// against 200 defence, at level 1.
		u.atk = new ExponentParam(atk, atk, 0);
		u.def = new ExponentParam(def, def, 0);
		u.hp = new ExponentParam(hp, hp, 0);
		// Spawn finds the unit by chara_id, so this must run first with the same id; several
		// spawned units can share one entry.
		Ed.units[id] = u;
		return u;
	}

	static SpriteUnitController Sprite()
	{
		GameObject go = new GameObject("sprite");
		SpriteUnitController c = go.AddComponent<SpriteUnitController>();
		c.SetRoot(go.AddComponent<SpriteStudioForUnity.SSController>());
		// Every animation slot gets the same empty ExAnimSet and exs an empty array, so no slot is
		// left null.
		UnitSpriteCreate.ExAnimSet none = new UnitSpriteCreate.ExAnimSet();
		c.Making(new UnitSpriteCreate.MadeInfo { stand = none, move = none, attack = none, hit = none, chain = none,
			sStand = none, ssStand = none, s_motion = none, exs = new UnitSpriteCreate.ExAnimSetSkill[0] }, false);
		return c;
	}

	/// <summary>A unit as GameManager.SettingUnit makes it, at a map position.</summary>
	static CharacterUnit Spawn(uint charaId, float x)
	{
		// Built in the order the spawn uses: data first, then the field-buff, slip and deck hooks,
		// then position and sprite, and UpdatePassiveStatus last so it counts what was set before
		// it.
		CharacterUnit unit = new GameObject("unit" + charaId).AddComponent<CharacterUnit>();
		unit.SetUnitData(new Net.CharaData { chara_id = charaId, chara_level = 1 });
		// Both field-buff hooks return empty lists, so no field effect applies unless a test
		// replaces the enemy one, as the counter-field test does.
		unit.SetFieldBuff((u, mine) => new List<FieldBuff>());
		unit.SetFieldBuffEnemy((u, mine) => new List<FieldBuff>());
		unit.SetSlipEmitCall((a, b, p) => { });
		// The deck is the unit's own CurrentEnumerable; the chain tests replace it with a list so
		// allies can be found.
		unit.SetCurrentDeck(unit.CurrentEnumerable());
		unit.SetBuffEffectEnumerator(new List<GameObject>().GetEnumerator());
		// Only x is set and y stays 0, so the distance between two units is the difference of
		// their x values.
		unit.mapPosition = new Vector2(x, 0);
		unit.SetSpriteController(Sprite());
		unit.UpdatePassiveStatus();
		return unit;
	}

	/// <summary>The battle's cut-in label prefab: the label with its title and background.</summary>
	static CutInLabel CutInLabelPrefab()
	{
		CutInLabel label = new GameObject("CutInLabel").AddComponent<CutInLabel>();
		BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
		// title and bg are private, so reflection sets them; the label then has both parts when
		// ActionManager makes one from this prefab.
		typeof(CutInLabel).GetField("title", flags).SetValue(label, new GameObject("title").AddComponent<UILabel>());
		typeof(CutInLabel).GetField("bg", flags).SetValue(label, new GameObject("bg").AddComponent<UISprite>());
		return label;
	}

	static ActionManager Actions()
	{
		// Initialize comes first; the blind, cut-in and combo hooks then get no-ops or this prefab
		// so an action runs without a scene, and tests that need combos or chains set their own
		// hooks after this.
		ActionManager am = new ActionManager();
		am.Initialize();
		am.SetBlindControl(() => { }, () => { });
		am.SetCutInLabelCreate(CutInLabelPrefab);
		am.SetComboCallback(combo => { });
		return am;
	}

	/// <summary>The unit's attack (its normal attack, or the skill it has chosen) moving to x and searching around it.</summary>
	static AttackInfo Attack(CharacterUnit unit, float x, params CharacterUnit[] targets)
	{
		// GetAttackInfo gives the info for the unit's current attack type: a SkillInfo once
		// attackType is Skill, as the skill test checks.
		AttackInfo info = unit.GetAttackInfo();
		// The attack moves to x and searches from there: from x 50, a target at 100 is 50 away,
		// inside the radius-300 circle, and one at 900 is 850 away, outside it.
		info.selectPos = info.searchPos = new Vector2(x, 0);
		// targetDeck lists candidates only; which are hit depends on the circle, as the far unit
		// in the first test shows.
		info.targetDeck = new List<CharacterUnit>(targets);
		info.paramInfo = unit.paramInfo;
		return info;
	}

	static int RunActions(ActionManager am)
	{
		// ActionUpdate returns true when the queue is done; one engine frame is stepped between
		// calls, and the loop stops at 300 frames, so a test asserting a result under 300 knows
		// the queue finished rather than running out.
		int frames = 0;
		while (!am.ActionUpdate() && frames < 300) { EngineLoop.Step(); frames++; }
		return frames;
	}

	static int Achieved(GameConfig.SubMissionConditionType type)
	{
		// Reads the counter registered in StartBattle for that condition.
		return Ed.subMissionAchievementInfo.GetAchievementValue(type);
	}

	[Fact]
	public void AttackActionMovesHitsTheUnitsInItsCircleAndCommitsTheDamage()
	{
		StartBattle(5489);
		AddUnit(101, 1, 1000, 50, 5000);
		AddUnit(102, 2, 300, 200, 5000);
		// Attacker of attribute 1 against two of attribute 2; near is 50 from the attack point and
		// far 850, so only near is inside the circle.
		CharacterUnit attacker = Spawn(101, 0);
		CharacterUnit near = Spawn(102, 100);
		CharacterUnit far = Spawn(102, 900);
		ActionManager am = Actions();
		AttackInfo info = Attack(attacker, 50, near, far);
		// The test expects SetInfo to accept the attack.
		Assert.True(am.SetInfo(attacker, info));

		Assert.True(RunActions(am) < 300);
		// The attacker ends at the attack point it was given, x 50.
		Assert.Equal(new Vector2(50, 0), attacker.mapPosition);
		// attribute 1 on attribute 2 (advantage, x1.5): 1000 x 1.5 - 200 defence
		Assert.Equal(5000 - 1300, near.hp);
		// Far was listed as a target but stood outside the circle, so it keeps all 5000.
		Assert.Equal(5000, far.hp);
		// The Damage counter takes the 1300 committed to near, and the info reports it has ended
		// once the queue is done.
		Assert.Equal(1300, Achieved(GameConfig.SubMissionConditionType.Damage));
		Assert.True(info.IsEnd());
	}

	[Fact]
	public void InsertedEscapeGoesBeforeTheQueuedAttackWhichThenFindsNoTarget()
	{
		StartBattle(5489);
		AddUnit(101, 1, 1000, 50, 5000);
		AddUnit(102, 2, 300, 200, 5000);
		CharacterUnit attacker = Spawn(101, 0);
		CharacterUnit runner = Spawn(102, 100);
		List<CharacterUnit> escaped = new List<CharacterUnit>();
		runner.SetEscapeReceiveCall(escaped.Add);
		ActionManager am = Actions();
		AttackInfo attack = Attack(attacker, 50, runner);
		am.SetInfo(attacker, attack);
		// The escape is queued after the attack yet runs first: InsertInfo puts it ahead of the
		// queued attack.
		am.InsertInfo(runner, new EscapeInfo());

		// One update runs the escape and returns false, the attack still queued; the runner is
		// reported through its escape hook and is no longer alive.
		Assert.False(am.ActionUpdate());
		Assert.Equal(new List<CharacterUnit> { runner }, escaped);
		Assert.False(runner.isAlive);
		Assert.False(attack.IsEnd());
		// The attack then runs with its only target gone and ends without a hit, so the Damage
		// counter stays 0 and the runner has no damage result.
		RunActions(am);
		Assert.True(attack.IsEnd());
		Assert.Equal(0, Achieved(GameConfig.SubMissionConditionType.Damage));
		Assert.Null(runner.computeResult.damage);
	}

	[Fact]
	public void SkillActionSpendsTheChakraAndItsSlipWearsOffWithTheTurns()
	{
		StartBattle(5489);
		Unit caster = AddUnit(101, 1, 1000, 50, 5000);
		caster.skillId = 55;
		// Skill 55 uses circle 7; its script is an attack at x2 joined by & to a slip, which the
		// test expects to last 2 turns.
		Ed.skills[55] = new Skill { id = 55, circleId = 7, turn = 1, script = "attack:x2&slip:1:1:2" };
		AddUnit(102, 2, 300, 200, 5000);
		CharacterUnit attacker = Spawn(101, 0);
		CharacterUnit target = Spawn(102, 100);
		// With attackType Skill, GetAttackInfo hands back a SkillInfo for skill 55.
		attacker.attackType = CharacterBase.UseAttackType.Skill;
		Assert.Equal(CharacterBase.UseAttackType.Skill, attacker.attackType);
		ActionManager am = Actions();
		AttackInfo info = Attack(attacker, 50, target);
		Assert.IsType<SkillInfo>(info);
		am.SetInfo(attacker, info);
		RunActions(am);

		// All 3 chakra are spent; the x2 attack does 1000 x 2 x 1.5 - 200 = 2800, leaving 2200.
		Assert.Equal(0, attacker.current_chakra);
		Assert.Equal(1, Achieved(GameConfig.SubMissionConditionType.SkillUsed));
		Assert.Equal(5000 - 2800, target.hp);
		Assert.True(target.buff.isSlip());
		Assert.Equal(2, target.buff.GetSlipTurn());

		// the turn it was given does not count; the slip takes 1% of the hp at each turn's end
		target.TurnUpdate();
		// First TurnUpdate: the count stays at 2 yet 2200 already drops by 22.
		Assert.Equal(2, target.buff.GetSlipTurn());
		Assert.Equal(2200 - 22, target.hp);
		// Second: the count goes from 2 to 1 and hp from 2178 to 2156; the test expects 22 again,
		// not 1% of 2178.
		target.TurnUpdate();
		Assert.Equal(1, target.buff.GetSlipTurn());
		Assert.Equal(2178 - 22, target.hp);
		// Third: the slip ends and its index resets to 0 with no slip damage; the fourth update
		// shows hp still at 2156.
		target.TurnUpdate();
		Assert.False(target.buff.isSlip());
		Assert.Equal(0, target.buff.GetSlipIdx());
		target.TurnUpdate();
		Assert.Equal(2156, target.hp);
	}

	[Fact]
	public void InterruptedBattleSaveBringsBackEachUnitsChakraAndBuffs()
	{
		StartBattle(5489);
		Unit u = AddUnit(101, 1, 1000, 50, 5000);
		// start_chakura 2 makes the saved chakra differ from the default 3, so the restored value
		// shows it came from the save.
		u.start_chakura = 2;
		CharacterUnit unit = Spawn(101, 0);
		// uniqueId 2 is the key under which the save keeps this unit's chakra and buffs, so the
		// reloaded unit must get the same id before SetInterruption.
		unit.SetUniqueId(2);
		unit.buff.AddAtkUp(2, 3);
		unit.buff.AddSlip(1, 2);
		unit.buff.AddBind(1);
		unit.buff.SetSharedId(5);

		// as GameManager.UpdateInterruption keeps it
		Net.BattleInterruptedData save = new Net.BattleInterruptedData();
		// chakras and buffs are indexed by uniqueId; Get takes the unit's current buff values into
		// that entry.
		save.chakras[unit.uniqueId] = unit.current_chakra;
		save.buffs[unit.uniqueId].Get(unit.buff);
		save.useInterruption = true;
		save.Save();

		// Load reads back what Save wrote, flag included.
		Net.BattleInterruptedData load = Net.BattleInterruptedData.Load();
		Assert.True(load.useInterruption);
		CharacterUnit again = Spawn(101, 0);
		again.SetUniqueId(2);
		// SetInterruption restores chakra and each buff's rank and turns, the bind and the shared
		// id from the entry for uniqueId 2.
		again.SetInterruption(load);
		Assert.Equal(2, again.current_chakra);
		Assert.Equal(2, again.buff.GetAtkUpIdx());
		Assert.Equal(3, again.buff.GetAtkUpTurn());
		Assert.Equal(2, again.buff.GetSlipTurn());
		Assert.Equal(1, again.buff.GetBind());
		Assert.Equal(5, again.buff.GetSharedId());

		// Destroy removes the save so Load returns null; a file holding text that is not a save
		// also loads as null and is deleted.
		Net.BattleInterruptedData.Destroy();
		Assert.Null(Net.BattleInterruptedData.Load());
		System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "battle_interrupted.json"), "not a save");
		Assert.Null(Net.BattleInterruptedData.Load());
		Assert.False(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "battle_interrupted.json")));
	}

	[Fact]
	public void DamageFollowsAttributesAttackBuffsProtectAndBarrier()
	{
		StartBattle(5489);
		AddUnit(101, 1, 1000, 50, 5000);
		AddUnit(102, 2, 300, 200, 5000);
		AddUnit(103, 3, 300, 200, 5000);
		AddUnit(104, 1, 300, 200, 5000);
		CharacterUnit attacker = Spawn(101, 0);
		// Targets of attribute 2, 3 and 1 against the attacker's 1, each with def 200, plus two
		// more of attribute 2.
		CharacterUnit weak = Spawn(102, 0), strong = Spawn(103, 0), same = Spawn(104, 0);
		CharacterUnit guarded = Spawn(102, 0), walled = Spawn(102, 0);
		// One attribute-2 target gets a protect and the other a rank 1 barrier.
		guarded.buff.AddProtect(1, 2);
		walled.buff.AddBarrier(1, 2);

		// DamageComputes fills each target's computeResult and returns a count the test expects to
		// be 3 for these five targets.
		int hits = attacker.attackInfo.compute.DamageComputes(new List<CharacterUnit> { weak, strong, same, guarded, walled });
		Assert.Equal(3, hits);
		// Advantage x1.5: 1000 x 1.5 - 200 = 1300, attr 1; mainS is the figure without the
		// attribute, 1000 - 200 = 800.
		Assert.Equal(1300, weak.computeResult.damage.mainE);
		Assert.Equal(1, weak.computeResult.damage.attr);
		Assert.Equal(800, weak.computeResult.damage.mainS);
		// Disadvantage x0.5: 1000 x 0.5 - 200 = 300, attr -1; the same attribute gives 1000 - 200
		// = 800.
		Assert.Equal(300, strong.computeResult.damage.mainE);
		Assert.Equal(-1, strong.computeResult.damage.attr);
		Assert.Equal(800, same.computeResult.damage.mainE);
		// The protect takes the whole hit and is used up by it.
		Assert.Equal(0, guarded.computeResult.damage.mainE);
		Assert.True(guarded.computeResult.damage.isProtect);
		Assert.False(guarded.buff.isProtect());
		// A rank 1 barrier holds 1000, so 300 of the 1300 gets through and the barrier is gone.
		Assert.Equal(1300 - 1000, walled.computeResult.damage.mainE);
		Assert.False(walled.buff.isBarrier());

		// attack up rank 3 (x1.5) on the attacker
		attacker.buff.AddAtkUp(3, 2);
		weak.UpdatePassiveStatus();
		attacker.attackInfo.compute.DamageComputes(new List<CharacterUnit> { weak });
		// 1000 x 1.5 for rank 3, x 1.5 for the advantage, - 200 = 2050.
		Assert.Equal(2250 - 200, weak.computeResult.damage.mainE);
	}

	/// <summary>
	/// An effect controller with its root set, made anew each time the code asks for an effect.
	/// </summary>
	static SpriteEffectController Effect()
	{
		GameObject go = new GameObject("effect");
		SpriteEffectController effect = go.AddComponent<SpriteEffectController>();
		effect.SetRoot(go.AddComponent<SpriteStudioForUnity.SSController>());
		return effect;
	}

	[Fact]
	public void FieldPotionAppearsGrowsWithTheTurnsAndHealsWhenTaken()
	{
		StartBattle(5489);
		BattleItemPotion potion = new BattleItemPotion(new GameObject("potion").AddComponent<UISprite>(), null, null,
			() => new GameObject("particle").AddComponent<BattleParticle>());
		// Growth turns of 1 to 1 and repeats of 0; the position callback places it at (100, 0),
		// and each level-up effect request is counted.
		MapItemInfo mii = new MapItemInfo { type = 0, initPos = true, minRepeat = 0, maxRepeat = 0, minGrowthTurn = 1, maxGrowthTurn = 1 };
		int levelUps = 0;
		potion.SetInfo(mii, m => new Vector2(100, 0), Effect, () => { levelUps++; return Effect(); });
		List<GameUtility.ItemLevelType> heals = new List<GameUtility.ItemLevelType>();
		potion.SetResultCallback((level, pos) => heals.Add(level));
		// Before its first TurnUpdate the potion is not on the field.
		Assert.False(potion.IsHit(new Vector2(100, 0)));

		// After one turn it can be taken near its spot: (120, 30) is about 36 away and hits, (200,
		// 0) is 100 away and misses.
		potion.TurnUpdate();
		Assert.True(potion.IsHit(new Vector2(120, 30)));
		Assert.False(potion.IsHit(new Vector2(200, 0)));
		// The second turn brings no level-up, the third brings one.
		potion.TurnUpdate();
		Assert.Equal(0, levelUps);
		potion.TurnUpdate();
		Assert.Equal(1, levelUps);

		// Taking it reports the level it reached, Rare, and takes it off the field.
		potion.UseItem();
		Assert.Equal(new List<GameUtility.ItemLevelType> { GameUtility.ItemLevelType.Rare }, heals);
		Assert.True(potion.isUseItem());
		Assert.False(potion.IsHit(new Vector2(100, 0)));
	}

	[Fact]
	public void ScriptIsDecipheredIntoCommandsWithHitTypesAndLevelValues()
	{
		// Commands are split at & and their fields at :; the unknown nonsense command is dropped,
		// leaving three.
		List<DetailScript> details = new List<DetailScript>(new Param("resbind:50%&Atk_Up:2:3&nonsense:1&attack:x1.5/x2.5"));
		Assert.Equal(3, details.Count);

		Assert.Equal(ScriptType.ResBind, details[0].type);
		Assert.Equal(ComHitType.None, details[0].hitType);
		Assert.True(details[0].support);
		// 50% is read as a rate of 0.5.
		Assert.Equal(0.5f, details[0].Rate(0), 4);

		Assert.Equal(ScriptType.AtkUp, details[1].type);
		Assert.Equal(ComHitType.Strengthen, details[1].hitType);
		Assert.True(details[1].current);
		// Fix(n) reads the n-th numeric field, 3 for index 1 of Atk_Up:2:3; past the last field it
		// gives 0.
		Assert.Equal(3, details[1].Fix(1));
		Assert.Equal(0, details[1].Fix(2));

		Assert.Equal(ScriptType.Attack, details[2].type);
		Assert.Equal(ComHitType.Damage, details[2].hitType);
		Assert.False(details[2].current);
		// x1.5/x2.5 gives a level range: Rate is 1.5 at level 0 and 2.5 after SetLevel(1);
		// GetLevelText at 0.5 gives the midpoint, x2.
		Assert.True(details[2].isLevel);
		Assert.Equal(1.5f, details[2].Rate(0), 4);
		details[2].SetLevel(1f);
		Assert.Equal(2.5f, details[2].Rate(0), 4);
		Assert.Equal(":x2", details[2].GetLevelText(0.5f));

		// a skill's hit effect is its first command that has one
		CharacterUnitCompute compute = new CharacterUnitCompute();
		// ResBind has no hit type, so AtkUp's Strengthen is taken.
		compute.SetScriptDetail("resbind:50%&Atk_Up:2:3&attack:x1");
		Assert.Equal(ComHitType.Strengthen, compute.GetHitType());
		Assert.True(compute.isChainBase());
	}

	[Fact]
	public void BuffsClampToTheirRanksAndTurnsAndBarriersClimbTheirTable()
	{
		BuffStatus.DefaultSetting();
		BuffStatus buff = new BuffStatus();
		// Rank 10 is clamped to 6 and 150 turns to 99; rank 6 is a rate of 2.
		Assert.True(buff.AddAtkUp(10, 150));
		Assert.Equal(6, buff.GetAtkUpIdx());
		Assert.Equal(99, buff.GetAtkUpTurn());
		Assert.Equal(2f, BuffStatus.gGetAtkUpRate(buff.GetAtkUpIdx()));

		// In this table rank 1 holds 1000 and rank 2 holds 3000.
		Assert.True(buff.AddBarrier(1, 3));
		Assert.Equal(1000, buff.GetBarrier());
		buff.AddBarrier(2, 0);
		Assert.Equal(3000, buff.GetBarrier());
		// ExecBarrier takes 500 off; adding rank 1 then lifts it back to 3000 rather than to 1000.
		buff.ExecBarrier(500);
		Assert.Equal(2500, buff.GetBarrier());
		buff.AddBarrier(1, 0);
		Assert.Equal(3000, buff.GetBarrier());
		// a barrier standing on a rank climbs one rank
		buff.AddBarrier(1, 0);
		Assert.Equal(4000, buff.GetBarrier());

		// Attack up, barrier and bind make three buffs.
		buff.AddBind(2);
		Assert.Equal(3, buff.buffCount);
		// As with the slip, the first TurnUpdate leaves the counts; each later one takes a turn
		// off: atk up 99 then 98, bind 2 to 1 then gone, barrier 3 to 1 after three updates.
		buff.TurnUpdate();
		Assert.Equal(99, buff.GetAtkUpTurn());
		buff.TurnUpdate();
		Assert.Equal(98, buff.GetAtkUpTurn());
		Assert.Equal(1, buff.GetBind());
		buff.TurnUpdate();
		Assert.False(buff.isBind());
		Assert.Equal(1, buff.GetBarrierTurn());
		// With the bind gone only attack up and barrier remain, so no debuff is left.
		Assert.False(buff.isDebuff());
	}

	[Fact]
	public void RandomMTGivesTheMT19937Sequence()
	{
		// The first draw from seed 5489; the loop makes draws 2 to 9999, so the next is the
		// 10000th.
		RandomMT mt = new RandomMT(5489);
		Assert.Equal(3499211612u, mt.NextUInt());
		for (int i = 2; i < 10000; i++) mt.NextUInt();
		Assert.Equal(4123659995u, mt.NextUInt());

		// Two generators with one seed give equal draws; Next(3, 7) stays within 3 to 6, so the
		// upper bound is excluded, and NextFloat stays within [0, 1).
		RandomMT a = new RandomMT(42), b = new RandomMT(42);
		for (int i = 0; i < 1000; i++)
		{
			int n = a.Next(3, 7);
			Assert.InRange(n, 3, 6);
			Assert.Equal(n, b.Next(3, 7));
			float f = a.NextFloat();
			Assert.True(0f <= f && f < 1f);
			b.NextFloat();
		}
		// An empty range returns its lower bound.
		Assert.Equal(5, a.Next(5, 5));
	}

	/// <summary>
	/// A character for the AI with answers the test sets: hp ratio and reactive flags, turn 0,
	/// LowHP as its default AI type, no skill seal and no deck.
	/// </summary>
	class AIChara : IAIPatternChara
	{
		public float hp = 1f;
		public int reactive;
		public float _HpRatio { get { return hp; } }
		public int _Turn { get { return 0; } }
		public AIType.Type _DefaultAI { get { return AIType.Type.LowHP; } }
		public bool _IsSkillSeal { get { return false; } }
		public int _ReactiveType { get { return reactive; } }
		public IEnumerable<CharacterUnit> _AllCurrentDeck { get { return null; } }
	}

	/// <summary>
	/// A state with its sequence id, its kind, and its sub-entries, actions and judges alike.
	/// </summary>
	static AIPatternDataList State(int seqId, StateType.Type type, params AIPatternData[] subs)
	{
		AIPatternDataList state = new AIPatternDataList { m_SeqId = seqId, m_StateType = (int)type };
		state.m_AIPattenData.AddRange(subs);
		return state;
	}

	/// <summary>
	/// An action entry: turn 2, int0 the skill id, int1 its use limit, and the AI type.
	/// </summary>
	static AIPatternData Act(AIAction.Type action, int aiType, uint skillId = 0, int maxUse = 0)
	{
		AIPatternData sub = new AIPatternData();
		sub.m_Data.m_Action = action;
		sub.m_Data.m_Turn = 2;
		sub.m_Data.m_ComParam = new ActionData { int0 = (int)skillId, int1 = maxUse };
		sub.m_Type.m_AIType = aiType;
		return sub;
	}

	/// <summary>
	/// A judge entry, sub-state type 1, that moves to nextState when its transit of this type meets
	/// num; the reactive case below shows priority 0 is tried before 1.
	/// </summary>
	static AIPatternData Judge(TransitType.Type type, int priority, int num, int nextState)
	{
		AIPatternData sub = new AIPatternData();
		sub.m_SubStateType.m_AISubStateType = 1;
		sub.m_SubStateType.m_Priority = priority;
		sub.m_Transit.m_Type = (int)type;
		sub.m_Transit.m_Next.Add(new AIPatternTransit.Transit { m_Num = num, m_Id = nextState });
		return sub;
	}

	[Fact]
	public void AIActsFromItsInitialStateAndJudgesHpAndHitsToSwitchState()
	{
		// Init state 1 uses skill 55 at floor point (3, 4); it judges hp against 50 with priority
		// 1 toward state 2, and a Skill2 hit with priority 0 toward state 3.
		AIPatternData skill = Act(AIAction.Type.Skill, (int)AIEnum.Type.Floor, 55);
		skill.m_Type.m_mapX = 3;
		skill.m_Type.m_mapY = 4;
		AIPatternList pattern = new AIPatternList();
		pattern.m_AIPatternList.Add(State(1, StateType.Type.Init, skill,
			Judge(TransitType.Type.Hp, 1, 50, 2),
			Judge(TransitType.Type.Reactive, 0, (int)AIReactiveType.Flag.Skill2, 3)));
		pattern.m_AIPatternList.Add(State(2, StateType.Type.Normal, Act(AIAction.Type.Attack, (int)AIEnum.Type.Default)));
		pattern.m_AIPatternList.Add(State(3, StateType.Type.Normal, Act(AIAction.Type.Buff, (int)AIEnum.Type.Keep)));

		// hp ratio 0.8 and a Skill1 hit: neither judge holds, so UpdateSubState returns false.
		AIChara chara = new AIChara { hp = 0.8f, reactive = (int)AIReactiveType.Flag.Skill1 };
		AIPatternController ai = new AIPatternController(chara, pattern);
		Assert.Equal(AIAction.Type.Skill, ai.GetAction());
		Assert.Equal(55u, ai.GetActionSkillId());
		Assert.Equal(2, ai.GetTurn());
		Assert.Equal(AIType.Type.Floor, ai.GetAIType());
		Assert.Equal(3, ai.GetAttackPoint().x);
		Assert.Equal(4, ai.GetAttackPoint().y);
		Assert.False(ai.UpdateSubState());

		// At 0.5 the hp judge holds and state 2 is taken; its Default AI type becomes the
		// character's default, LowHP.
		chara.hp = 0.5f;
		Assert.True(ai.UpdateSubState());
		Assert.Equal(AIAction.Type.Attack, ai.GetAction());
		Assert.Equal(AIType.Type.LowHP, ai.GetAIType());

		// a hit of the listed kind goes first: its judge has the higher priority
		chara.reactive = (int)(AIReactiveType.Flag.Skill2 | AIReactiveType.Flag.Attack1);
		// Both judges hold now; the reactive one wins, and state 3's Keep type keeps Floor from
		// the skill before it.
		ai = new AIPatternController(chara, pattern);
		Assert.True(ai.UpdateSubState());
		Assert.Equal(AIAction.Type.Buff, ai.GetAction());
		Assert.Equal(AIType.Type.Floor, ai.GetAIType());
	}

	[Fact]
	public void AIMovesOnToTheNextStateWhenItsSkillIsUsedUp()
	{
		// Skill 55 with a use limit of 1 in a state repeated twice, whose transit leads to state
		// 2.
		AIPatternDataList init = State(1, StateType.Type.Init, Act(AIAction.Type.Skill, (int)AIEnum.Type.Default, 55, 1));
		init.m_Repeat.m_Repeat = 2;
		init.m_Transit.m_Next.Add(new AIPatternTransit.Transit { m_Num = 1, m_Id = 2 });
		AIPatternList pattern = new AIPatternList();
		pattern.m_AIPatternList.Add(init);
		pattern.m_AIPatternList.Add(State(2, StateType.Type.Normal, Act(AIAction.Type.Attack, (int)AIEnum.Type.Target)));
		AIPatternController ai = new AIPatternController(new AIChara(), pattern);
		Assert.Equal(AIAction.Type.Skill, ai.GetAction());

		// as CharacterEnemy.AIRefresh after the action
		ai.IncrementSkillCount();
		ai.OnFinishAction();
		ai.UpdateState();
		Assert.Equal(AIAction.Type.Attack, ai.GetAction());
		Assert.Equal(AIType.Type.Target, ai.GetAIType());
	}

	[Fact]
	public void BattleTimeScaleFollowsTheHighestCaseAndComesBack()
	{
		// timeScale is static and outlives tests, so it starts from 1 here.
		Time.timeScale = 1f;
		BattleTimeManager time = new BattleTimeManager();
		time.Initialize();
		// Double gives 2; HalfUp alongside it keeps 2, the higher; Pause gives 1 while the other
		// flags stay set.
		time.SetTime_Double(true);
		Assert.Equal(2f, Time.timeScale);
		time.SetTime_HalfUp(true);
		Assert.Equal(2f, Time.timeScale);
		time.SetTime_Pause(true);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(time.IsTime_Pause() && time.IsTime_Double());
		time.SetTime_Pause(false);
		Assert.Equal(2f, Time.timeScale);
		// With Double off, HalfUp's 1.5 is what is left.
		time.SetTime_Double(false);
		Assert.Equal(1.5f, Time.timeScale);
		time.SetTime_Triple(true);
		// Destroy sets the scale back to 1 and clears the flags, Triple included.
		time.Destroy();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(time.IsTime_Triple());
	}

	[Fact]
	public void BossThatHasDiedIsDestroyedOnTheNextFrameAndTheOtherCampsBossStays()
	{
		// Each camp holds its own boss; after two frames the dead friend boss is gone and the
		// foe's is still the same object.
		BossBattleManager bosses = new GameObject("GameManager").AddComponent<BossBattleManager>();
		BossUnit friend = new BossUnit(BossBase.Camp.Friend, 50, 20), foe = new BossUnit(BossBase.Camp.Foe, 50, 20);
		bosses.SetBossUnit(BossBase.Camp.Friend, friend);
		bosses.SetBossUnit(BossBase.Camp.Foe, foe);
		friend.ChangePhase(BossUnit.Phase.Dead);   // no death animation playing: it goes to its destroy phase
		EngineLoop.Step();
		EngineLoop.Step();
		Assert.Null(bosses.GetBossUnit(BossBase.Camp.Friend));
		Assert.Same(foe, bosses.GetBossUnit(BossBase.Camp.Foe));
	}

	/// <summary>A master-data asset as the download hands it over: the object's json, obfuscated, as a TextAsset.</summary>
	static TextAsset ObfuscatedAsset(string name, object data)
	{
		// The bytes go under Resources in the working directory so Resources.Load finds them by
		// the BattleTests path; the folder is deleted once loaded so no file is left behind.
		string dir = System.IO.Path.Combine(System.Environment.CurrentDirectory, "Resources", "BattleTests");
		System.IO.Directory.CreateDirectory(dir);
		// Obfuscated as the game's assets are: its XOR transform is its own inverse
		System.IO.File.WriteAllBytes(System.IO.Path.Combine(dir, name + ".bytes"), ObfuscatedText.DecodeToBin(System.Text.Encoding.UTF8.GetBytes(LitJson.JsonMapper.ToJson(data))));
		TextAsset asset = Resources.Load<TextAsset>("BattleTests/" + name);
		System.IO.Directory.Delete(dir, true);
		return asset;
	}

	static void OpenPvP(uint pvpId, uint playerPoint)
	{
		// Arena 8 ran from nine days ago to two days ago and is closed; pvpId runs from a day ago
		// to a day ahead, so it is the open one, and the player's points on it drive the floor
		// lookups.
		NetworkManager.ResStartUp startUp = new NetworkManager.ResStartUp();
		startUp.m_pvp["8"] = new Net.PvPData { pvp_id = 8, op_date = System.DateTime.Now.AddDays(-9), ed_date = System.DateTime.Now.AddDays(-2) };
		startUp.m_pvp[pvpId.ToString()] = new Net.PvPData { pvp_id = pvpId, op_date = System.DateTime.Now.AddDays(-1), ed_date = System.DateTime.Now.AddDays(1) };
		typeof(NetworkManager).GetProperty("startUpData").SetValue(SingleObject<NetworkManager>.instance, startUp);
		Ed.userInfo.playerData = new NetworkManager.ResPlayer();
		Ed.userInfo.playerData.u_pvp = new Dictionary<string, Net.PlayerPvPData> { { pvpId.ToString(), new Net.PlayerPvPData { pvp_id = pvpId, pvp_point = playerPoint } } };
	}

	[Fact]
	public void ArenaListFromTheDownloadGivesTheOpenArenasFloorsRewardsAndRankingRows()
	{
		// Floor 2 has two point rows, 300 and 999; the test expects the first, 300.
		ArenaList arena = new ArenaList { arenaData = new ArenaData { PvPId = 9, floorMax = 3, openDate = "2026/12/01 00:00:00", closeDate = "2026/12/31 00:00:00" } };
		arena.arenaPoints.Add(new ArenaPoint { floor = 1, apt = 100 });
		arena.arenaPoints.Add(new ArenaPoint { floor = 2, apt = 300 });
		arena.arenaPoints.Add(new ArenaPoint { floor = 2, apt = 999 });
		arena.arenaPoints.Add(new ArenaPoint { floor = 3, apt = 600 });
		// Floor f rewards f x 1000 coins.
		for (int f = 1; f <= 3; f++) arena.arenaFloorRewards.Add(new ArenaFloorReward { floor = f, coin = f * 1000 });
		// Ranking rows: rank 1, then ranks 2 to 10 at index 1.
		arena.arenaRankingRewards.Add(new ArenaRankingReward { rankingStart = 1, rankingEnd = 1, jewel = 50 });
		arena.arenaRankingRewards.Add(new ArenaRankingReward { rankingStart = 2, rankingEnd = 10, jewel = 20 });
		arena.arenaRankingRewards[1].units[0].unitId = 77;
		arena.arenaRankingRewards[1].units[0].unitLv = 5;
		ArenaListBin bin = new ArenaListBin();
		bin.arenaLists.Add(arena);
		// Both tables are loaded through the same asset path as the download.
		Ed.SetPvPListData(ObfuscatedAsset("arenalist", bin));
		Ed.SetPvPParamData(ObfuscatedAsset("arenaparam", new ArenaParamBin { arenaParamData = new ArenaParamData { arenaTurn = 12, arenaHp = 150 } }));
		// apt is a floor's top point, GetFloorMaxPoint(2) being 300, so 350 points are past floor
		// 2 and the player stands on floor 3; 99 is under floor 1's 100 and stays on floor 1.
		OpenPvP(9, 350);

		Assert.True(Ed.isExsistOpenPvP);
		Assert.Equal(9u, Ed.getOpenPvPId);
		Assert.Equal(12, Ed.PvPParamData.arenaTurn);
		Assert.Equal(150, Ed.PvPParamData.arenaHp);
		Assert.Equal(300, Ed.getPvPPointDatas[2]);
		Assert.Equal(3u, Ed.getPlayerPvPFloorCount);
		Assert.Equal(300u, Ed.GetFloorMaxPoint(2));
		// A floor with no row gives 0.
		Assert.Equal(0u, Ed.GetFloorMaxPoint(7));
		Assert.Equal(3000, Ed.GetPvPFloorReward(3).coin);
		// Rank 5 falls in the 2 to 10 row, index 1, whose jewel is 20.
		Assert.Equal(1, Ed.GetRankingTableIndex(5));
		Assert.Equal(20, Ed.GetPvPRankingReward(Ed.GetRankingTableIndex(5)).jewel);
		ArenaRewardUnit[] units = Ed.GetPvPRankingReward(1).GetUnits();
		// Only the first unit slot of that row was given a unit, and the test expects one unit
		// back.
		Assert.Single(units);

		// past the last floor's points the player stands on the top floor
		OpenPvP(9, 700);
		Assert.Equal(3u, Ed.getPlayerPvPFloorCount);
		OpenPvP(9, 99);
		Assert.Equal(1u, Ed.getPlayerPvPFloorCount);
	}

	[Fact]
	public void PvPResultKeepsTheNewPointsAndTheFirstRealRewardOfEachFloorEvent()
	{
		// the player's save on the device is written by the update: keep the one there was
		string save = System.IO.Path.Combine(Application.persistentDataPath, "userinfo0.json");
		// The update writes the player's save, so the file is read first and put back, or deleted
		// if there was none, even when an assert fails.
		string before = System.IO.File.Exists(save) ? System.IO.File.ReadAllText(save) : null;
		try { PvPResult(); }
		finally
		{
			if (before != null) System.IO.File.WriteAllText(save, before);
			else System.IO.File.Delete(save);
		}
	}

	static void PvPResult()
	{
		OpenPvP(9, 350);
		Dictionary<string, Net.PlayerPvPData> uPvp = new Dictionary<string, Net.PlayerPvPData> { { "9", new Net.PlayerPvPData { pvp_id = 9, pvp_point = 400, win_count = 3 } } };
		// Points, wins and the ranking passed in replace the player's figures.
		Ed.UpdatePvPPlayerData(uPvp, 12);
		Assert.Equal(400u, Ed.getPlayerPvPPoint);
		Assert.Equal(3u, Ed.getPvPWinCount);
		Assert.Equal(12, Ed.getPvPRanking);

		Dictionary<string, Net.PvPFloorEventInfo> events = new Dictionary<string, Net.PvPFloorEventInfo>();
		// Floor 2's entries are a null, a type 0, then type 4 with 30 and type 5; the test expects
		// type 4 with 30, skipping the null and the type 0.
		events["a"] = new Net.PvPFloorEventInfo { pvp_floor_id = 2, info = new Dictionary<string, Net.EventInfoData> {
			{ "1", null }, { "2", new Net.EventInfoData { type = 0, num = 9 } }, { "3", new Net.EventInfoData { type = 4, num = 30 } }, { "4", new Net.EventInfoData { type = 5, num = 1 } } } };
		// Floor 3 has only a type 0 entry, so it gets no entry and one event is kept.
		events["b"] = new Net.PvPFloorEventInfo { pvp_floor_id = 3, info = new Dictionary<string, Net.EventInfoData> { { "1", new Net.EventInfoData { type = 0 } } } };
		ExternalData.PvPResultData result = new ExternalData.PvPResultData(1, 50, new List<Net.CharaData>(), uPvp["9"], 3, events);
		Assert.Single(result.pvp_floor_event_info);
		Assert.Equal(30u, result.pvp_floor_event_dict[2].num);
		Assert.Equal(4u, result.pvp_floor_event_dict[2].type);
		Assert.False(result.pvp_floor_event_dict.ContainsKey(3));
	}

	[Fact]
	public void MatchBonusFromTheDownloadGivesTheRewardOfAMatchCount()
	{
		MatchBonusReward bonus = new MatchBonusReward();
		// third's jewel is set to 99 after Add, yet the test expects the loaded reward to have 5,
		// the value it had at Add.
		ArenaFloorReward third = new ArenaFloorReward { jewel = 5 };
		third.units[0].unitId = 77;
		bonus.Add(3, third);
		bonus.Add(10, new ArenaFloorReward { coin = 1000 });
		third.jewel = 99;
		Ed.MatchBonusData(ObfuscatedAsset("matchbonus", bonus));

		MatchBonusReward loaded = Ed.rm.matchBonus;
		Assert.Equal(5, loaded[3].jewel);
		Assert.Equal(77u, loaded[3].units[0].unitId);
		Assert.Equal(1000, loaded[10].coin);
		// A count with no bonus gives null.
		Assert.Null(loaded[4]);
	}

	[Fact]
	public void AllyWithTheTargetInItsCircleJoinsTheAttackWithItsChainDamageAndTheComboCount()
	{
		StartBattle(5489);
		AddUnit(101, 1, 1000, 50, 5000);
		AddUnit(102, 2, 300, 200, 5000);
		// The ally at -100 is 200 from the target at 100, inside its radius-300 circle; the far
		// ally at -900 is 1000 away.
		CharacterUnit attacker = Spawn(101, 0), ally = Spawn(101, -100), farAlly = Spawn(101, -900);
		CharacterUnit target = Spawn(102, 100);
		// The attacker's deck is where allies for a chain are looked up.
		attacker.SetCurrentDeck(new List<CharacterUnit> { attacker, ally, farAlly });
		ActionManager am = Actions();
		am.SetChainEffectCreate(Effect);
		am.SetChainCutInEffectCreate(countFirst => Effect());
		List<int> combos = new List<int>();
		am.SetComboCallback(combos.Add);
		am.SetInfo(attacker, Attack(attacker, 50, target));

		Assert.True(RunActions(am) < 300);
		// the ally's chain at its chain rate (50%): 1000 x 0.5 x 1.5 - 200
		Assert.Equal(550, target.computeResult.chainDamage[ally].total);
		Assert.False(target.computeResult.chainDamage.ContainsKey(farAlly));
		// The target takes the attack's 1300 and the chain's 550; the combo hook reports 2 once,
		// the attacker and one ally.
		Assert.Equal(5000 - 1300 - 550, target.hp);
		Assert.Equal(new List<int> { 2 }, combos);
	}

	/// <summary>A buddy skill (a passive as the buddy's partner brings it) on a unit, counted in its passive status.</summary>
	static void GiveBuddySkill(CharacterUnit unit, Unit data, uint skillId, string script)
	{
		// The skill goes into buddySkills under its id and onto the unit data; the unit is its own
		// buddy here, and its passive status is recounted so the skill counts.
		Ed.buddySkills[skillId] = new PassiveSkill { id = skillId, script = script };
		data.buddySkillId = skillId;
		unit.SetBuddyBuff(unit);
		unit.UpdatePassiveStatus();
	}

	[Fact]
	public void BuddySkillsSkillBindResistanceGoesToSkillBindNotBind()
	{
		StartBattle(5489);
		Unit data = AddUnit(101, 1, 1000, 50, 5000);
		CharacterUnit unit = Spawn(101, 0);
		// 50% skill-bind resistance lands on resSkillBind as 0.5 while resBind stays 0.
		GiveBuddySkill(unit, data, 23, "resskillbind:50%");
		Assert.Equal(0.5f, unit.passive.resSkillBind, 4);
		Assert.Equal(0f, unit.passive.resBind);
	}

	[Fact]
	public void AttackFromInsideACounterFieldOnItsOwnerTakesTheCounterDamageOnce()
	{
		StartBattle(5489);
		Unit attackerData = AddUnit(101, 1, 1000, 50, 5000);
		// Unit 103 owns field skill 9 in circle 7; the attacker's enemy field list hands it the
		// owner's field, and the attacker at 0 is 100 from the owner.
		AddUnit(103, 1, 800, 200, 5000).fieldSkillId = 9;
		Ed.fieldSkills[9] = new PassiveSkill { id = 9, circleId = 7, script = "attackcounter:100%:50%" };
		CharacterUnit attacker = Spawn(101, 0), owner = Spawn(103, 100);
		attacker.SetFieldBuffEnemy((u, mine) => new List<FieldBuff> { owner.fieldBuff });
		// the attacker's own absorption heals it in its own commit, not again with the counter
		GiveBuddySkill(attacker, attackerData, 21, "absorption:50%");
		ActionManager am = Actions();
		am.SetInfo(attacker, Attack(attacker, 50, owner));

		Assert.True(RunActions(am) < 300);
		// Same attribute: 1000 - 200 = 800 on the owner.
		Assert.Equal(5000 - 800, owner.hp);
		// the owner hits back at its counter rate: 800 x 0.5 - 50 defence
		Assert.Equal(5000 - 350, attacker.hp);
	}

	[Fact]
	public void ChainAllysChainHealRaisesItsLifeWithTheAttacksCommit()
	{
		StartBattle(5489);
		Unit allyData = AddUnit(101, 1, 1000, 50, 5000);
		AddUnit(102, 2, 1000, 200, 5000);
		// Attacker and ally are attribute 1 in one deck; the enemy is attribute 2 with atk 1000.
		CharacterUnit attacker = Spawn(101, 0), ally = Spawn(101, -100), enemy = Spawn(102, 100);
		attacker.SetCurrentDeck(new List<CharacterUnit> { attacker, ally });
		GiveBuddySkill(ally, allyData, 22, "chainheal:300");
		ActionManager am = Actions();
		am.SetChainEffectCreate(Effect);
		am.SetChainCutInEffectCreate(countFirst => Effect());
		// the enemy's attack on the ally earlier in the turn, then the attack that the ally joins
		am.SetInfo(enemy, Attack(enemy, -50, ally));
		am.SetInfo(attacker, Attack(attacker, 50, enemy));

		Assert.True(RunActions(am) < 300);
		// 1000 x 0.5 (attribute 2 on 1) - 50 defence, then the chain heal once
		Assert.Equal(5000 - 450 + 300, ally.hp);
	}

	[Fact]
	public void UnitHitEarlierTakesOnlyItsNewAttacksResultsWhenItAttacks()
	{
		StartBattle(5489);
		AddUnit(101, 1, 1000, 50, 5000);
		AddUnit(102, 2, 1000, 200, 5000);
		CharacterUnit party = Spawn(101, 0), ally = Spawn(101, -100), enemy = Spawn(102, 100), other = Spawn(102, -50);
		party.SetCurrentDeck(new List<CharacterUnit> { party, ally });
		ActionManager am = Actions();
		am.SetChainEffectCreate(Effect);
		am.SetChainCutInEffectCreate(countFirst => Effect());
		// the party's attack that the ally joins, then the other enemy's attack on the party unit
		am.SetInfo(party, Attack(party, 50, enemy));
		am.SetInfo(other, Attack(other, -50, party));
		RunActions(am);
		int enemyHp = enemy.hp;
		// The enemy lost more than the party unit's own 1300, the ally's chain included.
		Assert.True(enemyHp < 5000 - 1300);
		Assert.Equal(5000 - 450, party.hp);

		// the party unit attacks again, the ally now out of its reach: the other's hit and the ally's chain are not taken again
		ally.mapPosition = new Vector2(-2000, 0);
		am.SetInfo(party, Attack(party, 50, enemy));
		Assert.True(RunActions(am) < 300);
		Assert.Equal(5000 - 450, party.hp);
		Assert.Equal(enemyHp - 1300, enemy.hp);
	}

	[Fact]
	public void ArenaDeckIconsShowWhatTheirNamedOptionsAsk()
	{
		// Cost is what the slot's cost label shows for unit 8.
		AddUnit(7, 1, 80, 50, 300).cost = 12;
		AddUnit(8, 2, 60, 40, 200).cost = 5;
		// The pvp team has members in slots 1 and 3; slot 2 is empty.
		Ed.userInfo.playerData = new NetworkManager.ResPlayer
		{
			u_chara = new Dictionary<string, Net.CharaData> {
				{ "31", new Net.CharaData { chara_no = 31, chara_id = 7, chara_level = 5 } },
				{ "32", new Net.CharaData { chara_no = 32, chara_id = 8, chara_level = 12, luck = 4 } } },
			u_chara_team_pvp = new Dictionary<string, Net.CharaTeamPvPData> {
				{ "1", new Net.CharaTeamPvPData { team_no = 1, member1_chara_no = 31, member3_chara_no = 32 } } },
		};
		MissionTests.RegisterUnitIcon();
		ArenaPlayerDeck deck = new GameObject("ArenaPlayerDeck").AddComponent<ArenaPlayerDeck>();
		deck.unitIconBasePrefab = Resources.Load<GameObject>("Tests/UnitIcon");
		deck.unitIconTexturePrefab = Resources.Load<GameObject>("Tests/UnitIconTexture");
		MissionTests.WithParts(deck);

		// the deck's icons: their button on, the level shown, the player's own units (not a friend's: they can change place)
		Ed.transitParam.to = (uint)TransitMode.Arena_Confirm;
		deck.SetPlayerDeck(Ed.userInfo.playerData.u_chara_team_pvp["1"], 1);
		UnitIconBase[] icons = deck.unitAnchor.GetComponentsInChildren<UnitIconBase>();
		// Icons follow the team slots: unit 7, an empty icon with id 0, unit 8; the empty one has
		// no label and its collider off.
		Assert.Equal(new uint[] { 7, 0, 8 }, System.Array.ConvertAll(icons, i => i.id));
		Assert.Equal(new[] { "common_name_85 5", "", "common_name_85 12" }, System.Array.ConvertAll(icons, i => i.sortlabel.text));
		Assert.Equal(new[] { true, false, true }, System.Array.ConvertAll(icons, i => i.boxCollider.enabled));
		// The player's own unit allows the long press and the place change.
		Assert.True(icons[2].isLongPress && icons[2].isChangePosition);

		// the arena party slot's icon hands it its unit, whose stats it shows
		ArenaLocationListItemUnit slot = MissionTests.Slot<ArenaLocationListItemUnit>(new GameObject("ArenaLocationListItem"), 1);
		Ed.transitParam.to = (uint)TransitMode.Arena_Location;
		// Chara 32 is unit 8 at level 12 with luck 4; the slot shows hp 200, atk 60, cost 5 and
		// luck 4, the figures given to AddUnit.
		slot.SetState(0, Ed.GetPlayerCharaData(32), Ed);
		Assert.Equal(new[] { "200", "60", "5", "4" }, new[] { slot.HpValue.text, slot.AttackValue.text, slot.CostValue.text, slot.LuckValue.text });
	}
}
