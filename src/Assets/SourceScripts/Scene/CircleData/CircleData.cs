/*
 * A serializable record for one circle entry, with its id, type, width, parameter, name, language
 * key, angle and offsets. Clone makes a shallow copy of it.
 */
using System;

[Serializable]
public class CircleData
{
	public uint id;

	public int type;

	public int width;

	public int param;

	public string name = string.Empty;

	public string langId = string.Empty;

	public int circleAngle;

	public int circleOffsetX;

	public int circleOffsetY;

	public CircleData Clone()
	{
		CircleData result = (CircleData)MemberwiseClone();
		return result;
	}
}
