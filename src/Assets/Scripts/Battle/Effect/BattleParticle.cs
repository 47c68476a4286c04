/*
 * Draws a pool of textured quads as one dynamic mesh for battle effects. Each of the maxEmit parts
 * owns four vertices and four colors in the owner's shared arrays. Each frame the owner's Update
 * runs every part: a part writes its quad and raises the updateVtx, updateCol and isUpdate flags,
 * then the owner uploads whatever changed and shows or hides the renderer. Parts loop through
 * Start, Wait and Update, respawning from customData while emission runs, or a limited number of
 * times after Stop. When collectP is set, finished parts fly to the collect point, fire the
 * callback and fade out. Radial textures are built once per TextureType and kept in a static cache
 * until Free.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameBattle;
using Random = UnityEngine.Random;

[RequireComponent(typeof(MeshRenderer))][RequireComponent(typeof(MeshFilter))]
public class BattleParticle :MonoBehaviour
{
	public enum AddCircleType {
		None,
		X,
		Y,
		YUp,
		XY,
		Screw,
	}

	public enum ParticleType {
		Emit,
		RiseUp,
		FallDown,
		Splash,
		RiseSplash,
		FallSplash,
		SlashX,
		SlashY,
	}

	public enum TextureType {
		Bright,
		Dark,
		Clean,
		Fire,
		Flash,
		Poison,
		Bubble,
		Chakra,
		Max,
	}

	public class BlendColor {
		public Color start = Color.white;
		public Color end = Color.black;

		public BlendColor( Color s, Color e ) {
			this.start = s;
			this.end = e;
		}
	}
	/// <summary>
	/// Indexed by (int)texType in GetTexture: start is the color at the texture's center and end
	/// the color at its edge. The eight entries cover Bright through Chakra and there is no entry
	/// for TextureType.Max.
	/// </summary>
	public readonly BlendColor[] cBlends = new BlendColor[] {
		new BlendColor( Color.yellow, Color.white ),
		new BlendColor( Color.red, Color.black ),
		new BlendColor( GameUtility.cPaleGreen, Color.green ),
		new BlendColor( Color.yellow, Color.red ),
		new BlendColor( Color.white, Color.yellow ),
		new BlendColor( GameUtility.cPurple, Color.black ),
		new BlendColor( Color.white, Color.blue ),
		new BlendColor( GameUtility.cPaleTurquoise, Color.cyan ),
	};

	/// <summary>
	/// Serves both a part's life cycle (Start, Wait, Update) and its collect sequence (Start,
	/// Update, Scale, End).
	/// </summary>
	enum Phase {
		Start,
		Wait,
		Update,
		Scale,
		End,
	}

	/// <summary>
	/// These are rates per second on a 0..1 progress value: the move to the collect point takes 1/2
	/// s and the final grow-and-fade takes 1/5 s.
	/// </summary>
	const float cCollectMoveInv = 2;
	const float cCollectScaleInv = 5;
	
	[Serializable]
	public class CustomParticle {
		public float maxDist = 100;
		public float minDist = 0;
		public float Zdist = 0;
		public float minSize = 2;
		public float maxSize = 30;
		public float minWait = 0;
		public float maxWait = 0.25f;
		public float minTime = 0.5f;
		public float maxTime = 1;
		/// <summary>
		/// Gives the speed per frame. Motion is applied only when maxScalar &gt; 0 and minScalar
		/// &lt;= maxScalar.
		/// </summary>
		public float minScalar = 0;
		public float maxScalar = 0;
		public ParticleType emitType = ParticleType.Emit;
		public AddCircleType circleType = AddCircleType.None;
		public float endScale = 1;
		public float alpha = 1;
		public Vector2 emitOffset = Vector2.zero;
		public Vector2 texScale = Vector2.one;
		public Vector2 accelerate = Vector2.zero;

		public CustomParticle Clone
		{
			get
			{
				return MemberwiseClone() as CustomParticle;
			}
		}
	}
	public CustomParticle customData = new CustomParticle();

	[SerializeField]
	Texture2D texture;
	/// <summary>
	/// Holds the texture last pushed to the material, so Update reassigns it only on a change.
	/// GetTexture clears it, so a set texture is applied again over the generated one.
	/// </summary>
	Texture2D lastTexture;

	public bool startLoop = false;
	public int maxEmit = 50;
	/// <summary>
	/// After Stop resets the counts, each part may still respawn this many times before it goes
	/// idle.
	/// </summary>
	public int stopEmitNum = 2;
	/// <summary>
	/// Holds the last renderQueue value that was applied. Both fields start at 3000, so the
	/// material keeps its own queue until renderQueue is changed.
	/// </summary>
	int _renderQueue = 3000;
	public int renderQueue = 3000;
	public TextureType texType = TextureType.Bright;
	public Transform emitTrans;
	public Vector3 emitPoint = Vector3.zero;

	BattleParticlePart[] particles;
	GameManager gm;

	Mesh updateMesh;
	Material updateMat;
	MeshFilter updateFilter;
	MeshRenderer updateRenderer;

	int _maxEmit;
	TextureType _texType;

	Vector3[] vtxs;
	Color[] cols;
	/// <summary>
	/// Starts true, so nothing spawns until Play(true) is called or startLoop is set.
	/// </summary>
	bool emitStop = true;
	bool isUpdate = true;
	/// <summary>
	/// deltaFrame is the number of target-rate frames that elapsed. Example: with a 30 fps target
	/// and deltaTime 1/15, deltaFrame is 2, so a velocity of 3 moves 6 units.
	/// </summary>
	float deltaTime = 0;
	float deltaFrame = 0;
	int fps = 0;

	System.Action collectCall = null;

	bool updateVtx = false;
	bool updateCol = false;
	bool fadeOutDestroy = false;

	#region キャッシュ化
	/**
	 * cachedGameObject
	 * MonoBehaviourあたりから取得したGameObjectをキャッシュして返す。
	 * C# の命名ルールに従っていないのは Unity2.6 との互換性のため。
	 * ※参照用のプロパティが無いだけで、代入は一度しか行わないので毎回取得する必要がない。
	 */
	GameObject _cachedGameObject;
	public GameObject cachedGameObject {
		get {
			if( _cachedGameObject == null )
			{
				_cachedGameObject = gameObject;
			}
			return _cachedGameObject;
		}
	}
	
	/**
	 * cachedTransform
	 */
	Transform _cachedTransform;
	public Transform cachedTransform {
		get {
			if( _cachedTransform == null )
			{
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}
	#endregion
	/// <summary>
	/// Shared by all instances and outlives them; only Free empties it.
	/// </summary>
	static Dictionary<TextureType, Texture2D>	gParticleTex = new Dictionary<TextureType, Texture2D>();

	/// <summary>
	/// Resetting the counts gives each part stopEmitNum more respawns. Parts that are already alive
	/// run to the end of their life.
	/// </summary>
	public void Stop()
	{
		emitStop = true;
		if( particles != null )
		foreach( BattleParticlePart p in particles )
		{
			p.CountReset();
		}
	}

	public void SetPlayEndDestroy( bool destroy )
	{
		fadeOutDestroy = destroy;
	}
	
	/// <summary>
	/// Without loop this becomes a one-shot burst of stopEmitNum spawns per part. Play clears
	/// fadeOutDestroy, so call SetPlayEndDestroy after Play.
	/// </summary>
	public void Play( bool loop )
	{
		isUpdate = true;
		fadeOutDestroy = false;
		if( loop )
		{
			emitStop = false;
		}
		else
		{
			Stop();
		}
	}

	/// <summary>
	/// Returns true once a whole frame passes with no part active, which is also when the renderer
	/// is disabled.
	/// </summary>
	public bool isAllStop()
	{
		return !isUpdate;
	}

	bool isCollect = false;
	Vector2 collectPoint = Vector2.zero;
	public Vector3? collectP
	{
		set
		{
			// The assignment sets the flag and tests it in one step. Only x and y are stored, so
			// the getter returns z as 0.
			if( isCollect = value.HasValue )
			{
				collectPoint = value.Value;
			}
		}
		get
		{
			if( isCollect )
			{
				return collectPoint;
			}
			return null;
		}
	}

	/// <summary>
	/// The mesh, the material and the particles array exist only from here on, which is why Stop
	/// checks particles for null.
	/// </summary>
	void Start()
	{
		updateFilter = GetComponent<MeshFilter>();
		updateFilter.sharedMesh = updateMesh = new Mesh();

		updateRenderer = GetComponent<MeshRenderer>();
		updateRenderer.sharedMaterial = updateMat = new Material( Shader.Find("NT/Custom/ParticleVtxColor" ) );
		updateMat.mainTexture = GetTexture();

		SetMesh();
		_maxEmit = maxEmit;
		fps = Application.targetFrameRate;
		gm = GameManager.instance;
		if( startLoop )
		{
			Play( true );
		}
	}
	/// <summary>
	/// Example: maxEmit 50 gives 200 vertices and 300 indices. UV corners run 0 bottom-left, 1
	/// bottom-right, 2 top-left, 3 top-right, and the two triangles are (0,2,1) and (3,1,2). A
	/// rebuild replaces every part, so live particles vanish.
	/// </summary>
	void SetMesh()
	{
		maxEmit = Mathf.Max( 1, maxEmit );
		particles = new BattleParticlePart[ maxEmit ];
		vtxs = new Vector3[ maxEmit * 4 ];
		cols = new Color[ maxEmit * 4 ];
		Vector2[] uv = new Vector2[ maxEmit * 4 ];
		int[] indexBuffer = new int[maxEmit * 6 ];
		for( int i = 0; i < maxEmit; ++i )
		{
			int index = i * 4;
			int tri_index = i * 6;
			particles[i] = new BattleParticlePart( index, this );
			uv[index] = Vector2.zero;
			uv[index+1] = Vector2.right;
			uv[index+2] = Vector2.up;
			uv[index+3] = Vector2.one;

			//tri indexの設定
			indexBuffer[tri_index++] = index;
			indexBuffer[tri_index++] = index + 2;
			indexBuffer[tri_index++] = index + 1;
			indexBuffer[tri_index++] = index + 3;
			indexBuffer[tri_index++] = index + 1;
			indexBuffer[tri_index++] = index + 2;
		}

		updateMesh.Clear();
		updateMesh.vertices = vtxs;
		updateMesh.uv = uv;
		updateMesh.colors = cols;
		updateMesh.triangles = indexBuffer;
		// Places the object at its parent's origin, so emitPoint, for example
		// emitTrans.localPosition, matches vertex space when emitTrans has the same parent.
		cachedTransform.localPosition = Vector3.zero;
	}

	public void SetTexture( Texture2D texture )
	{
		this.texture = texture;
	}

	public void SetCollectCallback( System.Action callback )
	{
		collectCall = callback;
	}
	/// <summary>
	/// The texture swap runs even while the game is paused; everything after the early returns is
	/// frozen during a pause.
	/// </summary>
	void Update()
	{
		if( texture != null
		   && texture != lastTexture )
		{
			updateMat.mainTexture = texture;
			lastTexture = texture;
		}

		if( customData == null )
		{
			return;
		}

		if( gm && gm.IsUpdatePause() )
		{
			return;
		}
	
		deltaTime = Time.deltaTime;
		deltaFrame = ( deltaTime * fps );

		if( _maxEmit != maxEmit )
		{
			SetMesh();
			_maxEmit = maxEmit;
		}

		if( emitTrans )
		{
			emitPoint = emitTrans.localPosition;
		}

		// The flags are cleared before the parts run. Any active part raises them again, and that
		// keeps the renderer on and uploads the arrays.
		isUpdate = updateVtx = updateCol = false;
		foreach( BattleParticlePart p in particles )
			p.Update();
		if( updateVtx )
		{
			updateMesh.vertices = vtxs;
		}
		if( updateCol )
		{
			updateMesh.colors = cols;
		}
		if( _texType != texType )
		{
			// Max has no cBlends entry, so the previous type is restored instead.
			if( texType == TextureType.Max )
			{
				texType = _texType;
			}
			updateMat.mainTexture = GetTexture();
			_texType = texType;
		}
		if( _renderQueue != renderQueue )
		{
			updateMat.renderQueue = renderQueue;
			_renderQueue = renderQueue;
		}
		if( isUpdate )
		{
			updateRenderer.enabled = true;
		}
		else
		{
			// Hidden once no part is active; with fadeOutDestroy the object is also destroyed.
			updateRenderer.enabled = false;

			if( fadeOutDestroy ) {
				Destroy( cachedGameObject );
			}
		}
	}

	/// <summary>
	/// In Unity, reading renderer.materials and filter.mesh can create instance copies, so these
	/// are destroyed along with the mesh and material made in Start. Textures are detached first so
	/// that cached textures survive.
	/// </summary>
	void OnDestroy()
	{
		if( updateRenderer != null )
		{
			foreach( Material m in updateRenderer.materials ) {
				m.mainTexture = null;
				Destroy( m );
			}
		}

		if( updateFilter != null )
		{
			Destroy( updateFilter.mesh );
		}
		if( updateMat != null )
		{
			updateMat.mainTexture = null;
			Destroy( updateMat );
		}
		if( updateMesh != null )
		{
			Destroy( updateMesh );
		}

		updateRenderer = null;
		updateFilter = null;
		updateMesh = null;
		updateMat = null;
		particles = null;
		lastTexture = null;
	}

	// Unloadすると毎ロード毎に再生成するストレスがかかるため、最後に解放する
	Texture2D GetTexture()
	{
		lastTexture = null;

		if( gParticleTex.ContainsKey( texType ) )
		{
			return gParticleTex[ texType ];
		}

		Texture2D t = new Texture2D( 64, 64 );
		t.name = "particleTex";
		BlendColor b = cBlends[ (int)texType ];
		float dist = 1f / ( 32 * 32 );
		for( int iy = -32; iy < 32; ++iy )
			for( int ix = -32; ix < 32; ++ix )
			{
				float a = GameUtility.EaseInCubic( Mathf.Clamp01( 1f - ( ix*ix + iy*iy ) * dist ) );
				Color c = Color.Lerp( b.start, b.end, 1f - a );
				c.a = a * .8f;
				t.SetPixel( ix + 32, iy + 32, c );
			}
		t.Apply();
		gParticleTex.Add( texType, t );

		return t;
	}

	/// <summary>
	/// Unloads only the assigned texture asset, never the generated cached ones.
	/// </summary>
	public void ResourceFree()
	{
		if( texture ) {
			Resources.UnloadAsset( texture );
		}
	}
	/// <summary>
	/// Instances still showing a cached texture lose it; the next GetTexture builds a new one.
	/// </summary>
	public static void Free()
	{
		foreach( Texture2D tex in gParticleTex.Values ) {
			if( tex ) {
				Destroy( tex );
			}
		}
		gParticleTex.Clear();
	}
	/// <summary>
	/// index is the part's first vertex in the owner's arrays (slot * 4).
	/// </summary>
	class BattleParticlePart {
		BattleParticle owner;
		int index = -1;
		int count;
		Phase updatePhs;
		Phase collectPhs;
		float emitTime;
		float invTime = 1;
		float waitTime;
		float scale = 1;
		float endScale = 1;
		float alpha = 1;
		Color emitColor = Color.white;
		Vector3 emitPoint = Vector2.zero;
		Vector2 velocity = Vector2.zero;
		Vector2 accelerate = Vector2.zero;
		AddCircleType circleType = AddCircleType.None;
		float collectT = 0;
		Vector3[] vtxs = new Vector3[4];
		float scalar = 1;
		public BattleParticlePart( int index, BattleParticle owner ) {
			this.index = index;
			this.owner = owner;
			// An idle owner starts the part with its respawn budget already used up, so a mesh
			// rebuild does not restart a finished burst.
			if( !owner.isUpdate )
			{
				count = owner.stopEmitNum;
			}
			owner.vtxs[ index ] =
				owner.vtxs[ index + 1 ] =
				owner.vtxs[ index + 2 ] =
				owner.vtxs[ index + 3 ] = Vector3.zero;
			owner.cols[ index ] =
				owner.cols[ index + 1 ] =
				owner.cols[ index + 2 ] =
				owner.cols[ index + 3 ] = Color.clear;
		}

		public void CountReset()
		{
			count = 0;
		}

		/// <summary>
		/// Writes each corner as its offset times scale, added to point.
		/// </summary>
		void VtxSet( Vector3 point )
		{
			owner.vtxs[ index ] = point + vtxs[0] * scale;
			owner.vtxs[ index + 1] = point + vtxs[1] * scale;
			owner.vtxs[ index + 2] = point + vtxs[2] * scale;
			owner.vtxs[ index + 3] = point + vtxs[3] * scale;
			owner.updateVtx = true;
		}

		void ColSet( Color c ) {
			owner.cols[ index ] =
				owner.cols[ index + 1 ] =
				owner.cols[ index + 2 ] =
				owner.cols[ index + 3 ] = c;
			owner.updateCol = true;
		}

		/// <summary>
		/// The spawn point lies on a circle of random radius around the owner's emitPoint; rad 0
		/// points straight up, since Sin feeds x and Cos feeds y. emitTime is at least 0.01 so
		/// invTime stays finite. Example: size 10 with texScale (2,1) gives a 20x10 quad centered
		/// on the point.
		/// </summary>
		void Reset()
		{
			collectPhs = Phase.Start;
			CustomParticle c = owner.customData;
			waitTime = c.minWait + Random.value * ( c.maxWait - c.minWait );
			emitTime = Mathf.Max( 0.01f, c.minTime + Random.value * ( c.maxTime - c.minTime ) );
			invTime = 1 / emitTime;
			emitPoint = owner.emitPoint;
			circleType = c.circleType;
			float size = c.minSize + ( c.maxSize - c.minSize ) * Random.value;
			float dist = c.minDist + ( c.maxDist - c.minDist ) * Random.value;
			float rad = Random.value * ( Mathf.PI * 2f );
			emitPoint.x += Mathf.Sin( rad ) * dist + c.emitOffset.x;
			emitPoint.y += Mathf.Cos( rad ) * dist + c.emitOffset.y;
			// This counts against stopEmitNum while emission is stopped.
			count++;
			scale = 1;
			endScale = c.endScale;
			alpha = c.alpha;

			Vector2 pivot = new Vector2( 0.5f, 0.5f );
			Vector2 tScale = c.texScale;
			vtxs[0] = new Vector3( -pivot.x * tScale.x, -pivot.y * tScale.y ) * size;
			vtxs[1] = new Vector3( pivot.y * tScale.x, -pivot.x * tScale.y ) * size;
			vtxs[2] = new Vector3( -pivot.y * tScale.x, pivot.x * tScale.y ) * size;
			vtxs[3] = new Vector3( pivot.x * tScale.x, pivot.y * tScale.y ) * size;
			VtxSet( emitPoint );
			owner.isUpdate = true;

			scalar = c.minScalar + ( c.maxScalar - c.minScalar ) * Random.value;
			accelerate = c.accelerate;
			if( 0 < c.maxScalar && c.minScalar <= c.maxScalar ) {
				switch( c.emitType ) {
				case ParticleType.Emit:
					velocity = Vector2.zero;
					break;
				case ParticleType.RiseUp:
					velocity = Vector2.up * scalar;
					break;
				case ParticleType.FallDown:
					velocity = Vector2.down * scalar;
					break;
				case ParticleType.Splash:
					// Moves away from the emitter center. If the spawn point equals the center,
					// normalized returns zero and the part stays still.
					velocity = ( emitPoint - owner.emitPoint ).normalized * scalar;
					break;
				case ParticleType.RiseSplash:
					velocity = ( emitPoint - owner.emitPoint ).normalized * scalar;
					if( velocity.y < 0 )
					{
						velocity.y = -velocity.y;
					}
					break;
				case ParticleType.FallSplash:
					velocity = ( emitPoint - owner.emitPoint ).normalized * scalar;
					if( 0 < velocity.y )
					{
						velocity.y = -velocity.y;
					}
					break;
				case ParticleType.SlashX:
					// A part that spawns left of the center moves right, and one that spawns right
					// of it moves left.
					velocity = ( emitPoint.x < owner.emitPoint.x ? Vector2.right : Vector2.left ) * scalar;
					break;
				case ParticleType.SlashY:
					velocity = ( emitPoint.y < owner.emitPoint.y ? Vector2.up : Vector2.down ) * scalar;
					break;
				}
			}
			else
			{
				velocity = Vector2.zero;
			}
		}

		/// <summary>
		/// Runs only with a nonzero velocity, so acceleration alone never starts a part at rest.
		/// The circle terms use the remaining life fraction (1 down to 0), which gives one sine
		/// cycle per lifetime, and they are added per frame without deltaFrame.
		/// </summary>
		void VtxUpdate()
		{
			if( velocity.x != 0 || velocity.y != 0 ) {

				velocity += accelerate * owner.deltaFrame;
				Vector3 mvPos = velocity * owner.deltaFrame;

				switch( circleType )
				{
				case AddCircleType.X:
					mvPos.x += Mathf.Sin( emitTime * invTime * Mathf.PI * 2f ) * scalar;
					break;
				case AddCircleType.Y:
					mvPos.y += Mathf.Sin( emitTime * invTime * Mathf.PI * 2f ) * scalar;
					break;
				case AddCircleType.YUp:
					mvPos.y += Mathf.Abs( Mathf.Sin( emitTime * invTime * Mathf.PI * 2f ) ) * scalar;
					break;
				case AddCircleType.XY:
					mvPos.x += Mathf.Sin( emitTime * invTime * Mathf.PI * 2f ) * scalar;
					mvPos.y += Mathf.Sin( emitTime * invTime * Mathf.PI * 2f );
					break;
				case AddCircleType.Screw:
					mvPos.x += Mathf.Sin( emitTime * invTime * Mathf.PI * 2f ) * scalar;
					mvPos.y += Mathf.Cos( emitTime * invTime * Mathf.PI * 2f );
					break;
				}
				emitPoint += mvPos;

				VtxSet( emitPoint );
			}
		}

		public void Update()
		{
			switch( updatePhs )
			{
			case Phase.Start:
				if( !(owner.emitStop) ||
				   count < owner.stopEmitNum )
				{
					Reset();
					updatePhs = Phase.Wait;
				}
				break;
			case Phase.Wait:
				// A waiting part still counts as active, so the renderer stays on during staggered
				// waits.
				owner.isUpdate = true;
				if( 0 < waitTime )
				{
					waitTime -= owner.deltaTime;
				}
				else
				{
					updatePhs = Phase.Update;
				}
				break;
			case Phase.Update:
				if( 0 < emitTime )
				{
					emitTime = Mathf.Max( 0f, emitTime - owner.deltaTime );
					// Scale goes from 1 to endScale as the part's life runs out. Example: endScale
					// 2 at half of its life gives 1.5.
					scale = Mathf.Lerp( endScale, 1, emitTime * invTime );
					VtxUpdate();

					emitColor.a = owner.isCollect ? 1f : ( GameUtility.EaseQuadRoundTrip( 1f  - ( emitTime * invTime ) ) * alpha );
					ColSet( emitColor );
					owner.isUpdate = true;
				}
				else
				{
					// While collecting, updatePhs stays Update, so the part never respawns. After
					// collectPhs reaches End it stops raising isUpdate.
					if( owner.isCollect ) {
						CollectUpdate();
					} else {
						updatePhs = Phase.Start;
						owner.isUpdate = true;
					}
				}
				break;
			}
		}

		/// <summary>
		/// Start takes one frame. Update eases the part from its last position to collectPoint in
		/// 0.5 s and calls collectCall on arrival, once for each part. Scale then doubles the size
		/// and fades alpha to 0 in 0.2 s.
		/// </summary>
		public void CollectUpdate()
		{
			Vector3 p;
			switch( collectPhs ) {
			case Phase.Start:
				owner.isUpdate = true;
				collectT = 0;
				collectPhs = Phase.Update;

				break;
			case Phase.Update:
				owner.isUpdate = true;

				if( collectT < 1f ) {
					collectT = Mathf.Min( 1, collectT + owner.deltaTime * cCollectMoveInv );
					scale = Mathf.Lerp( endScale, 1, collectT );
					p = Vector3.Lerp( emitPoint, owner.collectPoint, GameUtility.EaseInCubic( collectT ) );
					VtxSet( p );
				}
				else
				{
					emitPoint = owner.collectPoint;
					collectT = 0;
					collectPhs = Phase.Scale;
					if( owner.collectCall != null ) {
						owner.collectCall();
					}
				}
				break;
			case Phase.Scale:
				owner.isUpdate = true;
				if( collectT < 1f ) {
					collectT = Mathf.Min( 1, collectT + owner.deltaTime * cCollectScaleInv );
					scale = 1 + collectT;
					emitColor.a = 1 - collectT;
					VtxSet( emitPoint );
					ColSet( emitColor );
				}
				else
				{
					collectPhs = Phase.End;
					break;
				}
				break;
			}
		}
	}
}
