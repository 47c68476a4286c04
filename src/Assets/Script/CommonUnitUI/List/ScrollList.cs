/*
 * Each frame after Init, keeps this transform's local y between zero and a limit derived from item
 * count and size, setting the panel's clip offset to the opposite of the position.
 */
using UnityEngine;

public class ScrollList : MonoBehaviour
{
	public UIPanel panel;

	private Transform m_transform;

	public int max = 6;
	public int count;
	public float size;

	private bool isInit;

	void Awake()
	{
		m_transform = transform;
	}

	public void Init(int _count, float _size)
	{
		count = _count+1;
		size = _size;
		isInit = true;
	}

	void Update()
	{
		if(!isInit) return;
		if(m_transform.localPosition.y < 0)
		{
			m_transform.localPosition = Vector3.zero;
			panel.clipOffset = Vector2.zero;
		}

		// With Init(9, 100) and max 6, count is 10, so cY = 4 * 100 - 60 = 340; if count is at
		// most max, cY is -60.
		float cY = Mathf.Max((count - max), 0) * size - 60;
		if(m_transform.localPosition.y > cY)
		{
			m_transform.localPosition = new Vector3(0f, cY, 0f);
			panel.clipOffset = new Vector3(0f, -cY, 0f);
		}
	}
}
