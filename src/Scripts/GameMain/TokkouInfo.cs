/*
 * Holds a character id with two skill ids; Clone is a shallow copy of these uint fields.
 */
using UnityEngine;

[System.Serializable]
public class TokkouInfo
{
	public uint charaID;
	public uint replaceSkillID;
	public uint autoSkillID;

	public TokkouInfo Clone()
	{
		return this.MemberwiseClone() as TokkouInfo;
	}
}
