/*
 * Keeps a list of LineMarker objects and redraws them every frame. Each marker records a sequence
 * of entries: arrow segments, polyline pieces, or circle, box and cross range shapes. Points are
 * stored with Y negated. Update begins the five object pools, walks each enabled marker that has
 * entries with LoopStart/LoopNext, takes a sprite, block or polyline from the matching pool and
 * lets the marker's LoopUpdate place it, then ends the pools. The Set...Call methods hand each
 * pool its creator callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarkerManager : RoutineManagerBase
{
	public class ArrowList : UseObjectList<UISprite>
	{
		/// <summary>
		/// Null until the first Get; then the reciprocal of that sprite's minWidth, used as a
		/// marker's stateValue so an arrow's X scale is clamp01(width * minInv), e.g. minWidth 20
		/// and width 10 give 0.5, and any width of 20 or more gives 1.
		/// </summary>
		public float? minInv;

		/// <summary>
		/// minInv is computed only from the first sprite this list returns; later calls just return
		/// base.Get().
		/// </summary>
		public override UISprite Get()
		{
			UISprite result;
			if (!minInv.HasValue)
			{
				result = base.Get();
				minInv = 1f / result.minWidth;
				return result;
			}
			return base.Get();
		}
	}

	public class PLineList : UseObjectList<PolyLine>
	{
	}

	public class BlockList : UseObjectList<BattleRangeBlock>
	{
	}

	public enum LineType
	{
		Arrow,
		Circle,
		Box,
		Cross,
		Support,
		PolyLine
	}

	public class LineMarker
	{
		/// <summary>
		/// One recorded entry. len holds the segment length for Arrow, the width scale for PolyLine
		/// and the draw scale for Circle, Box and Cross.
		/// </summary>
		private class LineDetail
		{
			public PolyLine.ArrowType lineType;

			public float len;

			public int param1;

			public int param2;

			public Quaternion rot;

			public Vector2 point;

			public Vector2 nextP;

			public LineType type;

			public bool top;

			public bool last;

			public Color color;

			public bool skill;

			public BattleRangeBlock.TextureType texType;

			public LineDetail Clone
			{
				get
				{
					return base.MemberwiseClone() as LineDetail;
				}
			}
		}

		private const float cFadeOutMulTime = 1f;

		/// <summary>
		/// Entries past pMax are kept and reused after a clear, so pMax, not details.Count, is the
		/// number of live entries.
		/// </summary>
		private List<LineDetail> details = new List<LineDetail>();

		public bool enable = true;

		public Color color = Color.white;

		/// <summary>
		/// startP and lastP are in the Y-negated space; lastP is where the next segment will begin.
		/// </summary>
		private Vector2? startP;

		private Vector2? lastP;

		private int pIndex;

		private int pMax;

		public bool topView;

		public bool lastBack;

		/// <summary>
		/// Entries with an index below this are skipped when drawing.
		/// </summary>
		public int skipIndex;

		public bool skill;

		public float polyStartY;

		/// <summary>
		/// Overwritten by MarkerManager.Update with the arrow list's minInv before each arrow is
		/// drawn.
		/// </summary>
		public float stateValue = 1f;

		public BattleRangeBlock.TextureType blockTexType;

		/// <summary>
		/// Set to 1 by StartFadeOut, then counted down by PreUpdate; mulAlpha, derived from it,
		/// multiplies every drawn color's alpha.
		/// </summary>
		private float fadeAlpha;

		private float mulAlpha = 1f;

		/// <summary>
		/// Reuses the slot at pMax when one exists, otherwise appends a new one; both paths advance
		/// pMax. Fields a caller does not set keep whatever a reused slot held before.
		/// </summary>
		private LineDetail GetDetail()
		{
			if (pMax < details.Count)
			{
				return details[pMax++];
			}
			LineDetail lineDetail = new LineDetail();
			pMax++;
			details.Add(lineDetail);
			return lineDetail;
		}

		public void SetColor(Color color, float alpha)
		{
			this.color = color;
			this.color.a = alpha;
		}

		public void StartFadeOut()
		{
			fadeAlpha = 1f;
		}

		public void AddPoint(Vector2 point)
		{
			// The first call only records the start point; each later call adds a segment from
			// lastP and moves lastP to the new point.
			if (_AddPoint(point))
			{
				lastP = point.FlipY();
			}
		}

		public void AddPoint(Vector2 point, bool toNext)
		{
			// With toNext false the segment is still added but lastP stays, so the next segment
			// starts from the same origin.
			if (_AddPoint(point) && toNext)
			{
				lastP = point.FlipY();
			}
		}

		private bool _AddPoint(Vector2 point)
		{
			point.y = 0f - point.y;
			if (!startP.HasValue)
			{
				startP = point;
				lastP = point;
				return false;
			}
			// Example: lastP (0,0) and an input point (3,-4), which becomes (3,4), give len 5 and
			// a rotation of about 53.13 degrees around Z.
			Vector2 vector = point - lastP.Value;
			LineDetail lineDetail = GetDetail();
			lineDetail.len = vector.magnitude;
			lineDetail.rot = Quaternion.AngleAxis(Mathf.Atan2(vector.y, vector.x) * 57.29578f, Vector3.forward);
			lineDetail.point = lastP.Value;
			lineDetail.nextP = point;
			lineDetail.type = LineType.Arrow;
			lineDetail.top = topView;
			lineDetail.last = lastBack;
			lineDetail.color = color;
			lineDetail.skill = skill;
			return true;
		}

		public void AddLinePoint(Vector2 point, PolyLine.ArrowType type, float widthScale)
		{
			point.y = 0f - point.y;
			if (!startP.HasValue)
			{
				startP = point;
				lastP = point;
			}
			else
			{
				LineDetail lineDetail = GetDetail();
				lineDetail.lineType = type;
				lineDetail.point = lastP.Value;
				lineDetail.nextP = point;
				// widthScale goes into len and is multiplied by 16 when the polyline is drawn.
				lineDetail.len = widthScale;
				lineDetail.type = LineType.PolyLine;
				lastP = point;
			}
		}

		/// <summary>
		/// Moves the start of the first Arrow entry, recomputing its length and rotation against
		/// its unchanged end point, and leaves lastP alone; with no Arrow entry it resets both
		/// startP and lastP.
		/// </summary>
		public void SetStartPoint(Vector2 point)
		{
			point.y = 0f - point.y;
			int num = 0;
			while (num < pMax)
			{
				LineDetail lineDetail = details[num];
				if (lineDetail.type == LineType.Arrow)
				{
					Vector2 vector = lineDetail.nextP - point;
					lineDetail.len = vector.magnitude;
					lineDetail.rot = Quaternion.AngleAxis(Mathf.Atan2(vector.y, vector.x) * 57.29578f, Vector3.forward);
					lineDetail.point = point;
					startP = point;
					return;
				}
				num++;
			}
			startP = point;
			lastP = point;
		}

		public void SetLastPoint(Vector2 point)
		{
			// Moves where the next segment begins without adding one, and seeds startP if nothing
			// was started yet.
			lastP = point.FlipY();
			if (!startP.HasValue)
			{
				startP = lastP.Value;
			}
		}

		private void AddPreset(LineType type, Vector2 point, float rot, int param1, int param2, float scale)
		{
			point.y = 0f - point.y;
			LineDetail lineDetail = GetDetail();
			lineDetail.param1 = param1;
			lineDetail.param2 = param2;
			// The angle is negated along with the Y coordinate.
			lineDetail.rot = Quaternion.AngleAxis(0f - rot, Vector3.forward);
			lineDetail.point = point;
			lineDetail.type = type;
			lineDetail.top = topView;
			lineDetail.color = color;
			lineDetail.skill = skill;
			lineDetail.texType = blockTexType;
			lineDetail.len = scale;
		}

		public void AddRangeCircle_Custom(Vector2 point, float rot, CircleData circle, float scale = 1f)
		{
			// circle.type 0, 1 and 2 map to Circle, Box and Cross; any other value adds nothing.
			switch (circle.type)
			{
			case 0:
				AddPreset(LineType.Circle, point, rot, circle.width, circle.param, scale);
				break;
			case 1:
				AddPreset(LineType.Box, point, rot, circle.width, circle.param, scale);
				break;
			case 2:
				AddPreset(LineType.Cross, point, rot, circle.width, circle.param, scale);
				break;
			}
		}

		public void AddRangeCircle_Simple(Vector2 point, CircleData circle, float scale = 1f)
		{
			// Unlike the Custom variant, the circle's own offset is added before the Y flip and
			// its own angle is used.
			point.x += circle.circleOffsetX;
			point.y += circle.circleOffsetY;
			switch (circle.type)
			{
			case 0:
				AddPreset(LineType.Circle, point, circle.circleAngle, circle.width, circle.param, scale);
				break;
			case 1:
				AddPreset(LineType.Box, point, circle.circleAngle, circle.width, circle.param, scale);
				break;
			case 2:
				AddPreset(LineType.Cross, point, circle.circleAngle, circle.width, circle.param, scale);
				break;
			}
		}

		public void AddCircle(Vector2 point, float rot, int param1, int param2, float scale)
		{
			AddPreset(LineType.Circle, point, rot, param1, param2, scale);
		}

		public void AddBox(Vector2 point, float rot, int param1, int param2, float scale)
		{
			AddPreset(LineType.Box, point, rot, param1, param2, scale);
		}

		public void AddCross(Vector2 point, float rot, int param1, int param2, float scale)
		{
			AddPreset(LineType.Cross, point, rot, param1, param2, scale);
		}

		/// <summary>
		/// Really removes the last live entry from the list, then moves lastP back to the previous
		/// entry's end point, or to startP when none remain; with no entries it forgets the start
		/// as well.
		/// </summary>
		public void RemoveLastPoint()
		{
			int num = pMax - 1;
			if (0 <= num)
			{
				details.RemoveAt(num);
				pMax = num;
				if (0 <= --num)
				{
					lastP = details[num].nextP;
				}
				else
				{
					lastP = startP;
				}
			}
			else
			{
				startP = null;
				lastP = null;
			}
		}

		public LineMarker Clone
		{
			get
			{
				// The details list is rebuilt with cloned entries, including unused slots past
				// pMax, so editing the copy does not change the original's entries.
				LineMarker lineMarker = MemberwiseClone() as LineMarker;
				int count = details.Count;
				lineMarker.details = new List<LineDetail>(count);
				for (int i = 0; i < count; i++)
				{
					lineMarker.details.Add(details[i].Clone);
				}
				return lineMarker;
			}
		}

		/// <summary>
		/// Forgets the start point; ClearLine below keeps it and rewinds lastP to it. Both keep the
		/// details list for reuse.
		/// </summary>
		public void ClearPoint()
		{
			skipIndex = 0;
			startP = null;
			lastP = null;
			pMax = 0;
			mulAlpha = 1f;
			fadeAlpha = 0f;
		}

		public void ClearLine()
		{
			skipIndex = 0;
			pMax = 0;
			lastP = startP;
			mulAlpha = 1f;
			fadeAlpha = 0f;
		}

		public bool isUpdate()
		{
			return enable && pMax != 0;
		}

		private bool isStartPoint()
		{
			return startP.HasValue;
		}

		public void PreUpdate()
		{
			if (0f < fadeAlpha)
			{
				// Decreases by deltaTime each frame, so the fade from 1 to 0 takes about one
				// second; at 0 updates stop and mulAlpha keeps its last value.
				fadeAlpha = Mathf.Max(0f, fadeAlpha - Time.deltaTime * 1f);
				mulAlpha = GameBattle.GameUtility.EaseInQuad(fadeAlpha);
			}
		}

		public void LoopStart()
		{
			pIndex = -1;
		}

		public bool LoopNext()
		{
			// Pre-increments, so the first call after LoopStart selects entry 0.
			return ++pIndex < pMax;
		}

		public LineType GetLineType()
		{
			return details[pIndex].type;
		}

		public bool GetSkill()
		{
			return details[pIndex].skill;
		}

		public bool GetTop()
		{
			return details[pIndex].top;
		}

		public bool Skip()
		{
			return pIndex < skipIndex;
		}

		public bool isBlockRange()
		{
			// A shape is drawn only when both params are positive; otherwise Update skips it.
			return 0 < details[pIndex].param1 && 0 < details[pIndex].param2;
		}

		public void LoopUpdate(UISprite arrow)
		{
			LineDetail lineDetail = details[pIndex];
			Vector3 point = lineDetail.point;
			point.z = -20f;
			// The last entry with lastBack set is shortened by 40, e.g. len 100 gives width 60.
			bool num = pIndex + 1 == pMax;
			int num2 = (int)lineDetail.len - ((num && lineDetail.last) ? 40 : 0);
			float x = Mathf.Clamp01((float)num2 * stateValue);
			Color lineColor = lineDetail.color;
			lineColor.a *= mulAlpha;
			arrow.width = num2;
			arrow.color = lineColor;
			arrow.cachedTransform.localPosition = point;
			arrow.cachedTransform.localRotation = lineDetail.rot;
			// Arrows are half height unless the entry was recorded with topView.
			arrow.cachedTransform.localScale = new Vector3(x, lineDetail.top ? 1f : 0.5f, 1f);
		}

		public void LoopUpdate(BattleRangeBlock block)
		{
			LineDetail lineDetail = details[pIndex];
			Vector3 point = lineDetail.point;
			point.z = 50f;
			Color blockColor = lineDetail.color;
			blockColor.a *= mulAlpha;
			block.color = blockColor;
			switch (lineDetail.type)
			{
			case LineType.Cross:
				block.SetBlock(BattleRangeBlock.BlockType.Cross, lineDetail.param1, lineDetail.param2, lineDetail.len, lineDetail.texType);
				break;
			case LineType.Circle:
				block.SetBlock(BattleRangeBlock.BlockType.Circle, lineDetail.param1, lineDetail.param2, lineDetail.len, lineDetail.texType);
				break;
			case LineType.Box:
				block.SetBlock(BattleRangeBlock.BlockType.Box, lineDetail.param1, lineDetail.param2, lineDetail.len, lineDetail.texType);
				break;
			}
			block.cachedTransform.localPosition = point;
			block.cachedTransform.localRotation = lineDetail.rot;
		}

		public void LoopUpdate(PolyLine line)
		{
			LineDetail lineDetail = details[pIndex];
			float num = lineDetail.len * 16f;
			line.SetArrowType(lineDetail.lineType);
			// The start is raised by polyStartY; e.g. a width scale of 0.5 becomes 8.
			line.UpdateArrow(lineDetail.point + Vector2.up * polyStartY, lineDetail.nextP, 16f, num);
		}
	}

	/// <summary>
	/// frontArrows serve top-view arrows, backSArrows non-top skill arrows and backArrows all other
	/// arrows.
	/// </summary>
	private ArrowList frontArrows = new ArrowList();

	private ArrowList backArrows = new ArrowList();

	private ArrowList backSArrows = new ArrowList();

	private BlockList backBlocks = new BlockList();

	private PLineList polyLines = new PLineList();

	private List<LineMarker> markerList = new List<LineMarker>();

	public void Initialize()
	{
	}

	public void SetCreateBackUIArrowCall(UseObjectList<UISprite>.CreateT callback)
	{
		backArrows.creator = callback;
	}

	public void SetCreateFrontUIArrowCall(UseObjectList<UISprite>.CreateT callback)
	{
		frontArrows.creator = callback;
	}

	public void SetCreateBackUISArrowCall(UseObjectList<UISprite>.CreateT callback)
	{
		backSArrows.creator = callback;
	}

	public void SetCreateBackBlockCall(UseObjectList<BattleRangeBlock>.CreateT callback)
	{
		backBlocks.creator = callback;
	}

	public void SetCreatePolyLineCall(UseObjectList<PolyLine>.CreateT callback)
	{
		polyLines.creator = callback;
	}

	/// <summary>
	/// Between Begin and End, each Get call takes one object from that pool for the current frame.
	/// </summary>
	public void Update()
	{
		frontArrows.Begin();
		backArrows.Begin();
		backSArrows.Begin();
		backBlocks.Begin();
		polyLines.Begin();
		UISprite data = null;
		ArrowList arrowList = null;
		foreach (LineMarker marker in markerList)
		{
			if (!marker.isUpdate())
			{
				continue;
			}
			marker.PreUpdate();
			marker.LoopStart();
			while (marker.LoopNext())
			{
				if (marker.Skip())
				{
					continue;
				}
				switch (marker.GetLineType())
				{
				case LineType.Arrow:
					arrowList = ((!marker.GetTop()) ? (marker.GetSkill() ? backSArrows : backArrows) : frontArrows);
					data = arrowList.Get();
					// minInv has a value here because Get on the same list has just run.
					marker.stateValue = arrowList.minInv.Value;
					marker.LoopUpdate(data);
					break;
				case LineType.PolyLine:
					marker.LoopUpdate(polyLines.Get());
					break;
				case LineType.Circle:
				case LineType.Box:
				case LineType.Cross:
					if (marker.isBlockRange())
					{
						marker.LoopUpdate(backBlocks.Get());
					}
					break;
				}
			}
		}
		polyLines.End();
		backBlocks.End();
		backSArrows.End();
		backArrows.End();
		frontArrows.End();
	}

	public void Destroy()
	{
		backBlocks.Destroy();
		backSArrows.Destroy();
		backArrows.Destroy();
		frontArrows.Destroy();
	}

	/// <summary>
	/// Ignores null and markers already listed; adding a marker also re-enables it.
	/// </summary>
	public void AddMarker(LineMarker marker)
	{
		if (marker != null && !markerList.Contains(marker))
		{
			markerList.Add(marker);
			marker.enable = true;
		}
	}

	public void Remove(LineMarker marker)
	{
		// Removing a marker also disables it, so isUpdate returns false for it.
		if (marker != null && markerList.Contains(marker))
		{
			markerList.Remove(marker);
			marker.enable = false;
		}
	}

	public void Clear()
	{
		// Empties the list without changing the markers' enable flags.
		markerList.Clear();
	}
}
