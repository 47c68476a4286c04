/*
 * Shows a texture named by fileName on the sibling UITexture, loading it through the asset bundle
 * manager each time the component is enabled and releasing the material on destroy. SetTexture
 * builds a fresh material for each loaded texture, and ResetTexture destroys it.
 */
using UnityEngine;

public class TextureString : MonoBehaviour
{
	public string fileName = string.Empty;
	string lastFileName = string.Empty;
	
	UITexture texture;
	Texture2D target;
	
	[HideInInspector] public int renderQueue;
	
	public ExternalData ed { get { return SingleObject< ExternalData >.instance; } }
	
	Transform _cachedTransform;
	GameObject _cachedGameObject;
	
	public Transform cachedTransform { get { if( _cachedTransform == null ) _cachedTransform = transform; return _cachedTransform; } }
	public GameObject cachedGameObject { get { if( _cachedGameObject == null ) _cachedGameObject = gameObject; return _cachedGameObject; } }
	
	public Color color
	{
		get{ return texture != null ? texture.color : Color.clear; }
		set{ if ( texture != null ) texture.color = value; }
	}
	
	public void OnEnable()
	{
		SetTexture( ResourceManager.ShaderFormat.RGBA );
	}
	
	public void OnDestroy()
	{
		ResetTexture();
	}
	
	public void SetTexture( ResourceManager.ShaderFormat format = ResourceManager.ShaderFormat.RGBA )
	{
		// The name is lower-cased before use; an empty name leaves the current texture in place.
		fileName = fileName.ToLower();
		if ( string.IsNullOrEmpty( fileName ) ) return;
		
		// Reloads only when there is no texture component, no material or a changed name;
		// lastFileName is set only after a successful load, so a failed load is tried again on the
		// next call.
		if ( texture == null || texture.material == null || lastFileName != fileName )
		{
			ResetTexture();
			
			if ( texture == null )
			{
				texture = GetComponent< UITexture >();
				if ( texture == null )
					return;
			}
			
			// Loading is asynchronous: material, size and colour are applied in the callback,
			// which gets the loaded texture as target.
			GlobalCoroutine.Go( SingleObject< AssetBundleResource.ABRManager >.instance.LoadStringTextureCoroutine( fileName, target =>
			                                                                                                {
				if ( target != null )
				{
					texture.mainTexture = target;
					texture.material = ResourceManager.CreateMaterial( target, format );
					// A renderQueue of zero or less keeps the material's own queue.
					if ( 0 < renderQueue ) texture.material.renderQueue = renderQueue;
					texture.width = target.width;
					texture.height = target.height;
					texture.color = Color.white;
					lastFileName = fileName;
				}
			}) );
		}
	}
	
	public void ResetTexture()
	{
		if ( texture != null && texture.material != null )
		{
			DestroyImmediate( texture.material );
			texture.material = null;
		}
		
		if ( target != null )
		{
			DestroyImmediate( target );
			target = null;
		}
	}
}
