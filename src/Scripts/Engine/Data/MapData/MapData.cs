/*
 * Unity component holding one map's MapInfo; Optimize only forwards to it.
 */
using System;
using UnityEngine;

/// <summary>
/// 一つのMapから参照されるデータ群
/// </summary>
[Serializable]
public class MapData : MonoBehaviour
{
    public MapInfo mapInfo;
    public bool Optimize()
    {
        return mapInfo.Optimize();
    }
}
