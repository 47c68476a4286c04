/*
 * Draws immediate-mode buttons on each GUI pass. A press plays one fixed cue through the
 * CriAudioManager singleton as a sound effect, as a voice with a null second argument, or as
 * background music. SingleObject<CriAudioManager>.instance must be available when a button is
 * pressed.
 */
using UnityEngine;

public class SoundTestPlay : MonoBehaviour
{
	void OnGUI()
	{
		if (GUILayout.Button("SE"))
		{
            SingleObject<CriAudioManager>.instance.PlaySE("SE_90_card_drop");
		}
		if (GUILayout.Button("voice1"))
		{
            SingleObject<CriAudioManager>.instance.PlayVOICE("voice_0001_naruto_atk_00001", null);
		}
		if (GUILayout.Button("voice2"))
		{
            SingleObject<CriAudioManager>.instance.PlayVOICE("voice_0029_gaara_oug_00001", null);
		}
		if (GUILayout.Button("voice3"))
		{
            SingleObject<CriAudioManager>.instance.PlayVOICE("voice_0004_kakasi_ski_00001", null);
		}
		if (GUILayout.Button("BGM1"))
		{
            SingleObject<CriAudioManager>.instance.PlayBGM("BGM_1_menu_home");
		}
		if (GUILayout.Button("BGM2"))
		{
            SingleObject<CriAudioManager>.instance.PlayBGM("BGM_2_tittle");
		}
		if (GUILayout.Button("BGM3"))
		{
            SingleObject<CriAudioManager>.instance.PlayBGM("BGM_012_battle_event");
		}
	}
}
