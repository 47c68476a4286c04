/*
 * Abstract base for the asset bundle loaders. A subclass implements a phase state machine through
 * ChangePhase and UpdatePhase, and the owner calls Update every frame until it reports the
 * Finished state. The base also holds the download concurrency ceiling, which subclasses reset and
 * shrink. A static flag lets only one network error dialog be open at a time. When the dialog
 * closes, its callback clears the error code, returns to the page transit mode captured when it
 * opened, and clears the flag, which subclasses poll to resume.
 */
using UnityEngine;

namespace AssetBundleResource
{
	/// <summary>
	/// アセットバンドルの読み込み(キャッシュ含む)を管理するっぽいクラス.
	/// </summary>
	public abstract class ABRBase
	{
		/// <summary>
		/// Upper and lower bounds for multiDownloadMax: a run starts at 20, and failures can lower
		/// it to no less than 10.
		/// </summary>
		protected const int MULTI_DOWNLOAD_MAX = 20;
		protected const int MULTI_DOWNLOAD_MIN = 10;
		/// <summary>
		/// Per-frame time slice in seconds: 1/50 = 0.02, or 20 ms of work before yielding.
		/// </summary>
		protected const float DOWNLOAD_TASK_LIMIT_TIME = 1f / 50f;
		/// <summary>
		/// Static, so one open dialog blocks further dialogs from every loader instance.
		/// </summary>
		protected static bool isOpenedNetworkError = false;
		/// <summary>
		/// A second time slice of 1/20 = 0.05 seconds (50 ms).
		/// </summary>
		protected const float DATALOAD_TASK_LIMIT_TIME = 1f / 20f;

		//============================================================================
		// 内部変数.
		//============================================================================
		protected enum Phase
		{
			Idle,			// 待機中.
			Start,			// 開始.
			CheckStrage,	// 容量判定.
			StrageError,	// 容量エラー.
			Download,		// ダウンロード処理中.
			NetworkError,	// ネットワークエラー.
			Retry,			// リトライ.
			Complete,		// 完了.
			Finished,		// 読み込み終了.
		}
		protected ABRBase.Phase phase;
		/// <summary>
		/// Static because the dialog callback runs later and must know which transit mode to return
		/// to.
		/// </summary>
		static TransitMode returnTransitMode;

		/// <summary>
		/// Current concurrency ceiling. DecrementMultiDownloadMax lowers it by 2 with a floor of
		/// MULTI_DOWNLOAD_MIN, so from 20 it goes 18, 16, 14, 12, 10 and then stays at 10.
		/// </summary>
		protected int multiDownloadMax;

		// アセットバンドル数.
		private int _assetBundleMax;
		public int assetBundleMax
		{
			get { return _assetBundleMax; }
			protected set { _assetBundleMax = value; }
		}
		private long _assetBundleSize;
		public long assetBundleSize
		{
			get { return _assetBundleSize; }
			protected set { _assetBundleSize = value; }
		}

		// 読み込みが終了したか.
		protected abstract bool IsFinished();

		protected abstract void ChangePhase(Phase phase);

		protected abstract void UpdatePhase();

		// 残りのアセットバンドル数.
		public abstract int GetAssetBundleRemains();



		//============================================================================
		// 外部関数.
		//============================================================================
		// コンストラクタ.
		protected ABRBase()
		{
		}

		/// <summary>
		/// 更新.
		/// </summary>
		public virtual bool Update()
		{
			// 状態による処理.
			UpdatePhase();

			// The phase is advanced first, so a transition to Finished made during this frame is
			// reported in the same call.
			return IsFinished();
		}

		/// <summary>
		/// 同時ダウンロード数を減らす.
		/// Cache及びDataの同期処理で使用する
		/// </summary>
		public void DecrementMultiDownloadMax()
		{
			// 最低数を下回ったら最低数にする
			multiDownloadMax = Mathf.Max(multiDownloadMax - 2, MULTI_DOWNLOAD_MIN);
		}

		// ネットワークエラーを開いたかどうか.
		public static bool IsOpenedNetworkError()
		{
			// Subclasses poll this to know when the user has dismissed the dialog.
			return ABRBase.isOpenedNetworkError;
		}
		/// <summary>
		/// ネットワークエラーを開く.
		/// </summary>
		public static void OpenNetworkError()
		{
			// Calls made while a dialog is already open do nothing, so repeated failures don't
			// stack dialogs.
			if (isOpenedNetworkError == false)
			{
				// The flag is set before the dialog opens, so any call made while opening it is
				// ignored.
				isOpenedNetworkError = true;

				// 通常画面、会社ロゴ画面のどちらか.
				if (SingleObject<CommonManager>.isInstance)
				{
					// CommonManager present means the normal screen, otherwise the pre-common
					// (logo) screen. The current transit mode is remembered so closing the dialog
					// can return to it.
					returnTransitMode = SingleObject<CommonManager>.instance.pageManager.transitMode;

					SingleObject<CommonManager>.instance.OpenNetwokError(
						delegate ()
					{
						// The None setter always overwrites, so this clears both Error and
						// NoSpace.
						UserCaching.AssetBundleCaching.errorCode = UserCaching.AssetBundleCaching.ErrorCode.None;
						SingleObject<CommonManager>.instance.pageManager.NextPage(returnTransitMode, null);

						// The flag is cleared last. Loaders waiting in StrageError or Retry resume
						// only after the page transition has been requested.
						isOpenedNetworkError = false;
					});
				}
				else
				{
					returnTransitMode = SingleObject<PreCommonManager>.instance.pageManager.transitMode;

					// Same flow as the CommonManager branch, using the PreCommonManager singleton
					// and its page manager.
					SingleObject<PreCommonManager>.instance.OpenNetwokError(
						0,
						delegate ()
					{
						UserCaching.AssetBundleCaching.errorCode = UserCaching.AssetBundleCaching.ErrorCode.None;
						SingleObject<PreCommonManager>.instance.pageManager.NextPage(returnTransitMode, null);

						isOpenedNetworkError = false;
					});
				}
			}
		}
	}
}
