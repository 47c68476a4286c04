/// <summary>
/// Describes one asset bundle entry: path, name, hash, version, CRC, a utc integer and size. The
/// parameterless constructor uses empty strings and zeros, and both constructors set auto_retry to
/// 1.
/// </summary>
public class AssetBundleAssetData {

	public string	asset_path;
	public string	asset_name;
	public string	hash;
	public int		version;
	public uint		crc;
	public int		utc;
	public long		size;
	public int		auto_retry;

	public AssetBundleAssetData()
	{
		this.asset_path	= string.Empty;
		this.asset_name	= string.Empty;
		this.hash		= string.Empty;
		this.version	= 0;
		this.crc		= 0;
		this.utc		= 0;
		this.size		= 0;
		this.auto_retry	= 1;
	}

	//! 引数指定のバンドルデータで初期化
	public AssetBundleAssetData(string _asset_path, string _asset_name, string _hash, int _version, uint _crc, int _utc, long _size)
	{
		this.asset_path	= _asset_path;
		this.asset_name	= _asset_name;
		this.hash		= _hash;
		this.version	= _version;
		this.crc		= _crc;
		this.utc		= _utc;
		this.size		= _size;
		this.auto_retry	= 1;
	}
}
