/// <summary>
/// Serializable settings for one timed sound cue. StoryDataAudio reads them, and isPlay is left out
/// of saved data so it reverts to false.
/// </summary>
[System.Serializable]
public class StoryAudioParam
{
	public int				time;								// 再生タイミング
	public string			audioName = string.Empty;		// 再生するファイル名
	public float			volume = 0.25f;						// 音量
	public bool				isLoop;								// ループの有無
	public bool				isSe = true;							// SEなら真、BGMならfalse
	[System.NonSerialized]
	public bool				isPlay;								// 再生したかどうか
}
