/*
 * Passes battle actions, turn ends, give-up, continue and game-over between the battle and the
 * multiplayer layer. In solo each send calls its own receive callback straight away. In multi each
 * send also goes out through MultiplayManager, and incoming messages arrive through the callbacks
 * registered in SetReceiveCallBack. While a multi battle is unsynced, callbacks are queued and
 * then run in order once isSync becomes true. Turn ends are recorded per user id, and the next
 * turn starts only after every listed player has reported the current turn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ExitGames.Client.MultiplayCode;

/// <summary>
/// バトルの行動情報の受け渡し
/// ソロでは送った情報をそのまま受け取り、マルチでは MultiplayManager を通して全員で受け取る
/// </summary>
public class BattleInfoConnecter : SingleObject<BattleInfoConnecter>
{
	/// <summary>
	/// 選択した行動 (タッチ位置と攻撃タイプ、交代)
	/// </summary>
	public struct ConnectInfo
	{
		public string userId;
		public int turn;
		public int px;
		public int py;
		public byte action;
		public bool change;
	}

	/// <summary>
	/// ターン終了の合図
	/// </summary>
	public struct NextInfo
	{
		public string userId;
		public int turn;
	}

	Action<ConnectInfo> receiveInfo;
	Action receiveNext;
	Action receiveGiveup;
	Action receiveContinue;
	Action receiveGameOver;

	bool isMulti;
	int turn;
	bool nextSent;
	bool nextReceived;
	/// <summary>
	/// The last finished turn reported by each user id, the local player included.
	/// </summary>
	Dictionary<string, int> nextTurns = new Dictionary<string, int>();
	Queue<Action> pausedCalls = new Queue<Action>();

	bool _isSync;

	/// <summary>
	/// 通信が同期しているか (false の間バトルは止まり、受け取った情報は同期してから渡す)
	/// </summary>
	public bool isSync
	{
		get { return _isSync; }
		set
		{
			_isSync = value;
			// Setting true runs the queue in order; if a queued call sets isSync false again, the
			// loop stops and the rest stay queued.
			while (_isSync && pausedCalls.Count != 0)
			{
				pausedCalls.Dequeue()();
			}
		}
	}

	public Transform cachedTransform { get { return GetTransform(); } }

	MultiplayManager mpMng { get { return SingleObject<MultiplayManager>.instance; } }

	public void SetReceiveCallBack(Action<ConnectInfo> receiveInfo, Action receiveNext, Action receiveGiveup, Action receiveContinue, Action receiveGameOver)
	{
		this.receiveInfo = receiveInfo;
		this.receiveNext = receiveNext;
		this.receiveGiveup = receiveGiveup;
		this.receiveContinue = receiveContinue;
		this.receiveGameOver = receiveGameOver;

		turn = 0;
		nextSent = false;
		nextReceived = false;
		nextTurns.Clear();
		pausedCalls.Clear();
		// Starts unsynced; in multi, callbacks wait until the ready sync or SyncRestart sets
		// isSync.
		_isSync = false;
		isMulti = SingleObject<ExternalData>.instance.battleMode == GameConfig.BattleMode.Multi;
		if (isMulti)
		{
			// Give-up, continue and game-over from the network go through Call with the stored
			// callbacks, so isSync gates them too.
			mpMng.SetReceiveInfoCallback(OnReceiveInfo, OnReceiveNext,
				() => Call(this.receiveGiveup), () => Call(this.receiveContinue), () => Call(this.receiveGameOver));
			// 戦闘開始の同期はマスターが全員に送り、そろったら進める (ゲストは GameManager が Ready を見て進める)
			if (mpMng.LocalPlayer.IsMasterClient)
			{
				mpMng.SendBattleReadySync(() => isSync = true);
			}
		}
	}

	/// <summary>
	/// このバディを操作するのが自分か (マルチでは部屋の順番で交代に操作する)
	/// </summary>
	public bool SetSelectorIndex(int index)
	{
		if (!isMulti)
		{
			return true;
		}
		MultiplayPlayer[] players = mpMng.MultiPlayerList;
		MultiplayPlayer local = mpMng.LocalPlayer;
		if (players == null || local == null || index < 0)
		{
			return true;
		}
		List<MultiplayPlayer> joined = new List<MultiplayPlayer>();
		foreach (MultiplayPlayer player in players)
		{
			if (player != null)
			{
				joined.Add(player);
			}
		}
		if (joined.Count == 0)
		{
			return true;
		}
		// Buddy indexes map round-robin over the non-null players; e.g. with 3 players, index 4
		// goes to the second player.
		return joined[index % joined.Count].UserId == local.UserId;
	}

	public void SendInfo(ConnectInfo info)
	{
		info.turn = turn;
		if (isMulti)
		{
			MultiplayPlayer local = mpMng.LocalPlayer;
			info.userId = local != null ? local.UserId : string.Empty;
			mpMng.SendInfo(info);
		}
		// The sender receives its own info through the same gated path as incoming info.
		Call(() => OnReceiveInfo(info));
	}

	/// <summary>
	/// ターン終了を知らせる (毎フレーム呼ばれても1ターン1回だけ送る)
	/// 全員がそろったら receiveNext を呼ぶ
	/// </summary>
	public void SendNext()
	{
		if (!nextSent)
		{
			nextSent = true;
			nextReceived = false;
			if (isMulti)
			{
				NextInfo info = new NextInfo();
				MultiplayPlayer local = mpMng.LocalPlayer;
				info.userId = local != null ? local.UserId : string.Empty;
				info.turn = turn;
				mpMng.SendNext(info);
				// The local report is recorded directly, so the local player passes IsNextReady's
				// check.
				nextTurns[info.userId] = turn;
			}
		}
		// Checked on every call, so repeated per-frame calls keep polling until the others catch
		// up; e.g. at turn 2 the advance waits until every player has an entry of 2 or more.
		if (!nextReceived && IsNextReady())
		{
			nextReceived = true;
			nextSent = false;
			// turn is already incremented when receiveNext runs.
			++turn;
			Call(receiveNext);
		}
	}

	public void SendGiveUp()
	{
		if (isMulti)
		{
			mpMng.SendGiveup();
		}
		Call(receiveGiveup);
	}

	public void SendContinue()
	{
		if (isMulti)
		{
			mpMng.SendContinue();
		}
		Call(receiveContinue);
	}

	public void SendGameOver()
	{
		if (isMulti)
		{
			mpMng.SendGameOver();
		}
		Call(receiveGameOver);
	}

	/// <summary>
	/// 受け取った情報をダイアログの間止めておく
	/// </summary>
	public void SyncPause()
	{
		isSync = false;
	}

	public void SyncRestart()
	{
		isSync = true;
	}

	/// <summary>
	/// マルチをやめてソロで続ける
	/// </summary>
	public void ExitMulti()
	{
		isMulti = false;
		// With isMulti false and the reports cleared, IsNextReady always passes and Call stops
		// queuing.
		nextTurns.Clear();
	}

	void OnReceiveInfo(ConnectInfo info)
	{
		if (receiveInfo != null)
		{
			receiveInfo(info);
		}
	}

	void OnReceiveNext(NextInfo info)
	{
		// Null ids are ignored; a later report from the same user overwrites the earlier one.
		if (info.userId != null)
		{
			nextTurns[info.userId] = info.turn;
		}
	}

	bool IsNextReady()
	{
		if (!isMulti)
		{
			return true;
		}
		MultiplayPlayer[] players = mpMng.MultiPlayerList;
		if (players == null)
		{
			return true;
		}
		foreach (MultiplayPlayer player in players)
		{
			if (player == null)
			{
				continue;
			}
			int playerTurn;
			// A player with no entry, or with an entry behind the current turn, has not finished
			// yet.
			if (!nextTurns.TryGetValue(player.UserId, out playerTurn) || playerTurn < turn)
			{
				return false;
			}
		}
		return true;
	}

	void Call(Action action)
	{
		if (action == null)
		{
			return;
		}
		// Only multi is gated; in solo every call runs at once.
		if (isMulti && !isSync)
		{
			pausedCalls.Enqueue(action);
			return;
		}
		action();
	}
}
