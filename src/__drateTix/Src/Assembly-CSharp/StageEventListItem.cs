/*
 * Fills an event stage list row with its markers, stage number, banner, name, campaign labels and
 * a countdown to the stage's end. Campaign labels are split into even and odd index groups. Each
 * group with two or more labels fades its labels in and out one at a time in an endless loop. The
 * countdown target is set once and refreshed every frame in LateUpdate.
 */
using UnityEngine;

public class StageEventListItem : LanguageUtil
{
	public BannerEventStageBase banner;

	public UILabel stageId;

	public UILabel stageName;

	public GameObject New;

	public GameObject Clear;

	public UILabel openTime;

	public System.Collections.Generic.List<UILabel> campaigns = new System.Collections.Generic.List<UILabel>();

	public System.Collections.Generic.List<UISprite> campaignBgs = new System.Collections.Generic.List<UISprite>();

	private System.Collections.Generic.List<UILabel> campaignList1 = new System.Collections.Generic.List<UILabel>();

	private System.Collections.Generic.List<UILabel> campaignList2 = new System.Collections.Generic.List<UILabel>();

	private Coroutine coroutine1;

	private Coroutine coroutine2;

	private System.DateTime closedTime;

	private void End()
	{
		if (coroutine1 != null)
		{
			StopCoroutine(coroutine1);
		}
		if (coroutine2 != null)
		{
			StopCoroutine(coroutine2);
		}
	}

	public void SetState(bool _new, bool _clear, uint _imageId, uint _stageId, string _stageName, Net.StageOpenData stageOpenData, System.Collections.Generic.List<uint> _campaigns = null)
	{
		New.SetActive(_new);
		Clear.SetActive(_clear);
		if ((Object)stageId != (Object)null)
		{
			// The D3 format pads the number to three digits, so stage 7 shows as STAGE 007.
			stageId.text = $"STAGE {_stageId:D3}";
		}
		if ((Object)banner != (Object)null)
		{
			banner.Initialize(_imageId);
		}
		if ((Object)stageName != (Object)null)
		{
			stageName.text = _stageName;
		}
		foreach (UILabel campaign in campaigns)
		{
			campaign.gameObject.SetActive(false);
		}
		foreach (UISprite campaignBg in campaignBgs)
		{
			campaignBg.gameObject.SetActive(false);
		}
		if (_campaigns != null)
		{
			foreach (uint item in _campaigns)
			{
				// Each campaign value is used as an index into campaigns, so it must be below
				// campaigns.Count.
				int num = (int)item;
				campaigns[num].gameObject.SetActive(true);
				if (num % 2 == 0)
				{
					campaignList1.Add(campaigns[num]);
				}
				else
				{
					campaignList2.Add(campaigns[num]);
				}
			}
		}
		// A single label in a group stays visible without fading. The coroutines run only for
		// groups of two or more.
		if (campaignList1.Count >= 2)
		{
			coroutine1 = StartCoroutine(LoopFadeLabels(campaignList1));
		}
		if (campaignList2.Count >= 2)
		{
			coroutine2 = StartCoroutine(LoopFadeLabels(campaignList2));
		}
		try
		{
			// Any exception from the countdown setup is swallowed, so a bad date leaves the row
			// drawn without failing SetState.
			ResetRemainDate(stageOpenData);
		}
		catch
		{
		}
	}

	private void ResetRemainDate(Net.StageOpenData stageOpenData)
	{
		if (ed.isNowTutorialPlay)
		{
			openTime.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			closedTime = stageOpenData.ed_date;
			System.DateTime now = System.DateTime.Now;
			// The day count from the raw end date decides whether the countdown is hidden for a
			// non-guerrilla stage.
			int days = (closedTime - now).Days;
			if (ed.IsGuerrilla(stageOpenData))
			{
				closedTime = ed.GetRemainGuerrilla(stageOpenData, now);
			}
			else if (days >= 1000)
			{
				openTime.transform.parent.gameObject.SetActive(false);
				return;
			}
			openTime.transform.parent.gameObject.SetActive(true);
			// Called here so the label is filled at once, before the next frame.
			LateUpdate();
		}
	}

	private void LateUpdate()
	{
		if (openTime.transform.parent.gameObject.activeSelf)
		{
			System.TimeSpan timeSpan = closedTime - System.DateTime.Now;
			int days = timeSpan.Days;
			string text = string.Empty;
			int hours = timeSpan.Hours;
			int minutes = timeSpan.Minutes;
			int seconds = timeSpan.Seconds;
			// Shows only the largest non-zero unit. For example, 0 days, 3 hours and 20 minutes
			// shows the hours text with 3. Negative seconds are clamped to 0.
			if (days > 0)
			{
				text = string.Format(ed.GetLanguageData("common_name_498"), days);
			}
			else if (hours > 0)
			{
				text = string.Format(ed.GetLanguageData("comnon_name_480"), hours);
			}
			else if (minutes > 0)
			{
				text = string.Format(ed.GetLanguageData("common_name_511"), minutes);
			}
			else
			{
				text = string.Format(ed.GetLanguageData("common_name_531"), Mathf.Max(0, seconds));
			}
			openTime.text = text;
		}
	}

	private bool IsGuerrilla(int hour)
	{
		return true;
	}

	private System.Collections.IEnumerator LoopFadeLabels(System.Collections.Generic.List<UILabel> _list)
	{
		// A step of 1/120 of full alpha per frame means each label takes about 120 frames to fade
		// in and about as many to fade out.
		float vary = 1f / 120f;
		while (true)
		{
			int i = 0;
			while (i < _list.Count)
			{
				float alpha = 0f;
				bool continueLoop = true;
				while (continueLoop)
				{
					alpha += vary;
					if (alpha > 1f)
					{
						alpha = 1f;
						continueLoop = false;
					}
					// A destroyed label is skipped, but its time slot is still spent.
					if ((Object)_list[i] != (Object)null)
					{
						_list[i].alpha = alpha;
					}
					yield return null;
				}
				continueLoop = true;
				while (continueLoop)
				{
					alpha -= vary;
					if (alpha < 0f)
					{
						alpha = 0f;
						continueLoop = false;
					}
					if ((Object)_list[i] != (Object)null)
					{
						_list[i].alpha = alpha;
					}
					yield return null;
				}
				i++;
			}
		}
	}
}
