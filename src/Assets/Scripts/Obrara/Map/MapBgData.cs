/*
 * MonoBehaviour holder that exposes one serialized MapBgInfo on a Unity object.
 */
using UnityEngine;

//-----------------------------
[System.Serializable]
public class MapBgData : MonoBehaviour {
	public MapBgInfo mapBgInfo;
}
