using System.Collections;

public partial class SceneManager {

	/// <summary> 現在のシーンのキャッシュを T として返します (違う種類なら null).</summary>
	public T GetNowSceneCache<T>() where T : ManagerPageBase {
		return GetNowSceneCache() as T;
	}

	/// <summary> 次のシーンで使うリソースを読み込みます.</summary>
	/// <param name="_nextScene">次のシーン.</param>
	IEnumerator SceneLoadResourceData(TransitParam _nextScene) {
		switch (_nextScene.scene) {
			case "SceneMission":
				// ステージ選択のバナー画像をまとめる.
				yield return StartCoroutine(ed.rm.LoadBannerTextureCombiner());
				break;
			default:
				break;
		}
	}
}
