/*
 * Data only: the list is edited in the asset and read elsewhere. Entries made without values get
 * empty strings, with isUse true.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 言語リスト (ResourceManager.LoadLanguageList で言語コードの辞書にする)
/// </summary>
public class LanguageListAsset : ScriptableObject
{
    /// <summary>
    /// Serializable so the entries are saved inside the ScriptableObject asset.
    /// </summary>
    [System.Serializable]
    public class LanguageAssetData
    {
        /// <summary>言語コード (UILabel.Language の名前)</summary>
        public string code = string.Empty;
        /// <summary>選択肢に出すか</summary>
        public bool isUse = true;
        /// <summary>英語名</summary>
        public string english = string.Empty;
        /// <summary>言語名の文字列ID</summary>
        public string language = string.Empty;
    }

    public List<LanguageAssetData> list = new List<LanguageAssetData>();
}
