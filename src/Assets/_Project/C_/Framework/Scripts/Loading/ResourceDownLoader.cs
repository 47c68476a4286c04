/*
 * Loads the bundle named after each asset label and keeps its TextAssets in a dictionary keyed 1
 * to 8. Objects are sorted by name so the keys are stable. Every load first empties the previous
 * set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;






/**
 * @brief 외부리소스 다운로드
 */
public class ResourceDownLoader : MonoBehaviour
{
    /// <summary>
    /// Keys run from 1 to 8. Key n holds the n-th bundle object in name order.
    /// </summary>
    Dictionary<int, TextAsset> textAssets = new Dictionary<int, TextAsset>();

    private static bool IsLoadFromLocal = false;


    public enum eAssetLabel
    {
        TextAsset = 0,
  }

  public IEnumerator loadAll()
    {
        yield return StartCoroutine(loadAssets( eAssetLabel.TextAsset));
    }


    /** One Label Loading */
    IEnumerator loadAssets(eAssetLabel assetLabel)
    {
        // Clearing first is required, because Dictionary.Add throws on a key that is already
        // present when a second load runs.
        unloadTextAssets();


        AssetBundle assetBundle = null;

        yield return StartCoroutine(AssetBundleLoader.LoadAssetBundleCoroutine(assetLabel.ToString(), (x) => { assetBundle = x; }));

        if (assetBundle == null)
        {
            // When the bundle fails to load, the dictionary stays empty because it was already
            // cleared.
            yield break;
        }
        List<UnityEngine.Object> loadList = new List<UnityEngine.Object>(AssetBundleCompatible.LoadAll(assetBundle));
        // The sort fixes the key order. For example, objects named a through h give key 1 = a and
        // key 8 = h. The bundle needs at least eight objects, or indexing throws. A non-TextAsset
        // object is stored as null.
        loadList.Sort((UnityEngine.Object x, UnityEngine.Object y) => { return string.Compare(x.name, y.name); });

        switch (assetLabel)
        {
            case eAssetLabel.TextAsset:
                {
                    for (int i = 1; i <= 8; ++i)
                    {
                        textAssets.Add(i, loadList[i - 1] as TextAsset);
                    }

         
                    AssetBundleLoader.LocalFileDestroyMemoryCache(assetLabel.ToString(), false);
                    break;
                }

        }
      }

      /** 캐시 메모리의 파일들 다 삭제 */
      public void unloadTextAssets()
    {
        foreach (var textAsset in textAssets.Values)
        {
            Resources.UnloadAsset(textAsset);
        }

        textAssets.Clear();


        // textAsset
        SingleObject<ExternalData>.instance.rm.UnloadUnusedAssets();
    }
}
