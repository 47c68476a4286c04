/*
 * Answers label language requests. One handler swaps a UILabel's font once player data is loaded,
 * the other looks up a string by id, and both reply through SendMessageUpwards to the method named
 * in the request.
 */
using UnityEngine;

public class LanguageUtil : MonoBehaviour
{
    /// <summary>
    /// 外部用データ
    /// </summary>
    public ExternalData ed
    {
        // Both handlers reach the resource manager through this singleton.
        get { return SingleObject<ExternalData>.instance; }
    }

    /// <summary>
    /// UIマネージャ
    /// </summary>
    public UIManager um
    {
        get { return SingleObject<UIManager>.instance; }
    }

    /// <summary>
    /// シーン管理用マネージャ
    /// </summary>
    public SceneManager sm
    {
        get { return SingleObject<SceneManager>.instance; }
    }

    /// <summary>
    /// 共有マネージャ
    /// </summary>
    public CommonManager cm
    {
        get { return SingleObject<CommonManager>.instance; }
    }

    /// <summary>
    /// フォント取得時の処理
    /// </summary>
    /// <param name="lsArgs"></param>
    public void OnGetLanguage(UILabel.LanguageStringArguments lsArgs)
    {
        // データ準備完了済みなら取得処理開始
        if (ed.userInfo != null && ed.userInfo.playerData != null)
        {
            // フォントを変更
            if (ed.rm.IsLanguageFontType(lsArgs.fontType))
            {
                // Reached only once userInfo and playerData exist; before that the request gets no
                // reply. Past this point the completion notice is sent whether or not a font was
                // changed.
                UILabel label = lsArgs.returnTarget.GetComponent<UILabel>();

                if (label != null)
                {
                    label.trueTypeFont = ed.rm.GetLanguageFontType(lsArgs.fontType);
                }
            }

            // 終了通知
            lsArgs.returnTarget.SendMessageUpwards(lsArgs.returnMethod);
        }
    }

    /// <summary>
    /// 文字列取得時の処理
    /// </summary>
    /// <param name="lsArgs"></param>
    public void OnGetLanguageString(UILabel.LanguageStringArguments lsArgs)
    {
        // Unknown ids return without any reply.
        if (!(ed.rm.getLanguageString.ContainsKey(lsArgs.id)))
        {
            return;
        }

        // The string found is sent as the message argument.
        lsArgs.returnTarget.SendMessageUpwards(lsArgs.returnMethod, ed.rm.getLanguageString[lsArgs.id]);
    }
}
