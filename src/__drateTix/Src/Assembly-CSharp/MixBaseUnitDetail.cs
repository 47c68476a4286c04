/*
 * Previews where a mix would leave the base unit. It adds the pending mix experience to the unit's
 * current experience and spends that total level by level against the unit's thresholds, stopping
 * at the level cap. It then fills the after-level and cap labels, the experience still needed and
 * the slider. It also makes the gauge open the base-unit selection scene.
 */
using Net;
using UnityEngine;

public class MixBaseUnitDetail : BaseUnitDetail
{
	public UILabel NextLevelNeedExpLabel;

	public UISlider NeedExpSlider;

	public UILabel AfterLevelLabel;

	public UILabel AfterMaxLavelLabel;

	protected override void SetCharactorStatus(CharaData _charaData)
	{
		Unit unit = ed.GetUnit(_charaData.chara_id);
		// Example: level 5 with 30 exp plus 100 mix exp gives 130. If GetExp(5) is 80, this leaves
		// 50 at level 6. If GetExp(6) is 60, the loop stops at level 6.
		int num = (int)(_charaData.chara_exp + SingleObject<ExternalData>.instance.getMixAddExp);
		uint num2 = _charaData.chara_level;
		while (true)
		{
			if (num >= unit.GetExp(num2))
			{
				num -= unit.GetExp(num2);
				num2++;
				// Reaching the cap stops the loop, and any experience left over is dropped.
				if (num2 >= unit.maxLevel)
				{
					num2 = unit.maxLevel;
					break;
				}
				continue;
			}
			break;
		}
		SetCharactorStatusData(_charaData, num2, unit);
		if (num2 < unit.maxLevel)
		{
			AfterLevelLabel.text = num2.ToString();
			AfterLevelLabel.color = Color.white;
		}
		else
		{
			AfterLevelLabel.text = ed.GetLanguageData("system_576");
			AfterLevelLabel.color = BaseUnitDetail.levelMaxColor;
		}
		AfterMaxLavelLabel.text = unit.maxLevel.ToString();
		if (_charaData.chara_level == unit.maxLevel)
		{
			NextLevelNeedExpLabel.text = "0";
			NeedExpSlider.value = 1f;
		}
		else
		{
			// The needed amount is measured from the current level, not from the previewed level.
			// The slider is full whenever the mix would raise the level.
			NextLevelNeedExpLabel.text = ((uint)unit.GetExp(_charaData.chara_level) - _charaData.chara_exp).ToString();
			if (_charaData.chara_level < num2)
			{
				NeedExpSlider.value = 1f;
			}
			else
			{
				NeedExpSlider.value = (float)num / (float)unit.GetExp(_charaData.chara_level);
			}
		}
		unitChakuraGauge.isClick = true;
		unitChakuraGauge.isLongPress = true;
		unitChakuraGauge.callback = OnClickChangeMixBaseChara;
	}

	public void OnClickChangeMixBaseChara()
	{
		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixSelect, false, false);
	}
}
