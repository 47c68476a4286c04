/*
 * Shows a record list entry, filling only its name label.
 */
using UnityEngine;

public class RecordListItem : LanguageUtil
{
	public UILabel nameValueLabel;
	public UIEventTrigger recordTrigger;
	
	public void Awake ()
	{
	}

	public void SetItem (InfiniteScrollRecordListListItem.RecordList recordList)
    {
		this.nameValueLabel.text = recordList.name;
	}
}
