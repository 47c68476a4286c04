/*
 * Boot entry point: on Start it asks the scene manager singleton to load the boot scene with the
 * boot-top transition. The properties are shortcuts to shared singletons, and the system-text
 * accessor creates its singleton on first use if none exists yet.
 */
using UnityEngine;

public class LauncherManager : MonoBehaviour {

    #region Attribute
    public ExternalData ed { get { return ExternalData.instance; } }
    public SceneManager sm { get { return SceneManager.instance; } }
    public PreCommonManager pcm { get { return PreCommonManager.instance; } }
    public CommonManager cm { get { return CommonManager.instance; } }
    public NetworkManager nm { get { return NetworkManager.instance; } }
    public SystemTextManager stm {
        get {
            if (!SystemTextManager.isInstance) {
                SystemTextManager.Create();
            }
            return SystemTextManager.instance;
        }
    }
    #endregion

    #region MonoBehaviour function
    public void Awake() {
    }

    public void Start() {
        // Runs once at startup, so the boot scene load is issued exactly once per launch.
        sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
    }
    
    // Update is called once per frame
    protected void Update()
    {
    }
    #endregion
}
