/*
 * Draws a ring gauge from rotated wedge meshes, seam lines, background, frame and an optional
 * leader badge, all as child MeshRenderers whose render queue follows an NGUI panel's starting
 * queue. Nothing is built until Update sees startInit set and renderPanel assigned. Init then
 * fixes the block counts and angles, builds the gauge, seam and frame meshes in that order, and
 * collects child UIPanels. After that each frame pushes changed blockColors into the outer
 * segments, shows the first viewBlock segments and re-applies the queue whenever the panel's queue
 * moves.
 */
using UnityEngine;
using System;

public class GaugeCircle : MonoBehaviour
{
    /// <summary>
    /// Arc points for the full 270° arc are shared among blocks: each wedge gets max(2, fullDiv /
    /// block) of them.
    /// </summary>
    private const int fullDiv = 64;
    private const int bgSize = 108;
    private const int bgInSize = 88;
    private const int frameSize = 120;

    /// <summary>
    /// Seam quads run 16 units in from the outer radius 54 and are 3.5 units wide.
    /// </summary>
    private const float fittingHeight = 16.0f;
    private const float fittingWidth = 3.50f;

    //変数定義
    public bool startInit = false;
    [HideInInspector]
    public int block = 10;
    public int renderOffset = 4;
    [HideInInspector]
    public UIPanel renderPanel;
    [Range(0, 128)]
    private int rendererQueue = 3000;

    /// <summary>
    /// fixBlock is the total segment count (outer plus inner) and fixHalf the outer count; both are
    /// fixed in Init.
    /// </summary>
    private int fixBlock;
    private int fixHalf;
    [Range(1, 32)]
    public int half = 10;
    public Color startColor = Color.white;
    private Color halfColor = new Color(1.0f, 1.0f, 1.0f, 0.7f);
    private bool isInit = false;
    private float blockRot;
    private Transform _cacheTrans;
    private GameObject _cacheObject;
    public Transform cacheTrans { get { if(!_cacheTrans) { _cacheTrans = transform; } return _cacheTrans; } }
    public GameObject cacheObject { get { if(!_cacheObject) { _cacheObject = gameObject; } return _cacheObject; } }

    public Shader shader;
    public Texture2D lineTexture;
    public Texture2D lineTexture_second;
    [Range(0, 32)]
    public int viewBlock;
    public Color[] blockColors;

    private MeshRenderer[] render;
    private Color[] meshColors;	//Updateで毎回色を変えると重いので、前回の描画の色を保存しておき、同じじゃなかったら変更する

    /// <summary>
    /// Slots for background, frame and leader; the leader slot stays null unless isLeader.
    /// </summary>
    private MeshRenderer[] frameRenderers = new MeshRenderer[3];

    //装飾用
    private GameObject[] childs;

    //フィッティング
    public Texture2D fittingTexture;
    private MeshRenderer fitRender;

    //フレーム
    public bool isLeader = false;
    public Texture2D frameTexture;
    public Texture2D bgTexture;
    public Texture2D leaderTexture;
    private static readonly Vector2 leaderSize = new Vector2(115f, 130f);

    private UIPanel[] childPanels;

    //初期化
    private void Init()
    {
        // fixBlock is clamped before block is narrowed to half, so block 15 with half 10 gives 15
        // segments, the last 5 on the inner ring, while angles use block 10.
        fixHalf = half;
        fixBlock = Mathf.Clamp(block, 1, fixHalf * 2);
        block = Mathf.Clamp(block, 1, fixHalf);
        // 270° in radians split over block: block 10 gives 1.5π/10 ≈ 0.471 rad (27°) per segment.
        blockRot = (270.0f / 360.0f * Mathf.PI * 2) / (block);

        if(shader == null) { shader = Shader.Find("Sprites/Default"); }

        // The seams use block and blockRot set above, and RenderQueueUpdate needs every renderer
        // and childPanels in place.
        GaugeInit();
        FittingInit();
        FrameInit();

        childPanels = GetComponentsInChildren<UIPanel>(true);

        RenderQueueUpdate(renderPanel.startingRenderQueue + renderOffset);

        isInit = true;
    }


    private GameObject ChildCreate(string name, Mesh mesh, Material mat, Color matColor, Texture2D matTexture,
        ref MeshRenderer renderer, float depth, Vector2 scale, Quaternion rotate)
    {
        // Creates a mesh child on this object's layer; a null mat gets a fresh material from
        // shader, and depth moves the child along negative local z so each layer has its own z.
        GameObject go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
        Transform goTrans = go.transform;
        go.layer = cacheObject.layer;

        MeshFilter filter = go.GetComponent<MeshFilter>();
        filter.sharedMesh = mesh;

        Material mt = mat ?? new Material(shader);
        mt.color = matColor;
        mt.mainTexture = matTexture;

        renderer = go.GetComponent<MeshRenderer>();
        renderer.material = mt;
        renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        renderer.receiveShadows = false;

        goTrans.parent = cacheTrans;
        goTrans.localPosition = -Vector3.forward * depth;
        goTrans.localScale = scale;
        goTrans.localRotation = rotate;

        return go;
    }

    private void GaugeInit()
    {

        Mesh mesh = new Mesh();

        const int full_scale = 54;
        const int half_scale = 44;

        Vector2 uv_size = Vector2.up;

        // Block 10 gives div 6, an arc step of blockRot/5 and 5 triangles.
        int div = Mathf.Max(2, fullDiv / block);
        float block_angle = blockRot / (div - 1);
        Vector3[] vertices = new Vector3[div + 1];
        Color[] colors = new Color[div + 1];
        Vector2[] uvs = new Vector2[div + 1];
        int[] tris = new int[(div - 1) * 3];

        // Vertices 1..div lie on the unit circle, starting at +Y and turning clockwise (x = sin, y
        // = cos); vertex 0 only gets its colour here and is set to the centre below.
        for(int c = div; c >= 0; c--)
        {
            colors[c] = Color.white;

            if(c == 0) { break; }

            vertices[c] = new Vector3(Mathf.Sin(block_angle * (c - 1)), Mathf.Cos(block_angle * (c - 1)), 0);
            // UV v runs from 0 at the centre to 1 on the rim, so the line texture is sampled
            // radially.
            uvs[c] = uv_size;
        }

        vertices[0] = Vector3.zero;
        uvs[0] = Vector2.zero;

        for(int k = div - 2; 0 <= k; k--)
        {
            int index = k * 3;

            // Each triangle is a fan slice from the centre to two neighbouring rim points.
            tris[index] = 0;
            tris[index + 1] = k + 2;
            tris[index + 2] = k + 1;
        }

        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.uv = uvs;
        mesh.triangles = tris;

        blockColors = new Color[fixBlock];
        meshColors = new Color[fixBlock];

        render = new MeshRenderer[fixBlock];
        childs = new GameObject[fixBlock];

        for(int m = 0; m < fixBlock; m++)
        {
            // The first fixHalf segments form the outer ring (radius 54, startColor, depth 1); the
            // rest form the inner ring (radius 44, halfColor, depth 2) at the same angles through
            // m % fixHalf.
            bool isFirst = (m < fixHalf);

            childs[m] = ChildCreate(m.ToString(), mesh, null, isFirst ? startColor : halfColor, isFirst ? lineTexture : lineTexture_second,
                ref render[m], isFirst ? 1 : 2, Vector2.one * (isFirst ? full_scale : half_scale), Quaternion.AngleAxis(-blockRot * Mathf.Rad2Deg * (m % fixHalf), Vector3.forward));

            blockColors[m] = meshColors[m] = startColor;
        }
    }

    private void FittingInit()
    {
        // A single block has no seams.
        if(block <= 1) { return; }

        Mesh mesh = new Mesh();
        const float full_scale = 54.0f;
        const float inner = full_scale - fittingHeight;
        const float width = fittingWidth * 0.5f;
        // One seam per boundary between blocks: block 10 gives 9 quads, 36 vertices and 54
        // indices.
        int fix = block - 1;

        Vector3[] vertices = new Vector3[fix * 4];
        Color[] colors = new Color[fix * 4];
        Vector2[] uvs = new Vector2[fix * 4];
        int[] tris = new int[fix * 2 * 3];

        for(int i = fix - 1; 0 <= i; i--)
        {
            int v_index = i * 4;
            int t_index = i * 2 * 3;

            // Seam i sits at the boundary after block i, turned the same way as the wedges.
            Vector3 center = Quaternion.AngleAxis(-blockRot * Mathf.Rad2Deg * (i + 1), Vector3.forward) * Vector3.up;
            Vector3 side = new Vector3(-center.y, center.x, 0);

            // The quad spans radius 38 to 54, 1.75 units on either side of the boundary line.
            vertices[v_index] = center * inner + side * width;
            vertices[v_index + 1] = center * full_scale + side * width;
            vertices[v_index + 2] = center * inner + -side * width;
            vertices[v_index + 3] = center * full_scale + -side * width;

            colors[v_index] = colors[v_index + 1] = colors[v_index + 2] = colors[v_index + 3] = Color.white;

            uvs[v_index] = Vector2.zero;
            uvs[v_index + 1] = Vector2.up;
            uvs[v_index + 2] = Vector2.right;
            uvs[v_index + 3] = Vector2.one;

            tris[t_index] = v_index;
            tris[t_index + 1] = v_index + 2;
            tris[t_index + 2] = v_index + 1;
            tris[t_index + 3] = v_index + 3;
            tris[t_index + 4] = v_index + 1;
            tris[t_index + 5] = v_index + 2;
        }

        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.uv = uvs;
        mesh.triangles = tris;

        // Depth 5 places the seams above the other children.
        ChildCreate("fit", mesh, null, Color.white, fittingTexture, ref fitRender, 5, Vector2.one, Quaternion.identity);
    }

    private void FrameInit()
    {
        Mesh mesh = new Mesh();

        // A unit quad centred on the origin; ChildCreate scales it to each piece's size.
        mesh.vertices = new Vector3[]
        {
            new Vector2(-0.5f, -0.5f),
            new Vector2(-0.5f, 0.5f),
            new Vector2(0.5f, -0.5f),
            new Vector2(0.5f, 0.5f)
        };

        mesh.colors = new Color[]
        {
            Color.white,
            Color.white,
            Color.white,
            Color.white
        };

        mesh.uv = new Vector2[]
        {
            Vector2.zero,
            Vector2.up,
            Vector2.right,
            Vector2.one,
        };

        mesh.triangles = new int[]
        {
            0,2,1,
            3,1,2
        };

        // Background at depth 0 behind the wedges, frame at 3 above them, leader at 4.
        ChildCreate("bg", mesh, null, Color.white, bgTexture, ref frameRenderers[0], 0, new Vector2(bgSize, bgSize), Quaternion.identity);
        ChildCreate("frame", mesh, null, Color.white, frameTexture, ref frameRenderers[1], 3, new Vector2(frameSize, frameSize), Quaternion.identity);

        if(isLeader)
        {
            ChildCreate("leader", mesh, null, Color.white, leaderTexture, ref frameRenderers[2], 4, leaderSize, Quaternion.identity);
        }
    }

    private void RenderQueueUpdate(int queue)
    {
        // All materials share one queue, and child UIPanels start one higher so they draw after
        // the gauge.
        for(int render_index = fixBlock - 1; 0 <= render_index; render_index--)
        {
            render[render_index].material.renderQueue = queue;
        }

        foreach(MeshRenderer mr in frameRenderers)
        {
            // Skips the leader slot when it was never created.
            if(!mr) { continue; }

            mr.material.renderQueue = queue;
        }

        foreach(UIPanel panel in childPanels)
        {
            panel.startingRenderQueue = queue + 1;
        }

        if(fitRender != null)
        {
            fitRender.material.renderQueue = queue;
        }

        rendererQueue = queue;
    }

    //更新処理
    // Update is called once per frame
    void Update()
    {
        // Waits for startInit; once Init has run, this check no longer blocks.
        if(!startInit/*親がいないんで開始*/ && !isInit)
        {
            return;
        }

        // Init and the queue sync both read renderPanel.
        if(!renderPanel) { return; }

        if(!isInit)
        {
            Init();
        }

        for(int i = 0; i < fixBlock; i++)
        {
            //ゲージの色が設定と違かったら、設定にあわせて変える
            if(i < fixHalf && blockColors[i] != meshColors[i])
            {
                // Only outer segments follow blockColors, and inner ones keep halfColor; the
                // colour is written only when it differs from the cached value.
                render[i].material.color = blockColors[i];
                meshColors[i] = blockColors[i];
            }

            //List<>の数ぶんだけ表示しないと
            childs[i].SetActive(i < viewBlock);
        }

        // Re-applies the queue when the panel's starting queue changes: queue 3000 with offset 4
        // gives 3004 for the gauge and 3005 for child panels.
        if(renderPanel.startingRenderQueue + renderOffset != rendererQueue)
        {
            RenderQueueUpdate(renderPanel.startingRenderQueue + renderOffset);
        }
    }
}
