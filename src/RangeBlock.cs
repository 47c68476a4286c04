/*
 * Draws an attack-range shape (a circle sector, a box or a cross) as a two-submesh mesh: the shape
 * sits in submesh 0 and up to four arrow quads in submesh 1, each with its own material. The
 * meshes are built once for each shape parameter pair and cached in static dictionaries shared by
 * every instance, so blocks with the same parameters render the same Mesh object. SetBlock lazily
 * runs Init, which adds the renderer components and materials, then swaps in the cached mesh, the
 * scale and the textures. GlobalUpdate animates the arrow vertices of every cached mesh from one
 * shared looping clock, and Free tears down all instances and caches.
 */
using System.Collections.Generic;
using UnityEngine;
using BattleScript;
using GameBattle;

public class BattleRangeBlock : MonoBehaviour
{
    public enum BlockType:int
    {
        None,
        Circle,
        Box,
        Cross
    }
    /// <summary>
    /// Only Normal puts arrowTexture on the arrow submesh. Sub and Enemy put the shared 1x1
    /// clearTexture there instead.
    /// </summary>
    public enum TextureType:int
    {
        Normal,
        Sub,
        Enemy,
        Multiply = Enemy,   // 乗算の範囲表示 (敵・奥義) は敵のテクスチャ
    }
    /// <summary>
    /// Vertices below arrowMeshIndex form the shape, and each arrow adds four more after them. up,
    /// left, right and down are the distances from the origin at which the matching arrow is
    /// anchored.
    /// </summary>
    public class RangeMesh
    {
        public Mesh mesh = new Mesh();
        public int arrowCount;
        public int arrowMeshIndex;
        public float up;
        public float down;
        public float right;
        public float left;
        public Vector3[] vertices;
        public Color[] colors ;
        public Vector2[] uv;
        public int[] triangles;
        int[] arrowTriangles;
        /// <summary>
        /// Requires vertices, uv, colors and triangles to be set, and vertices to hold at least
        /// arrowMeshIndex + arrowCount * 4 entries. The arrow quads are written into that tail,
        /// then everything is uploaded with submesh 0 for the shape and submesh 1 for the arrows,
        /// matching the material order set in Init.
        /// </summary>
        public void CalculateTriangle()
        {
            if (!mesh)
            {
                return;
            }

            arrowTriangles = new int[arrowCount * 6];
            // Arrow i follows direction cArrowVecPreSet[i]. For a circle of 90 degrees or less,
            // arrowCount is 1, so only the up arrow is written, into vertices 3 to 6 of the
            // 7-entry array.
            for (int i = arrowCount - 1; 0 <= i; --i )
            {
                int qi = i * 4;
                int qti = i * 6;
                Vector3 v = cArrowVecPreSet[i];
                switch (i)
                {
                    case 0: v *= up; break;
                    case 1: v *= left; break;
                    case 2: v *= right; break;
                    case 3: v *= down; break;
                }

                vertices[arrowMeshIndex + qi] = cArrowPreSet[qi] + v;
                vertices[arrowMeshIndex + qi + 1] = cArrowPreSet[qi + 1] + v;
                vertices[arrowMeshIndex + qi + 2] = cArrowPreSet[qi + 2] + v;
                vertices[arrowMeshIndex + qi + 3] = cArrowPreSet[qi + 3] + v;
                uv[arrowMeshIndex + qi] = cArrowUVPreSet[qi];
                uv[arrowMeshIndex + qi + 1] = cArrowUVPreSet[qi + 1];
                uv[arrowMeshIndex + qi + 2] = cArrowUVPreSet[qi + 2];
                uv[arrowMeshIndex + qi + 3] = cArrowUVPreSet[qi + 3];
                arrowTriangles[qti] = arrowMeshIndex + cArrowTrisPreSet[qti];
                arrowTriangles[qti + 1] = arrowMeshIndex + cArrowTrisPreSet[qti + 1];
                arrowTriangles[qti + 2] = arrowMeshIndex + cArrowTrisPreSet[qti + 2];
                arrowTriangles[qti + 3] = arrowMeshIndex + cArrowTrisPreSet[qti + 3];
                arrowTriangles[qti + 4] = arrowMeshIndex + cArrowTrisPreSet[qti + 4];
                arrowTriangles[qti + 5] = arrowMeshIndex + cArrowTrisPreSet[qti + 5];
            }
            mesh.subMeshCount = 2;
            mesh.vertices = vertices;
            mesh.colors = colors;
            mesh.uv = uv;
            mesh.SetTriangles(triangles, 0);
            mesh.SetTriangles(arrowTriangles, 1);
            mesh.RecalculateBounds();
        }
        /// <summary>
        /// Unlike CalculateTriangle, this pushes each arrow past its extent by updateT * 40. With
        /// width 100 and updateT 0.5, the up arrow is offset by 120. Only vertices are re-uploaded;
        /// uv and triangles keep what CalculateTriangle set, and mesh must not be null.
        /// </summary>
        public void Update()
        {
            for (int i = arrowCount - 1; 0 <= i; --i )
            {
                int qi = i * 4;
                Vector3 v = cArrowVecPreSet[i];
                float f = updateT * BattleRangeBlock.cArrowSize ;
                switch (i)
                {
                    case 0: f += up; break;
                    case 1: f += left; break;
                    case 2: f += right; break;
                    case 3: f += down; break;
                }
                vertices[arrowMeshIndex + qi] = cArrowPreSet[qi] + v * f ;
                vertices[arrowMeshIndex + qi + 1] = cArrowPreSet[qi + 1] + v * f;
                vertices[arrowMeshIndex + qi + 2] = cArrowPreSet[qi + 2] + v * f;
                vertices[arrowMeshIndex + qi + 3] = cArrowPreSet[qi + 3] + v * f;
            }
            mesh.vertices = vertices;
        }
        /// <summary>
        /// Unity's bool test on mesh skips the destroy when the mesh is already gone. After this,
        /// mesh is null, so this RangeMesh must not be updated again; Free removes it from its
        /// dictionary right after.
        /// </summary>
        public void Destroy()
        {
            if (mesh)
            {
                UnityEngine.Object.Destroy(mesh);
            }
            mesh = null;
        }
    }

    /// <summary>
    /// Plate slice values are pixels of a 512-pixel texture, and multiplying by this turns a
    /// running pixel sum into a 0..1 UV. The box slices 0+39+434+39 add up to exactly 512.
    /// </summary>
    private const float UVSizeInverse = 1.0f / 512;
    /// <summary>
    /// Both the side length of each arrow quad and the farthest distance the animation pushes an
    /// arrow beyond its extent.
    /// </summary>
    private const int cArrowSize = 40;

    /// <summary>
    /// The order up, left, right, down matches the switch cases on i in CalculateTriangle and
    /// Update.
    /// </summary>
    private static readonly Vector3[] cArrowVecPreSet = {
        Vector3.up, Vector3.left, Vector3.right, Vector3.down
    };
    /// <summary>
    /// Each group of four corners puts its arrow on the inner side of its anchor, so after
    /// offsetting by the extent the arrow ends at that edge: up spans y from -40 to 0, left spans x
    /// from 0 to 40, right spans x from -40 to 0, and down spans y from 0 to 40.
    /// </summary>
    private static readonly Vector3[] cArrowPreSet = {
        new Vector3(-0.5f,0) * cArrowSize, new Vector3(0.5f,0) * cArrowSize, new Vector3(-0.5f,-1) * cArrowSize, new Vector3(0.5f, -1) * cArrowSize,
        new Vector3(0, 0.5f) * cArrowSize, new Vector3(1, 0.5f) * cArrowSize, new Vector3(0, -0.5f) * cArrowSize, new Vector3(1, -0.5f) * cArrowSize,
        new Vector3(-1, 0.5f) * cArrowSize, new Vector3(0, 0.5f) * cArrowSize, new Vector3(-1, -0.5f) * cArrowSize, new Vector3(0, -0.5f) * cArrowSize,
        new Vector3(-0.5f, 1) * cArrowSize,  new Vector3(0.5f, 1) * cArrowSize,  new Vector3(-0.5f, 0) * cArrowSize, new Vector3(0.5f, 0) * cArrowSize,
    };
    /// <summary>
    /// Each group of four UVs maps the one arrow texture with a different corner order, so the same
    /// image is oriented differently for each direction.
    /// </summary>
    private static readonly Vector2[] cArrowUVPreSet = {
        new Vector2(0, 1), new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 0),
        new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1),
        new Vector2(1, 1) ,new Vector2(0, 1) ,new Vector2(1, 0), new Vector2(0, 0),
        new Vector2(1,0), new Vector2(1,1),new Vector2(0,0),new Vector2(0,1),
    };
    /// <summary>
    /// Two triangles for each arrow quad, indexed relative to arrowMeshIndex, which
    /// CalculateTriangle adds.
    /// </summary>
    private static readonly int[] cArrowTrisPreSet = {
        2,0,3,1,3,0,
        6,4,7,5,7,4,
        10, 8, 11, 9, 11, 8, 
        14,12,15,13,15,12,
    };

    /// <summary>
    /// A single shared empty mesh is shown for BlockType.None.
    /// </summary>
    private static Mesh noneM = null;
    private static Texture2D clearTexture = null;

    /// <summary>
    /// Keys are "a:b" strings built from the shape parameters. A mesh is built only on the first
    /// miss for its key and then shared by every instance.
    /// </summary>
    private static Dictionary<string, RangeMesh> circleMs = new Dictionary<string, RangeMesh>();
    private static Dictionary<string, RangeMesh> crossMs = new Dictionary<string, RangeMesh>();
    private static Dictionary<string, RangeMesh> boxMs = new Dictionary<string, RangeMesh>();
    /// <summary>
    /// Every instance that has run Init, kept so that Free can destroy them all.
    /// </summary>
    private static List<BattleRangeBlock> blocks = new List<BattleRangeBlock>();
    /// <summary>
    /// updateTime is the raw phase, wrapped to stay within 0..1. updateT is that phase after
    /// easing, and every cached mesh's arrows read it.
    /// </summary>
    private static float updateT = 0;
    private static float updateTime = 0;

    /// <summary>
    /// Values from the previous SetBlock call, compared there to skip a repeat. On a fresh instance
    /// they are None, 0, 0, 0 and Normal, so a first SetBlock with exactly those values returns
    /// before Init runs.
    /// </summary>
    BlockType lastType;
    int lastParam1;
    int lastParam2;
    float lastScale;
    TextureType lastTexType;

    /// <summary>
    /// The shape material draws at renderQueue + 5 and the arrow material at renderQueue + 6.
    /// Update copies later changes into the shape material.
    /// </summary>
    [HideInInspector]
    public int renderQueue = 3000;
    int lastRenderQueue = 3000;
    public Shader shader;
    GameObject _cachedGameObject;
    Transform _cachedTransform;
    /// <summary>
    /// Both cached properties fetch the component once on first access and reuse it afterwards.
    /// </summary>
    public GameObject cachedGameObject
    {
        get
        {
            if ((_cachedGameObject == null))
            {
                _cachedGameObject = base.gameObject;
            }

            return _cachedGameObject;
        }
    }
    public Transform cachedTransform
    {
        get
        {
            if ((_cachedTransform == null))
            {
                _cachedTransform = base.transform;
            }

            return _cachedTransform;
        }
    }
    /// <summary>
    /// Before Init both materials are null, so setting a color then has no effect. Init starts both
    /// materials at Color.clear, so the block stays invisible until a color is assigned.
    /// </summary>
    public Color color
    {
        set
        {
            if (material)
            {
                material.color = value;
            }
            if (arrowMat)
            {
                arrowMat.color = value;
            }
        }
    }

    [SerializeField]
    Texture2D circleTexture;
    [SerializeField]
    Texture2D boxTexture;
    [SerializeField]
    Texture2D crossTexture;
    [SerializeField]
    Texture2D circleSubTexture;
    [SerializeField]
    Texture2D boxSubTexture;
    [SerializeField]
    Texture2D crossSubTexture;
    [SerializeField]
    Texture2D circleEnemyTexture;
    [SerializeField]
    Texture2D boxEnemyTexture;
    [SerializeField]
    Texture2D crossEnemyTexture;
    [SerializeField]
    Texture2D arrowTexture;

    Material material;
    Material arrowMat;
    MeshFilter meshFilter;
    MeshRenderer meshRenderer;

    bool startInit = false;
    
	void Start ()
    {
        Init();
	}
    /// <summary>
    /// startInit makes the component additions run once even though both Start and SetBlock call
    /// this, which lets SetBlock work before Start has run.
    /// </summary>
    void Init()
    {
        if (startInit)
        {
            return;
        }
        meshFilter = (MeshFilter)this.gameObject.AddComponent(typeof(MeshFilter));
        meshFilter.sharedMesh = gGetNoneMesh();
        if (!shader)
        {
            shader = Shader.Find("Sprites/Default");
        }
        meshRenderer = this.gameObject.AddComponent<MeshRenderer>();
        material = new Material(shader);
        material.mainTexture = null;
        material.renderQueue = renderQueue + 5;
        material.color = Color.clear;

        arrowMat = new Material(shader);
        arrowMat.mainTexture = null;
        arrowMat.renderQueue = renderQueue + 6;
        arrowMat.color = Color.clear;
        // The material order must match the submesh indices set in CalculateTriangle: shape first,
        // arrows second.
        meshRenderer.materials = new Material[] { material, arrowMat };

        meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        meshRenderer.receiveShadows = false;
        meshRenderer.useLightProbes = false;

        blocks.Add(this);
        startInit = true;
    }
    void Update()
    {
        if (renderQueue != lastRenderQueue)
        {
            material.renderQueue = renderQueue + 5;
            lastRenderQueue = renderQueue;
        }
    }
    /// <summary>
    /// What param1 and param2 mean depends on type: width and arc degrees for Circle, x and y sizes
    /// for Box, and two radii in either order for Cross.
    /// </summary>
    public void SetBlock(BlockType type, int param1, int param2, float scale, TextureType texType)
    {
        if (lastType == type && lastParam1 == param1 && lastParam2 == param2 && lastScale == scale && lastTexType == texType)
        {
            return;
        }
        Init();
        switch (type)
        {
            case BlockType.None:
                meshFilter.sharedMesh = gGetNoneMesh();
                // A zero scale collapses the block, on top of the empty mesh.
                cachedTransform.localScale = Vector3.zero;
                material.mainTexture = null;
                arrowMat.mainTexture = null;
                break;
            case BlockType.Circle:
                meshFilter.sharedMesh = gGetCircleMesh(param1, param2);
                cachedTransform.localScale = Vector3.one * scale;
                // Normal and Sub pick their own textures, and any other value, including Enemy and
                // Multiply, picks the enemy texture.
                material.mainTexture = texType == TextureType.Normal ? circleTexture : (texType == TextureType.Sub ? circleSubTexture : circleEnemyTexture);
                arrowMat.mainTexture = texType == TextureType.Normal ? arrowTexture : gGetClearTexture();
                break;
            case BlockType.Box:
                meshFilter.sharedMesh = gGetBoxMesh(param1, param2);
                cachedTransform.localScale = Vector3.one * scale;
                material.mainTexture = texType == TextureType.Normal ? boxTexture : (texType == TextureType.Sub ? boxSubTexture : boxEnemyTexture);
                arrowMat.mainTexture = texType == TextureType.Normal ? arrowTexture : gGetClearTexture();
                break;
            case BlockType.Cross:
                meshFilter.sharedMesh = gGetCrossMesh(param1, param2);
                cachedTransform.localScale = Vector3.one * scale;
                material.mainTexture = texType == TextureType.Normal ? crossTexture : (texType == TextureType.Sub ? crossSubTexture : crossEnemyTexture);
                arrowMat.mainTexture = texType == TextureType.Normal ? arrowTexture : gGetClearTexture();
                break;
        }
        lastType = type;
        lastParam1 = param1;
        lastParam2 = param2;
        lastTexType = texType;
    }
    //static
    static void gSetWhiteColor(Color[] colors)
    {
        for (int i = colors.Length - 1; 0 <= i; --i)
        {
            colors[i] = Color.white;
        }
    }
    /// <summary>
    /// Created once on first use and reused afterwards.
    /// </summary>
    static Mesh gGetNoneMesh()
    {
        if (noneM != null)
        {
            return noneM;
        }
        noneM = new Mesh();
        return noneM;
    }
    /// <summary>
    /// The != check uses Unity's object comparison, so after Free destroys the texture, the next
    /// call creates a fresh 1x1 one.
    /// </summary>
    static Texture2D gGetClearTexture()
    {
        if (clearTexture != null)
        {
            return clearTexture;
        }
        clearTexture = new Texture2D(1, 1);
        clearTexture.SetPixel(1, 1, Color.clear);
        clearTexture.name = "clearTexture";
        clearTexture.Apply();
        return clearTexture;
    }
    //メッシュの取得
    static Mesh gGetCircleMesh(int width, int rad)
    {
        // Normalizes rad into 0..360, keeping 360 itself as the full circle: 450 becomes 90 and
        // -30 becomes 330.
        while (360 < rad)
        {
            rad -= 360;
        }
        while (rad < 0)
        {
            rad += 360;
        }
        string key = string.Format("{0}:{1}", width, rad);
        if (circleMs.ContainsKey(key))
        {
            return circleMs[key].mesh;
        }
        var m = new RangeMesh();
        circleMs.Add(key, m);
        // By default all four arrow extents equal width. The 90 to 270 branch shrinks right, left
        // and down.
        m.up = m.down = m.right = m.left = width;
        //新規にメッシュを作る
        if (rad <= 90)
        {
            // The span is centered on up and measured along the square's top edge rather than by
            // true angle. At 45 degrees ratio is 0.5, so the corners are (±0.5w, w) and the UV x
            // values are 0.25 and 0.75.
            float ratio = rad / 90f;
            m.vertices = new Vector3[7];
            m.vertices[0] = Vector3.zero;
            m.vertices[1] = new Vector3(-ratio, 1) * width;
            m.vertices[2] = new Vector3(ratio, 1) * width;
            ratio *= 0.5f;
            m.uv = new Vector2[7];
            m.uv[0] = new Vector2(0.5f, 0.5f);
            m.uv[1] = new Vector2(0.5f - ratio, 1);
            m.uv[2] = new Vector2(0.5f + ratio, 1);
            m.colors = new Color[7];
            gSetWhiteColor(m.colors);
            m.triangles = new int[] {
                0,1,2
            };
            // Three shape vertices plus one four-vertex arrow account for the array size of 7.
            m.arrowCount = 1;
            m.arrowMeshIndex = 3;
        }
        else if (rad <= 270)
        {
            // The fan covers the whole top edge and runs down both sides, with ratio going from 0
            // to 2. At 180 degrees ratio is 1, so the side vertices are (±w, 0) and, after
            // halving, the UV y is 0.5.
            float ratio = (rad - 90) / 90f;
            m.vertices = new Vector3[9];
            m.vertices[0] = Vector3.zero;
            m.vertices[1] = new Vector3(-1, 1 - ratio) * width;
            m.vertices[2] = new Vector3(-1, 1) * width;
            m.vertices[3] = new Vector3(1, 1) * width;
            m.vertices[4] = new Vector3(1, 1 - ratio) * width;
            ratio *= 0.5f;
            m.uv = new Vector2[9];
            m.uv[0] = new Vector2(0.5f, 0.5f);
            m.uv[1] = new Vector2(0, 1 - ratio);
            m.uv[2] = new Vector2(0, 1);
            m.uv[3] = new Vector2(1, 1);
            m.uv[4] = new Vector2(1, 1 - ratio);
            m.colors = new Color[9];
            gSetWhiteColor(m.colors);
            m.triangles = new int[] {
                0,1,2,0,2,3,0,3,4
            };
            m.arrowCount = 1;
            m.arrowMeshIndex = 5;
            // Here ratio has already been halved, so at 180 degrees these extents are 0.5 * width.
            // Only the up arrow is drawn, because arrowCount is 1.
            m.right = m.left = m.down = width * Mathf.Clamp01(ratio);    
        }
        else if (rad < 360)
        {
            // The fan runs around the full square except for a gap in the bottom edge, and ratio
            // falls from 1 at 270 toward 0 near 360. At 315 degrees the gap runs from x = -0.5w to
            // x = 0.5w.
            float ratio = 1 - (rad - 270) / 90f;
            m.vertices = new Vector3[11];
            m.vertices[0] = Vector3.zero;
            m.vertices[1] = new Vector3(-ratio, -1) * width;
            m.vertices[2] = new Vector3(-1, -1) * width;
            m.vertices[3] = new Vector3(-1, 1) * width;
            m.vertices[4] = new Vector3(1, 1) * width;
            m.vertices[5] = new Vector3(1, -1) * width;
            m.vertices[6] = new Vector3(ratio, -1) * width;
            ratio *= 0.5f;
            m.uv = new Vector2[11];
            m.uv[0] = new Vector2(0.5f, 0.5f);
            m.uv[1] = new Vector2(0.5f - ratio, 0);
            m.uv[2] = new Vector2(0, 0);
            m.uv[3] = new Vector2(0, 1);
            m.uv[4] = new Vector2(1, 1);
            m.uv[5] = new Vector2(1,0);
            m.uv[6] = new Vector2(0.5f + ratio, 0);
            m.colors = new Color[11];
            gSetWhiteColor(m.colors);
            m.triangles = new int[] {
                0,1,2,0,2,3,0,3,4,
                0,4,5,0,5,6
            };
            m.arrowCount = 1;
            m.arrowMeshIndex = 7;
        }
        else
        {
            // An exactly 360-degree span is a plain quad of 4 vertices plus 4 arrows of 4 vertices
            // each, which makes 20.
            m.vertices = new Vector3[20];
            m.vertices[0] = new Vector3(-1, 1)* width;
            m.vertices[1] = new Vector3(1, 1)* width;
            m.vertices[2] = new Vector3(-1, -1)* width;
            m.vertices[3] = new Vector3(1, -1)* width;
            m.uv = new Vector2[20];
            m.uv[0] = new Vector2(0, 0);
            m.uv[1] = new Vector2(1, 0);
            m.uv[2] = new Vector2(0, 1);
            m.uv[3] = new Vector2(1, 1);
            m.colors = new Color[20];
            gSetWhiteColor(m.colors);
            m.triangles = new int[] {
                2, 0, 3, 1, 3, 0
            }; 
            m.arrowCount = 4;
            m.arrowMeshIndex = 4;
        }
        m.CalculateTriangle();
        return m.mesh;
    }
    /// <summary>
    /// The cache key uses the unadjusted x and y. For x = y = 200, the middle slice becomes 130 and
    /// the plate measures 208 by 204, with arrow extents of 104 and 102.
    /// </summary>
    static Mesh gGetBoxMesh(int x, int y)
    {
        string key = string.Format("{0}:{1}", x, y);
        if (boxMs.ContainsKey(key))
        {
            return boxMs[key].mesh;
        }
        x = Mathf.Max(0, x - 70);
        y = Mathf.Max(0, y - 70);

        // uSlice and vSlice are step widths in texture pixels whose running sums give UV columns
        // at 0, 39, 473 and 512. The border steps also appear in xSlice and ySlice, so the corners
        // keep their pixel size while only the middle step stretches.
        int[] uSlice = { 0, 39, 434, 39 };
        int[] vSlice = { 0, 37, 438, 37 };
        float[] xSlice = { 0,39,x,39 };
        float[] ySlice = { 0,37,y,37 };

        float xf = x + (39+39);
        float yf = y + (37+37);
        RangeMesh m = gCreatePlateMesh(xf, yf, uSlice, vSlice, xSlice, ySlice, 4,4);
        boxMs.Add(key, m);
        return m.mesh;
    }
    /// <summary>
    /// Taking max and min makes (r1, r2) and (r2, r1) share one cached mesh. For 200 and 100: max
    /// is 170, min is 60 and midX is 55, so the x steps sum to 250 = 170 + 80 and the y steps to
    /// 256 = 170 + 86.
    /// </summary>
    static Mesh gGetCrossMesh(int r1, int r2)
    {
        int max = Mathf.Max(r1, r2);
        int min = Mathf.Min(r1, r2);
        string key = string.Format("{0}:{1}", max, min);
        if (crossMs.ContainsKey(key))
        {
            return crossMs[key].mesh;
        }
        max = Mathf.Max(0, max - 30);
        min = Mathf.Max(0, min - 40);
        float midX = (max - min) * 0.5f;
        float midY = min;
        int[] uSlice = { 0, 40, 136, 160, 136, 40 };
        int[] vSlice = { 0, 43, 133, 159, 133, 43 };
        float[] xSlice = { 0,40, midX, midY, midX,40 };
        float[] ySlice = { 0,43, midX, midY, midX,43};

        float xf = max + (40 + 40);
        float yf = max + (43+43);
        RangeMesh m = gCreatePlateMesh(xf, yf, uSlice, vSlice, xSlice, ySlice, 6, 6);
        crossMs.Add(key, m);
        return m.mesh;
    }
    /// <summary>
    /// Lays out an xCount by yCount grid whose vertex positions and UVs are running sums of the
    /// slice arrays, starting from the plate's negative half-size, so the plate is centered. Each
    /// slice array's first entry should be 0 and its total should equal the size for the last
    /// column to land on the far edge. Sixteen extra vertices are reserved for four arrows.
    /// </summary>
    static RangeMesh gCreatePlateMesh(float xSize, float ySize, int[] uSlice, int[] vSlice, float[] xSlice, float[] ySlice, int xCount, int yCount)
    {
        int qx, qy, qi, qu;
        float qxf, qyf;
        int qqx, qqy;
        int arrowCount = 16;
        int verticesCount = xCount * yCount;
        Vector3[] vertices = new Vector3[verticesCount + arrowCount];
        Color[] colors = new Color[verticesCount + arrowCount];
        Vector2[] uv = new Vector2[verticesCount + arrowCount];
        xSize *= 0.5f;
        ySize *= 0.5f;
        qxf = -xSize;
        qqx = 0;
        for (qx = 0; qx < xCount; qx++)
        {
            qxf += xSlice[qx];
            qqx += uSlice[qx];
            qyf = -ySize;
            qqy = 0;
            for (qy = 0; qy < yCount; qy++)
            {
                // Vertices are stored row by row, at index qy * xCount + qx.
                qi = qy * xCount + qx;
                qqy += vSlice[qy];
                uv[qi].x = qqx * UVSizeInverse;
                uv[qi].y = qqy * UVSizeInverse;
                qyf += ySlice[qy];
                vertices[qi].x = qxf;
                vertices[qi].y = qyf;
                vertices[qi].z = 0;
            }
        }
        gSetWhiteColor(colors);
        int count = xCount - 1;
        int countY = yCount - 1;
        // Two triangles per grid cell: a 4 by 4 grid gives 9 cells and 54 indices.
        int[] indices = new int[count * countY * 6];
        for (qx = 0; qx < count; ++qx)
        {
            for (qy = 0; qy < countY; ++qy)
            {
                qu = qy * xCount;
                qi = (qy * count + qx) * 6;

                // The two triangles share the diagonal from the vertex right of (qx, qy) to the
                // vertex above it.
                indices[qi] = qx + qu + xCount + 1;
                indices[qi + 1] = qx + qu + 1;
                indices[qi + 2] = qx + qu + xCount;
                indices[qi + 3] = qx + qu;
                indices[qi + 4] = indices[qi + 2];
                indices[qi + 5] = indices[qi + 1];
            }
        }

        // Extents of half the plate size put the arrows against the plate edges.
        RangeMesh ret = new RangeMesh
        {
            vertices = vertices,
            colors = colors,
            uv = uv,
            triangles = indices,
            arrowCount = 4,
            arrowMeshIndex = verticesCount,
            right = xSize,
            left = xSize,
            up = ySize,
            down = ySize,

        };
        ret.CalculateTriangle();

        return ret;
    }

    //dispose
    void OnDestroy()
    {
        // This block's own materials are destroyed and their references dropped. The shared cached
        // mesh is only detached, because other blocks may still show it.
        if (meshRenderer)
        {
            foreach (var mat in meshRenderer.materials)
            {
                mat.mainTexture = null;
                Destroy(mat);
            }
        }
        if (material)
        {
            if (material.mainTexture)
            {
                Resources.UnloadAsset(material.mainTexture);
            }
            material.mainTexture = null;
            Destroy(material);
        }
        if (meshFilter)
        {
            meshFilter.sharedMesh = null;
        }
        meshFilter = null;
        meshRenderer = null;
        material = null;
        circleTexture = null;
        boxTexture = null;
        crossTexture = null;
        circleSubTexture = null;
        boxSubTexture = null;
        crossSubTexture = null;
        circleEnemyTexture = null;
        boxEnemyTexture = null;
        crossEnemyTexture = null;
        arrowTexture = null;
    }
    /// <summary>
    /// Unloads every serialized texture asset of this instance.
    /// </summary>
    public void FreeTexture()
    {
        Resources.UnloadAsset(circleTexture);
        Resources.UnloadAsset(boxTexture);
        Resources.UnloadAsset(crossTexture);
        Resources.UnloadAsset(circleSubTexture);
        Resources.UnloadAsset(boxSubTexture);
        Resources.UnloadAsset(crossSubTexture);
        Resources.UnloadAsset(circleEnemyTexture);
        Resources.UnloadAsset(boxEnemyTexture);
        Resources.UnloadAsset(crossEnemyTexture);
        Resources.UnloadAsset(arrowTexture);
    }
    /// <summary>
    /// Destroys each registered component, which triggers its OnDestroy, then the clear texture and
    /// every cached mesh, and empties the caches so that later calls rebuild them.
    /// </summary>
    public static void Free()
    {
        foreach (BattleRangeBlock o in blocks)
        {
            if (o)
            {
                Destroy(o);
            }
        }
        blocks.Clear();
        if (clearTexture)
        {
            Destroy(clearTexture);
        }
        foreach (RangeMesh o in circleMs.Values)
        {
            o.Destroy();
        }
        circleMs.Clear();
        foreach (RangeMesh o in crossMs.Values)
        {
            o.Destroy();
        }
        crossMs.Clear();
        foreach (RangeMesh o in boxMs.Values)
        {
            o.Destroy();
        }
        boxMs.Clear();
    }

    /// <summary>
    /// Advances the shared clock, wrapping it so it repeats every second (0.9 + 0.2 gives 0.1),
    /// eases it through GameUtility.EaseOutQuad, and moves the arrows of every cached mesh. As a
    /// result, all blocks showing the same shape animate together.
    /// </summary>
    public static void GlobalUpdate()
    {
        updateTime += Time.deltaTime;
        while (1 < updateTime)
        {
            updateTime -= 1;
        }
        updateT = GameUtility.EaseOutQuad(updateTime);
        foreach (var o in circleMs.Values)
        {
            o.Update();
        }
        foreach (var o in crossMs.Values)
        {
            o.Update();
        }
        foreach (var o in boxMs.Values)
        {
            o.Update();
        }
    }
}
