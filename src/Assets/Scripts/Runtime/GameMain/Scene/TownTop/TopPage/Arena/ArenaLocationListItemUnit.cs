/*
 * Fills one unit slot of an arena team. SetState builds the slot's icon, then either marks the
 * slot empty or shows the unit's HP, attack, reach, cost and luck. SetTabItem switches the slot
 * between the parameter view and the field-skill view.
 */
using Net;

public class ArenaLocationListItemUnit : ListItemUnitBase
{
    public void SetState(int _index, Net.CharaData _charaData, ExternalData _ed)
    {
        CreateUnitIcon(_index);

        // A null CharaData or a chara_id below 1 both count as an empty slot: the base state is
        // reset and SetEject(true, -1) is called.
        if (_charaData == null || _charaData.chara_id < 1)
        {
            ResetState();
            unitIconBase.SetEject(true, -1);
            return;
        }

        bool isFriendMode = true;
        Unit unit = unitIconBase.EditUnitData(
            isSortButtonEnabled: true,
            isDispLevel: isFriendMode,
            isDispFriendBg: true,
            charaData: _charaData,
            isFriend: false,
            isDispDropIcon: true,
            sortType: global::InfiniteScrollItemBase.SortType.Level);

        // A null unit from EditUnitData is handled like a missing one, so the labels below are
        // never filled from null.
        if (unit == null)
        {
            ResetState();
            unitIconBase.SetEject(true, -1);
            return;
        }
        uint chara_level = _charaData.chara_level;
        // HP and attack are evaluated at the character's own level.
        HpValue.text = unit.GetHp(chara_level).ToString();
        AttackValue.text = unit.GetAtk(chara_level).ToString();
        CircleData circleData = ed.GetCircleData(unit.circleNormalId);
        // The reach text is the language entry referenced by the unit's normal circle data.
        ReachValue.text = ed.GetLanguageData(circleData.langId);
        CostValue.text = unit.cost.ToString();
        LuckValue.text = _charaData.luck.ToString();
    }

    public void SetTabItem(ExternalData.TabItemTypePvPLocation _tabItemType)
    {
        switch (_tabItemType)
        {
            case ExternalData.TabItemTypePvPLocation.Parameter:
                unitIconAnchor.SetActive(true);

                ParamterParent.SetActive(true);
                OtherParent.SetActive(false);
                break;
            case ExternalData.TabItemTypePvPLocation.FieldSkill:
                unitIconAnchor.SetActive(false);

                ParamterParent.SetActive(false);
                OtherParent.SetActive(true);
                break;
        }
    }

    public override void ResetState()
    {
        base.ResetState();
    }
}
