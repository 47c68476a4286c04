/*
 * Works like the rare banner, but looks the id up in the tutorial banner cache. With no entry, a
 * copy of the same fallback texture from Resources is used at 750 by 530, with a material from
 * ResourceManager.
 */
using System;
using UnityEngine;
using P31RestKit;

	public class BannerTutorialGashaBase : MonoBehaviour
	{
		public UITexture uiTexture;
		public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
		public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
		public UIManager um { get { return SingleObject<UIManager>.instance; } }

		public void Initialize(uint _gashaTutorialId)
		{
			if(ed.tutorialGashaBanners.ContainsKey(_gashaTutorialId))
			{
				Texture2D gashaBanner = ed.tutorialGashaBanners[_gashaTutorialId];
				uiTexture.mainTexture = gashaBanner;
				uiTexture.material = ResourceManager.CreateMaterialRGB(gashaBanner);
				uiTexture.width = 750;
				uiTexture.height = 530;
			}
			else{
				var tex = Resources.Load("Textrue/img_gasha_bg_001") as Texture2D;
				tex = UnityEngine.Object.Instantiate(tex) as Texture2D;
				uiTexture.mainTexture = tex;
				uiTexture.material = ResourceManager.CreateMaterialRGB(tex);
				uiTexture.width = 750;
				uiTexture.height = 530;
			}
		}
	}
