/*
 * Shows a unit's icon together with a chakra gauge bar. Initialize takes a unit, or looks one up
 * by chara_id through ed, and picks a gauge prefab from chakuraMax plus an offset. It then
 * rebuilds the bar, hides the cover and creates the icon and its overlay icon if they do not exist
 * yet. SetUV then points both icons at the unit's cell in the thumbnail atlas. After that,
 * UpdateGauge drives the bar, while SetActiveAddition and SetAddition show the overlay and fade
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

// ユニットのアイコンとチャクラゲージを表示する
public class UnitBattleGuage : MonoBehaviour
{

    // アタッチするゲージ設定
    public Transform iconTextrueParent;
    public GameObject iconTextruePrefab;
    Material addMat;
    public Shader addShader;

    public GameObject gaugeCover;
    public Transform guageParent;
    UnitChakuraGuageBar chakuraGuageBar = null;

    public UITexture charaIcon { get; private set; }
    public UITexture addCharaIcon { get; private set; }


    public List<GameObject> guagePrefabList = new List<GameObject>();

    private bool _cover = true;

    Transform _cachedTransform = null;
    public Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null)
            {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }

    GameObject _cachedGameObject = null;
    public GameObject cachedGameObject
    {
        get
        {
            if (_cachedGameObject == null)
            {
                _cachedGameObject = this.gameObject;
            }
            return _cachedGameObject;
        }
    }

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    /// <summary> 表示の初期化を行う </summary>
    public int Initialize(Net.CharaData _charaData)
    {
        return Initialize(ed.GetUnit(_charaData.chara_id), 0);
    }
    public int Initialize(Net.CharaData _charaData, int offset)
    {
        return Initialize(ed.GetUnit(_charaData.chara_id), offset);
    }
    public int Initialize(Unit _unit)
    {
        return Initialize(_unit, 0);
    }
    public int Initialize(Unit _unit, int offset)
    {
        // The sum is clamped to 1..Count and turned into an index. For example, chakuraMax 3,
        // offset 1 and 5 prefabs give index 3, and the method returns 4. A sum of 0 or less falls
        // back to index 0.
        int prefabIndex = Mathf.Clamp(_unit.chakuraMax + offset, 1, guagePrefabList.Count) - 1;

        // The previous bar is destroyed first, so calling Initialize again replaces the bar
        // instead of stacking a second one under guageParent.
        if (chakuraGuageBar != null)
        {
            GameObject.DestroyObject(chakuraGuageBar.gameObject);
            chakuraGuageBar = null;
        }

        // Material units get no bar, so chakuraGuageBar stays null and UpdateGauge does nothing
        // for them.
        if (!_unit.IsMaterialUnit())
        {
            chakuraGuageBar = ResourceManager.CreateObject<UnitChakuraGuageBar>(guagePrefabList[prefabIndex], guageParent);
            chakuraGuageBar.Initialize(_unit, prefabIndex + 1);
        }

        gaugeCover.SetActive(false);
        _cover = false;

        // Both icons are made only once and reused on later calls. The overlay is parented under
        // charaIcon, so it follows that icon's transform.
        if (charaIcon == null)
        {
            charaIcon = ResourceManager.CreateObject<UITexture>(iconTextruePrefab, iconTextrueParent);
        }
        if (addCharaIcon == null)
        {
            addCharaIcon = ResourceManager.CreateObject<UITexture>(iconTextruePrefab, charaIcon.cachedTransform);
        }
        SetUV(_unit);

        return prefabIndex + 1;
    }

    private void SetUV(Unit _unit)
    {
        if (!charaIcon)
            return;
        charaIcon.material = ed.rm.thumbnailTextureCombiner.GetMaterial((uint)_unit.iconImageId);
        // The overlay draws the same atlas texture as the icon, but with addShader. It starts
        // hidden until SetActiveAddition turns it on.
        addCharaIcon.mainTexture = charaIcon.material.mainTexture;
        addCharaIcon.shader = addShader;
        // An id of 0 or less makes the icon fully transparent, and the next check returns before
        // any UV is set.
        charaIcon.alpha = (_unit.id > 0) ? 1f : 0f;
        addCharaIcon.cachedGameObject.SetActive(false);

        if (_unit.id < 1)
            return;
        if (!ed.units.ContainsKey(_unit.id))
            return;
        Vector2 uv = ed.rm.thumbnailTextureCombiner.GetUV((uint)_unit.iconImageId);

        int contentsWidth = ed.rm.thumbnailTextureCombiner.contentsWidth;
        float atlasInvWidth = ed.rm.thumbnailTextureCombiner.atlasInvWidth;
        float atlasInvHeight = ed.rm.thumbnailTextureCombiner.atlasInvHeight;


        // Each atlas cell is a square contentsWidth pixels wide. Its size is scaled to UV space by
        // the inverse atlas size, so 128 pixels in a 1024-wide atlas gives a width of 0.125.
        Rect r_uvRect = new Rect(
             uv.x,
             uv.y,
             contentsWidth * atlasInvWidth,
             contentsWidth * atlasInvHeight);
        addCharaIcon.uvRect = r_uvRect;
        charaIcon.uvRect = r_uvRect;

        // Depth -19 draws the overlay just above the icon at -20. Both icons are sized to 110 by
        // 110.
        charaIcon.depth = -20;
        charaIcon.width = addCharaIcon.width = 110;
        charaIcon.height = addCharaIcon.height = 110;
        addCharaIcon.depth = -19;
    }


    public bool cover { get { return _cover; } }
    /// <summary>
    /// チャクラのゲージ表示を増減する処理
    /// </summary>
    public void UpdateGauge(int gauge)
    {
        if (chakuraGuageBar)
        {
            chakuraGuageBar.UpdateGauge(gauge);
        }
    }

    public void SetActiveAddition(bool value)
    {
        if (addCharaIcon)
        {
            addCharaIcon.cachedGameObject.SetActive(value);
        }
    }
    public void SetAddition(float a)
    {
        if (addCharaIcon)
        {
            addCharaIcon.alpha = a;
        }
    }

    /// <summary>
    /// Only the overlay and addMat are destroyed here. The icon and the gauge bar are left alone.
    /// </summary>
    public void OnDestroy()
    {
        if (addCharaIcon)
        {
            GameObject.Destroy(addCharaIcon.cachedGameObject);
        }
        addCharaIcon = null;

        if (addMat)
        {
            GameObject.Destroy(addMat);
        }
        addMat = null;
    }
}
