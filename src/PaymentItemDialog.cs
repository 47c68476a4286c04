/*
 * Shows a reward dialog that lists up to four received items as icons in a grid, with one text
 * line per item. SetPaymentItemDialog is the entry point. It fills pools of unit and present icons
 * and parks every pooled icon under DisableIconParent. It then moves the icon each list entry
 * needs into the grid, lays the grid out and nudges the unit icons upward. Slot i of both pools
 * serves entry i of the list.
 */
using System;
using System.Collections.Generic;
using Net;
using UnityEngine;

public class PaymentItemDialog : MonoBehaviour
{
    /// <summary>
    /// Creates one unit icon with its own texture child and one present icon per slot, all parked
    /// inactive under DisableIconParent. It runs on every SetPaymentItemDialog call and appends to
    /// the pools.
    /// </summary>
    private void Init()
    {
        for (int i = 0; i < PaymentItemDialog.DIALOG_ITEM_ICON_MAX; i++)
        {
            UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(this.unitIconPrefab, this.DisableIconParent);
            unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(this.unitIconTexturePrefab, unitIconBase.transform);
            unitIconBase.gameObject.SetActive(false);
            this.unitIconBaseList.Add(unitIconBase);
            PresentIconBase presentIconBase = ResourceManager.CreateObject<PresentIconBase>(this.presentItemIconPrefab, this.DisableIconParent);
            presentIconBase.gameObject.SetActive(false);
            this.presentItemIconBaseList.Add(presentIconBase);
        }
    }

    /// <summary>
    /// Lifts the first four pooled unit icons by 5 on y, hidden ones included. It is called after
    /// the grid's Reposition, so the shift adds to the grid layout instead of being overwritten by
    /// it.
    /// </summary>
    public void SetUnitIconPosition()
    {
        for (int i = 0; i < PaymentItemDialog.DIALOG_ITEM_ICON_MAX; i++)
        {
            Vector3 localPosition = this.unitIconBaseList[i].transform.localPosition;
            localPosition.y += 5f;
            this.unitIconBaseList[i].transform.localPosition = localPosition;
        }
    }

    public void SetPaymentItemDialog(List<BoxData> presentList, ExternalData _ed)
    {
        this.Init();
        this.ResetIconGrid();
        // The joining text is loaded from language data only while it is still empty, and later
        // calls reuse it.
        if (this.calcStr.Equals(string.Empty))
        {
            this.calcStr = _ed.GetLanguageData("common_name_463");
        }
        this.BonusLabel.text = string.Empty;
        ExternalData.PaymentItemType paymentItemType = _ed.paymentItemType;
        // The title sprite is hidden for sub-mission clears, purchase bonuses and first mission
        // clears, and shown for PvP floor-ups. Any other type leaves it as it was.
        if (paymentItemType != ExternalData.PaymentItemType.SubMissionClear && paymentItemType != ExternalData.PaymentItemType.Purchase_Bonus)
        {
            if (paymentItemType != ExternalData.PaymentItemType.MissionFirstClear)
            {
                if (paymentItemType == ExternalData.PaymentItemType.PvP_FloorUp)
                {
                    if (this.TitleSprite != null)
                    {
                        this.TitleSprite.enabled = true;
                    }
                }
            }
            else if (this.TitleSprite != null)
            {
                this.TitleSprite.enabled = false;
            }
        }
        else if (this.TitleSprite != null)
        {
            this.TitleSprite.enabled = false;
        }

        // A null list leaves the grid without icons and the label blank.
        if (presentList != null)
        {
            for (int i = 0; i < presentList.Count; i++)
            {
                // Entries past DIALOG_ITEM_ICON_MAX get no icon and no text.
                if (i < PaymentItemDialog.DIALOG_ITEM_ICON_MAX)
                {
                    BoxData boxData = presentList[i];
                    // The line break goes before each later entry once the label has text. Entries
                    // of type 0 or of an unknown type get the break too, though they add nothing
                    // else.
                    if (!string.IsNullOrEmpty(this.BonusLabel.text))
                    {
                        this.BonusLabel.text += "\n";
                    }

                    switch (boxData.type)
                    {
                        case 0:
                            break;
                        case 1:
                            {
                                // Unit entries use the unit pool slot with the same index. For
                                // example, num 3 gives the unit's two names, then the joining
                                // text, then 3.
                                this.unitIconBaseList[i].transform.parent = this.IconGridObject.transform;
                                this.unitIconBaseList[i].gameObject.SetActive(true);
                                Unit unit = this.unitIconBaseList[i].EditUnitData(false, false, false, boxData, false, true, InfiniteScrollItemBase.SortType.None);
                                this.BonusLabel.text = this.BonusLabel.text + unit.nameJP + " " + unit.name2;
                                this.BonusLabel.text = this.BonusLabel.text + this.calcStr + boxData.num;
                                break;
                            }

                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            // Types 2 to 7 are cast directly to GameConfig.PresentItemType. The
                            // label gets the item name, a space, the joining text and the count.
                            this.presentItemIconBaseList[i].transform.parent = this.IconGridObject.transform;
                            this.presentItemIconBaseList[i].gameObject.SetActive(true);
                            this.presentItemIconBaseList[i].EditItemData((GameConfig.PresentItemType)boxData.type, 0u);
                            this.BonusLabel.text = this.BonusLabel.text + _ed.GetItemLanguage(boxData.type) + " ";
                            this.BonusLabel.text = this.BonusLabel.text + this.calcStr + boxData.num;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        // The grid component is fetched from IconGridObject on first use and then cached.
        if (this.IconGrid == null)
        {
            this.IconGrid = this.IconGridObject.GetComponent<UIGrid>();
        }
        this.IconGrid.Reposition();
        this.SetUnitIconPosition();
    }

    /// <summary>
    /// Detaches child transforms of the grid and destroys their game objects.
    /// </summary>
    private void ResetGridItem()
    {
        if (this.IconGrid != null && this.IconGrid.transform)
        {
            foreach (object obj in this.IconGrid.transform)
            {
                Transform transform = (Transform)obj;
                transform.gameObject.transform.parent = null;
                UnityEngine.Object.Destroy(transform.gameObject);
            }
        }
    }

    /// <summary>
    /// Returns each pooled icon to DisableIconParent and hides it, so icons from an earlier call
    /// leave the grid before new ones are placed.
    /// </summary>
    private void ResetIconGrid()
    {
        for (int i = 0; i < this.unitIconBaseList.Count; i++)
        {
            this.unitIconBaseList[i].transform.parent = this.DisableIconParent;
            this.unitIconBaseList[i].transform.gameObject.SetActive(false);
        }
        for (int j = 0; j < this.presentItemIconBaseList.Count; j++)
        {
            this.presentItemIconBaseList[j].transform.parent = this.DisableIconParent;
            this.presentItemIconBaseList[j].transform.gameObject.SetActive(false);
        }
    }

    public GameObject IconGridObject;

    /// <summary>
    /// Holds the inactive pooled icons outside the grid, so Reposition does not lay them out.
    /// </summary>
    public Transform DisableIconParent;

    private UIGrid IconGrid;

    public UILabel BonusLabel;

    public UISprite TitleSprite;

    public GameObject unitIconPrefab;

    public GameObject unitIconTexturePrefab;

    public GameObject presentItemIconPrefab;

    private List<UnitIconBase> unitIconBaseList = new List<UnitIconBase>();

    private List<PresentIconBase> presentItemIconBaseList = new List<PresentIconBase>();

    /// <summary>
    /// Text placed between an item name and its count; it stays empty until the first
    /// SetPaymentItemDialog call fills it.
    /// </summary>
    private string calcStr = string.Empty;

    /// <summary>
    /// Number of pooled slots of each kind and the most entries the dialog shows. It is static and
    /// writable, and every loop here reads it.
    /// </summary>
    public static int DIALOG_ITEM_ICON_MAX = 4;
}
