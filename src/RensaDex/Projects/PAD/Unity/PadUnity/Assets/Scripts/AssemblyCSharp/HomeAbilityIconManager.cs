/*
 * Turns a strip of ability icons into a press-and-drag control. Awake creates a popup and reads
 * the grid arrangement into a direction. SetCollider sizes a box collider to cover the icons.
 * Press and drag map the pointer, converted through VirtualResolution, to an icon index along the
 * strip. OnChangeSelectItem sends the press message, and leaving the strip or releasing sends the
 * release message. OnPressAbilityIcon and OnReleaseAbilityIcon show and hide the popup with the
 * skill's localized name and explanation.
 */
using System;
using UnityEngine;

public class HomeAbilityIconManager : AbilityIconManager
{
	public enum Direction
	{
		None,
		UpDown,
		LeftRight
	}

	/// <summary>
	/// 88 is the minimum hit size along each axis and the band width used when testing the cross
	/// axis during drags.
	/// </summary>
	private const float MINIMUM_SIZE = 88f;

	private const int INDEX_OUT_OF_RANDE = -1;

	[SerializeField]
	private GameObject m_EventTarget;

	[SerializeField]
	private VirtualResolution m_VR;

	[SerializeField]
	private string m_OnPressFunction;

	[SerializeField]
	private string m_OnReleaseFunction;

	[SerializeField]
	private UIGrid m_Grid;

	[SerializeField]
	private BoxCollider m_Collider;

	/// <summary>
	/// Holds -1 after a drag leaves the strip; OnGrab sets it again.
	/// </summary>
	private int SelectIndex { get; set; }

	private Popup m_AbilityWindow;

	private Direction m_Direction;

	private void Awake()
	{
		UnityEngine.Object original = Resources.Load("Prefabs/Common/Popup");
		m_AbilityWindow = ((GameObject)UnityEngine.Object.Instantiate(original)).GetComponent<Popup>();
		m_AbilityWindow.transform.parent = base.transform;
		m_AbilityWindow.transform.localPosition = Vector3.zero;
		m_AbilityWindow.transform.localScale = Vector3.one;
		// Any other arrangement leaves the direction at None. Collider sizing and grab indexing
		// then do nothing, and CheckInCollider returns 0.
		switch (m_Grid.arrangement)
		{
		case UIGrid.Arrangement.Horizontal:
			m_Direction = Direction.LeftRight;
			break;
		case UIGrid.Arrangement.Vertical:
			m_Direction = Direction.UpDown;
			break;
		}
	}

	public void SetCollider(bool isEnable)
	{
		if (!isEnable)
		{
			m_Collider.enabled = isEnable;
			return;
		}
		// With no abilities, this[AbilityCount - 1] below would index -1, so the collider stays
		// off.
		if (AbilityCount == 0)
		{
			m_Collider.enabled = false;
			return;
		}
		m_Collider.enabled = true;
		switch (m_Direction)
		{
		case Direction.LeftRight:
			SetColliderSizeLR();
			break;
		case Direction.UpDown:
			SetColliderSizeUD();
			break;
		}
	}

	private void SetColliderSizeLR()
	{
		Vector3 scale = this[0].Scale;
		// Spans from the first to the last used icon. For example, icons at x=0 and x=300 with
		// scale 60 give center x 150 and size x 300+88 = 388.
		float num = this[AbilityCount - 1].LocalPosition.x - this[0].LocalPosition.x;
		float x = num * 0.5f;
		num += Mathf.Max(88f, scale.x);
		m_Collider.center = m_Collider.center.SetX(x);
		m_Collider.size = new Vector3(num, Mathf.Max(88f, scale.y), 1f);
	}

	private void SetColliderSizeUD()
	{
		Vector3 scale = this[0].Scale;
		float num = this[AbilityCount - 1].LocalPosition.y - this[0].LocalPosition.y;
		float y = num * 0.5f;
		// Vertical grids usually lay out downward, so the span is negative. Its half still centers
		// the box, while Abs gives a positive size. For example, y span -240 gives center -120 and
		// size 240+88.
		num = Mathf.Abs(num) + Mathf.Max(88f, scale.y);
		m_Collider.center = m_Collider.center.SetY(y);
		m_Collider.size = new Vector3(Mathf.Max(88f, scale.x), num, 1f);
	}

	private void OnChangeSelectItem(AbilityIcon icon)
	{
		icon.OnSelect();
		SingleObject<AudioManager>.instance.SEPlay("SE_1_menu_slct");
		// Sends the AbilityIcon as the argument to the handler named in m_OnPressFunction.
		m_EventTarget.SendMessage(m_OnPressFunction, this[SelectIndex]);
	}

	private void OnGrab()
	{
		switch (m_Direction)
		{
		case Direction.LeftRight:
			OnGrabLR();
			break;
		case Direction.UpDown:
			OnGrabUD();
			break;
		}
		// Unlike OnDrag, a press always reselects, even when the index is unchanged.
		OnChangeSelectItem(this[SelectIndex]);
	}

	private void OnGrabLR()
	{
		Vector3 a = m_VR.TransformToVirtual(base.transform.position);
		Vector3 mousePosition = m_VR.GetMousePosition(Input.mousePosition);
		float num = mousePosition.x - a.x;
		// Rounds the pointer's offset to the nearest cell and clamps it to the used icons. For
		// example, an offset of 130 with cellWidth 100 selects 1, and -40 selects 0.
		SelectIndex = Mathf.Clamp(Mathf.RoundToInt(num / m_Grid.cellWidth), 0, AbilityCount - 1);
	}

	private void OnGrabUD()
	{
		Vector3 a = m_VR.TransformToVirtual(base.transform.position);
		Vector3 mousePosition = m_VR.GetMousePosition(Input.mousePosition);
		// Negated because the offset grows downward in the grid while y decreases.
		float num = (mousePosition.y - a.y) * -1f;
		SelectIndex = Mathf.Clamp(Mathf.RoundToInt(num / m_Grid.cellHeight), 0, AbilityCount - 1);
	}

	private void OnDrop()
	{
		m_EventTarget.SendMessage(m_OnReleaseFunction);
	}

	private void OnDrag(Vector2 delta)
	{
		int num = CheckInCollider();
		// Only a change of index fires select or release, so moving within one cell sends nothing.
		if (num == SelectIndex)
		{
			return;
		}
		SelectIndex = num;
		// Leaving the strip sends the release message once. Coming back onto an icon sends a new
		// press for that icon.
		if (SelectIndex == -1)
		{
			OnDrop();
		}
		else
		{
			OnChangeSelectItem(this[SelectIndex]);
		}
	}

	private int CheckInCollider()
	{
		Vector3 rootPosition = m_VR.TransformToVirtual(base.transform.position);
		Vector3 mousePosition = m_VR.GetMousePosition(Input.mousePosition);
		switch (m_Direction)
		{
		case Direction.LeftRight:
			return CheckInColliderLR(rootPosition, mousePosition);
		case Direction.UpDown:
			return CheckInColliderUD(rootPosition, mousePosition);
		default:
			return 0;
		}
	}

	private int CheckInColliderLR(Vector3 rootPosition, Vector3 touchPosition)
	{
		float num = touchPosition.y - rootPosition.y;
		// The pointer must stay within about 44 units (half of 88) above or below the root's row,
		// or the result is -1.
		int num2 = Mathf.Abs(Mathf.RoundToInt(num / 88f));
		if (num2 != 0)
		{
			return -1;
		}
		float num3 = touchPosition.x - rootPosition.x;
		int num4 = Mathf.RoundToInt(num3 / m_Grid.cellWidth);
		// Unlike OnGrab, no clamping is done: positions past either end of the used icons count as
		// outside.
		if (num4 < 0 || num4 > AbilityCount - 1)
		{
			return -1;
		}
		return num4;
	}

	private int CheckInColliderUD(Vector3 rootPosition, Vector3 touchPosition)
	{
		float num = touchPosition.x - rootPosition.x;
		int num2 = Mathf.RoundToInt(num / 88f);
		if (num2 != 0)
		{
			return -1;
		}
		float num3 = (touchPosition.y - rootPosition.y) * -1f;
		int num4 = Mathf.RoundToInt(num3 / m_Grid.cellHeight);
		if (num4 < 0 || num4 > AbilityCount - 1)
		{
			return -1;
		}
		return num4;
	}

	private void OnPress(bool isPressed)
	{
		// With no event target configured, presses are ignored, because every outcome sends a
		// message to it.
		if (m_EventTarget == null)
		{
			return;
		}
		if (isPressed)
		{
			OnGrab();
		}
		else
		{
			OnDrop();
		}
	}

	private void OnPressAbilityIcon(AbilityIcon icon)
	{
		ExternalData instance = SingleObject<ExternalData>.instance;
		// Both lookups go through GetLanguageData. An ejected icon passes string.Empty.
		string languageData = instance.GetLanguageData(icon.GetName());
		string languageData2 = instance.GetLanguageData(icon.GetExplanation());
		switch (m_Direction)
		{
		case Direction.UpDown:
			ShowWindowUD(icon, languageData, languageData2);
			break;
		case Direction.LeftRight:
			ShowWindowLR(icon, languageData, languageData2);
			break;
		}
	}

	private void ShowWindowLR(AbilityIcon icon, string name, string exp)
	{
		Vector3 localPosition = icon.transform.localPosition;
		localPosition.y += 40f;
		m_AbilityWindow.panel.alpha = 1f;
		// The popup is set up once and then Bg.width is read. It is set up again shifted right by
		// half the icon width plus half the background width. For example, icon 80 and background
		// 300 give a shift of 190.
		m_AbilityWindow.Initialize(name, exp, localPosition, 0f, 0f);
		localPosition.x += icon.IconWidth * 0.5f + m_AbilityWindow.Bg.width * 0.5f;
		m_AbilityWindow.Initialize(name, exp, localPosition, 0f, 0f);
	}

	private void ShowWindowUD(AbilityIcon icon, string name, string exp)
	{
		Vector3 localPosition = icon.transform.localPosition;
		localPosition.x -= 40f;
		// Caps the popup at y = -60. For example, an icon at y -20 with height 80 gives -100,
		// while an icon at y 50 gives -60.
		localPosition.y = Mathf.Min(localPosition.y - icon.IconHeight, -60f);
		m_AbilityWindow.panel.alpha = 1f;
		m_AbilityWindow.Initialize(name, exp, localPosition, 0f, 0f);
	}

	private void OnReleaseAbilityIcon()
	{
		// Hides the popup by alpha only; the object stays active.
		m_AbilityWindow.panel.alpha = 0f;
	}
}
