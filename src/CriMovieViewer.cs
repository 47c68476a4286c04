/*
 * Plays a CRI Mana movie on a quad built at runtime. Awake adds a MeshFilter, a MeshRenderer and a
 * CriManaPlayer to this object. PlayMovie only prepares the movie, and Update then drives playback
 * by polling the player status. In Ready, Update starts play; in Playing, it scales the quad to
 * the movie size and applies pause; every other handled state except Stop hides the renderer.
 */
using UnityEngine;

public class CriMovieViewer : MonoBehaviour
{
	CriManaPlayer player;
	MeshFilter mf;
	MeshRenderer mr;
	/// <summary>
	/// These are read only in Awake, when the material is created, so later changes have no effect.
	/// </summary>
	public bool matAlpha = false;
	public bool matAddtive = false;
	
	GameObject _cacheObj;
	Transform _cacheTrans;
	public GameObject cacheObj { get { if (!_cacheObj) _cacheObj = gameObject; return _cacheObj; } }
	public Transform cacheTrans { get { if (!_cacheTrans) _cacheTrans = transform; return _cacheTrans; } }

	Vector3 MovieScale = Vector3.one;
	
	public int startingRenderQueue = 3000;
	
	// ムービー画面のズームサイズを指定
	public Vector2 movieScale = Vector2.one;
	
	bool isPause = false;
	bool isfirst = false;
	
	/// <summary>
	/// Requires Awake to have run, because player is created there.
	/// </summary>
	public void SetMoviePath(string moviePath) { 
		player.moviePath = moviePath; 
	}

	public bool PlayMovie() {
		if (string.IsNullOrEmpty(player.moviePath)) return false;
		player.Prepare();
		return true;
	}
	
	public bool IsPlay() { 
		return player.GetStatus() == CriManaPlayer.Status.Playing; 
	}
	
	/// <summary>
	/// This only records the flag; Update passes it to the player on each Playing frame.
	/// </summary>
	public void PlayPause(bool pause) { 
		if (isPause != pause)
		{
			isPause = pause;
		}
	}
	
	public bool IsPause() { 
		return isPause; 
	}
	
	public void PlayStop() {
		if (player.GetStatus() == CriManaPlayer.Status.Playing)
			player.Stop();
	}
	
	public bool IsPlayEnd() { 
		return player.GetStatus() == CriManaPlayer.Status.PlayEnd; 
	}
	
	void Awake() {
		mf = cacheObj.AddComponent<MeshFilter>();
		mr = cacheObj.AddComponent<MeshRenderer>();
		player = cacheObj.AddComponent<CriManaPlayer>();
		player.moviePath = "";
		player.movieMaterial = new Material(CriManaPlayer.DefaultShaderDispatchFunction(matAlpha, matAddtive));
	}

	void Start() {
		var mesh = new Mesh();
		mf.sharedMesh = mesh;

		// The unit quad is centered on the origin, so the localScale set in Update equals its size
		// in units.
		mesh.vertices = new[] {
			(Vector3)new Vector2(0.5f, 0.5f),
			(Vector3)new Vector2(0.5f, -0.5f),
			(Vector3)new Vector2(-0.5f, 0.5f),
			(Vector3)new Vector2(-0.5f, -0.5f),
		};
		
		mesh.uv = new[] {
			Vector2.zero, Vector2.up, Vector2.right, Vector2.one,
		};
		
		mesh.colors = new[] {
			Color.white, Color.white, Color.white, Color.white,
		};

		mesh.triangles = new[] {
			2, 0, 3,
			1, 3, 0,
		};
		player.additiveMode = false;
		mr.sharedMaterial = player.movieMaterial;
	}

	public void SetParent(Transform parent, float depth) {
		cacheTrans.parent = parent;
		cacheTrans.localPosition = Vector3.forward * depth;
		cacheTrans.localRotation = Quaternion.identity;
		cacheTrans.localScale = Vector3.one;
	}

	void Update()
	{
		switch( player.GetStatus() )
		{
		case CriManaPlayer.Status.Playing:		//!< 再生中
			// On the first Playing frames the Y-plane texture may not exist yet. Until it does,
			// the quad stays hidden and the player unpaused.
			if( isfirst ){
				if( player.movieMaterial.GetTexture("Texture_y") == null ){
					player.Pause(false);
					mr.enabled = false;
					break;
				}else{
					isfirst = false;
				}
			}
	
			player.Pause(isPause);

			CriManaPlayer.MovieInfo info = player.movieInfo;
			// Example: a 1280×720 display size with movieScale (0.5, 0.5) gives scale (640, 360,
			// 1).
			MovieScale = new Vector3((float)(info.disp_width * movieScale.x), (float)(info.disp_height * movieScale.y), 1);
			
			mr.sharedMaterial = player.movieMaterial;
			mr.sharedMaterial.renderQueue = startingRenderQueue;
			
			cacheTrans.localScale = MovieScale;
			
			mr.enabled = isPause ? false : true;
			break;
		case CriManaPlayer.Status.Stop:			//!< 停止中
			break;
		case CriManaPlayer.Status.Ready:		//!< 再生準備完了
			player.Play();
			isfirst = true;
			break;
		case CriManaPlayer.Status.Dechead:
		case CriManaPlayer.Status.WaitPrep:		//!< 準備待ち
		case CriManaPlayer.Status.Prep:
		case CriManaPlayer.Status.PlayEnd:		//!< 再生完了
		case CriManaPlayer.Status.Error:		//!< エラー終了
			mr.enabled = false;
			break;
		}
	}
}
