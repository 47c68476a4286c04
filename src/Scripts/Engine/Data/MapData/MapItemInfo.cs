/// <summary>
/// Serializable placement record for one map item: kind, grid coordinates, coin and heal amounts,
/// random-move flags with turn and repeat ranges, and a growth turn range. typeNames gives labels
/// for type values 0 to 2. Clone is a shallow copy, and Optimize returns false without changing any
/// field.
/// </summary>
[System.Serializable]
public class MapItemInfo
{
    public MapItem.MainType mainType;
	public int x;
	public int y;
	public int type; // 同じアイテムの中で更に細分化するための番号
	public MapItem.Item item;
	public int coin;
	public int selfHeal;
	public int allHeal;
	public bool initPos;  // 初期位置はCSVで管理している座標 
	public bool randPos;  // ランダム移動
	public int minTurn;   // ランダム移動において移動するのは最小どれくらいのターン後か
	public int maxTurn;   // ランダム移動において移動するのは最大どれくらいのターン後か
	public int minRepeat; // ランダム移動は最低何回繰り返すか
	public int maxRepeat; // ランダム移動は最大何回繰り返すか

	public int minGrowthTurn; // 時間経過で成長の必要経過ターン数 入っていない場合成長アイテムではない
	public int maxGrowthTurn; // 時間経過で成長の必要経過ターン数 入っていない場合成長アイテムではない

	private static string[] typeNames = new string[]
	{
		"小",
		"中",
		"大",
	};

	public static string[] GetTypeNames()
	{
		return typeNames;
	}

	public MapItemInfo Clone()
	{
		MapItemInfo mi = (MapItemInfo)MemberwiseClone();
		return mi;
	}

	public bool Optimize()
	{
		bool isUpdate = false;
		return isUpdate;
	}

	bool Convert()
	{
		bool isUpdate = false;
		return isUpdate;
	}
}
