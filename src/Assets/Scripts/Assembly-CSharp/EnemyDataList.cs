/// <summary>
/// Keeps a sort choice and three bitmask filters (type, attribute, rarity); each filter is active
/// when its mask differs from its all-mask, which sets bits 1 upward with bit 0 clear: (1 &lt;&lt;
/// 12) - 2 = 4094 for type, 254 for the others. Zeroed masks from ClearAll also count as filtering.
/// </summary>
public struct DataHomeSortFilter
{
	public int CurrentSelect { get; set; }

	public bool CurrentOrderReverse { get; set; }

	public int BitType { get; set; }

	public int BitAttr { get; set; }

	public int BitRare { get; set; }

	public bool IsAnyFilter()
	{
		if (!IsFilterType() && !IsFilterAttr())
		{
			return IsFilterRare();
		}
		return true;
	}

	public bool IsFilterType()
	{
		return BitType != BitTypeAll;
	}

	public bool IsFilterAttr()
	{
		return BitAttr != BitAttrAll;
	}

	public bool IsFilterRare()
	{
		return BitRare != BitRareAll;
	}

	public void SelectAll()
	{
		BitType = BitTypeAll;
		BitAttr = BitAttrAll;
		BitRare = BitRareAll;
	}

	public void ClearAll()
	{
		BitType = 0;
		BitAttr = 0;
		BitRare = 0;
	}

	private int BitTypeAll => (1 << 12) - 2;

	private int BitAttrAll => (1 << 8) - 2;

	private int BitRareAll => (1 << 8) - 2;
}
