/*
 * Builds battle unit sprites in two phases. AddLoadList queues with SpriteResourceManager
 * everything an OrderInfo can use: the mock, textures, cut-in icons, each animation id with its R
 * and L variants, and effects with six suffixes. After loading, CreateUnit instantiates the mock's
 * SSController, wraps it in a SpriteUnitController and fills a MadeInfo from the loaded resources
 * for Making. Ids become resource names through fixed-width number formats.
 */
using UnityEngine;
using System.Collections.Generic;
using GameBattle;

public class UnitSpriteCreate : SingleObject<UnitSpriteCreate>
{
	public class MadeInfo
	{
		public Texture2D tex0;
		public Texture2D tex1;
		public Texture2D cutinIcon;
		public Texture2D rareCutinIcon;
		public Texture2D chainIcon;
		public ExAnimSet stand;
		public ExAnimSet move;
		public ExAnimSet attack;
		public ExAnimSet hit;
		public ExAnimSet chain;
		public ExAnimSet sStand;
		public ExAnimSet ssStand;
		public ExAnimSet s_motion;
		public ExAnimSetSkill[] exs;
	}
	/// <summary>
	/// Holds either a single anim or a right/left pair; a side that is not found stays null.
	/// </summary>
	public class ExAnimSet
	{
		public SSTRData anim;
		public SSTRData animR;
		public SSTRData animL;
	}
	public class ExAnimSetSkill : ExAnimSet
	{
		public string ef;
	}
	/// <summary>
	/// Ids default to -1. ex_efs is read by the same index as ex_ids, so it needs at least as many
	/// entries.
	/// </summary>
	public class OrderInfo
	{
		public int mock_id = -1;
		public int sprite_id;
		public int cutin_id;
		public long stand_id = -1;
		public long stand_exId = -1;
		public long move_id = -1;
		public long attack_id = -1;
		public long chain_id = -1;
		public long s_motion_id = -1;
		public long hit_id = -1;
		public long stand_sExId = -1;
		public long stand_ssExId = -1;
		public List<long> ex_ids = new List<long>();
		public List<uint> ex_efs = new List<uint>();
	}

	/// <summary>
	/// Zero-padded widths: 42 with D5 gives "00042", and the default -1 with D10 gives
	/// "-0000000001".
	/// </summary>
	public static string UnderFormat { get { return "D5"; } }
	public static string IdFormat { get { return "D10"; } }
	public static string MockFormat { get { return "D4"; } }

	SpriteResourceManager _srm;

	/// <summary>
	/// Looks up the SpriteResourceManager singleton on first use and keeps it.
	/// </summary>
	SpriteResourceManager srm
	{
		get
		{
			if(!_srm)
				_srm = SingleObject<SpriteResourceManager>.instance;
			return _srm;
		}
	}

	void Awake()
	{
		if(GameManager.instance)
			transform.parent = GameManager.instance.transform;
		if(SingleObject<UnitSpriteCreate>.instance)
		{
		}
	}

	void Start()
	{
		// Deactivates this object's own GameObject on start.
		GetGameObject().SetActive(false);
	}

	/// <summary>
	/// Returns null when the mock was not loaded or no controller could be made; AddLoadList must
	/// have run and loading must be finished.
	/// </summary>
	public SpriteUnitController CreateUnit(OrderInfo order)
	{
		SpriteStudioForUnity.SSController root = srm.GetUnitSprite(order.mock_id.ToString(MockFormat));

		if(!root)
			return null;

		root = (SpriteStudioForUnity.SSController)Object.Instantiate(root);
		// Removes Unity's "(Clone)" suffix so the name matches the mock's name.
		root.name = root.name.Replace("(Clone)", string.Empty);
		SpriteUnitController controller = SpriteResourceManager.CreateControllerObject<SpriteUnitController>(root);

		if(!controller)
			return null;

		MadeInfo made = new MadeInfo();

		made.tex0 = srm.GetUnitTexture(srm.CommonName);
		root.SetTexture(0, made.tex0);

		// A mock that already has texture 1 keeps it, and no per-sprite texture is loaded for it.
		bool unique = true;
		if(!root.IsTexture(1))
		{
			made.tex1 = srm.GetUnitTexture(order.sprite_id.ToString(UnderFormat));
			root.SetTexture(1, made.tex1);
			unique = false;
		}

		string cutInName = order.cutin_id.ToString(UnderFormat);
		made.cutinIcon = srm.GetCutIn(cutInName);
		made.rareCutinIcon = srm.IsRareCutIn(cutInName) ? srm.GetRareCutIn(cutInName) : null;
		made.chainIcon = srm.GetChain(cutInName);

		// Loaded without a warning; the three stand variants fall back to it.
		SSTRData defaultAnim = GetUnitAnime(order.stand_id, false);

		made.stand = ConvertExAnime(order.stand_exId.ToString(IdFormat), defaultAnim);
		made.sStand = ConvertExAnime(order.stand_sExId.ToString(IdFormat), defaultAnim);
		made.ssStand = ConvertExAnime(order.stand_ssExId.ToString(IdFormat), defaultAnim);
		made.move = ConvertExAnime(order.move_id.ToString(IdFormat), null);
		made.attack = ConvertExAnime(order.attack_id.ToString(IdFormat), null);
		made.hit = ConvertExAnime(order.hit_id.ToString(IdFormat), null);
		made.chain = ConvertExAnime(order.chain_id.ToString(IdFormat), null);
		made.s_motion = ConvertExAnime(order.s_motion_id.ToString(IdFormat), null);

		made.exs = new ExAnimSetSkill[order.ex_ids.Count];
		// Each skill gets its plain, R and L animations plus its effect id, written without
		// padding.
		for(int j = order.ex_ids.Count - 1; 0 <= j; j--)
		{
			ExAnimSetSkill exs = made.exs[j] = new ExAnimSetSkill();
			exs.anim = GetUnitAnime(order.ex_ids[j], false);
			exs.animR = GetUnitAnime(order.ex_ids[j].ToString(IdFormat) + "R", false);
			exs.animL = GetUnitAnime(order.ex_ids[j].ToString(IdFormat) + "L", false);
			exs.ef = order.ex_efs[j].ToString();
		}

		controller.Making(made, unique);

		// Clears the MadeInfo references once Making has copied what it needs.
		made.tex0 = null;
		made.tex1 = null;
		made.cutinIcon = null;
		made.rareCutinIcon = null;
		made.chainIcon = null;
		made.stand = null;
		made.move = null;
		made.attack = null;
		made.hit = null;
		made.chain = null;
		made.s_motion = null;
		made.exs = null;

		return controller;
	}

	/// <summary>
	/// Tries R, then L, then the plain name. The plain lookup warns only when there is no default
	/// and no R variant. If all three are missing, the default is used, e.g. a stand id of -1 falls
	/// back to the stand animation.
	/// </summary>
	ExAnimSet ConvertExAnime(string name, SSTRData defaultAnim)
	{
		ExAnimSet ret = new ExAnimSet();
		ret.animR = GetUnitAnime(name + "R", false);
		ret.animL = GetUnitAnime(name + "L", false);
		ret.anim = GetUnitAnime(name, defaultAnim == null && ret.animR == null);
		if(ret.anim == null && ret.animR == null && ret.animL == null)
		{
			ret.anim = defaultAnim;
		}
		return ret;
	}

	SSTRData GetUnitAnime(long id, bool warningCall)
	{
		return GetUnitAnime(id.ToString(IdFormat), warningCall);
	}

	/// <summary>
	/// With warningCall, GetUnitAnimation is called with no existence check; otherwise
	/// IsUnitAnimation is checked first and a missing name gives null.
	/// </summary>
	SSTRData GetUnitAnime(string idName, bool warningCall)
	{
		if(warningCall)
		{
			return srm.GetUnitAnimation(idName);
		}
		else if(srm.IsUnitAnimation(idName))
		{
			return srm.GetUnitAnimation(idName);
		}
		return null;
	}

	void AddLRAnimation(string name)
	{
		srm.Add_UnitAnimation(name);
		srm.Add_UnitAnimation(name + "R");
		srm.Add_UnitAnimation(name + "L");
	}

	/// <summary>
	/// Only queues names. The unit texture is queued only for non-unique mocks, while CreateUnit
	/// instead checks texture slot 1.
	/// </summary>
	public void AddLoadList(OrderInfo order)
	{
		string mockName = order.mock_id.ToString(MockFormat);
		srm.Add_Unit(mockName);

		srm.Add_UnitTexture(srm.CommonName);
		if(!srm.IsUniqueUnit(mockName))
		{
			srm.Add_UnitTexture(order.sprite_id.ToString(UnderFormat));
		}

		string iconName = order.cutin_id.ToString(UnderFormat);
		srm.Add_CutIn(iconName);
		srm.Add_RareCutIn(iconName);
		srm.Add_Chain(iconName);

		AddLRAnimation(order.stand_id.ToString(IdFormat));
		AddLRAnimation(order.move_id.ToString(IdFormat));
		AddLRAnimation(order.attack_id.ToString(IdFormat));
		AddLRAnimation(order.hit_id.ToString(IdFormat));
		AddLRAnimation(order.chain_id.ToString(IdFormat));
		AddLRAnimation(order.s_motion_id.ToString(IdFormat));

		string efName = null;

		AddLRAnimation(order.stand_exId.ToString(IdFormat));
		AddLRAnimation(order.stand_sExId.ToString(IdFormat));
		AddLRAnimation(order.stand_ssExId.ToString(IdFormat));

		foreach(var item in order.ex_ids)
		{
			AddLRAnimation(item.ToString(IdFormat));
		}

		// Effects use the five-digit format with six suffixes: plain, R, L, B, RB and LB.
		foreach(var item in order.ex_efs)
		{
			efName = item.ToString(UnderFormat);
			srm.Add_Effect(efName);
			srm.Add_Effect(efName + "R");
			srm.Add_Effect(efName + "L");
			srm.Add_Effect(efName + "B");
			srm.Add_Effect(efName + "RB");
			srm.Add_Effect(efName + "LB");
		}
	}

	void OnDestroy()
	{
		_srm = null;
	}
}
