/*
 * Lets an object be dragged and then springs it back to where it started. Drag start sets Drag,
 * each drag delta moves the local position, and drag end sets Drop. While in Drop, Update eases
 * the object toward the stored origin and returns to None once it is there.
 */
using UnityEngine;

public class HomeDragUnit : MonoBehaviour {

	public enum Phase{
		None,
		Drag,
		Drop,
	}
	
	private Phase m_Phase;

	/// <summary>
	/// ドラッグスクロールビューの戻りの挙動パラメータ
	/// </summary>
	public float m_Spring = .25f;

	/// <summary>
	/// Original transform parameter.
	/// </summary>
	private Vector3 m_OriPosition;

	void Awake()
	{
		SetOriginalPosition();
	}

	public void SetOriginalPosition()
	{
		m_OriPosition = transform.localPosition;
	}

	// Update is called once per frame
	void Update () 
	{
		if(!IsPhase(Phase.Drop))
		{
			return;
		}
		// Each frame covers m_Spring of the remaining gap: with 0.25, a 100-unit gap becomes 75,
		// then 56.25.
		transform.localPosition = Vector3.Lerp(transform.localPosition, m_OriPosition, m_Spring);
		float subX = (m_OriPosition - transform.localPosition).sqrMagnitude;
		if( Mathf.Approximately(subX, 0f) )
		{
			SetPhase(Phase.None);
		}
	}

	void OnEnable()
	{
		Reset();
	}

	private void Reset()
	{
		ResetPhase();
		// Awake stores the origin before OnEnable runs, so enabling the object always snaps it
		// back there.
		transform.localPosition = m_OriPosition;
	}
	void OnDragStart()
	{
		SetPhase(Phase.Drag);
	}

	void OnDrag(Vector2 delta)
	{
		transform.localPosition += new Vector3(delta.x, delta.y);
	}
	void OnDragEnd()
	{
		SetPhase(Phase.Drop);
	}

	private void ResetPhase()
	{
		m_Phase = Phase.None;
	}

	private void SetPhase(Phase phase)
	{
		m_Phase = phase;
	}

	private bool IsPhase(Phase phase)
	{
		return m_Phase == phase;
	}
}
