/*
 * Carries text data on a prefab component. The data nests as component, LanguageStringData,
 * LanguageStringParams and a list of ID and text pairs. The LANGUAGE values are copied from
 * UILabel.Language, so the two convert by casting.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 文字列データを持つプレハブ (ResourceManager.LoadLanguageString が読む)
/// </summary>
public class LanguageStringAsset : MonoBehaviour
{
    public LanguageStringData lsd;
}

/// <summary>
/// 文字列データ
/// </summary>
[System.Serializable]
public class LanguageStringData
{
    public LanguageStringParams dataLsd = new LanguageStringParams();
}

/// <summary>
/// 言語ごとの文字列一覧
/// </summary>
[System.Serializable]
public class LanguageStringParams
{
    /// <summary>
    /// 言語 (UserInfo.language, UILabel.Language と同じ値)
    /// </summary>
    public enum LANGUAGE
    {
        /// <summary>
        /// Taken from UILabel.Language, so a change there changes these.
        /// </summary>
        ja = (int)UILabel.Language.ja,
        en = (int)UILabel.Language.en,
        zh = (int)UILabel.Language.zh,
        ko = (int)UILabel.Language.ko,
    }

    [System.Serializable]
    public class LanguageString
    {
        public string id = string.Empty;
        public string languageString = string.Empty;
    }

    /// <summary>
    /// Pairs are kept in a plain list, so an ID appearing twice is not rejected here.
    /// </summary>
    public List<LanguageString> lss = new List<LanguageString>();
}
