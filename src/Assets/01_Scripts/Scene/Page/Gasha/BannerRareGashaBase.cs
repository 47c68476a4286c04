/*
 * Shows a rare gasha banner on a UITexture: the texture cached in ExternalData for the id, or a
 * fallback loaded from Resources when the id has none. Either way, the texture gets a material
 * built by ResourceManager and the widget is set to 750 by 530.
 */
using P31RestKit;
using UnityEngine;

    public class BannerRareGashaBase : MonoBehaviour
    {
        public UITexture uiTexture;

        public ExternalData ed
        {
            get { return SingleObject<ExternalData>.instance; }
        }
        public SceneManager sm
        {
            get { return SingleObject<SceneManager>.instance; }
        }
        public UIManager um
        {
            get { return SingleObject<UIManager>.instance; }
        }
        public void Initialize(uint _gashaRareId)
        {
            if (ed.rareGashaBanners.ContainsKey(_gashaRareId))
            {
                Texture2D gashaBanner = ed.rareGashaBanners[_gashaRareId];
                uiTexture.mainTexture = gashaBanner;
                uiTexture.material = ResourceManager.CreateMaterialRGB(gashaBanner);
                uiTexture.width = 750;
                uiTexture.height = 530;
            }
            else
            {
                var tex = Resources.Load("Textrue/img_gasha_bg_001") as Texture2D;
                // The fallback asset is cloned, so the widget holds a copy rather than the loaded
                // resource itself.
                tex = Instantiate(tex) as Texture2D;
                uiTexture.mainTexture = tex;
                uiTexture.material = ResourceManager.CreateMaterialRGB(tex);
                uiTexture.width = 750;
                uiTexture.height = 530;
            }
        }
    }
