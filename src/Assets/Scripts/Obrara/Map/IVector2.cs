/*
 * Integer grid coordinate on the map, with component-wise multiplication and an implicit
 * conversion to Unity's Vector2.
 */
using UnityEngine;

//--------------------------------------------------------------------------------
// マップのマス座標 (整数)
[System.Serializable]
public struct IVector2 {
    public int x;
    public int y;

    public IVector2(int x, int y) {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Multiplies component by component, e.g. (2,3)*(4,5) gives (8,15).
    /// </summary>
    public static IVector2 operator *(IVector2 a, IVector2 b) {
        return new IVector2(a.x * b.x, a.y * b.y);
    }

    public static implicit operator Vector2(IVector2 p) {
        return new Vector2(p.x, p.y);
    }
}
