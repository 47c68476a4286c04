#define V3_5
#define V4_0

using System.Collections.Generic;
using UnityEngine;

public class Map : MonoBehaviour {
    public enum Chip {
        Wall = 0,
        Floor = 1,
        Enter = 2,
        Exit = 3,
        Rock = 4,
        DeployFloor = 5,
        VipFloor = 6,
        Outer = 7,
        DeployFloor1 = 8,
        DeployFloor2 = 9,
        DeployFloor3 = 10,
        DeployFloor4 = 11,
        DeployFloor5 = 12,
        DeployFloor6 = 13,
        Enter1 = 16,
        Enter2 = 17,
        Enter3 = 18,
        Enter4 = 19,
        Enter5 = 20,
        Enter6 = 21,
        Enter7 = 22,
        Enter8 = 23,
        Enter9 = 24,
        Enter10 = 25,
        Count = 26,
    }

    public enum Attr {
        Shadow,
        Water,
        FootPrint,
        Poison,
        Slow,
        SlipSp,
    }

    public static readonly string[] attrNames = new string[] {
        "影",
        "水面",
        "足跡",
        "毒",
        "低速",
        "スリップSP",
    };

    public static readonly IVector2 cGrid = new IVector2(75, 105);
    public const int cGridX = 75;
    public const int cGridY = 105;
    public const int cGridHxH = 32;
    public uint mapId;

    public string title;
    public string subTitle;

    public MapInfo.ClearCond clearCound;
    public MapInfo.Marutai marutai;
    public uint vipUnitId;
    public int hp;
    public int poisonDamage;
    public int spDamage;
    public float shearShadowHeight;
    public float shearShadowSlide;
    public float shearShadowAlpha;
    public float shearShadowHeadAlpha;
    public int[,] map;
    public List<IVector2> enters = new List<IVector2>();
    public List<IVector2> exits = new List<IVector2>();
    public int[,] attr;

    public List<MapObj> mapObjList;
    public List<EnvEff> mapEffList;
    public List<MapItemInfo> mapItemList;

    public List<WaveInfo> attackerSet = new List<WaveInfo>();

    public IVector2[] deployFloors;
    public int[] deployWays;
    public int vipWay;

    //-----
    public static bool isHit(int chip) {
        switch ((Chip)chip) {
            case Chip.Wall:
                return true;
            case Chip.Rock:
                return true;
            case Chip.Floor:
                return false;
            case Chip.Enter1:
            case Chip.Enter2:
            case Chip.Enter3:
            case Chip.Enter4:
            case Chip.Enter5:
            case Chip.Enter6:
            case Chip.Enter7:
            case Chip.Enter8:
            case Chip.Enter9:
            case Chip.Enter10:
                return false;
            case Chip.Enter:
                return false;
            case Chip.Exit:
                return false;
            case Chip.DeployFloor:
            case Chip.DeployFloor1:
            case Chip.DeployFloor2:
            case Chip.DeployFloor3:
            case Chip.DeployFloor4:
            case Chip.DeployFloor5:
            case Chip.DeployFloor6:
                return false;
            case Chip.VipFloor:
                return false;
            case Chip.Outer:
                return false;
            default:
                return false;
        }
    }
    //--------------------------------------------------------------------------------
    // 入口
    public static bool isEnter(int chip) {
        switch ((Chip)chip) {
            case Chip.Enter1:
            case Chip.Enter2:
            case Chip.Enter3:
            case Chip.Enter4:
            case Chip.Enter5:
            case Chip.Enter6:
            case Chip.Enter7:
            case Chip.Enter8:
            case Chip.Enter9:
            case Chip.Enter10:
            case Chip.Enter:
                return true;
            default:
                return false;
        }
    }

    //--------------------------------------------------------------------------------
    // ゲーム座標取得
    public static Vector2 ToPosition(IVector2 p) {
        return p * cGrid;
    }

    //--------------------------------------------------------------------------------
    // 座標からマップ配列の位置に変換
    public static IVector2 ToIntPosition(Vector2 p) {
        return new IVector2(Mathf.FloorToInt(p.x / cGrid.x), Mathf.FloorToInt(p.y / cGrid.y));
    }

    //--------------------------------------------------------------------------------
    // 座標からマップ配列のX方向位置に変換(検索範囲が2グリッド(ぴったりのとき３グリッド)になる)
    public static void ToIntPositionRangeX(
        float px
        ,
        ref int minX
        ,
        ref int maxX
    ) {
        int x = Mathf.FloorToInt(px);
        int ix = Mathf.FloorToInt(x / cGridX);
        int mxInCenterGrid = x - cGridX * ix;
        if (mxInCenterGrid > (cGridX / 2)) {
            minX = ix;
            maxX = Mathf.Min(10, ix + 1);
        }
        else {
            minX = Mathf.Max(ix - 1, 0);
            maxX = ix;
        }
    }

    //--------------------------------------------------------------------------------
    // 座標からマップ配列のY方向位置に変換(検索範囲が2グリッド(ぴったりのとき３グリッド)になる)
    public static void ToIntPositionRangeY(
        float py
        ,
        ref int minY
        ,
        ref int maxY
    ) {
        int y = Mathf.FloorToInt(py);
        int iy = Mathf.FloorToInt(y / cGridY);
        int myInCenterGrid = y - cGridY * iy;
        if (myInCenterGrid > (cGridY / 2)) {
            minY = iy;
            maxY = Mathf.Min(10, iy + 1);
        }
        else {
            minY = Mathf.Max(iy - 1, 0);
            maxY = iy;
        }
    }

    //--------------------------------------------------------------------------------
    // マップ配列インデックスからチップ(Chip型)を取得
    public int GetMap(int x, int y) { return GetMap(x, y, map, mapContext); }
    //--------------------------------------------------------------------------------
    // マップ配列インデックスからチップ(Chip型)を取得
    public int GetMap(IVector2 p) { return GetMap(p.x, p.y, map, mapContext); }

    public static int GetMap(int x, int y, int[,] map, MapContext mc) {
        if (x < 0 || x >= map.GetLength(1) || y < 0 || y >= map.GetLength(0)) {
            return (int)Chip.Wall;
        }
        int chip = map[x, y];
        if (mc != null) {
            foreach (IVector2 wp in mc.walls) {
                if (wp.x == x && wp.y == y) {
                    chip = (int)Chip.Wall;
                }
            }
        }
        return chip;
    }
    //--------------------------------------------------------------------------------
    // ゲーム座標系の位置からチップ(Chip型)を取得
    public int GetMap(Vector2 p) { return GetMap((int)(p.x / cGrid.x), (int)(p.y / cGrid.y)); }

    //--------------------------------------------------------------------------------
    // 与えられたマップインデックスがチップ与えるとき真
    public bool isHit(int x, int y) { return isHit(GetMap(x, y)); }
    //--------------------------------------------------------------------------------
    // 与えられたマップインデックスがチップ与えるとき真
    public bool isHit(IVector2 p) { return isHit(GetMap(p.x, p.y)); }

    //--------------------------------------------------------------------------------
    // 与えられたマップインデックスがチップ与えるとき真
    public static bool isHit(int x, int y, int[,] map, MapContext mc) { return isHit(GetMap(x, y, map, mc)); }
    //--------------------------------------------------------------------------------
    // ゲーム座標系の与えられた位置がチップ与えるとき真
    public bool isHit(Vector3 p) { return isHit(GetMap((int)(p.x / cGridX), (int)(p.y / cGridY))); }

    //--------------------------------------------------------------------------------
    // 指定のチップ周囲8のチップが与えたマップインデックスがチップかを bit8 にして返す
    private int GetHits(int x, int y) {
        int hits = 0;
        for (int py = -1; py <= 1; py++) {
            for (int px = -1; px <= 1; px++) {
                if (px == 0 && py == 0) { continue; }
                hits = (hits << 1) | (isHit(x + px, y + py) ? 1 : 0);
            }
        }
        return hits;
    }

    //--------------------------------------------------------------------------------
    // 位置(position)、移動ベクトル(moveVetcor) で移動されていくキャラクタが チップを越えることができないように
    // 移動ベクトルを調整して返す
    // キャラクタの半径(radius)も考慮してある
    public Vector2 MoveCircle(Vector2 position, Vector2 moveVector, float radius) {
        float moveVectorMagnitude = moveVector.magnitude;
        int div = Mathf.FloorToInt(moveVectorMagnitude / 24f) + 1;
        Vector2 subMoveVector = moveVector / div;
        moveVector = Vector2.zero;
        for (int i = 0; i < div; i++) {
            moveVector += subMoveVector;
            Vector2 distanceVector = isHitCircle(position + moveVector, radius);
            moveVector += distanceVector;
        }
        return moveVector;
    }

    //--------------------------------------------------------------------------------
    // 位置(position)でキャラクタが移動すると、チップに重なるとき、干渉ベクトルを取得
    public Vector2 isHitCircle(Vector2 position, float radius) {
        Vector2 inMoveVector = new Vector2(0, 0);
        // 隣接のチップを取得
        int ix0 = Mathf.FloorToInt((position.x - radius) / cGrid.x);
        int ix1 = Mathf.FloorToInt((position.x + radius) / cGrid.x);
        int iy0 = Mathf.FloorToInt((position.y - radius) / cGrid.y);
        int iy1 = Mathf.FloorToInt((position.y + radius) / cGrid.y);

        for (int iy = iy0; iy <= iy1; iy++) {
            for (int ix = ix0; ix <= ix1; ix++) {
                if (!isHit(GetMap(ix, iy))) {
                    continue;
                }
                if (position.x <= ix * cGridX && position.y <= iy * cGridY && !isHit(GetMap(ix - 1, iy)) && !isHit(GetMap(ix, iy - 1))) {
                    // チップの角に位置している
                    Vector2 v = position - new Vector2(ix * cGridX, iy * cGridY);
                    float vm = v.magnitude;
                    if (vm <= radius) {
                        return v.normalized * (radius - vm);
                    }
                }
                if (position.x >= ix * cGridX + cGridX && position.y <= iy * cGridY && !isHit(GetMap(ix + 1, iy)) && !isHit(GetMap(ix, iy - 1))) {
                    // チップの角に位置している
                    Vector2 v = position - new Vector2(ix * cGridX + cGridX, iy * cGridY);
                    float vm = v.magnitude;
                    if (vm <= radius) {
                        return v.normalized * (radius - vm);
                    }
                }
                if (position.x <= ix * cGridX && position.y >= iy * cGridY + cGridY && !isHit(GetMap(ix - 1, iy)) && !isHit(GetMap(ix, iy + 1))) {
                    // チップの角に位置している
                    Vector2 v = position - new Vector2(ix * cGridX, iy * cGridY + cGridY);
                    float vm = v.magnitude;
                    if (vm <= radius) {
                        return v.normalized * (radius - vm);
                    }
                }
                if (position.x >= ix * cGridX + cGridX && position.y >= iy * cGridY + cGridY && !isHit(GetMap(ix + 1, iy)) && !isHit(GetMap(ix, iy + 1))) {
                    // チップの角に位置している
                    Vector2 v = position - new Vector2(ix * cGridX + cGridX, iy * cGridY + cGridY);
                    float vm = v.magnitude;
                    if (vm <= radius) {
                        return v.normalized * (radius - vm);
                    }
                }
                if (position.x <= ix * cGridX && !isHit(GetMap(ix - 1, iy)) &&
                    isCrossLineAndCircle(
                        new Vector2(ix * cGridX, iy * cGridY),
                        new Vector2(ix * cGridX, iy * cGridY + cGridY),
                        position, radius)
                ) {
                    // 円が左外の壁と重なっている
                    float vx = -(ix * cGridX - (position.x + radius));
                    if (vx > Mathf.Abs(inMoveVector.x)) {
                        inMoveVector.x = -vx;
                    }
                }
                if (position.x >= ix * cGridX + cGridX && !isHit(GetMap(ix + 1, iy)) &&
                    isCrossLineAndCircle(
                        new Vector2(ix * cGridX + cGridX, iy * cGridY),
                        new Vector2(ix * cGridX + cGridX, iy * cGridY + cGridY),
                        position, radius)
                ) {
                    // 円が右外の壁と重なっている
                    float vx = (ix * cGridX + cGridX) - (position.x - radius);
                    if (vx > Mathf.Abs(inMoveVector.x)) {
                        inMoveVector.x = vx;
                    }
                }
                if (position.y <= iy * cGridY && !isHit(GetMap(ix, iy - 1)) &&
                    isCrossLineAndCircle(
                        new Vector2(ix * cGridX, iy * cGridY),
                        new Vector2(ix * cGridX + cGridX, iy * cGridY),
                        position, radius)
                ) {
                    // 円が上外の壁と重なっている
                    float vy = -(iy * cGridY - (position.y + radius));
                    if (vy > Mathf.Abs(inMoveVector.y)) {
                        inMoveVector.y = -vy;
                    }
                }
                if (position.y >= iy * cGridY + cGridY && !isHit(GetMap(ix, iy + 1)) &&
                    isCrossLineAndCircle(
                        new Vector2(ix * cGridX, iy * cGridY + cGridY),
                        new Vector2(ix * cGridX + cGridX, iy * cGridY + cGridY),
                        position, radius)
                ) {
                    // 円が下外の壁と重なっている
                    float vy = (iy * cGridY + cGridY) - (position.y - radius);
                    if (vy > Mathf.Abs(inMoveVector.y)) {
                        inMoveVector.y = vy;
                    }
                }
            }
        }
        return inMoveVector;
    }

    //----------------------------------------
    static bool isCrossLineAndCircle(Vector2 p0, Vector2 p1, Vector2 cc, float r) {
        Vector2 pv = p1 - p0;
        Vector2 pcv = p0 - cc;
        float a = pv.x * pv.x + pv.y * pv.y;
        float b = 2 * (pv.x * pcv.x + pv.y * pcv.y);
        float c = pcv.x * pcv.x + pcv.y * pcv.y - r * r;
        float d = b * b - 4 * a * c;
        if (d < 0) {
        }
        else if (d == 0) {
            d = Mathf.Sqrt(d);
            float t = -b / (2 * a);
            if (t >= 0 && t <= 1.0f) {
                return true;
            }
        }
        else {
            d = Mathf.Sqrt(d);
            float t = (-b - d) / (2 * a);
            if (t >= 0 && t <= 1.0f) {
                return true;
            }
            t = (-b + d) / (2 * a);
            if (t >= 0 && t <= 1.0f) {
                return true;
            }
        }
        return false;
    }

    //----------------------------------------
    static List<Vector2> GetCrossLineAndCircle(Vector2 p0, Vector2 p1, Vector2 cc, float r) {
        List<Vector2> pl = new List<Vector2>();
        Vector2 pv = p1 - p0;
        Vector2 pcv = p0 - cc;
        float a = pv.x * pv.x + pv.y * pv.y;
        float b = 2 * (pv.x * pcv.x + pv.y * pcv.y);
        float c = pcv.x * pcv.x + pcv.y * pcv.y - r * r;
        float d = b * b - 4 * a * c;
        if (d < 0) {
        }
        else if (d == 0) {
            d = Mathf.Sqrt(d);
            float t = -b / (2 * a);
            if (t >= 0 && t <= 1.0f) {
                pl.Add(p0 + pv * t);
            }
        }
        else {
            d = Mathf.Sqrt(d);
            float t = (-b - d) / (2 * a);
            if (t >= 0 && t <= 1.0f) {
                pl.Add(p0 + pv * t);
            }
            t = (-b + d) / (2 * a);
            if (t >= 0 && t <= 1.0f) {
                pl.Add(p0 + pv * t);
            }
        }
        return pl;
    }

    //-----
    public static bool isPut(int chip) {
        switch ((Chip)chip) {
            case Chip.DeployFloor:
            case Chip.DeployFloor1:
            case Chip.DeployFloor2:
            case Chip.DeployFloor3:
            case Chip.DeployFloor4:
            case Chip.DeployFloor5:
            case Chip.DeployFloor6:
                return true;
            default:
                return false;
        }
    }

    public static bool isFloor(int chip) {
        return !isWall(chip);
    }

    public static bool isWall(int chip) {
        switch ((Chip)chip) {
            case Chip.Rock:
            case Chip.Outer:
            case Chip.Wall:
                return true;
            default:
                return false;
        }
    }

    public int GetAttr(int x, int y) {
        return this.attr[Mathf.Clamp(x, 0, this.attr.GetLength(1) - 1), Mathf.Clamp(y, 0, this.attr.GetLength(0) - 1)];
    }

    public int GetAttr(IVector2 p) {
        return GetAttr(p.x, p.y);
    }

    public int GetAttr(Vector2 p) {
        return GetAttr((int)(p.x / Map.cGridX), (int)(p.y / Map.cGridY));
    }

    public float GetAttrBilinear(Vector3 p, Map.Attr attr) {
        int flag = (1 << (int)attr);
        float xx = p.x / (float)Map.cGridX;
        float yy = p.y / (float)Map.cGridY;
        int i0 = Mathf.FloorToInt(xx);
        int j0 = Mathf.FloorToInt(yy);
        int v00 = ((GetAttr(i0 + 0, j0 + 0) & flag) == flag) ? 1 : 0;
        int v10 = ((GetAttr(i0 + 1, j0 + 0) & flag) == flag) ? 1 : 0;
        int v01 = ((GetAttr(i0 + 0, j0 + 1) & flag) == flag) ? 1 : 0;
        int v11 = ((GetAttr(i0 + 1, j0 + 1) & flag) == flag) ? 1 : 0;
        float a = (xx - i0);
        float b = (yy - j0);
        return Mathf.Lerp(
            Mathf.Lerp(v00, v10, a),
            Mathf.Lerp(v01, v11, a),
            b
        );
    }


#if V3_5
    //----------------------------------------
    public void Init(MapInfo mapInfo, MapBgInfo mapBgInfo, EnemySetData enemySetData, MapLoader.CallerType callerType) {
        title = mapInfo.title;
        subTitle = mapInfo.subTitle;
        clearCound = (MapInfo.ClearCond)mapInfo.clearCond;
        marutai = (MapInfo.Marutai)mapInfo.marutai;
        vipUnitId = mapInfo.vipUnitId;
        hp = mapInfo.hp;
        poisonDamage = Mathf.Max(10, mapInfo.poisonDamage);
        spDamage = Mathf.Max(1, mapInfo.spDamage);
        shearShadowHeight = (float)mapBgInfo.shearShadowHeight / 256.0f;
        shearShadowSlide = (float)mapBgInfo.shearShadowSlide / 256.0f;
        shearShadowAlpha = (float)mapBgInfo.shearShadowAlpha / 256.0f;
        shearShadowHeadAlpha = (float)mapBgInfo.shearShadowHeadAlpha / 256.0f;
        this.map = mapInfo.map.ToArray();
        this.mapItemList = mapInfo.mapItemList;
        this.attr = mapBgInfo.attr.ToArray();
        this.mapObjList = mapBgInfo.mapObjList;
        this.mapEffList = mapBgInfo.envEffList;
        enters.Clear();
        exits.Clear();
        // マスクデータから 入口 出口 データを変更する
        int ic = 0;
        for (int y = 0; y < 11; y++) {
            for (int x = 0; x < 11; x++) {
                if (map[x, y] == (int)Map.Chip.DeployFloor) {
                    if (ic < 6) {
                        map[x, y] = ((int)Map.Chip.DeployFloor1 + ic++);
                    }
                    else {
                        map[x, y] = (int)Chip.Floor;
                    }
                    continue;
                }
                if (map[x, y] == (int)Map.Chip.Exit) {
                    exits.Add(new IVector2(x, y));
                    continue;
                }
                if (map[x, y] == (int)Map.Chip.Enter || (map[x, y] >= (int)Map.Chip.Enter1 && map[x, y] <= (int)Map.Chip.Enter10)) {
                    enters.Add(new IVector2(x, y));
                    continue;
                }
            }
        }
        //---------------------------------------------------------------------------
        this.deployFloors = new IVector2[6];
        this.deployWays = new int[6];
        for (int i = 0; i < 6; i++) {
            this.deployFloors[i] = new IVector2(5, 8);
            this.deployWays[i] = mapInfo.deployWays != null && mapInfo.deployWays.Length == 6 ? mapInfo.deployWays[i] : 5;
        }
        this.vipWay = mapInfo.vipWay;
        for (int y = 0; y < 11; y++) {
            for (int x = 0; x < 11; x++) {
                if (map[x, y] >= (int)Chip.DeployFloor1 && map[x, y] <= (int)Chip.DeployFloor6) {
                    int ix = map[x, y] - (int)Chip.DeployFloor1;
                    deployFloors[ix] = new IVector2(x, y);
                }

            }
        }
        //---------------------------------------------------------------------------
        attackerSet.Clear();
        if (callerType == MapLoader.CallerType.Battle) {
            if (enemySetData != null) {
                foreach (var w in enemySetData.enemySet) {
                    attackerSet.Add(w.Clone());
                }
            }
            if (attackerSet.Count == 0) {
                // レイドでゲージタワー不使用時はここに入る
                attackerSet.Add(new WaveInfo());
            }
        }
    }
#endif
    //-----------------
    void Awake() {
        mapUiTexture = gameObject.AddComponent(typeof(UITexture)) as UITexture;
        mapUiTexture.pivot = UIWidget.Pivot.TopLeft;
        var material = new Material(Shader.Find("Unlit/Transparent Colored"));
        mapUiTexture.material = material;
    }

    public List<IVector2> GetEnterPositions(int enterId) {
        List<IVector2> posList = new List<IVector2>();
        for (int y = 0; y < 11; y++) {
            for (int x = 0; x < 11; x++) {
                if (map[x, y] == (int)Chip.Enter) {
                    posList.Add(new IVector2(x, y));
                }
                if (map[x, y] == (int)Chip.Enter1 + enterId - 1) {
                    posList.Add(new IVector2(x, y));
                }
            }
        }
        return posList;
    }

    public IVector2 GetVipPosition() {
        for (int y = 0; y < 11; y++) {
            for (int x = 0; x < 11; x++) {
                if (map[x, y] == (int)Chip.VipFloor) {
                    return new IVector2(x, y);
                }
            }
        }
        return new IVector2(-1, -1);
    }

    //----------------
    public Map.MapContext mapContext;
    //-------
    public class MapContext {
        public bool isEnter;
        public List<IVector2> walls = new List<IVector2>();
        public MapContext() {
        }
        public MapContext(bool isEnter, List<IVector2> walls) {
            this.isEnter = isEnter;
            this.walls = walls;
        }
    }

    public UITexture mapUiTexture;

}
