using UnityEngine;
using System.Collections.Generic;

public class BSpline {
	
	private int n;

	private List<Vector2> points;
	

	public BSpline(List<Vector2> controlls)
	{
		// Fewer than three points are padded by repeating the first point, or with zeros for an
		// empty list, so the curve always has at least three control points; Add also changes the
		// caller's list.
		if( controlls.Count == 0 ) {
			controlls.Add( Vector2.zero );
			controlls.Add( Vector2.zero );
			controlls.Add( Vector2.zero );
		}
		else if( controlls.Count == 1 ) {
			controlls.Add( controlls[0] );
			controlls.Add( controlls[0] );
		}
		else if( controlls.Count == 2 ) {
			controlls.Add( controlls[0] );
		}

		points = new List<Vector2>();
		points.AddRange (controlls);
		n = points.Count;
	}
	
	/// <summary>
	/// 制御点から曲線を「なめらかに」補間した座標を返す
	/// 制御点が3点未満の場合はコンストラクタでダミー座標を追加している
	/// </summary>
	/// <returns>The interpolate.</returns>
	/// <param name="now">Now.</param>
	/// <param name="max">Max.</param>
	public Vector2 Interpolate( int now, int max )
	{
		// The curve parameter runs from -1 when now is 0 up to n when now equals max.
		float count = LinearInterpolate (-1, n, now, max);

		Vector2 p = Vector2.zero;

		for( int i = -2; i < n + 2; i++ )
		{
			// Indices outside 0..n-1 are clamped to the end points. At count -1, i of -2, -1 and 0
			// give t of 1, 0 and -1, with weights 1/6, 4/6 and 1/6, all on points[0]. The curve
			// therefore starts exactly at the first point and, likewise, ends at the last.
			int pi = i < 0 ? 0 : (i > n-1 ? n-1 : i);
			float t = count - i;
			float c = 0f;
			
			// Cubic B-spline weight of (2-|t|)^3/6 out to |t| of 2. Within |t| of 1, the second
			// formula replaces it; both give 1/6 at |t| of 1, so the weight stays continuous.
			if( -2f <= t && t <= 2f )
			{
				float tmp = Mathf.Abs(t) - 2f;
				c = -tmp*tmp*tmp/6f;
			}
			if( -1f <= t && t <= 1f )
			{
				float tmp = Mathf.Abs(t);
				c = (3f*tmp*tmp*tmp - 6f*tmp*tmp + 4f)/6f;
			}

			p += points[pi] * c;
		}

		return p;
	}


	/// <summary>
	/// シーケンスの初期値startとしてスタートして、endに数値が変化する
	/// 結果として終了に向けて増えていく数値を返す
	/// </summary>
	/// <returns>The interpolate.</returns>
	/// <param name="start">Start.</param>
	/// <param name="end">End.</param>
	/// <param name="now">Now.</param>
	/// <param name="max">Max.</param>
	private float LinearInterpolate(float start , float end, int now, int max) {
		// 進行度を算出
		float t = (float)now / max;
		
		// For example, with start -1, end 3 and now/max of 0.5, the result is 1.
		return start * (1f - t) + end * t;
	}

}
