/*
 * Keyframe track stored as four parallel lists of time, value, in tangent and out tangent, one
 * element per key. Every constructor starts with one key at index 0; the overloads only overwrite
 * it or append a second key. Add appends to all four lists so they stay the same length, and Clear
 * empties them. The getters hand out the live lists, not copies.
 */
using System.Collections.Generic;

[System.Serializable]
public class StoryDefaultParam {
	public string type;
	public List<int> m_time;
	public List<float> m_param;
	public List<float> m_inTangent;
	public List<float> m_outTangent;

	public StoryDefaultParam() {
		m_time = new List<int>(); m_time.Add(0);
		m_param = new List<float>(); m_param.Add(0.0f);
		m_inTangent = new List<float>(); m_inTangent.Add(0.0f);
		m_outTangent = new List<float>(); m_outTangent.Add(0.0f);
	}
	public StoryDefaultParam (int stime, float sparam) {
		m_time = new List<int>(); m_time.Add(0);
		m_param = new List<float>(); m_param.Add(0.0f);
		m_inTangent = new List<float>(); m_inTangent.Add(0.0f);
		m_outTangent = new List<float>(); m_outTangent.Add(0.0f);
		m_time[0] = stime;
		m_param[0] = sparam;
	}
	/// <summary>
	/// For example, (0, 30, 1f, 0f) yields times [0, 30], values [1, 0] and zero tangents.
	/// </summary>
	public StoryDefaultParam (int stime, int etime, float sparam, float eparam) {
		m_time = new List<int>(); m_time.Add(0);
		m_param = new List<float>(); m_param.Add(0.0f);
		m_inTangent = new List<float>(); m_inTangent.Add(0.0f);
		m_outTangent = new List<float>(); m_outTangent.Add(0.0f);
		m_time[0] = stime;
		m_param[0] = sparam;
		Add (etime, eparam);
	}

	public void Add (int time, float param) {
		m_time.Add (time);
		m_param.Add (param);
		m_inTangent.Add(0.0f);
		m_outTangent.Add(0.0f);
	}

	public void Add (int time, float param, float inTangent, float outTangent) {
		m_time.Add (time);
		m_param.Add (param);
		m_inTangent.Add(inTangent);
		m_outTangent.Add(outTangent);
	}

	/// <summary>
	/// Afterwards Length is 0 and the track has no default key.
	/// </summary>
	public void Clear() {
		m_time.Clear();
		m_param.Clear();
		m_inTangent.Clear();
		m_outTangent.Clear();
	}
	
	public int Length {
		get {
			return m_time.Count;
		}
	}
	public List<int> time {
		get {
			return m_time;
		}
	}
	public List<float> param {
		get {
			return m_param;
		}
	}

	public List<float> inTangent {
		get {
			return m_inTangent;
		}
	}

	public List<float> outTangent {
		get {
			return m_outTangent;
		}
	}
}
