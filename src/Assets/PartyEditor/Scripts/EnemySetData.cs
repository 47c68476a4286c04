/*
 * Holds one enemy set as its list of waves plus three gem drop counts. Clone copies the waves one
 * by one, and static helpers build the source and binary paths from an enemy set id.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class EnemySetData
{
    public int gemDropNormal;
    public int gemDropRare;
    public int gemDropSpecial;

    //各ウェーブの情報
    public List<WaveInfo> enemySet = new List<WaveInfo>();

    public EnemySetData() { }

    /// <summary>
    /// Stores the given list itself rather than a copy, so later changes to that list show up in
    /// this set.
    /// </summary>
    public EnemySetData(List<WaveInfo> enemySet) { this.enemySet = enemySet; }

    public EnemySetData Clone()
    {
        EnemySetData ret = new EnemySetData();

        foreach (var item in enemySet)
        {
            // Each wave goes through its own Clone, so the copy gets a new list of WaveInfo items
            // instead of sharing this one.
            ret.enemySet.Add(item.Clone());
        }
        ret.gemDropNormal = gemDropNormal;
        ret.gemDropRare = gemDropRare;
        ret.gemDropSpecial = gemDropSpecial;

        return ret;
    }

    static public string GetAssetDir() { return "Assets/../TsvData/EnemySetData/"; }
    static public string GetAssetBinDir() { return "Assets/ImportAssets/EnemySetDataBin/"; }
    static public string GetAssetName(int enemySetId) { return "EnemySet_" + enemySetId.ToString(); }
    static public string GetAssetPath(int enemySetId) { return GetAssetPath(GetAssetName(enemySetId)); }
    static public string GetAssetPath(string name) { return GetAssetDir() + name + ".json"; }
    /// <summary>
    /// The result is lowercased, so id 12 gives "enemysetdatabin/enemyset_12.bytes", while
    /// GetAssetPath(12) keeps mixed case and gives
    /// "Assets/../TsvData/EnemySetData/EnemySet_12.json".
    /// </summary>
    static public string GetBinPath(int enemySetId) { return ("EnemySetDataBin/" + GetAssetName(enemySetId) + ".bytes").ToLower(); }
    static public string GetBinName(int enemySetId) { return (GetAssetName(enemySetId) + ".bytes").ToLower(); }
    static public string GetPackingAssetName() { return "EnemySet"; }
    static public string GetPackingBinPath() { return ("EnemySetDataBin/" + GetPackingAssetName()).ToLower(); }
    static public string GetPackingBinName() { return GetPackingAssetName().ToLower(); }
}
