/*
 * Measures reachability of several servers by pinging each one a fixed number of times, one ping
 * in flight per server, and is advanced by the caller polling Update. SendStart resets all state,
 * records the start time and fires the first ping for every server. Update clears each finished
 * ping task and sends the next until that server's count reaches the maximum. Measurement ends
 * when no task is pending or when the overall timeout has passed.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using UnityEngine;

namespace ExitGames.Client.MultiplayCode
{
	/// <summary>
	/// 複数サーバーへのPING計測 (Update を呼んで進める)
	/// </summary>
	public class MultiPing
	{
		class Target
		{
			public string ip;
			public int sendCount;			// 送信した回数
			public Task<PingReply> task;	// 応答待ち
		}

		readonly List<Target> targets = new List<Target>();
		int sendCountMax;
		int timeoutInterval;	// ms
		float startTime;

		/// <summary>全サーバーの計測が終わったか</summary>
		public bool isDoneAll { get; private set; }

		/// <summary>時間切れで終わったか</summary>
		public bool isTimeOut { get; private set; }

		/// <summary>
		/// 計測開始
		/// </summary>
		/// <param name="serverIPs">サーバーのIP</param>
		/// <param name="sendCount">1サーバーへの送信回数</param>
		/// <param name="timeout">全体の制限時間(ms)</param>
		public void SendStart(string[] serverIPs, int sendCount, int timeout)
		{
			targets.Clear();
			// At least one ping per server, so a count of 0 or less still sends once.
			sendCountMax = Mathf.Max(1, sendCount);
			timeoutInterval = timeout;
			startTime = Time.realtimeSinceStartup;
			isTimeOut = false;
			isDoneAll = false;

			foreach (string ip in serverIPs)
			{
				Target target = new Target();
				target.ip = ip;
				targets.Add(target);
				Send(target);
			}
			// With an empty IP array, measurement counts as finished at once.
			isDoneAll = targets.Count == 0;
		}

		/// <summary>
		/// 応答を確認し、次のPINGを送る
		/// </summary>
		public void Update()
		{
			if (isDoneAll) { return; }

			bool done = true;
			foreach (Target target in targets)
			{
				if (target.task != null && target.task.IsCompleted)
				{
					target.task = null;
					if (target.sendCount < sendCountMax)
					{
						Send(target);
					}
				}
				if (target.task != null) { done = false; }
			}

			// Timeout is checked only while some ping is still pending; elapsed seconds are scaled
			// to ms, e.g. 1.5 s elapsed against a 1000 ms timeout sets isTimeOut.
			if (!done && (Time.realtimeSinceStartup - startTime) * 1000f >= timeoutInterval)
			{
				isTimeOut = true;
				done = true;
			}
			isDoneAll = done;
		}

		void Send(Target target)
		{
			target.sendCount++;
			try
			{
				// The overall timeout is also passed as the timeout of each single ping.
				target.task = new System.Net.NetworkInformation.Ping().SendPingAsync(target.ip, timeoutInterval);
			}
			catch (Exception)
			{
				target.task = null;
				// A ping that throws on send marks the server as used up, so Update never retries
				// it.
				target.sendCount = sendCountMax;
			}
		}
	}
}
