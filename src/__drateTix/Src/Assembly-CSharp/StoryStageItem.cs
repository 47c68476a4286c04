/*
 * Fills a story stage row: shows or hides the new and clear markers and writes the name and the
 * stage number, padded to three digits (STAGE 005).
 */
using UnityEngine;

public class StoryStageItem : MonoBehaviour
{
	public Transform banner;

	public UILabel stageId;

	public UILabel stageName;

	public GameObject New;

	public GameObject Clear;

	public UIDragScrollView dragScrollView;

	public UIButtonMessage message;

	public void SetState(bool _new, bool _clear, int _stageId, string _stageName)
	{
		New.SetActive(_new);
		Clear.SetActive(_clear);
		stageId.text = $"STAGE {_stageId:D3}";
		stageName.text = _stageName;
	}
}
