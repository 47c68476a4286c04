/*
 * Builds a four-vertex trapezoid showing a centred crop of a 512 by 512 texture, with a flat top
 * and a bottom edge sloping from m_CutHeightLeft on the left to m_CutHeightRight on the right.
 * Start calls Initialize to set up the renderer, material and empty mesh; CreateMesh must run
 * after it, computing corners and UVs, optionally stretching the shape outward until its UVs reach
 * the texture edges, then handing the mesh to the filter.
 */
using UnityEngine;

/// <summary>
/// 背景メッシュ2
/// </summary>
[System.Serializable]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class CutinMesh2 : MonoBehaviour
{
	private const int		WIDTH_CUTIN		= 512;		//というよりはテクスチャサイズ
	private const int		HEIGHT_CUTIN	= 512;		//アスペクトが欲しい所（〜７桁PowerOfTwo）

	public	float		   m_UVOffsetX = 0;
	public	float		   m_UVOffsetY = 0;

	/// <summary>
	/// Fractions of the height, measured down from the top, where the bottom edge meets the left
	/// and right sides.
	/// </summary>
	public	float				m_CutHeightLeft = 0.9f;
	public  float				m_CutHeightRight = 0.6f;

	/// <summary>テクスチャの必要矩形サイズ[0.0f-1.0f]</summary>
	public	float				m_SizeUV        = 0.4f;

	// テクスチャをどのように伸ばすか
	public	bool				m_StretchLeft   = false;
	public	bool				m_StretchRight  = false;
	public bool					m_StretchTop    = false;


	#region Local Member
	protected MeshRenderer		m_MeshRendererer;
	protected MeshFilter		m_MeshFilter;
	protected Mesh				m_Mesh;

	protected Vector3[]			m_Vertices;
	protected int[]				m_Triangles;
	protected Color32[]			m_Colors;
	protected Vector2[]			m_UVs;
	#endregion


	#region MonoBehaviour methods
	//----------------------------------------------------
	// ■ MonoBehaviour methods
	//----------------------------------------------------

	void Start()
	{
		Initialize();
	}

	#endregion

	#region MonoBehaviour Public methods
	//----------------------------------------------------
	// ■ MonoBehaviour Public methods
	//----------------------------------------------------

	protected void Initialize()
	{
		// Setting MeshRenderer
		m_MeshRendererer = gameObject.GetComponent<MeshRenderer>();
		m_MeshRendererer.shadowCastingMode	= UnityEngine.Rendering.ShadowCastingMode.Off;
		m_MeshRendererer.receiveShadows		= false;
		m_MeshRendererer.useLightProbes		= false;

		m_MeshFilter = gameObject.GetComponent<MeshFilter>();

		m_MeshRendererer.material = ResourceManager.CreateMaterial((Texture2D)null);

		m_Mesh = new Mesh();		
	}

	public void SetEnable( bool isEnable )
	{
		m_MeshRendererer.enabled = isEnable;
	}
		
	/// <summary>
	/// 台形メッシュを生成
	/// </summary>
	private void CreateMesh()
	{
		// init
		m_Vertices	= new Vector3[(int)( 4      )];
		m_Colors	= new Color32[(int)( 4      )];
		m_UVs		= new Vector2[(int)( 4      )];
		m_Triangles	= new int[ 6 ];

		float halfWidth		= (float)WIDTH_CUTIN * 0.5f;
		float halfHeigth	= (float)HEIGHT_CUTIN * 0.5f;

		System.Func<Vector3, Vector2 > getUV = ( v ) =>
		{
			float u = ( v.x + halfWidth ) / (float)WIDTH_CUTIN;
			u = m_SizeUV * u + ( 1.0f - m_SizeUV ) * 0.5f + m_UVOffsetX;

			float t = ( v.y + halfHeigth ) / (float)HEIGHT_CUTIN;
			t = m_SizeUV * t + ( 1.0f - m_SizeUV ) * 0.5f + m_UVOffsetY;

			return new Vector2( u, t );
		} ;

		Vector3 vLT = new Vector3(-halfWidth, halfHeigth, 0);
		Vector3 vRT = new Vector3(+halfWidth, halfHeigth, 0);
		// With the defaults, vLB.y = 256 - 460.8 = -204.8 and vRB.y = 256 - 307.2 = -51.2.
		Vector3 vLB = new Vector3(-halfWidth, halfHeigth - HEIGHT_CUTIN * m_CutHeightLeft, 0);
		Vector3 vRB = new Vector3(+halfWidth, halfHeigth - HEIGHT_CUTIN * m_CutHeightRight, 0);

		// 台形の UV 座標
		Vector2 uvLT = getUV(vLT);
		// With the defaults getUV gives uvLT (0.3, 0.7), uvRT (0.7, 0.7), uvLB (0.3, 0.34) and
		// uvRB (0.7, 0.46).
		Vector2 uvRT = getUV(vRT);
		Vector2 uvLB = getUV(vLB);
		Vector2 uvRB = getUV(vRB);
		
		// 台形として UV 座標の抜けている 
		// uvLB, uvRB の UV 座標を伸ばして埋めて行く
		
		float leftRight			= HEIGHT_CUTIN / ( uvRB.x - uvLB.x );					// 画像を左右に伸ばす場合に必要な値
		// These ratios come from the unstretched shape, so each stretch below uses the same
		// slopes; leftRight is vertex units per UV unit across (512 / 0.4 = 1280), and the Diff
		// values give the bottom edge's slope in vertex units (0.3 with the defaults) and in UVs
		// per vertex unit.
		float leftRightVertDiff	= ( vRB.y - vLB.y ) / (float)HEIGHT_CUTIN;				// 画像を左右に伸ばす場合に必要な値
		float leftRightUvDiff	= ( uvRB.y - uvLB.y ) / (float)HEIGHT_CUTIN;			// 画像を左右に伸ばす場合に必要な値
		float topBottomDiff		= ( vLB.y - vRB.y ) / (float)HEIGHT_CUTIN;				// 画像を上下に伸ばす場合に必要な値
		// Vertex units per UV unit vertically on the left side: 460.8 / 0.36 = 1280 with the
		// defaults.
		float topBottomUvDiff	= ( HEIGHT_CUTIN * m_CutHeightLeft ) / (float)( uvLT.y - uvLB.y );		// 画像を上下に伸ばす場合に必要な値

		// 左方向に伸ばす場合
		if( uvLT.x > 0.0f && m_StretchLeft == true )
		{
			// Moves the left side out until u reaches 0: 0.3 * 1280 = 384 units, and slides vLB
			// along the bottom edge's slope by -0.3 * 384 = -115.2 so the edge stays straight,
			// with uvLB.y dropping to about 0.25.
			float diffX	  = uvLT.x * leftRight;
			vLT.x		 -= diffX;
			uvLT.x		  = 0.0f;
			vLB.x		 -= diffX;
			vLB.y		+= topBottomDiff * diffX;
			uvLB.x		  = 0.0f;
			uvLB.y		 -= leftRightUvDiff * diffX;
		}

		// 右方向に伸ばす場合
		if( uvRT.x < 1.0f && m_StretchRight == true )
		{
			// Same on the right: 384 units out, vRB.y rises by 115.2 to 64 and uvRB.y to about
			// 0.55.
			float diffX	  = ( 1.0f - uvRT.x ) * leftRight;
			vRT.x		 += diffX;
			uvRT.x		  = 1.0f;
			vRB.y		+= leftRightVertDiff * diffX;
			vRB.x		 += diffX;
			uvRB.x		  = 1.0f;
			uvRB.y		+= leftRightUvDiff * diffX;
		}

		// 上方向に伸ばす場合
		if( uvLT.y < 1.0f && m_StretchTop == true )
		{
			// Raises both top corners together until v reaches 1: 0.3 * 1280 = 384 units with the
			// defaults; the side stretches leave uvLT.y unchanged, so this check is unaffected by
			// them.
			float diffY	  = ( 1.0f - uvLT.y ) * ( topBottomUvDiff );
			vLT.y		+= diffY;
			vRT.y		+= diffY;
			uvLT.y		  = 1.0f;
			uvRT.y		  = 1.0f;
		}

		
		m_Vertices[0] = vLT;
		m_Vertices[1] = vRT;
		m_Vertices[2] = vLB;
		m_Vertices[3] = vRB;

		m_UVs[ 0 ] = uvLT;
		m_UVs[ 1 ] = uvRT;
		m_UVs[ 2 ] = uvLB;
		m_UVs[ 3 ] = uvRB;
		
		// Color
		int colorLen = m_Colors.Length;
		for( int i = 0 ; i < colorLen; i++ )
		{
			m_Colors[ i ] = new Color32( 255, 255, 255, 255 );
		}
		
		// Two triangles sharing the edge from vertex 1 to vertex 2.
		int[] index =
		{
			0, 1, 2,
			2, 1, 3,
		};
	
		int indexLen = m_Triangles.Length;
		for( int i = 0; i < indexLen; i++ )
		{
			m_Triangles[ i ] = index[ i ];
		}

		m_Mesh.vertices  = m_Vertices;
		m_Mesh.triangles = m_Triangles;
		m_Mesh.colors32  = m_Colors;
		m_Mesh.uv = m_UVs;

		m_Mesh.Optimize();

		m_MeshFilter.mesh = m_Mesh;		
	}


	#endregion
}
