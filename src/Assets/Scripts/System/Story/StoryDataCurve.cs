/*
 * Serializable description of one animation curve: the target path, the component type name, the
 * property and the curve. StoryDataList.SetClipData feeds it to AnimationClip.SetCurve.
 */
using System.Reflection;
using System;
using UnityEngine;

[System.Serializable]
public class StoryDataCurve
{
	public string			m_path;
	public string 			m_type;
	public string			m_property;
	public AnimationCurve	m_curve;
	
	public Type type
	{
		get
		{
			Type tmpType = System.Type.GetType(m_type);
			// A bare type name such as one in UnityEngine is not found by Type.GetType, so the
			// lookup falls back to the assembly that holds Transform.
			if(tmpType == null)
			{
				tmpType = Assembly.GetAssembly(typeof(Transform)).GetType(m_type);
			}
			return tmpType;
		}
		set
		{
			m_type = value.ToString();
		}
	}
	
	public StoryDataCurve Clone()
	{
		StoryDataCurve retData = new StoryDataCurve();
		retData.m_path = this.m_path;
		retData.type = this.type;
		retData.m_property = this.m_property;
		// The keys are copied into a new curve, so edits to the clone leave the source curve
		// unchanged.
		retData.m_curve = new AnimationCurve(this.m_curve.keys);
		return retData;
	}
}
