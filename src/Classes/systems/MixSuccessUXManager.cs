/*
 * Plays a three-segment success animation, choosing one of three prefabs by a growth value, and
 * advances through the segments on touch release or when the current segment stops by itself.
 * StartPlay picks the prefab index, loads that prefab once through ABRManager and caches it, then
 * PlayUX instantiates a copy under this transform and moves the phase from Sync to Start. Update
 * then steps Start to Loop to Exit. The caller polls isEnd and then calls End, which destroys the
 * instance and removes any InputManager this class created. OnDestroy frees the cached prefabs.
 */
using UnityEngine;
using SpriteStudioForUnity;

public class MixSuccessUXManager : MonoBehaviour {
    #region const
    /// <summary>
    /// Number of parts, named C_effect1 to C_effect10, that PlayUX checks; those numbered above the
    /// delete list length are hidden.
    /// </summary>
    private const int cGrowthEffectMax = 10;
    private const string cSubFolder = "UX";
    /// <summary>
    /// Indexed by LoadUX: growth 2 gives index 1, growth 3 gives index 2, and any other value gives
    /// index 0.
    /// </summary>
    private static readonly string[] cUXSuccessTypeNames = new string[] {
        "09_00005_kyouka_seikou.prefab",
        "09_00006_kyouka_daiseikou.prefab",
        "09_00007_kyouka_tyouseikou.prefab"
    };
    #endregion

    /// <summary>
    /// Sync waits for the prefab, Start and Loop are the touch-advanced segments, Exit is the final
    /// segment that isEnd reports, and StandBy is idle after End.
    /// </summary>
    private enum Phase
    {
        StandBy,
        Sync,
        Start,
        Loop,
        Exit
    }

    #region singleton
    public SceneManager sm
    {
        get{return SingleObject<SceneManager>.instance;}
    }

    public ExternalData ed
    {
        get { return SingleObject<ExternalData>.instance; }
    }

    #endregion
    Transform _cachedTransform = null;
    public Transform cachedTransform{get{
            if (_cachedTransform == null)
            {
                _cachedTransform = transform;
            }
            return _cachedTransform;}}
    GameObject _cachedGameObject = null;
    public GameObject cachedGameObject{get{
            if(_cachedGameObject==null)
            {
                _cachedGameObject = gameObject;
            }
            return _cachedGameObject;}}

    #region variable
    Phase phase;
    InputManager input;
    bool inputCreate;
    private SSController success;
    private SSTRPlayer successPlayer;
    /// <summary>
    /// Cache with one slot per prefab name, kept across plays so each prefab is loaded at most
    /// once; OnDestroy releases it.
    /// </summary>
    private SSController[] successPrefabs = new SSController[cUXSuccessTypeNames.Length];
    private uint growth;
    #endregion
    #region function

    private void LoadUX()
    {
        int idx = 0;
        switch (growth)
        {
        default:
            idx = 0;
            break;
        case 2:
            idx = 1;
            break;
        case 3:
            idx= 2;
            break;
        }

        // With a cached prefab the instance is created at once and the phase is already Start when
        // StartPlay returns.
        if (successPrefabs[idx]) 
        {
            PlayUX(idx);
            return;   
        }
        // idx is captured by the callback, so the loaded controller lands in the slot that was
        // chosen here.
        StartCoroutine(SingleObject<AssetBundleResource.ABRManager>.instance.LoadLanguageUXSpriteCoroutine(
            cUXSuccessTypeNames[idx],
            cSubFolder,
            (SSController controller) => {
                this.ReceiveController(controller, idx);
                }));
    }

    private void ReceiveController(SSController controller, int idx)
    {
        // A failed load goes straight to Exit so isEnd turns true and the caller is not left
        // waiting in Sync; Update's Exit case then skips the destroy because successPlayer is
        // null.
        if(controller == null)
        {
            this.phase = Phase.Exit;
            return;
        }

        successPrefabs[idx] = controller;
        PlayUX(idx);
    }

    private void PlayUX(int idx)
    {
        // The cached prefab is left untouched; each play works on its own copy.
        this.success = (SSController)SSController.Instantiate(successPrefabs[idx]);
        this.success.cachedTransform.parent = this.cachedTransform;
        this.success.cachedTransform.localPosition = Vector3.back;
        this.success.cachedTransform.localScale = Vector3.one;
        this.success.SetLayer(12);
        this.successPlayer = this.success.cachedSSTRPlayer;
        // First segment: from the start up to the "loop" label, played once.
        this.successPlayer.startLabel = System.String.Empty;
        this.successPlayer.endLabel = "loop";
        this.successPlayer.Play(null, 1, false);
        int size = SingleObject<NetworkManager>.instance.growthData.item_save_info.delete_chara_no_list.Length;
        var partList = this.success.partList;
        // Example: with a delete list of length 3, C_effect1 to C_effect3 stay visible and
        // C_effect4 to C_effect10 are deactivated.
        for (int i = 0; i < cGrowthEffectMax; ++i)
        {
            if (i < size)
            {
                continue;
            }
            string partName = "C_effect" + (i+1);
            for(int partIdx = partList.Count - 1; 0 <= partIdx; --partIdx)
            {
                var part = partList[partIdx];
                // Name match ignores case, and every matching part is hidden, not just the first.
                if (System.String.Compare(part.name, partName, true) != 0)
                {
                    continue;
                }
                part.cachedGameObject.SetActive(false);
            }
        }
        partList = null;
        this.phase = Phase.Start;
    }

    public void StartPlay(uint growthType)
    {
        if (this.success)
        {
            Destroy(success.cachedGameObject);
        }
        this.growth = growthType;
        this.phase = Phase.Sync;
        this.LoadUX();
        // An InputManager is created only if none exists; inputCreate records this so End deletes
        // only one this class made.
        input = InputManager.getInstance;
        if (!input)
        {
            inputCreate = true;
            InputManager.Create();
            input = InputManager.getInstance;
        }
    }

    public bool isEnd()
    {
        return this.phase == Phase.Exit;
    }

    public void End()
    {
        phase = Phase.StandBy;
        if (inputCreate)
        {
            InputManager.Delete();
            input = null;
        }
        if (success)
        {
            Destroy(success.cachedGameObject);
            success = null;
            successPlayer = null;
        }
    }

    public void SetCardTexture(Texture2D cardTexture)
    {
        // Has no effect until PlayUX has produced the instance, so call it after StartPlay.
        if (success)
        {
            this.success.SetTexture(0, cardTexture);
            this.success.SetTextureScale(0, MixUXcontroller.GetCardTextureScale(cardTexture));
            this.ed.SetSelectCharaTexture(cardTexture);
        }
    }

    private void Update()
    {
        switch (phase)
        {
        case Phase.StandBy:
        case Phase.Sync:
            break;
        case Phase.Start:
            // Update reads input here, so StartPlay must have set it before the phase reaches
            // Start.
            if (input.isTouch_End() || successPlayer.stop)
            {
                this.successPlayer.startLabel = "loop";
                this.successPlayer.endLabel = "result";
                this.successPlayer.Play(null, 1, false);
                phase = Phase.Loop;
            }
            break;
        case Phase.Loop:
            if (input.isTouch_End() || successPlayer.stop)
            {
                this.successPlayer.startLabel = "result";
                // An empty end label plays from "result" to the end of the animation.
                this.successPlayer.endLabel = System.String.Empty;
                this.successPlayer.Play(null, 1, false);
                phase = Phase.Exit;
            }
            break;
        case Phase.Exit:
            // The phase stays Exit after the destroy, so isEnd keeps returning true until End
            // resets it to StandBy.
            if (successPlayer && successPlayer.stop)
            {                
                Destroy(success.cachedGameObject);
                success = null;
                successPlayer = null;
            }
            break;
        }
    }

    private void OnDestroy()
    {
        if (success)
        {
            Destroy(this.success.cachedGameObject);
        }

        if (null != successPrefabs)
        {
            for (int i = successPrefabs.Length- 1; 0 <= i; --i)
            {
                // Passed by ref so each slot is cleared as its prefab is freed.
                SafeDestroyResource(ref successPrefabs[i]);
            }
        }
        successPrefabs = null;
    }
    private void SafeDestroyResource(ref SSController ctrl)
    {
        if (ctrl)
        {
            ctrl.Free();
        }
        ctrl = null;
    }

    #endregion
}
