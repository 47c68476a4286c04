/*
 * Maps an RSP value to a number of seconds using three ordered points (Bottom, Middle, Top).
 * GetSecond interpolates linearly between neighbouring points. Clamp pushes the points toward
 * rising RSP and falling seconds. Clone, through Copy, gives the copy its own list and its own
 * Point objects.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ArenaSpPointArrange
{
	[System.Serializable]
	public class Point 
	{
		public int m_RSP;
		public int m_Sec;
		
		public Point Clone()
		{
			return (Point)base.MemberwiseClone();
		}

		public int RSP
		{
			set { m_RSP = value; }
			get { return m_RSP; }
		}

		public int Sec
		{
			set { m_Sec = value; }
			get { return m_Sec; }
		}
	}
	
	public enum PointType
	{
		Bottom = 0,
		Middle = 1,
		Top = 2,
		
		Max = 3,
	}


	/// <summary>
	/// The constructor fills this list with one Point per PointType below Max, so the PointType
	/// indexer maps directly onto list positions.
	/// </summary>
	public List<Point> m_PointList = new List<Point>(); 


	public ArenaSpPointArrange()
	{
		Create();
	}

	private void Create()
	{
		for(int i = 0; i < (int)PointType.Max; ++i)
		{
			m_PointList.Add(new Point());
		}
	}

	/// <summary>
	/// Replaces the list that MemberwiseClone shared with a new list of cloned points, so editing
	/// the clone leaves the source unchanged.
	/// </summary>
	private void Copy(ArenaSpPointArrange copy)
	{
		this.m_PointList = new List<Point>();
		foreach (Point point in copy.m_PointList) 
		{ 
			this.m_PointList.Add(point.Clone());
		}
	}

	public ArenaSpPointArrange Clone()
	{
		ArenaSpPointArrange clone = (ArenaSpPointArrange)base.MemberwiseClone();
		clone.Copy(this);
		return clone;
	}

	/// <summary>
	/// First clamps rsp between the first and last RSP. It then finds the first point whose RSP is
	/// at or above rsp and interpolates the seconds from the point before it. Example: with points
	/// (0,30), (100,20) and (200,10), an rsp of 150 stops at index 2, t = 0.5, and returns 15.
	/// </summary>
	public int GetSecond(int rsp)
	{
		rsp = Mathf.Clamp(rsp, this[0].RSP, this[(int)m_PointList.Count - 1].RSP);

		for(int i = 1; i < m_PointList.Count; ++i)
		{
			if(rsp <= this[i].RSP)
			{
				Point before = this[i-1];
				Point after  = this[i];
				return (int)Mathf.Lerp(before.Sec, after.Sec, (float)(rsp - before.RSP) / (float)(after.RSP - before.RSP));
			}
		}

		return m_PointList[0].Sec;
	}

	/// <summary>
	/// Keeps the bottom RSP within 0..999 and the last seconds within 1..99. It then walks each
	/// adjacent pair forward, raising the later RSP to at least the earlier one plus 1 and raising
	/// the earlier seconds to at least the later one plus 1. Example: seconds (10, 20, 5) become
	/// (21, 20, 5).
	/// </summary>
	public void Clamp()
	{
		this[PointType.Bottom].RSP = Mathf.Clamp(this[PointType.Bottom].RSP,   0,   999);
		this[m_PointList.Count - 1].Sec = Mathf.Clamp(this[m_PointList.Count - 1].Sec, 1, 99);

		for(int i = 0; i < m_PointList.Count - 1; ++i)
		{
			Point before = this[i];
			Point after  = this[i+1];
			if(before.m_RSP >= after.m_RSP)
			{
				after.m_RSP = before.m_RSP + 1;
			}
			if(before.m_Sec <= after.m_Sec)
			{
				before.m_Sec = after.m_Sec + 1;
			}
		}
	}

	public int Count
	{
		get { return m_PointList.Count; }
	}

	public Point this[PointType indexer]
	{
		set { m_PointList[(int)indexer] = value; }
		get { return m_PointList[(int)indexer]; }
	}

	public Point this[int indexer]
	{
		get { return m_PointList[indexer]; }
	}
}
