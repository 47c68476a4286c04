/*
 * Holds inspector-assigned prefabs, textures, UI panels, transform roots and tuning values for
 * battle and map code to read from one component. When the component is destroyed, OnDestroy first
 * calls FreeTexture on the damage-count label, poly line, sumi line and range block prefabs, and
 * unloads the two textures through Resources. It then sets most of its reference fields to null.
 * The fields are plain public state with no checks, so code reading them after destruction can
 * find null.
 */
using UnityEngine;

public class GameReferenceContainer : MonoBehaviour
{
	public UISprite battlePrefab;
	public UIAtlas commonAtlasPrefab;
	public UILabel commonLabelPrefab;
	public UILabel fieldSkillLabelPrefab;
	public HpBar hpBarPrefab;
	public DamageCountLabel dcLabelPrefab;
	public UISprite dcSpritePrefab;
	public BattleRangeBlock rangeBlockPrefab;
	public UnitThumbnailBase thumbnailBasePrefab;
	public CutInLabel cutinLabelPrefab;
	public PolyLine polyLinePrefab;
	public SumiLine sumiLinePrefab;
	public UnitBattleGuage unitBattleGuagePrefab;
	public UnitBattleGuageFrame unitBattleGaugeFramePrefab;
	public Texture2D comboSphereTexture;
	public Texture2D cardDropTexture;
	public UIPanel noZoomPanel;
	public UIPanel unitPanel;
	public UIPanel tutorialTopPanel;
	public UIPanel panelBg;
	public UIPanel panelCenter;
	public UIPanel panel;
	public UIPanel panelHudUnder;
	public UIPanel panelHud;
	public UILabel dropLabel;
	public UILabel mapFloorLabel;
	public TextureString autoIcon;
	public Transform panelBgRoot;
	public Transform panelCenterRoot;
	public Transform panelRoot;
	public Transform panelHudUnderRoot;
	public Transform panelHudRoot;
	public Transform zoomRoot;
	public Transform dropRoot;
	public GameObject AutoPlayPlateObject;
	public BattleAddBlend SpeedBlender;
	public VirtualResolution vrRoot;
	public LifeGaugeAnimator lifeGauge;
	public BattleVSGaugeModule vsLifeGauge;
	public BattleNetworkTimer networkTimer;
	public BattleHelpMessage helpMessage;
	public BattleHelpMessage nextTap;
	public UnityStandardAssets.ImageEffects.BloomOptimized bloom;
	public Transform[] unitFrameParents;
	public Map map;
	public GameObject mapObjSortTexturePrefab;
	public GameObject mapObjSortSpriteStudioPrefab;
	public GameObject mapEffectPrefab;
	public Transform mapInCharaRoot;
	public Transform mapEffectBackRoot;
	public Transform mapEffectFloorRoot;
	public Transform mapEffectFrontRoot;
	/// <summary>
	/// These defaults apply only when the inspector leaves the fields untouched; values serialized
	/// in the scene or prefab replace them.
	/// </summary>
	public float wipeInTime = 0.5f;
	public float wipeOutTime = 1f;
	public float unitChangeTime = 0.3f;
	public int mapFieldHeight = 1050;
	public int mapBackTexSize = 1024;
	private void OnDestroy()
	{
		// Unity's overloaded bool test is false for both null and destroyed objects, so a prefab
		// that is already gone is skipped rather than called.
		if (dcLabelPrefab)
		{
			dcLabelPrefab.FreeTexture();
		}
		if (polyLinePrefab)
		{
			polyLinePrefab.FreeTexture();
		}
		if (sumiLinePrefab)
		{
			sumiLinePrefab.FreeTexture();
		}
		if (rangeBlockPrefab)
		{
			rangeBlockPrefab.FreeTexture();
		}
		// Resources.UnloadAsset releases the texture's loaded data. It has to run while the field
		// still holds the reference, before the clearing below.
		if (comboSphereTexture)
		{
			Resources.UnloadAsset(comboSphereTexture);
		}
		if (cardDropTexture)
		{
			Resources.UnloadAsset(cardDropTexture);
		}
		// The clearing comes only after every release call above, because those calls need the
		// references; clearing first would make each test fail and skip the cleanup.
		battlePrefab = null;
		commonAtlasPrefab = null;
		commonLabelPrefab = null;
		fieldSkillLabelPrefab = null;
		hpBarPrefab = null;
		dcLabelPrefab = null;
		dcSpritePrefab = null;
		rangeBlockPrefab = null;
		thumbnailBasePrefab = null;
		cutinLabelPrefab = null;
		polyLinePrefab = null;
		sumiLinePrefab = null;
		unitBattleGuagePrefab = null;
		unitBattleGaugeFramePrefab = null;
		comboSphereTexture = null;
		cardDropTexture = null;
		noZoomPanel = null;
		unitPanel = null;
		tutorialTopPanel = null;
		panelBg = null;
		panelCenter = null;
		panel = null;
		panelHudUnder = null;
		panelHud = null;
		dropLabel = null;
		mapFloorLabel = null;
		autoIcon = null;
		panelBgRoot = null;
		panelCenterRoot = null;
		panelRoot = null;
		panelHudUnderRoot = null;
		panelHudRoot = null;
		zoomRoot = null;
		dropRoot = null;
		AutoPlayPlateObject = null;
		vrRoot = null;
		lifeGauge = null;
		vsLifeGauge = null;
		networkTimer = null;
		helpMessage = null;
		nextTap = null;
		bloom = null;
		unitFrameParents = null;
		map = null;
		mapObjSortTexturePrefab = null;
		mapObjSortSpriteStudioPrefab = null;
		mapEffectPrefab = null;
		mapInCharaRoot = null;
		mapEffectBackRoot = null;
		mapEffectFloorRoot = null;
		mapEffectFrontRoot = null;
	}
}
