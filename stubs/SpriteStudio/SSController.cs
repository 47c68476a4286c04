// Stand-in for SpriteStudio's SSController: the root of a sprite; keeps its parts, player, textures, layer, render queue and colours.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SpriteStudioForUnity
{
	public class SSController : MonoBehaviour
	{
		/// <summary>Inverse pixels-per-unit used for every sprite's size.</summary>
		public static float gPixelParInv = 0.01f;

		/// <summary>Called with the user data text keyed in the animation when the player passes it.</summary>
		public Action<string> OnStringEvent;

		readonly Dictionary<int, Texture2D> textures = new Dictionary<int, Texture2D>();
		readonly Dictionary<int, Vector2> textureScales = new Dictionary<int, Vector2>();
		List<SSPart> parts;
		SSTRPlayer player;
		internal SSController attachParent;

		public int renderQueue { get; private set; }
		public Vector2 uvScale { get; private set; } = Vector2.one;
		public Vector2 uvOffset { get; private set; }
		public Color mulColor { get; private set; } = Color.white;
		public Color addColor { get; private set; } = Color.clear;

		public Transform cachedTransform { get { return transform; } }
		public GameObject cachedGameObject { get { return gameObject; } }

		public SSTRPlayer cachedSSTRPlayer
		{
			get
			{
				if (player == null)
				{
					player = GetComponent<SSTRPlayer>();
					if (player == null) player = gameObject.AddComponent<SSTRPlayer>();
					player.controller = this;
				}
				return player;
			}
		}

		/// <summary>The part nodes under this sprite (found once, inactive ones included).</summary>
		public List<SSPart> partList
		{
			get
			{
				if (parts == null) parts = new List<SSPart>(GetComponentsInChildren<SSPart>(true));
				return parts;
			}
		}

		public void SetLayer(int layer)
		{
			SetLayer(cachedTransform, layer);
		}

		static void SetLayer(Transform t, int layer)
		{
			t.gameObject.layer = layer;
			for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i), layer);
		}

		public void SetRenderQueue(int queue) { renderQueue = queue; }

		public void SetTexture(int index, Texture2D texture) { textures[index] = texture; }

		public Texture2D GetTexture(int index)
		{
			Texture2D t;
			return textures.TryGetValue(index, out t) ? t : null;
		}

		public bool IsTexture(int index) { return GetTexture(index) != null; }

		public void SetTextureScale(int index, Vector2 scale) { textureScales[index] = scale; }

		/// <summary>UV transform of every part: scale (x, y) and offset; (1, -1) flips it.</summary>
		public void SetTextureUV(float scaleX, float scaleY, Vector2 offset)
		{
			uvScale = new Vector2(scaleX, scaleY);
			uvOffset = offset;
		}

		public void SetColorAndAddition(Color multiply, Color addition)
		{
			mulColor = multiply;
			addColor = addition;
		}

		/// <summary>Plays this sprite as an instance part of parent: it pauses while the parent's player is paused.</summary>
		public void AttachPartPlay(SSController parent)
		{
			attachParent = parent == this ? null : parent;
		}

		/// <summary>Lets go of the textures and data this sprite holds (the sprite is unloaded).</summary>
		public void Free()
		{
			textures.Clear();
			textureScales.Clear();
			parts = null;
			OnStringEvent = null;
			attachParent = null;
			if (player != null)
			{
				player.Stop();
				player.animeData = null;
			}
		}
	}
}
