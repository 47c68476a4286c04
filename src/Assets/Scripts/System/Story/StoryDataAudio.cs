/*
 * Holds timed sound cues for one story element and fires them as the parent story's clock passes
 * each cue's time. Times are compared against a frame count, for example StoryDataList.currentTime
 * rounded. Each cue plays once, because its isPlay flag is set when it fires.
 * StoryDataList.SetAudioFlagsAll re-arms cues or suppresses them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StoryDataAudio
{
	public List<StoryAudioParam> storyAudioParam = new List<StoryAudioParam>();

	/********************************************//**
	 * @brief AudioManagerのインスタンス取得
	 ***********************************************/
	public AudioManager am {
		get { return SingleObject<AudioManager>.instance; }
	}
	public void AddAudioData(int time, string audioName, float volume, bool isLoop, bool isSe)
	{
		StoryAudioParam cild = new StoryAudioParam();
		cild.time = time;
		cild.audioName = audioName;
		cild.volume = volume;
		cild.isLoop = isLoop;
		cild.isSe = isSe;
		cild.isPlay = false;

		storyAudioParam.Add(cild);
	}
	/// <summary>
	/// currentTime is in frames. For example, 59.6 rounds to 60 and fires every unplayed cue whose
	/// time is at or below 60. isSe selects a sound effect rather than BGM.
	/// </summary>
	public void Update(int currentTime)
	{
		if(storyAudioParam.Count > 0)
		{
			for(int i=0; i < storyAudioParam.Count; i++)
			{
				if(storyAudioParam[i].time <= currentTime && !storyAudioParam[i].isPlay)
				{
					// The flag is set before the sound starts, so a cue can never fire twice in
					// later frames.
					storyAudioParam[i].isPlay = true;
					if(storyAudioParam[i].isSe)
					{
						am.SEPlay(storyAudioParam[i].audioName, storyAudioParam[i].volume, storyAudioParam[i].isLoop);
					}
					else
					{
						am.BGMPlay(storyAudioParam[i].audioName, storyAudioParam[i].volume, storyAudioParam[i].isLoop);
					}
				}
			}
		}
	}
}
