/*
 * Serializable copy of an AnimationEvent, so that StoryDataList can keep and rebuild a clip's
 * events. The parameter fields are saved but hidden from the inspector.
 */
using UnityEngine;

/// <summary>
/// ストーリー用の呼び出すメソッド
/// </summary>
[System.Serializable]
public class StoryDataEvent
{
	public string m_name;
	public float m_time;
	
	[SerializeField]
	[HideInInspector]
	int intParameter;
	
	[SerializeField]
	[HideInInspector]
	float floatParameter;
	
	[SerializeField]
	[HideInInspector]
	UnityEngine.Object objectParameter;
	
	[SerializeField]
	[HideInInspector]
	string stringParameter;
	
	public StoryDataEvent(AnimationEvent animeEvent)
	{
		animationEvent = animeEvent;
	}
	
	/// <summary>
	/// The getter builds a new AnimationEvent on each call, so changes to the returned object do
	/// not write back. Use the setter to update the stored fields.
	/// </summary>
	public AnimationEvent animationEvent
	{
		get
		{
			AnimationEvent tmp = new AnimationEvent();
			tmp.functionName = m_name;
			tmp.time = m_time;
			tmp.intParameter = intParameter;
			tmp.floatParameter = floatParameter;
			tmp.objectReferenceParameter = objectParameter;
			tmp.stringParameter = stringParameter;
			
			return tmp;
		}
		set
		{
			m_name = value.functionName;
			m_time = value.time;
			intParameter = value.intParameter;
			floatParameter = value.floatParameter;
			objectParameter = value.objectReferenceParameter;
			stringParameter = value.stringParameter;
		}
	}
}
