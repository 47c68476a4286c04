/*
 * Data only: the list is edited in the asset and read elsewhere. Entries made without values get
 * empty strings, with isUse true.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 国リスト (ResourceManager.LoadCountryList で国コードの辞書にする)
/// </summary>
public class CountryListAsset : ScriptableObject
{
    /// <summary>
    /// Serializable so the entries are saved inside the ScriptableObject asset.
    /// </summary>
    [System.Serializable]
    public class CountryAssetData
    {
        /// <summary>国コード</summary>
        public string code = string.Empty;
        /// <summary>選択肢に出すか</summary>
        public bool isUse = true;
        /// <summary>通貨コード</summary>
        public string price_code = string.Empty;
        /// <summary>英語名</summary>
        public string english = string.Empty;
    }

    public List<CountryAssetData> list = new List<CountryAssetData>();
}
