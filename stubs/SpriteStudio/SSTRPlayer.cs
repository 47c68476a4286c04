// Stand-in for SpriteStudio's SSTRPlayer: plays an SSTRData between two labels, advancing with UnityEngine.Time, looping and firing user data.
using UnityEngine;

namespace SpriteStudioForUnity
{
	public class SSTRPlayer : MonoBehaviour
	{
		public enum PlayType { Normal, Lerp, Sync }

		public SSTRData animeData;
		public string startLabel = string.Empty;
		public string endLabel = string.Empty;
		public float playSpeed = 1f;
		public bool pause;
		public bool unscaledTime;
		/// <summary>Frames (at the data's frame rate) that a play starts into its range.</summary>
		public int offsetFrame;
		/// <summary>The loop count of the last Play (0 = endless).</summary>
		public int playCountOrder;

		bool stopped = true, justStarted;
		int playedCount;
		float startTime, endTime, lerpT;
		PlayType playType = PlayType.Normal;
		SSTRPlayer syncParent;
		internal SSController controller;

		public bool stop { get { return stopped; } }
		/// <summary>Current time in the animation, in seconds.</summary>
		public float time { get; private set; }

		/// <summary>Plays data (or the current data when null) from startLabel to endLabel, count times (0 = loop).</summary>
		public void Play(SSTRData data, int count, bool isRandomTime)
		{
			if (data != null) animeData = data;
			playCountOrder = count;
			playedCount = 0;
			if (animeData == null)
			{
				stopped = true;
				return;
			}
			startTime = animeData.GetLabelTime(startLabel);
			if (startTime < 0f) startTime = 0f;
			endTime = animeData.GetLabelTime(endLabel);
			if (endTime < 0f) endTime = animeData.length;
			if (endTime < startTime) endTime = startTime;
			time = startTime + (animeData.fps > 0 ? offsetFrame / (float)animeData.fps : 0f);
			if (isRandomTime) time = Random.Range(startTime, endTime);
			time = Mathf.Min(time, endTime);
			stopped = false;
			justStarted = true;
		}

		public void Stop() { stopped = true; }

		/// <summary>Swaps the data and keeps playing at the same time (e.g. the mirrored animation).</summary>
		public void ChangeSSTRData(SSTRData data)
		{
			animeData = data;
			if (data != null && data.length < endTime) endTime = data.length;
		}

		public void SetPlayType(PlayType type) { playType = type; }

		/// <summary>In Lerp play the position is startTime..endTime by t (0..1) instead of by time.</summary>
		public void SetLerpT(float t) { lerpT = Mathf.Clamp01(t); }

		/// <summary>In Sync play the time follows the parent player's time.</summary>
		public void SetSyncParent(SSTRPlayer parent) { syncParent = parent == this ? null : parent; }

		void Update()
		{
			if (stopped || animeData == null) return;
			if (controller != null && controller.attachParent != null && controller.attachParent.cachedSSTRPlayer.pause) return;
			if (pause) return;
			float previous = justStarted ? time - 0.0001f : time;
			justStarted = false;
			switch (playType)
			{
				case PlayType.Lerp:
					time = Mathf.Lerp(startTime, endTime, lerpT);
					FireUserData(previous, time);
					return;
				case PlayType.Sync:
					if (syncParent != null)
					{
						if (syncParent.stop) { stopped = true; return; }
						time = Mathf.Clamp(syncParent.time, startTime, endTime);
						FireUserData(previous, time);
						return;
					}
					break;
			}
			time += (unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * playSpeed;
			while (time >= endTime)
			{
				FireUserData(previous, endTime);
				playedCount++;
				if ((playCountOrder > 0 && playedCount >= playCountOrder) || endTime <= startTime)
				{
					time = endTime;
					stopped = true;
					return;
				}
				time = startTime + (time - endTime);
				previous = startTime - 0.0001f;
			}
			FireUserData(previous, time);
		}

		/// <summary>Hands the user data keyed in (from, to] to the controller's OnStringEvent.</summary>
		void FireUserData(float from, float to)
		{
			if (to <= from || animeData.userdata == null || controller == null || controller.OnStringEvent == null) return;
			foreach (SSTRData.UserData u in animeData.userdata)
				if (u.time > from && u.time <= to) controller.OnStringEvent(u.data);
		}
	}
}
