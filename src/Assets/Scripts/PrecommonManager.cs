/*
 * Holds the pre-common layer's page manager, UI camera, resolution and system layer references,
 * and opens the network error page. Create loads the manager prefab from Resources, names the
 * instance and resets its scale and position. OpenNetwokError stores the status code before asking
 * pageManager to move to the network error page with the retry callback.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Precommon manager class.<br/>
/// </summary>
public class PreCommonManager : SingleObject<PreCommonManager>
{
    #region Variables

    /// <summary>
    /// Page manager
    /// </summary>
    public PreCommonPageManager pageManager;
    
    /// <summary>
    /// System UI camera
    /// </summary>
    public UICamera systemCamera;
    
    /// <summary>
    /// UI resolution adjustment
    /// </summary>
    public VirtualResolution resolution;
    
    /// <summary>System layer</summary>
    public GameObject SystemLayer;

    #endregion
    
    
    /// <summary>
    /// Not serialized, so it only holds the last code passed to OpenNetwokError at runtime.
    /// </summary>
    [System.NonSerialized]
    public int statusCode;

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    public void OpenNetwokError(int _statusCode, System.Action _retryCallBack){
        // Set before NextPage so the value is already in place when the page transition starts.
        statusCode = _statusCode;
        pageManager.NextPage (TransitMode.PreCommon_NetworkError,_retryCallBack);
    }

    protected void Awake(){ }
    
    IEnumerator Start()
    {
        yield break;
    }
    void Update()
    {

    }

    public static PreCommonManager Create()
    {
        // The loaded asset is cast to GameObject, and the component is looked up on the new
        // instance.
        PreCommonManager precommonManager = ((GameObject)GameObject.Instantiate( Resources.Load("Prefabs/Manager/PreCommonManager") )).GetComponent<PreCommonManager>();
        precommonManager.name = "PreCommonManager";
        
        Transform t = precommonManager.gameObject.transform;
        t.localScale = Vector3.one;
        t.localPosition = Vector3.zero;
        
        return precommonManager;
    }
}
