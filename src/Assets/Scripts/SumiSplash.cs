/*
 * Plain data holder whose constructor copies six values (a type number, color, 2D position,
 * degree, length and radius) into public, mutable fields.
 */
using UnityEngine;

public class SumiSplash {
	
	public int type;
	public Color color;
	public Vector2 position;
	public float degree;
	public float length;
	public float radius;
	
	public SumiSplash(int type, Color color, Vector2 position, float degree, float length, float radius) {
		this.type = type;
		this.color = color;
		this.position = position;
		this.degree = degree;
		this.length = length;
		this.radius = radius;
	}
}
