/*
 * Fills a stage banner by toggling the New and Clear objects and writing the stage number and
 * name, skipping either label when it is unassigned.
 */
using UnityEngine;

public class EventStageItem : MonoBehaviour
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
        if (stageId != null)
        {
            // D3 pads to at least three digits, so 7 shows as "STAGE 007" while 1234 stays "STAGE
            // 1234".
            stageId.text = string.Format("STAGE {0:D3}", _stageId);
        }
        if (stageName != null)
        {
            stageName.text = _stageName;
        }
    }
}
