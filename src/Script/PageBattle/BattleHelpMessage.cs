/*
 * Shows one help line at a time. ViewMessage maps a type to its text, and the four bind and
 * shortage notices also start a 1.5-second timer. When the timer runs out, Update clears the text
 * and raises isClose, which stays up until CloseTypeReset or another ViewMessage. The tutorial
 * overload looks its text up by key and never times out. SetText hides label and background
 * whenever the text is null or empty.
 */
using GameBattle;
using UnityEngine;

/// <summary>
/// バトル中の操作ヘルプ・お知らせテロップ
/// </summary>
public class BattleHelpMessage : MonoBehaviour
{
	public enum MessageType
	{
		None,
		Bind,
		SkillLack,
		SkillBind,
		ChangeBind,
		TargetMode,
		BuddyChangeReadyMode,
		ConnectWait,
		NextTap,
	}

	[SerializeField] UILabel label;
	[SerializeField] UISprite bg;

	/// <summary>
	/// お知らせ(封印・不足)を出しておく時間
	/// </summary>
	const float cCloseTime = 1.5f;

	MessageType _messageType = MessageType.None;
	float _closeTimer;
	bool _isClose;

	/// <summary>
	/// 今出しているメッセージ
	/// </summary>
	public MessageType messageType { get { return _messageType; } }

	/// <summary>
	/// お知らせの表示時間が終わったか
	/// </summary>
	public bool isClose { get { return _isClose; } }

	public void ViewMessage(MessageType type)
	{
		_messageType = type;
		_isClose = false;
		// A timer of 0 means nothing times out, so untimed messages stay until replaced or reset.
		_closeTimer = IsTimeClose(type) ? cCloseTime : 0f;
		SetText(GetText(type));
	}

	/// <summary>
	/// チュートリアルのヘルプ (文字列ID battle_help_1_0 など)
	/// </summary>
	public void ViewMessage(BattleTutorialContents.HelpMessageType type)
	{
		_messageType = MessageType.None;
		_isClose = false;
		_closeTimer = 0f;
		// The key is battle_help followed directly by the enum value's name, with no separator
		// added here; None shows nothing.
		SetText(type == BattleTutorialContents.HelpMessageType.None ? string.Empty
			: SingleObject<ExternalData>.instance.GetLanguageData("battle_help" + type.ToString()));
	}

	/// <summary>
	/// 閉じたお知らせを片付ける
	/// </summary>
	public void CloseTypeReset()
	{
		_messageType = MessageType.None;
		_isClose = false;
		_closeTimer = 0f;
		SetText(string.Empty);
	}

	void Update()
	{
		// Skips all work when no timed notice is running.
		if (_closeTimer <= 0f)
		{
			return;
		}
		_closeTimer -= Time.deltaTime;
		if (_closeTimer <= 0f)
		{
			_isClose = true;
			SetText(string.Empty);
		}
	}

	static bool IsTimeClose(MessageType type)
	{
		switch (type)
		{
		case MessageType.Bind:
		case MessageType.SkillLack:
		case MessageType.SkillBind:
		case MessageType.ChangeBind:
			return true;
		default:
			return false;
		}
	}

	static string GetText(MessageType type)
	{
		switch (type)
		{
		case MessageType.Bind:					return GameUtility.HelpBind;
		case MessageType.SkillLack:				return GameUtility.HelpSkillLack;
		case MessageType.SkillBind:				return GameUtility.HelpSkillBind;
		case MessageType.ChangeBind:			return GameUtility.HelpChangeBind;
		case MessageType.TargetMode:			return GameUtility.HelpSingleTarget;
		case MessageType.BuddyChangeReadyMode:	return GameUtility.HelpMultiPlayer;
		case MessageType.ConnectWait:			return GameUtility.HelpConnectWait;
		case MessageType.NextTap:				return GameUtility.HelpNextTap;
		// None and any unlisted value give empty text, which hides the telop.
		default:								return string.Empty;
		}
	}

	void SetText(string text)
	{
		bool view = !string.IsNullOrEmpty(text);
		if (label)
		{
			label.text = view ? text : string.Empty;
			label.enabled = view;
		}
		if (bg)
		{
			bg.enabled = view;
		}
	}
}
