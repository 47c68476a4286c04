/*
 * Builds an eight-vertex mesh showing a centred crop of a 512 by 512 texture, with its lower-right
 * corner cut off diagonally and faded out. Start calls Initialize, which sets up the renderer, a
 * material and an empty mesh; CreateMesh then fills vertices, colours, UVs and triangles from the
 * public ratio fields and hands the mesh to the filter, so it relies on Initialize having run. The
 * cut runs from a point on the bottom edge to a point on the right edge, and a parallel line
 * offset by m_ABlendUV bounds the fade band.
 */
using UnityEngine;

/// <summary>
/// 背景メッシュ
/// </summary>
[System.Serializable]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class CutinMesh : MonoBehaviour
{
	private const int		WIDTH_CUTIN		= 512;		//というよりはテクスチャサイズ
	private const int		HEIGHT_CUTIN	= 512;		//アスペクトが欲しい所（〜７桁PowerOfTwo）

	
	public float				m_UVOffsetX = 0;
	public float				m_UVOffsetY = 0;

	/// <summary>
	/// Fractions of the width along the bottom edge and of the height down the right edge where the
	/// cut line meets them.
	/// </summary>
	public float				m_CutWidthRatio		= 0.2f;
	public float				m_CutHeightRatio	= 0.8f;

	/// <summary>テクスチャの必要矩形サイズ[0.0f-1.0f]</summary>
	public	float				m_SizeUV			= 0.4f;

	public bool m_SoftClipL			= false;
	public bool m_SoftClipR			= false;
	public bool m_SoftClipU			= false;

	/// <summary>透明度ブレンドの割合[0.0f-1.0f]</summary>
	public float				m_ABlendUV			= 0.1f;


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
	/// 三角ポリゴンで四角のメッシュを生成
	/// </summary>
	private void CreateMesh()
	{
		// init
		m_Vertices	= new Vector3[(int)( 8 )];
		m_Colors	= new Color32[(int)( 8 )];
		m_UVs		= new Vector2[(int)( 8 )];
		m_Triangles	= new int[m_Vertices.Length + 10];

		float halfWidth		= (float)WIDTH_CUTIN * 0.5f;
		float halfHeigth	= (float)HEIGHT_CUTIN * 0.5f;

		m_Vertices[ 0 ] = new Vector3(	-halfWidth											,  halfHeigth	, 0 );
		m_Vertices[ 1 ] = new Vector3(	+halfWidth											,  halfHeigth	, 0 );
		m_Vertices[ 2 ] = new Vector3(	-halfWidth											, -halfHeigth	, 0 );
		// Vertices 3 and 4 lie on the inner, opaque side of the fade band; with the defaults 3
		// sits at x = -256 + 512 * 0.1 = -204.8 and 4 at y = 256 - 512 * 0.7 = -102.4.
		m_Vertices[ 3 ] = new Vector3(	-halfWidth + WIDTH_CUTIN * ( m_CutWidthRatio-m_ABlendUV )	, -halfHeigth	, 0 );
		m_Vertices[ 4 ] = new Vector3(	 halfWidth											, halfHeigth -HEIGHT_CUTIN * ( m_CutHeightRatio-m_ABlendUV )	, 0 );
		// Vertices 5 and 6 are on the cut line itself: x = -153.6 and y = -153.6 with the
		// defaults.
		m_Vertices[ 5 ] = new Vector3(	-halfWidth + WIDTH_CUTIN * m_CutWidthRatio				, -halfHeigth	, 0 );
		m_Vertices[ 6 ] = new Vector3(	+halfWidth											, halfHeigth -HEIGHT_CUTIN * ( m_CutHeightRatio )		, 0 );
		m_Vertices[ 7 ] = new Vector3(	+halfWidth											, -halfWidth	, 0 );

		int colorLen = m_Colors.Length;
		for ( int i = 0 ; i < colorLen; i++ )
		{
			m_Colors[ i ] = new Color32( 255, 255, 255, 255 );
		}
		// Indices 5 to 7 become transparent, so alpha fades across the band between vertices 3-4
		// and 5-6.
		for ( int i = colorLen - 3 ; i < colorLen;  i++ )
		{
			m_Colors[ i ] = new Color32( 255, 255, 255, 0 );
		}

		int uvLen = m_UVs.Length;
		for ( int i = 0 ; i < uvLen; i++ )
		{
			float u = ( m_Vertices[ i ].x + halfWidth )  / (float)WIDTH_CUTIN;
			// Maps the 0-1 position into a centred window of size m_SizeUV, then shifts it by the
			// offset; with 0.4 and no offset, u runs from 0.3 to 0.7.
			u = m_SizeUV * u + ( 1.0f - m_SizeUV ) * 0.5f + m_UVOffsetX;

			float v = ( m_Vertices[ i ].y + halfHeigth ) / (float)HEIGHT_CUTIN;
			v = m_SizeUV * v + ( 1.0f - m_SizeUV ) * 0.5f + m_UVOffsetY;

			m_UVs[ i ] = new Vector2( u, v );
		}

		int[] index =
		{
			0, 1, 2,
			1, 3, 2,
			3, 1, 4,
			3, 4, 5,
			5, 4, 6,	// 切る所
			5, 6, 7,
		};
	
		int indexLen = m_Triangles.Length;
		for( int i = 0; i < indexLen; i++ )
		{
			// index holds exactly 18 entries, matching m_Triangles' length of 8 + 10, so the copy
			// stays in bounds.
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
