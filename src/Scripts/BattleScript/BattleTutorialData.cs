/*
 * Defines two fixed battle tutorial scripts as ordered arrays of
 * BattleTutorialManager.BattleTutorialEvent, plus ten help strings read from ExternalData. In each
 * array an entry whose checkpoint is not Event, such as TurnChangeStart, ActionEnd or ChangeSkill,
 * opens a run that the following Event entries continue, so array order is script order. Every
 * entry that names a HelpMessageType other than None passes null as its fourth argument. The ten
 * HelpTutorial properties, equal in count to the non-None values, stay null until DefaultSetting
 * has been called.
 */
using UnityEngine;

/// <summary>
/// Static, so there are no instances. static readonly fixes only the two array references; their
/// slots can still be assigned, and such a change is seen by every later reader of the array.
/// </summary>
public static class BattleTutorialContents
{
	/// <summary>
	/// Values take implicit integers in declaration order: None is 0, _1_0 is 1, _1_5 is 6, _2_0 is
	/// 7 and _2_3 is 10. Adding a value in the middle shifts every later number, which matters to
	/// anything that stores or compares these as integers.
	/// </summary>
	public enum HelpMessageType
	{
		/// <summary>
		/// Used by every entry that passes a key as its fourth argument, and also by some entries
		/// that pass null there.
		/// </summary>
		None,
		/// <summary>
		/// The _1_ values appear only in tutorial_0, in declaration order, with _1_4 on two
		/// consecutive entries.
		/// </summary>
		_1_0,
		/// <summary>
		/// Its entry keeps FocusType.Keep and CursorType.Keep and allows SkillChange; it comes
		/// right after the IconTouch entry for tutorial_24 and right before a ChangeSkill
		/// checkpoint.
		/// </summary>
		_1_1,
		/// <summary>
		/// Its entry is the only one in either array whose second argument is 3.
		/// </summary>
		_1_2,
		_1_3,
		/// <summary>
		/// Set on an Event entry and again on the ChangeSkill entry after it, both with
		/// CursorType.Keep and ControlMask.SkillChange, before the ChangeSkill entry for
		/// tutorial_47.
		/// </summary>
		_1_4,
		_1_5,
		/// <summary>
		/// The _2_ values appear only in tutorial_1, once each and in declaration order.
		/// </summary>
		_2_0,
		/// <summary>
		/// Its entry allows BuddyChange and is followed by the only ChangeBuddy checkpoint entry.
		/// </summary>
		_2_1,
		_2_2,
		/// <summary>
		/// Its entry keeps the ToFriend cursor set by the tutorial_86 entry before it and frees
		/// only BuddyUse from AllStop.
		/// </summary>
		_2_3,
	}

	/// <summary>
	/// Array order is the script order, so inserting or removing an entry shifts every later one.
	/// As fourth arguments the keys run from tutorial_17 to tutorial_51 but skip tutorial_27, 37,
	/// 41, 46 and 49; tutorial_27 appears only as the trailing argument of the _1_2 entry. On the
	/// _1_0, _1_3 and _1_5 entries the trailing key repeats the key of the entry just before
	/// (tutorial_21, tutorial_36, tutorial_48), while the _1_1 and both _1_4 entries pass none. The
	/// last entry merges BuddyChange, Meter and BuddyInfo into one mask with bitwise OR.
	/// </summary>
	public static readonly BattleTutorialManager.BattleTutorialEvent[] tutorial_0 = new BattleTutorialManager.BattleTutorialEvent[]
	{
		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.TurnChangeStart, 0, HelpMessageType.None,
			"tutorial_17", -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_18", -100, BattleTutorialManager.FocusType.Target, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			null, -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.FieldAttack),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.TurnChangeEnd, 0, HelpMessageType.None,
			"tutorial_19", -200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_20", -200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_21", -200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 1, HelpMessageType._1_0,
			null, -200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.ToTarget,
			BattleTutorialManager.ControlMask.FieldAttack, "tutorial_21"),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.ActionEnd, 0, HelpMessageType.None,
			"tutorial_22", -200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			null, -200, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.FieldAttack),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.TurnChangeStart, 0, HelpMessageType.None,
			"tutorial_23", 400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_24", 400, BattleTutorialManager.FocusType.CurrentIcon, BattleTutorialManager.CursorType.IconTouch,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType._1_1,
			null, 400, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.Keep,
			BattleTutorialManager.ControlMask.SkillChange),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.ChangeSkill, 0, HelpMessageType.None,
			"tutorial_25", 400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_26", 400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 3, HelpMessageType._1_2,
			null, 400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.ToSkill,
			BattleTutorialManager.ControlMask.FieldAttack, "tutorial_27"),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.ActionEnd, 0, HelpMessageType.None,
			"tutorial_28", -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_29", -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_30", -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_31", -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			null, -100, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.FieldAttack),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.EnemyWaveBossEnd, 0, HelpMessageType.None,
			"tutorial_32", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_33", -400, BattleTutorialManager.FocusType.HpBar, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_34", -400, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_35", -400, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_36", -400, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 2, HelpMessageType._1_3,
			null, -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.FieldAttack, "tutorial_36"),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.ActionEnd, 0, HelpMessageType.None,
			"tutorial_38", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_39", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_40", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			null, 0, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.TurnChangeEnd, 0, HelpMessageType.None,
			"tutorial_42", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_43", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_44", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.ChakraMax),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_45", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.IconTouch,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType._1_4,
			null, 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.Keep,
			BattleTutorialManager.ControlMask.SkillChange),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.ChangeSkill, 0, HelpMessageType._1_4,
			null, 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.Keep,
			BattleTutorialManager.ControlMask.SkillChange),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.ChangeSkill, 0, HelpMessageType.None,
			"tutorial_47", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_48", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 1, HelpMessageType._1_5,
			null, 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.FieldAttack, "tutorial_48"),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.ActionEnd, 0, HelpMessageType.None,
			"tutorial_50", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_51", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			null, 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.BuddyChange |
			BattleTutorialManager.ControlMask.Meter |
			BattleTutorialManager.ControlMask.BuddyInfo),
	};

	/// <summary>
	/// Laid out like tutorial_0 and split into sections by the existing comments. The _2_0 and _2_3
	/// entries build their masks with XOR against AllStop. XOR flips a single bit, so if AllStop
	/// includes FieldAttack or BuddyUse, the result is AllStop with just that flag cleared. The
	/// _2_0, _2_2 and _2_3 entries pass a trailing key equal to the previous entry's key
	/// (tutorial_75, tutorial_80, tutorial_86). The third and last sections each end on an Event
	/// entry with ControlMask.Free, and only the last section opens on NextFloorStart.
	/// </summary>
	public static readonly BattleTutorialManager.BattleTutorialEvent[] tutorial_1 = new BattleTutorialManager.BattleTutorialEvent[]
	{
		/* ファーストフィールド */
		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.TurnChangeStart, 0, HelpMessageType.None,
			"tutorial_68", 0, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_69", 0, BattleTutorialManager.FocusType.IconAttribute, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_70", 0, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_71", 0, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_72", 0, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_73", 0, BattleTutorialManager.FocusType.Attribute, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_74", 0, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_75", 0, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 1, HelpMessageType._2_0,
			null, 0, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.ToTarget,
			BattleTutorialManager.ControlMask.AllStop ^ BattleTutorialManager.ControlMask.FieldAttack,
			"tutorial_75"),

		/* 2stフィールド */

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.TurnChangeStart, 0, HelpMessageType.None,
			"tutorial_76", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_77", 200, BattleTutorialManager.FocusType.CurrentIcon, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_78", 200, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.IconSlide,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType._2_1,
			null, 200, BattleTutorialManager.FocusType.Keep, BattleTutorialManager.CursorType.Keep,
			BattleTutorialManager.ControlMask.BuddyChange),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.ChangeBuddy, 0, HelpMessageType.None,
			"tutorial_79", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_80", 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 1, HelpMessageType._2_2,
			null, 200, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.FieldAttack, "tutorial_80"),

		/* 3フィールド */

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.TurnChangeStart, 0, HelpMessageType.None,
			"tutorial_82", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_83", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_84", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_85", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_86", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.ToFriend,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType._2_3,
			null, -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.Keep,
			BattleTutorialManager.ControlMask.AllStop ^
			BattleTutorialManager.ControlMask.BuddyUse,
			"tutorial_86"),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.ActionEnd, 0, HelpMessageType.None,
			"tutorial_88", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_89", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_90", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_91", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_92", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_93", -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			null, -400, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Free),

		/* 次のフィールド */

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.NextFloorStart, 0, HelpMessageType.None,
			"tutorial_94", -300, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_95", -300, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			"tutorial_96", -300, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Stop),

		new BattleTutorialManager.BattleTutorialEvent(
			BattleTutorialManager.CheckPoint.Event, 0, HelpMessageType.None,
			null, -300, BattleTutorialManager.FocusType.None, BattleTutorialManager.CursorType.None,
			BattleTutorialManager.ControlMask.Free),
	};

	/// <summary>
	/// These have a public get and a private set, so only DefaultSetting assigns them. As string
	/// auto-properties they start null and keep that value until it runs.
	/// </summary>
	public static string HelpTutorial1_0 { get; private set; }
	public static string HelpTutorial1_1 { get; private set; }
	public static string HelpTutorial1_2 { get; private set; }
	public static string HelpTutorial1_3 { get; private set; }
	public static string HelpTutorial1_4 { get; private set; }
	public static string HelpTutorial1_5 { get; private set; }

	/// <summary>
	/// Loaded the same way as the 1_ properties. tutorial_81, read into HelpTutorial2_2, is the key
	/// missing between tutorial_80 and tutorial_82 in tutorial_1.
	/// </summary>
	public static string HelpTutorial2_0 { get; private set; }
	public static string HelpTutorial2_1 { get; private set; }
	public static string HelpTutorial2_2 { get; private set; }
	public static string HelpTutorial2_3 { get; private set; }

	/// <summary>
	/// Fills all ten help properties in one pass, with one GetLanguageData lookup each. Nothing
	/// here prevents repeat calls; calling it again re-reads every key and overwrites the previous
	/// strings.
	/// </summary>
	public static void DefaultSetting()
	{
		// One reference to the shared ExternalData instance serves every lookup below.
		ExternalData ex = SingleObject<ExternalData>.instance;

		// Keys tutorial_134, 141, 135, 143 and 144 lie outside the key runs used in the arrays.
		// The others read here are tutorial_27, 37, 46, 49 and 81. They are the keys skipped as
		// fourth arguments in those runs, apart from tutorial_41 and tutorial_87, which are
		// skipped but not read.
		HelpTutorial1_0 = ex.GetLanguageData("tutorial_134");
		HelpTutorial1_1 = ex.GetLanguageData("tutorial_141");
		// tutorial_27 is also the trailing argument of the _1_2 entry in tutorial_0.
		HelpTutorial1_2 = ex.GetLanguageData("tutorial_27");
		// tutorial_37 falls between tutorial_36, which the _1_3 entry repeats as its trailing
		// argument, and tutorial_38, which follows it.
		HelpTutorial1_3 = ex.GetLanguageData("tutorial_37");
		// tutorial_46 lies between tutorial_45 and tutorial_47, the keys on either side of the two
		// _1_4 entries.
		HelpTutorial1_4 = ex.GetLanguageData("tutorial_46");
		// tutorial_49 lies between tutorial_48, which the _1_5 entry repeats as its trailing
		// argument, and tutorial_50.
		HelpTutorial1_5 = ex.GetLanguageData("tutorial_49");
		HelpTutorial2_0 = ex.GetLanguageData("tutorial_135");
		HelpTutorial2_1 = ex.GetLanguageData("tutorial_143");
		HelpTutorial2_2 = ex.GetLanguageData("tutorial_81");
		HelpTutorial2_3 = ex.GetLanguageData("tutorial_144");
	}
}
