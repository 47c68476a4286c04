/*
 * Holds the multiplayer room settings and checks each one. Room ID and password are checked only
 * when their switch is on, and must then be exactly five ASCII letters or digits. The comment is
 * optional, at most 20 characters, and screened for NG words when the needed managers exist. The
 * constructor turns null strings into empty ones, so the fields start non-null.
 */
using System;
using UnityEngine;

/// <summary>
/// マルチのルーム設定 (ルームID・パスワード・コメント) と入力チェック
/// </summary>
[Serializable]
public class RoomSettingData
{
    public const int RoomIdLength = 5;
    public const int PasswordLength = 5;
    public const int CommentLengthMax = 20;

    public enum ValidateResult
    {
        /// <summary>
        /// None means the setting is off (or the comment is empty) and is kept apart from Ok.
        /// </summary>
        None,           // 使わない設定
        Ok,
        nothing,        // 未入力
        shortLength,    // 短い
        longLength,     // 長い
        wrongCode,      // 使えない文字
        ngWord,         // NGワード
    }

    public bool isRoom;
    public string roomId;
    public bool isPassword;
    public string password;
    public string comment;

    public RoomSettingData(bool _isRoom, string _roomId, bool _isPassword, string _password, string _comment)
    {
        isRoom = _isRoom;
        roomId = _roomId ?? string.Empty;
        isPassword = _isPassword;
        password = _password ?? string.Empty;
        comment = _comment ?? string.Empty;
    }

    public ValidateResult validateRoomId
    {
        // With the room switch off the ID is not checked at all, whatever it holds.
        get { return isRoom ? ValidateCode(roomId, RoomIdLength) : ValidateResult.None; }
    }

    public ValidateResult validatePassword
    {
        get { return isPassword ? ValidateCode(password, PasswordLength) : ValidateResult.None; }
    }

    public ValidateResult validateComment
    {
        get
        {
            // An empty comment gives None rather than nothing, since the comment may be left out.
            if (string.IsNullOrEmpty(comment)) { return ValidateResult.None; }
            // Length is checked before the NG-word lookup, so a 21-character comment is longLength
            // even if it also holds an NG word.
            if (comment.Length > CommentLengthMax) { return ValidateResult.longLength; }
            // Without both singletons the NG-word check is skipped and any comment of 1 to 20
            // characters is Ok.
            if (SingleObject<ResourceManager>.isInstance && SingleObject<ExternalData>.isInstance
                && SingleObject<ResourceManager>.instance.IsNgWord(SingleObject<ExternalData>.instance.language.ToString(), comment))
            {
                return ValidateResult.ngWord;
            }
            return ValidateResult.Ok;
        }
    }

    // 英数字で決まった長さのコード
    private static ValidateResult ValidateCode(string _code, int _length)
    {
        // Checks run in order empty, short, long, characters: "ab1" gives shortLength, "abc-1"
        // gives wrongCode, "abc12" gives Ok.
        if (string.IsNullOrEmpty(_code)) { return ValidateResult.nothing; }
        if (_code.Length < _length) { return ValidateResult.shortLength; }
        if (_code.Length > _length) { return ValidateResult.longLength; }
        foreach (char c in _code)
        {
            // Explicit ranges reject non-ASCII digits and letters such as a full-width '１', which
            // char.IsLetterOrDigit would accept.
            bool alphanumeric = (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
            if (!alphanumeric) { return ValidateResult.wrongCode; }
        }
        return ValidateResult.Ok;
    }

    /// <summary>
    /// 未入力のときに表示する文言をセットし、表示するか (入力が空か) を返す
    /// </summary>
    public static bool SetDisableLabelText(UIInput _input, UILabel _disableLabel, string _text)
    {
        // The text is set even when the label will be hidden; true means the input is empty and
        // the label should show.
        _disableLabel.text = _text;
        return string.IsNullOrEmpty(_input.value);
    }
}
