/*
 * Sets up the material panel for a mix. It shows the mix cost, in red when the player's coins fall
 * short, and disables the start button when no materials are chosen. It builds ten material icons
 * once and reuses them afterwards. It also shows the experience the mix would add.
 */
using System.Collections.Generic;
using Net;
using UnityEngine;

public class MixMaterialBoard : MonoBehaviour
{
	public Color32 NotMoneyLabelColor = new Color32((byte)234, (byte)47, (byte)47, byte.MaxValue);

	public UILabel PriceLabel;

	public UILabel ExpLabel;

	public CommonButtonSetting ButtonSetting;

	public BoxCollider ButtonCollider;

	public GameObject unitIconBasePrefab;

	public GameObject unitIconTextruePrefab;

	public List<UnitIconBase> materialList = new List<UnitIconBase>();

	public List<Transform> materialParentList = new List<Transform>();

	public ExternalData ed => SingleObject<ExternalData>.instance;

	public UIManager um => SingleObject<UIManager>.instance;

	public void Initialize(List<ulong> _seqNos)
	{
		PriceLabel.text = ed.getMixCost.ToString();
		if (ed.getPlayerCoin >= ed.getMixCost)
		{
			PriceLabel.color = Color.white;
		}
		else
		{
			PriceLabel.color = NotMoneyLabelColor;
		}
		if (_seqNos.Count == 0)
		{
			ButtonCollider.enabled = false;
			ButtonSetting.ChangeGrayOutMode(true);
		}
		else
		{
			ButtonCollider.enabled = true;
			ButtonSetting.ChangeGrayOutMode(false);
		}
		// The icons are created only on the first call. materialParentList must hold at least ten
		// slots.
		if (materialList.Count < 1)
		{
			for (int i = 0; i < 10; i++)
			{
				UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, materialParentList[i]);
				unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextruePrefab, unitIconBase.transform);
				unitIconBase.transform.localScale = new Vector3(0.9f, 0.9f);
				materialList.Add(unitIconBase);
			}
		}
		// Slots past the selected count are cleared. Selected numbers beyond ten are not shown.
		for (int j = 0; j < 10; j++)
		{
			if (_seqNos.Count > j)
			{
				materialList[j].EditUnitData(true, true, false, ed.GetPlayerCharaData(_seqNos[j]));
			}
			else
			{
				materialList[j].SetEject(false);
			}
		}
		ExpLabel.text = ed.getMixAddExp.ToString();
	}
}
