/*
 * Lets one MissionInfo be attached to a scene or prefab object and edited there.
 */
using UnityEngine;

//エディターで設定する用
[System.Serializable]
public class MissionData : MonoBehaviour
{
	public MissionInfo missionInfo;
}
