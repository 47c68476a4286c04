// Stand-in for CRI ADX2's CriAtomSource and CriAtomExPlayer: plays a cue of a cue sheet; a one-shot cue reports PlayEnd when its length has passed (UnityEngine.Time).
using UnityEngine;

public class CriAtomSource : MonoBehaviour
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }

	/// <summary>Seconds a cue lasts when its cue sheet gives no length for it.</summary>
	public static float defaultCueLength = 3f;

	public string cueSheet = "";
	public string cueName = "";
	public float volume = 1f;
	public bool use3dPositioning = true;

	CriAtomExPlayer _player;
	public CriAtomExPlayer player { get { if (_player == null) _player = new CriAtomExPlayer(); return _player; } }

	public Status status { get { return player.status; } }

	public void Play()
	{
		CriAtomExAcb acb = CriAtom.GetAcb(cueSheet);
		CriAtomEx.CueInfo info;
		// With no cue info in this stub's empty cue list, every named cue ends after
		// defaultCueLength seconds, unlike ADX2, which plays the cue's real length.
		float length = acb != null && acb.GetCueInfo(cueName, out info) ? (info.length < 0 ? -1f : info.length / 1000f) : defaultCueLength;
		player.volume = volume;
		player.Start(cueSheet, cueName, string.IsNullOrEmpty(cueName) ? 0f : length);
	}

	public void Stop() { player.Stop(); }

	void Update()
	{
		player.volume = volume;
		player.Update();
	}
}

/// <summary>The player under a CriAtomSource: what it plays, its status and its fader (times in milliseconds).</summary>
public class CriAtomExPlayer
{
	public CriAtomSource.Status status { get; private set; }
	public string cueSheet { get; private set; }
	public string cueName { get; private set; }
	public float volume = 1f;
	public bool faderAttached { get; private set; }
	public int fadeInTime { get; private set; }
	public int fadeOutTime { get; private set; }

	float startTime, length, stopTime = -1f;

	public void AttachFader() { faderAttached = true; }

	public void DetachFader()
	{
		faderAttached = false;
		if (stopTime >= 0f) Finish(CriAtomSource.Status.Stop);
	}

	public void SetFadeInTime(int ms) { fadeInTime = ms; }

	public void SetFadeOutTime(int ms) { fadeOutTime = ms; }

	internal void Start(string sheet, string cue, float seconds)
	{
		cueSheet = sheet;
		cueName = cue;
		length = seconds;
		startTime = Time.time;
		stopTime = -1f;
		status = CriAtomSource.Status.Playing;
	}

	/// <summary>Stops at once, or after the fade-out time when a fader is attached.</summary>
	public void Stop()
	{
		if (status != CriAtomSource.Status.Playing) { status = CriAtomSource.Status.Stop; return; }
		if (faderAttached && fadeOutTime > 0) { if (stopTime < 0f) stopTime = Time.time; }
		else Finish(CriAtomSource.Status.Stop);
	}

	internal void Update()
	{
		if (status != CriAtomSource.Status.Playing) return;
		if (stopTime >= 0f && (Time.time - stopTime) * 1000f >= fadeOutTime) Finish(CriAtomSource.Status.Stop);
		else if (length >= 0f && Time.time - startTime >= length) Finish(CriAtomSource.Status.PlayEnd);
	}

	void Finish(CriAtomSource.Status end)
	{
		status = end;
		stopTime = -1f;
	}
}
