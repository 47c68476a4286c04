/// <summary>
/// フリックした向き (InputManager.FlickDir).
/// </summary>
public enum PageFlickDir
{
	None = 0,
	Left,
	Right,
	Up,
	Down,
}
