using UnityEngine;

/// <summary>
/// ResourceManager に付くアセットバンドルのダウンロード担当 (ダウンロード本体は FileUtility.AssetBundle / ABRManager)
/// </summary>
public class AssetBundleDownloader : MonoBehaviour
{
}
