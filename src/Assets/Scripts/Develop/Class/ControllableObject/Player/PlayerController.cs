/*
 * Plays test movies through a CriManaPlayer, shows garbage collector and memory statistics on
 * screen, and spawns sample combat labels through a BattleLabelManager. Start builds an inactive
 * camera-facing quad, initializes labelMng and gives it three factory callbacks that create
 * widgets under labelPanel. Update then ticks labelMng every frame. OnGUI redraws the statistics
 * and the movie buttons on each GUI pass. A movie button sets moviePath, plays the movie and calls
 * setScale, which sizes the player from the movie's width, height and movieSize, while the OnClick
 * handlers change movieSize or queue label descriptions on labelMng.
 */
using System;
using System.Text;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Movie player driven by the OnGUI buttons; OnGUI and setScale dereference it without a null
    /// check.
    /// </summary>
    public CriManaPlayer planePlayer;
    /// <summary>
    /// Movie size last applied by setScale; zero forces the next setScale call to recompute the
    /// scale.
    /// </summary>
    private uint test_width = 0;
    private uint test_height = 0;
    const float space = 10;
    const float pressH = 50;

    public bool showFPS;
    public bool showInEditor;
    public UILabel label;

    private String[] test_names = { "_test640_180_0503", "cri_00047_naruto", "cri_11048_naruto" };
    public Boolean show = true;
    /// <summary>
    /// Statistics carried between OnGUI passes: lastCollect and lastCollectNum mark the last
    /// generation-0 collection seen, delta and lastDeltaTime hold the interval and the frame time
    /// at that moment, and allocMem, collectAlloc and peakAlloc are managed heap sizes in bytes.
    /// </summary>
    float lastCollect = 0;
    float lastCollectNum = 0;
    float delta = 0;
    float lastDeltaTime = 0;
    int allocRate = 0;
    int lastAllocMemory = 0;
    /// <summary>
    /// Starts far in the past so the first OnGUI pass takes an allocation sample at once.
    /// </summary>
    float lastAllocSet = -9999;
    int allocMem = 0;
    int collectAlloc = 0;
    int peakAlloc = 0;

    /// <summary>
    /// Multiplier set by OnClick1-3 and read only when setScale recomputes the scale.
    /// </summary>
    public float movieSize = 1.0f;
    private string movieSizeString = "100%";


    enum RotateType : int
    {
        Cube,
        Plane,
        Camera,
    }

    Rect layout = new Rect(0, 0, 0, 0);

    public UIPanel labelPanel;
    public DamageCountLabel dcLabelPrefab;
    public UISprite dcSpritePrefab;
    private BattleLabelManager labelMng = new BattleLabelManager();

    void Start()
    {
        useGUILayout = false;
        // Builds a unit quad one unit in front of the main camera with an Unlit/Texture material,
        // then leaves it inactive; it needs Camera.main and that shader to exist.
        GameObject obj = new GameObject("viewer");
        MeshRenderer renderer = obj.AddComponent<MeshRenderer>();
        MeshFilter filter = obj.AddComponent<MeshFilter>();
        Mesh mesh = new Mesh();
        renderer.material = new Material(Shader.Find("Unlit/Texture"));

        mesh.vertices = new Vector3[]
        {
            new Vector3(-0.5f, 0.5f, 0),
            new Vector3(0.5f, 0.5f, 0),
            new Vector3(-0.5f, -0.5f, 0),
            new Vector3(0.5f, -0.5f, 0),
        };

        // U runs from 1 at the left to 0 at the right and V from 0 at the top to 1 at the bottom,
        // so the texture is mirrored on both axes.
        mesh.uv = new Vector2[]
        {
            new Vector2(1, 0),
            new Vector2(0, 0),
            new Vector2(1, 1),
            new Vector2(0, 1),
        };

        mesh.triangles = new int[]
        {
            0,1,2,2,1,3,
        };

        filter.mesh = mesh;

        obj.transform.parent = Camera.main.transform;
        obj.transform.localPosition = new Vector3(0f, 0f, 1f);
        test_width = test_height = 0;

        obj.SetActive(false);

        // labelMng must be initialized and given its factories here, before Update first ticks it.
        labelMng.Initialize();
        // The isHud flag is ignored, so every label, sprite and texture string is created under
        // labelPanel.
        labelMng.SetCreateDCLabelCall((bool isHud) =>
        {
            return CreateDCLabel(labelPanel);
        });
        labelMng.SetCreateDCSpriteCall(() =>
        {
            return CreateDCSprite(labelPanel);
        });
        labelMng.SetCreateTextureStringCall((bool isHud) =>
        {
            return CreateTextureString(labelPanel);
        });
    }

    void Update()
    {
        labelMng.Update();
    }

    /// <summary>
    /// Hides and stops the player once its status reaches PlayEnd, and rescales only when the
    /// movie's size differs from the cached test_width and test_height.
    /// </summary>
    public void setScale()
    {
        if (planePlayer.gameObject.activeSelf)
        {
            if (planePlayer.status == CriManaPlayer.Status.PlayEnd)
            {
                planePlayer.gameObject.SetActive(false);
                planePlayer.Stop();
            }

            if (test_width != planePlayer.width || test_height != planePlayer.height)
            {
                // For 1280x720 the aspect is about 1.78 and scale is (1, 0.5625, 1), so the local
                // scale becomes (movieSize, movieSize, 1.125 × movieSize). A 720x1280 movie gives
                // an aspect of 0.5625 and a local scale of (0.5625, 1, 2) times movieSize.
                float aspect = ((float)planePlayer.width) / planePlayer.height;
                Vector3 scale = aspect < 1f ? new Vector3(aspect, 1f, 1f) : new Vector3(1f, 1f / aspect, 1f);
                planePlayer.transform.localScale = new Vector3(scale.x * movieSize, scale.z * movieSize, scale.y * 2.0f * movieSize);
                test_width = planePlayer.width;
                test_height = planePlayer.height;
            }
        }
    }

    void OnGUI()
    {
        // Returns early when show is off, or outside play mode unless showInEditor is set (&&
        // binds before ||).
        if (!show || !Application.isPlaying && !showInEditor)
            return;
        int collectNum = GC.CollectionCount(0);

        // A change in the generation-0 collection count marks a new collection. delta becomes the
        // time since the previous one, and collectAlloc keeps allocMem from the previous pass,
        // which is the heap size before the collection was seen.
        if (lastCollectNum != collectNum)
        {
            lastCollectNum = collectNum;
            delta = Time.realtimeSinceStartup - lastCollect;
            lastCollect = Time.realtimeSinceStartup;
            lastDeltaTime = Time.deltaTime;
            collectAlloc = allocMem;
        }

        // GetTotalMemory(false) reads the heap without forcing a collection.
        allocMem = (int)GC.GetTotalMemory(false);
        peakAlloc = allocMem > peakAlloc ? allocMem : peakAlloc;

        // At most once every 0.3 s, the heap growth since the last sample becomes allocRate; a
        // negative difference keeps the previous rate. Samples of 40,000,000 and then 41,500,000
        // bytes give 1,500,000, shown as 1.5mb.
        if (Time.realtimeSinceStartup - lastAllocSet > 0.3f)
        {
            int diff = allocMem - lastAllocMemory;
            lastAllocMemory = allocMem;
            lastAllocSet = Time.realtimeSinceStartup;

            if (diff >= 0)
            {
                allocRate = diff;
            }
        }

        StringBuilder text = new StringBuilder();

        text.Append("Currently allocated : ");
        // Bytes are divided by 1,000,000 and rounded to whole megabytes, so 52,400,000 shows as
        // 52.
        text.Append((allocMem / 1000000F).ToString("0"));
        text.Append("mb\n");

        text.Append("Peak allocated : ");
        text.Append((peakAlloc / 1000000F).ToString("0"));
        text.Append("mb (last collect ");
        text.Append((collectAlloc / 1000000F).ToString("0"));
        text.Append(" mb)\n");

        text.Append("Allocation rate : ");
        text.Append((allocRate / 1000000F).ToString("0.0"));
        text.Append("mb\n");

        text.Append("Collection frequency : ");
        text.Append(delta.ToString("0.00"));
        text.Append("s\n");

        text.Append("Last collect delta : ");
        text.Append(lastDeltaTime.ToString("0.000"));
        text.Append("s (");
        // Until the first collection is seen lastDeltaTime is 0, and this division yields float
        // infinity.
        text.Append((1f / lastDeltaTime).ToString("0.0"));
        text.Append(" fps)");

        if (showFPS)
            text.Append("\n" + (1f / Time.deltaTime).ToString("0.0") + " fps");

        // The box grows by 16 pixels to fit the extra FPS line.
        GUI.Box(new Rect(5, 5, 310, 80 + (showFPS ? 16 : 0)), string.Empty);
        GUI.Label(new Rect(space, 5, 1000, 200), text.ToString());

        Layout_Reset();

        Layout_Next(false, 100, 100);
        Layout_Next(true, 0, 100);
        Layout_Next(true, 250, 300);
        // Only the x of 10 and the width of 250 from the calls above are kept. y moves to
        // Screen.height - 600 and the height becomes 50, so the three movie buttons and Stop stack
        // 60 pixels apart from there.
        layout.y = Screen.height - 300 - layout.height;
        layout.height = pressH;

        int idx = 0;
        foreach (string name in test_names)
        {
            if (GUI.Button(layout, name))
            {
                planePlayer.moviePath = CriMovieManager.GetUsmPath() + name + ".usm";
                planePlayer.gameObject.SetActive(true);
                // A playing movie is stopped before Play, and the cached size is zeroed so
                // setScale recomputes the scale for the new movie.
                if (planePlayer.status == CriManaPlayer.Status.Playing)
                    planePlayer.Stop();
                test_width = 0;
                test_height = 0;
                planePlayer.Play();
                setScale();
            }

            Layout_Next(true, 250, pressH);
            idx++;
        }

        if (GUI.Button(layout, "Stop"))
        {
            planePlayer.gameObject.SetActive(false);
            planePlayer.Stop();
        }

        Layout_Next(true, 250, pressH);
    }

    void Layout_Reset()
    {
        layout.Set(space, space, 100, 100);
    }

    /// <summary>
    /// Advances the shared layout rect and then applies the new size. With enter, it starts a new
    /// row one height plus 10 pixels lower at the left margin; without enter, it moves right by its
    /// width plus 10. From (10,10,100,100), Layout_Next(false,100,100) gives x=120, and
    /// Layout_Next(true,0,100) then gives x=10, y=120.
    /// </summary>
    void Layout_Next(bool enter, float width, float height)
    {
        if (enter)
        {
            layout.y += layout.height + space;
            layout.x = space;
        }
        else
        {
            layout.x += layout.width + space;
        }

        layout.width = width;
        layout.height = height;
    }

    /// <summary>
    /// The new size takes effect only when setScale next recomputes, on a movie button press or a
    /// change in movie size; label shows the percentage.
    /// </summary>
    void OnClick1()
    {
        movieSize = 1.0f;
        movieSizeString = "100%";
        label.text = movieSizeString;
    }

    void OnClick2()
    {
        movieSize = 0.75f;
        movieSizeString = "75%";
        label.text = movieSizeString;
    }

    void OnClick3()
    {
        movieSize = 0.5f;
        movieSizeString = "50%";
        label.text = movieSizeString;
    }

    /// <summary>
    /// Each factory returns an inactive instance parented to the panel at unit scale, with its
    /// render queue taken from the panel's startingRenderQueue. The sprite variant sets the queue
    /// on its material, and the texture string builds a new GameObject with TextureString and
    /// UITexture and also copies the panel's layer.
    /// </summary>
    DamageCountLabel CreateDCLabel(UIPanel parentPanel)
    {
        DamageCountLabel dcLabel = Instantiate(dcLabelPrefab);
        dcLabel.cachedGameObject.SetActive(false);
        dcLabel.cachedTransform.parent = parentPanel.cachedTransform;
        dcLabel.cachedTransform.localScale = Vector3.one;
        dcLabel.startRenderQueue = parentPanel.startingRenderQueue;
        return dcLabel;
    }

    UISprite CreateDCSprite(UIPanel parentPanel)
    {
        UISprite dcLabel = Instantiate(dcSpritePrefab);
        dcLabel.cachedGameObject.SetActive(false);
        dcLabel.cachedTransform.parent = parentPanel.cachedTransform;
        dcLabel.cachedTransform.localScale = Vector3.one;
        dcLabel.material.renderQueue = parentPanel.startingRenderQueue;
        return dcLabel;
    }

    TextureString CreateTextureString(UIPanel parentPanel)
    {
        TextureString strLabel = new GameObject("TextureString", typeof(TextureString), typeof(UITexture)).GetComponent<TextureString>();
        strLabel.cachedGameObject.SetActive(false);
        strLabel.cachedGameObject.layer = parentPanel.cachedGameObject.layer;
        strLabel.cachedTransform.parent = parentPanel.cachedTransform;
        strLabel.cachedTransform.localScale = Vector3.one;
        strLabel.renderQueue = parentPanel.startingRenderQueue;
        return strLabel;
    }

    /// <summary>
    /// Each Emit method fills a label description and passes it to labelMng.AddLabel with 60, true
    /// and false. The exceptions are hits labels, which pass true as the last flag, and the main
    /// critical label, which passes two more arguments.
    /// </summary>
    void EmitDamageLabel(Int32 fromDamage, Int32 toDamage, Vector2 position)
    {
        BattleLabelManager.UniqueDamageLabel damageLabel = new BattleLabelManager.UniqueDamageLabel();
        damageLabel.fromDamage = fromDamage;
        damageLabel.toDamage = toDamage;
        damageLabel.toUp = 100;
        damageLabel.labelP = position;
        damageLabel.uniqueId = 0;
        labelMng.AddLabel(damageLabel, 60, true, false);
    }
    void EmitCriticalDamageLabel(Int32 fromDamage, Int32 toDamage, Vector2 position)
    {
        BattleLabelManager.UniqueCriticalDamageLabel damageLabel = new BattleLabelManager.UniqueCriticalDamageLabel();
        damageLabel.fromDamage = fromDamage;
        damageLabel.toDamage = toDamage;
        damageLabel.toUp = 100;
        damageLabel.labelP = position;
        damageLabel.uniqueId = 0;
        labelMng.AddLabel(damageLabel, 60, true, false, true, false);
    }
    void EmitSubDamageLabel(Int32 fromDamage, Int32 toDamage, Vector2 position)
    {
        BattleLabelManager.UniqueDamageLabel subDamageLabel = new BattleLabelManager.UniqueDamageLabel();
        subDamageLabel.fromDamage = fromDamage;
        subDamageLabel.toDamage = toDamage;
        subDamageLabel.rootScale = 0.75f;
        subDamageLabel.toUp = 100;
        // Sub labels are drawn at 0.75 scale, carry uniqueId 1 instead of 0, and are offset by
        // pressH, so the position (0,0) becomes (50,-50).
        subDamageLabel.labelP = new Vector2(position.x + pressH, position.y - pressH);
        subDamageLabel.uniqueId = 1;
        labelMng.AddLabel(subDamageLabel, 60, true, false);
    }
    void EmitSubCriticalDamageLabel(Int32 fromDamage, Int32 toDamage, Vector2 position)
    {
        BattleLabelManager.UniqueCriticalDamageLabel subDamageLabel = new BattleLabelManager.UniqueCriticalDamageLabel();
        subDamageLabel.fromDamage = fromDamage;
        subDamageLabel.toDamage = toDamage;
        subDamageLabel.rootScale = 0.75f;
        subDamageLabel.toUp = 100;
        subDamageLabel.labelP = new Vector2(position.x + pressH, position.y - pressH);
        subDamageLabel.uniqueId = 1;
        labelMng.AddLabel(subDamageLabel, 60, true, false);
    }
    void EmitHealLabel(Int32 healValue, Vector2 position)
    {
        BattleLabelManager.HealLabel healLabel = new BattleLabelManager.HealLabel();
        healLabel.heal = healValue;
        healLabel.toUp = 100;
        healLabel.labelP = position;
        labelMng.AddLabel(healLabel, 60, true, false);
    }
    void EmitMissLabel(Vector2 position)
    {
        BattleLabelManager.MissLabel missLabel = new BattleLabelManager.MissLabel();
        missLabel.toUp = 100;
        missLabel.labelP = position;
        labelMng.AddLabel(missLabel, 60, true, false);
    }
    void EmitHitsLabel(Int32 hitsValue, Vector2 position)
    {
        BattleLabelManager.HitsLabel hitsLabel = new BattleLabelManager.HitsLabel();
        hitsLabel.hits = hitsValue;
        hitsLabel.labelP = position;
        hitsLabel.spriteP = position;
        labelMng.AddLabel(hitsLabel, 60, true, true);
    }
    void DisablePauseHitsLabel()
    {
        labelMng.DisablePause();
    }
    void SkipPhaseAllLabel()
    {
        labelMng.SkipPhase();
    }


    void OnClickMissLabel()
    {
        EmitMissLabel(new Vector2(0, 0));
    }
    void OnClickDamageUpLabel()
    {
        // Each of these handlers emits a main label and a sub label with the same values at the
        // origin: 100 to 200, 100 to 100, or 100 to 0.
        EmitDamageLabel(100, 200, new Vector2(0, 0));
        EmitSubDamageLabel(100, 200, new Vector2(0, 0));
    }
    void OnClickDamageLabel()
    {
        EmitDamageLabel(100, 100, new Vector2(0, 0));
        EmitSubDamageLabel(100, 100, new Vector2(0, 0));
    }
    void OnClickDamageDownLabel()
    {
        EmitDamageLabel(100, 0, new Vector2(0, 0));
        EmitSubDamageLabel(100, 0, new Vector2(0, 0));
    }
    void OnClickCriticalDamageUpLabel()
    {
        EmitCriticalDamageLabel(100, 200, new Vector2(0, 0));
        EmitSubCriticalDamageLabel(100, 200, new Vector2(0, 0));
    }
    void OnClickCriticalDamageLabel()
    {
        EmitCriticalDamageLabel(100, 100, new Vector2(0, 0));
        EmitSubCriticalDamageLabel(100, 100, new Vector2(0, 0));
    }
    void OnClickCriticalDamageDownLabel()
    {
        EmitCriticalDamageLabel(100, 0, new Vector2(0, 0));
        EmitSubCriticalDamageLabel(100, 0, new Vector2(0, 0));
    }
    void OnClickHealLabel()
    {
        EmitHealLabel(100, new Vector2(0, 0));
    }
    void OnClickComboLabel()
    {
    }

    /// <summary>
    /// Running count for hits labels; both hits handlers pre-increment it, so the first press shows
    /// 1.
    /// </summary>
    private Int32 hits = 0;
    void OnClickCriticalLabel()
    {
        EmitHitsLabel(++hits, new Vector2(250, 470));
    }
    void OnClickHitsLabel()
    {
        EmitHitsLabel(++hits, new Vector2(250, 470));
    }
    void OnClickEndHitsLabel()
    {
        // The count resets before DisablePause and SkipPhase, so the next hits label starts again
        // at 1.
        hits = 0;
        DisablePauseHitsLabel();
        SkipPhaseAllLabel();
    }
}
