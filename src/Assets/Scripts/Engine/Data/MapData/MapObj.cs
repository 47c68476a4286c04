/*
 * Serializable record of one placed map object: position, base line, effect and format flags,
 * flip, object id, action name and layer, with editor labels for each Layer and a shallow Clone.
 * MapObjInfo only carries a base line value.
 */
using UnityEngine;

[System.Serializable]
public class MapObj
{
	public int x;
	public int y;
	public int baseLine;
	public bool isEffect;
	public bool isSpriteStudio;
	public bool isFlip;
	public int mapObjId;
	public string action = string.Empty;
	public int layer;
	public enum Format
	{
		Texture,
		SpriteStudio,
	}

	public enum Layer
	{
		Back,
		Floor,
		BackSort,
		Sort,
		Front,
		FriendBoss,
		FoeBoss,
	}
	static string[] layerNames = new string[]
	{
		"最背面",
		"床面",
		"背面",
		"ソート",
		"前面",
		"味方ﾎﾞｽ",
		"敵ボス",
	};
	public static string[] GetLayerNames()
	{
		return layerNames;
	}
	public MapObj Clone()
	{
		MapObj obj = (MapObj)MemberwiseClone();
		return obj;
	}
}

public class MapObjInfo
{
    public int baseLine;

    public MapObjInfo(int baseLine)
    {
        this.baseLine = baseLine;
    }
}
