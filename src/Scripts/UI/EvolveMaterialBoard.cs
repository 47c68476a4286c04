/*
 * Fills a grid of material slots for evolving the selected character, then sets the price label
 * and the confirm button to match. Awake builds one unit icon per grid child. Initialize reads the
 * unit's recipe and counts how many of each material are needed and owned. It then styles each
 * slot and picks the button text and gray-out state from the level, coin and material checks.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;


public class EvolveMaterialBoard : MonoBehaviour
{

	public GameObject unitIconPrefab;
	public GameObject unitIconTexturePrefab;


	/// <summary>
	/// Filled in Awake in grid child order. Initialize indexes it and UnitNumList by recipe
	/// position, so both need at least as many entries as the recipe or indexing throws.
	/// </summary>
	private List<UnitIconBase> unitIconBases = new List<UnitIconBase>();
	private List<Transform> parents = new List<Transform>();

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public UIManager um { get { return SingleObject<UIManager>.instance; } }

	public Transform grid;

	public UILabel PriceLabel;
	public Color32 NotMoneyLabelColor = new Color32(0xea, 0x2f, 0x2f, 0xff);

	public Color32 NotHaveLabelColor = new Color32(0xea, 0x2f, 0x2f, 0xff);
	public List<UILabel> UnitNumList = new List<UILabel>();

	public CommonButtonSetting CbsOkButton;

	private string UnitNumString = string.Empty;
	
	void Awake()
	{
		for( int i = 0; i < grid.childCount; ++i)
		{
			Transform child = grid.GetChild(i);
			// Each icon is parented to its grid cell and gets its own texture child, so recipe
			// slot i maps to the i-th child of the grid.
			UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, child);
			unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
			unitIconBases.Add(unitIconBase);
			parents.Add(child);
		}
	}

	public void Initialize(CharaData _charaData)
	{
		// Cleared by any slot that is locked or short of material, and read by the button choice
		// at the end.
		bool isEvolve = true;
		UnitNumString = ed.GetLanguageData("common_name_437");


		Unit unit = ed.GetUnit(_charaData.chara_id);
		
		uint[] baseMaterials = unit.GetRecipe();
		// These hold the owned and required counts per material id, skipping id 0, which marks an
		// empty slot. A repeated id is looked up once for ownership but counted once per slot, so
		// a recipe of 5,5,7 gives a required count of 2 for id 5.
		Dictionary<uint,int> tempUnitHave = new Dictionary<uint,int>();
		Dictionary<uint,int> tempUnitCount = new Dictionary<uint,int>();
		for (int j = 0; j < baseMaterials.Length; j++)
		{
			uint unit_id = baseMaterials[j];
			if (unit_id == 0) continue;

			if (!tempUnitHave.ContainsKey(unit_id))
			{
				tempUnitHave.Add(unit_id, ed.GetUnitQuantity(unit_id, false));
			}

			if (!tempUnitCount.ContainsKey(unit_id))
			{
				tempUnitCount.Add(unit_id, 1);
			}
			else
			{
				tempUnitCount[unit_id]++;
			}
		}

		for (int i = 0; i < baseMaterials.Length; i++)
		{
			if (baseMaterials[i] != 0)
			{
				int Quantity = ed.GetUnitQuantity(baseMaterials[i], false);
				Unit BaseMaterialsUnit = ed.GetUnit(baseMaterials[i]);
				if (ed.IsAlbumChara(BaseMaterialsUnit.id))
				{
					unitIconBases[i].EditUnitData( 
						true, 
						true,
						false, 
						0,
						BaseMaterialsUnit.id,
						0,
						BaseMaterialsUnit.maxLevel,
						1,
						BaseMaterialsUnit.abilityStartLevel,
						0,
						0,
						0,
						0,
						0,
						0, 
						false, 
						false,
						InfiniteScrollItemBase.SortType.None);

					// 持っているかどうか
					string path = string.Format(UnitNumString, Quantity.ToString());

					UnitNumList[i].text = path;
					// Compares totals rather than slots, so owning one copy of an id needed twice
					// marks both of its slots as short, while the label still shows the owned
					// number.
					if (tempUnitHave[baseMaterials[i]] >= tempUnitCount[baseMaterials[i]])
					{
						UnitNumList[i].color = Color.white;
					}
					else
					{
						unitIconBases[i].SetDisableColor(true);
						UnitNumList[i].color = NotHaveLabelColor;
						
						isEvolve = false;
					}
					
				}
				else
				{
					// A material not registered in the album is shown as unknown and always blocks
					// evolution.
					unitIconBases[i].QuestionIcon();
					UnitNumList[i].text = string.Format(UnitNumString, "0");
					UnitNumList[i].color = NotHaveLabelColor;
					
					isEvolve = false;
				}
				UnitNumList[i].enabled = true;
				
			}
			else
			{
				unitIconBases[i].SetEject(false, -1);
				UnitNumList[i].enabled = false;
			}
		}

		uint cost = ed.getEvolveCost;
		PriceLabel.text = cost.ToString();
		if (ed.getPlayerCoin >= cost)
		{
			PriceLabel.color = Color.white;
		}
		else
		{
			PriceLabel.color = NotMoneyLabelColor;
		}
		// The first failing check wins: level below max, then not enough coin, then missing
		// materials. The button is enabled only when all of them pass.
		if (_charaData.chara_level < unit.maxLevel)
		{
			CbsOkButton.SetLabelText(ed.GetLanguageData("comnon_name_493"));
			CbsOkButton.ChangeGrayOutMode(true);
		}
		else if(ed.getPlayerCoin < cost)
		{
			CbsOkButton.SetLabelText(ed.GetLanguageData("comnon_name_494"));
			CbsOkButton.ChangeGrayOutMode(true);
		}
		else if(!isEvolve)
		{
			CbsOkButton.SetLabelText(ed.GetLanguageData("comnon_name_495"));
			CbsOkButton.ChangeGrayOutMode(true);
		}
		else
		{
			CbsOkButton.SetLabelText(ed.GetLanguageData("common_name_369"));
			CbsOkButton.ChangeGrayOutMode(false);
		}
		
		
		
	}
}
