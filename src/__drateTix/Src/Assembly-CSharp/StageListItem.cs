/*
 * Fills a story stage row that can be used either as a mission label or as a stage list entry.
 * Each use moves the banner and the info block to its own position. The private SetState sets the
 * markers, stage number, banner, name and font sizes. It also groups campaign labels by even or
 * odd index, and each group of two or more fades its labels in turn forever.
 */
using UnityEngine;

public class StageListItem : LanguageUtil
{
	public BannerStoryStageBase banner;

	public Transform infoParent;

	public UILabel stageId;

	public UILabel stageName;

	public GameObject New;

	public GameObject Clear;

	private Coroutine coroutine1;

	private Coroutine coroutine2;

	public System.Collections.Generic.List<UILabel> campaigns = new System.Collections.Generic.List<UILabel>();

	public System.Collections.Generic.List<UISprite> campaignBgs = new System.Collections.Generic.List<UISprite>();

	private System.Collections.Generic.List<UILabel> campaignList1 = new System.Collections.Generic.List<UILabel>();

	private System.Collections.Generic.List<UILabel> campaignList2 = new System.Collections.Generic.List<UILabel>();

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

	public void SetTypeMissionLabel(uint _imageId, uint _stageId, string _stageName)
	{
		// Mission labels never show new, clear or campaign markers, and they use the smaller font
		// sizes.
		SetState(false, false, _imageId, _stageId, _stageName, null, true);
		banner.transform.localPosition = new Vector3(-253f, -15f);
		infoParent.localPosition = new Vector3(-140f, -45f);
	}

	public void SetTypeStageList(bool _new, bool _clear, uint _imageId, uint _stageId, string _stageName, System.Collections.Generic.List<uint> _campaigns = null)
	{
		SetState(_new, _clear, _imageId, _stageId, _stageName, _campaigns);
		banner.transform.localPosition = new Vector3(-100f, -15f);
		infoParent.localPosition = new Vector3(-6f, -45f);
	}

	private void SetState(bool _new, bool _clear, uint _imageId, uint _stageId, string _stageName, System.Collections.Generic.List<uint> _campaigns = null, bool isPageStoryMission = false)
	{
		New.SetActive(_new);
		Clear.SetActive(_clear);
		if ((Object)stageId != (Object)null)
		{
			// Stage numbers are padded to three digits, for example STAGE 012.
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
		// The story mission layout uses fonts of 38 and 35. The stage list uses 42 and 38.
		if (isPageStoryMission)
		{
			stageId.fontSize = 38;
			stageName.fontSize = 35;
		}
		else
		{
			stageId.fontSize = 42;
			stageName.fontSize = 38;
		}
		for (int i = 0; i < campaigns.Count; i++)
		{
			campaigns[i].gameObject.SetActive(false);
		}
		for (int j = 0; j < campaignBgs.Count; j++)
		{
			campaignBgs[j].gameObject.SetActive(false);
		}
		if (_campaigns != null)
		{
			for (int k = 0; k < _campaigns.Count; k++)
			{
				uint num = _campaigns[k];
				int num2 = (int)num;
				// Each campaign value indexes campaigns directly and must be within its range.
				campaigns[num2].gameObject.SetActive(true);
				if (num2 % 2 == 0)
				{
					campaignList1.Add(campaigns[num2]);
				}
				else
				{
					campaignList2.Add(campaigns[num2]);
				}
			}
		}
		// Fading starts only for a group with at least two labels. A lone label stays fully shown.
		if (campaignList1.Count >= 2)
		{
			coroutine1 = StartCoroutine(LoopFadeLabels(campaignList1));
		}
		if (campaignList2.Count >= 2)
		{
			coroutine2 = StartCoroutine(LoopFadeLabels(campaignList2));
		}
	}

	private System.Collections.IEnumerator LoopFadeLabels(System.Collections.Generic.List<UILabel> _list)
	{
		// At 1/120 alpha per frame, each label fades in over about 120 frames and out over as
		// many, then the next label starts.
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
