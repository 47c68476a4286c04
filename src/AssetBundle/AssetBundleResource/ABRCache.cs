/*
 * Downloads into the cache every listed asset bundle that is marked for download but not yet
 * cached. Cache resets the phase to Start and runs a coroutine on the ABRManager singleton. The
 * coroutine scans the list in 20 ms slices, queues the missing entries, and totals their count and
 * size. A non-empty queue then leads to the CheckStrage disk check and the Download phase; an
 * empty queue leads straight to Finished. During Download, Update drives UpdateCacheTask each
 * frame, which starts new downloads below the concurrency ceiling and re-queues failures. When an
 * item with no auto retries left fails, the phase moves to NetworkError, waits for in-flight
 * downloads to drain, shows the dialog, and resumes Download after it closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace AssetBundleResource
{
	/// <summary>
	/// アセットバンドルの読み込み(キャッシュ含む)を管理するっぽいクラス.
	/// </summary>
	public class ABRCache : ABRBase
	{
		//============================================================================
		// 内部変数.
		//============================================================================
		// ダウンロードする予定のキャッシュリスト.
		protected readonly Queue<AssetBundleAssetData> downloadAssets = new Queue<AssetBundleAssetData>();
		// ダウンロードの処理をしているタスクリスト.
		protected readonly Queue<System.Collections.IEnumerator> downloadTasks = new Queue<System.Collections.IEnumerator>();

		//============================================================================
		// 外部関数.
		//============================================================================
		// コンストラクタ.
		public ABRCache()
		{
		}

		/// <summary>
		/// Only the Finished phase counts as done; StrageError and Retry keep Update returning
		/// false.
		/// </summary>
		protected override bool IsFinished()
		{
			return this.phase == Phase.Finished;
		}

		protected override void ChangePhase(Phase phase)
		{
			// Entry actions run only on an actual transition. To re-run the CheckStrage check, the
			// phase must first be moved elsewhere (StrageError does this).
			if (this.phase == phase)
			{
				return;
			}
			this.phase = phase;

			switch (phase)
			{
			case Phase.Idle:
				{
					break;
				}
			case Phase.Start:
				{
					// Each run starts at the maximum concurrency of 20, undoing reductions from a
					// previous run.
					multiDownloadMax = ABRCache.MULTI_DOWNLOAD_MAX;
					break;
				}
			case Phase.CheckStrage:
				{
					// GetInstallSize is a fixed 300 MiB. Free space must be at least max(0, 300
					// MiB − already cached bytes). For example, 100 MiB cached needs 200 MiB free,
					// and 400 MiB cached needs 0.
					long cacheSize = SingleObject<UserCaching.AssetBundleCaching>.instance.GetInstallSize();

					// すでにキャッシュされている容量を取る
					long cachedSize = UserCaching.AssetBundleCaching.GetCacheSize();

					// 空き容量確認
					if (DeviceOptions.getDiskSize(DeviceOptions.DriveType.Internal) < Mathf.Max(0, cacheSize - cachedSize))
					{
						// エラー.
						UserCaching.AssetBundleCaching.errorCode = UserCaching.AssetBundleCaching.ErrorCode.NoSpace;
						// ChangePhase calls itself here. StrageError's update later sends the
						// phase back to CheckStrage once the dialog has been closed.
						OpenNetworkError();
						ChangePhase(Phase.StrageError);
					}
					else
					{
						// With enough space, downloading begins; the actual work happens in
						// UpdatePhase.
						ChangePhase(Phase.Download);
					}
					break;
				}
			case Phase.StrageError:
				{
					break;
				}
			case Phase.Download:
				{
					break;
				}
			case Phase.NetworkError:
				{
					break;
				}
			case Phase.Retry:
				{
					break;
				}
			case Phase.Complete:
				{
					break;
				}
			case Phase.Finished:
				{
					break;
				}
			}
		}

		protected override void UpdatePhase()
		{
			// ローディング状態によって更新方法変更
			switch (phase)
			{
			case Phase.Idle:
				{
					break;
				}
			case Phase.Start:
				{
					break;
				}
			case Phase.CheckStrage:
				{
					break;
				}
			case Phase.StrageError:
				{
					// エラー画面が閉じられたら容量判定をやり直す
					if (IsOpenedNetworkError() == false)
					{
						// Moving from StrageError to CheckStrage is a real transition, so the disk
						// check runs again with fresh sizes.
						ChangePhase(Phase.CheckStrage);
					}
					break;
				}
			case Phase.Download:
				{
					// Each frame during Download, new downloads are started and queued tasks
					// advanced within a 20 ms slice.
					UpdateCacheTask();
					break;
				}
			case Phase.NetworkError:
				{
					// In NetworkError, UpdateCacheTask starts and advances nothing; it only checks
					// for completion. Downloads already handed to ABRManager run on until
					// downloadingWWWs empties.
					UpdateCacheTask();

					// ダウンロードがすべて終わったらネットワークエラーを出す.
					if (ABRManager.downloadingWWWs.Count <= 0)
					{
						OpenNetworkError();
						// Retry waits for the dialog to close. Failed items were already re-queued
						// by the failure callback.
						ChangePhase(Phase.Retry);
					}
					break;
				}
			case Phase.Retry:
				{
					if (IsOpenedNetworkError() == false)
					{
						// Back in Download, the re-queued items are picked up at the current,
						// possibly reduced, concurrency.
						ChangePhase(Phase.Download);
					}
					break;
				}
			case Phase.Complete:
				{
					break;
				}
			case Phase.Finished:
				{
					break;
				}
			}
		}

		public override int GetAssetBundleRemains()
		{
			// Counts items still queued, tasks not yet drained, and WWWs that ABRManager reports
			// in flight. Compared with assetBundleMax, this gives progress.
			return downloadAssets.Count + downloadTasks.Count + ABRManager.downloadingWWWs.Count;
		}

		/// <summary>
		/// 全てのアセットバンドルをキャッシュしたかを判定する
		/// </summary>
		/// <returns>全てキャッシュしたか</returns>
		/// <param name="assetBundleList">Asset bundle list.</param>
		public bool IsAllCached(List<AssetBundleAssetData> assetBundleList)
		{
			// Only entries that ABRManager marks for download are checked. An empty list, or one
			// with no such entries, returns true.
			foreach (var item in assetBundleList)
			{
				// ダウンロードする指定になっているか
				if (ABRManager.IsDownload(item))
				{
					// ダウンロード済みでない場合はすべてのキャッシュをまだできていない
					if (ABRManager.IsCached(item) == false)
					{
						// ダウンロードする必要がある
						return false;
					}
				}
			}

			// 問題なくダウンロード済みと判定した
			return true;
		}
		/// <summary>
		/// 全てのアセットバンドルをキャッシュしたかを判定する
		/// 重い可能性があるのでコルーチン版を追加.
		/// </summary>
		/// <returns>全てキャッシュしたか</returns>
		/// <param name="assetBundleList">Asset bundle list.</param>
		public IEnumerator IsAllCachedCoroutine(List<AssetBundleAssetData> assetBundleList, Action<bool> callback)
		{
			// Same check as IsAllCached, spread over frames. The scan stops at the first uncached
			// entry, and the callback is invoked exactly once, after the scan ends.
			bool isAllCached = true;
			bool isFinished = false;
			int index = 0;
			while (isFinished == false)
			{
				// 一定時間実行.
				float limitTime = Time.realtimeSinceStartup + DOWNLOAD_TASK_LIMIT_TIME;
				// Entries are checked for up to 20 ms of real time, then the coroutine yields.
				while (Time.realtimeSinceStartup < limitTime)
				{
					if (index >= assetBundleList.Count)
					{
						isFinished = true;
						break;
					}

					var item = assetBundleList[index];
					// ダウンロードする指定になっているか
					if (ABRManager.IsDownload(item))
					{
						// ダウンロード済みでない場合はすべてのキャッシュをまだできていない
						if (ABRManager.IsCached(item) == false)
						{
							// ダウンロードする必要がある
							isAllCached = false;
							isFinished = true;
							break;
						}
					}
					++index;
				}
				// 時間内に収まらなかったら、次フレームでループ再開する.
				if (isFinished == false)
				{
					// The loop resumes at the same index on the next frame.
					yield return null;
				}
			}
			// 問題なくダウンロード済みと判定した
			if (callback != null)
			{
				// The result arrives only through the callback; the coroutine itself yields no
				// value.
				callback(isAllCached);
			}
			yield break;
		}

		/// <summary>
		/// 指定したアセットバンドルをすべてキャッシュする.
		/// ダウンロードしたいキャッシュが無い場合はfalseで終了します.
		/// </summary>
		/// <param name="assetBundleList">ダウンロードするアセットバンドル情報リスト.</param>
		public void Cache(List<AssetBundleAssetData> assetBundleList, Action<bool> callback)
		{
			// Start is entered before the coroutine so multiDownloadMax is reset before any
			// download can begin.
			ChangePhase(Phase.Start);
			// ABRCache is not a MonoBehaviour, so the scan runs as a coroutine on the ABRManager
			// singleton.
			SingleObject<ABRManager>.instance.StartCoroutine(CacheCoroutine(assetBundleList, delegate (bool result)
			{
				// ダウンロードを始める.
				if (result)
				{
					// Something needs downloading: the CheckStrage entry action checks disk space
					// and moves on to Download or StrageError.
					ChangePhase(Phase.CheckStrage);
				}
				else
				{
					// Nothing to download, so the run ends at once and Update returns true.
					ChangePhase(Phase.Finished);
				}

				if (callback != null)
				{
					callback(result);
				}
			}));
		}

		/// <summary>
		/// 指定したアセットバンドルをすべてキャッシュする.
		/// ダウンロードしたいキャッシュが無い場合はfalseで終了します.
		/// </summary>
		/// <param name="assetBundleList">ダウンロードするアセットバンドル情報リスト.</param>
		private IEnumerator CacheCoroutine(List<AssetBundleAssetData> assetBundleList, Action<bool> callback)
		{
			// ネットワークエラー画面を出すコールバックを登録.
			ABRManager.AttachOpenNetworkError(OpenNetworkError);
			// ネットワークエラーを開いたかどうか観測するコールバックも登録.
			ABRManager.AttachIsOpenedNetworkError(IsOpenedNetworkError);

			// キャッシュリストを初期化する
			downloadAssets.Clear();
			// Both queues are cleared so leftovers from an earlier run don't mix with this list.
			downloadTasks.Clear();

			bool isFinished = false;
			int index = 0;
			// The total is a long, since summed bundle sizes can exceed the int range.
			long size = 0;
			while (isFinished == false)
			{
				// 一定時間実行.
				float limitTime = Time.realtimeSinceStartup + DOWNLOAD_TASK_LIMIT_TIME;
				while (Time.realtimeSinceStartup < limitTime)
				{
					if (index >= assetBundleList.Count)
					{
						isFinished = true;
						break;
					}

					var item = assetBundleList[index];
					// ダウンロードする指定になっているか
					if (ABRManager.IsDownload(item))
					{
						// ダウンロード済みでない場合はダウンロードする
						if (ABRManager.IsCached(item) == false)
						{
							downloadAssets.Enqueue(item);
							// For example, two missing bundles of 3 MB and 5 MB give size = 8 MB
							// and two queued items.
							size += item.size;
						}
					}
					++index;
				}
				// 時間内に収まらなかったら、次フレームでループ再開する.
				if (isFinished == false)
				{
					yield return null;
				}
			}

			// ダウンロードサイズを更新する
			assetBundleMax = downloadAssets.Count;
			// These totals are fixed before any download starts; retries re-queue items without
			// changing them.
			assetBundleSize = size;

			// 問題なくダウンロード始めたと判定した
			if (callback != null)
			{
				// False means nothing needs caching.
				callback(downloadAssets.Count > 0);
			}
			yield break;
		}

		/// <summary>
		/// ダウンロード中のタスクを更新する
		/// </summary>
		private void UpdateCacheTask()
		{
			// 同時ダウンロードは制限をかける.
			if (phase != Phase.NetworkError)
			{
				// Within a 20 ms slice, new downloads are started and the head task advanced,
				// repeating until time runs out.
				float limitTime = Time.realtimeSinceStartup + DOWNLOAD_TASK_LIMIT_TIME;
				while (Time.realtimeSinceStartup < limitTime)
				{
					// キャッシュリストに何かあって、ダウンロード待ちリストが最大でなかったらキャッシュ取得を始める.
					if (ABRManager.downloadingWWWs.Count + downloadTasks.Count < multiDownloadMax && downloadAssets.Count > 0)
					{
						// A download starts only while in-flight WWWs plus undrained tasks stay
						// below the ceiling. For example, with a ceiling of 20, 15 WWWs and 4
						// tasks give 19, so one more may start.
						AssetBundleAssetData req = downloadAssets.Dequeue();
						// No success callback is passed; completion shows up only through the
						// queues and ABRManager's counters emptying.
						System.Collections.IEnumerator task = CacheAssetBundle(
							req,
							null,
							delegate (AssetBundleAssetData x) {
								// An item whose auto_retry is 0 forces the NetworkError phase;
								// otherwise its count drops by one. In both cases it goes back to
								// the queue and the ceiling is lowered by 2.
								if (x.auto_retry <= 0)
								{
									ChangePhase(Phase.NetworkError);
								}
								else
								{
									// オートリトライ回数を減らす
									x.auto_retry = Mathf.Max(0, x.auto_retry - 1);
								}

								// 同時ダウンロード数を減らして、リトライ処理を入れる
								DecrementMultiDownloadMax();
								// The failed item goes to the back of the queue, so other pending
								// items are tried before it again.
								downloadAssets.Enqueue(x);
							});

						if (task != null)
						{
							downloadTasks.Enqueue(task);
						}
						else
						{
							DecrementMultiDownloadMax();

							// 次フレームでリトライする
							downloadAssets.Enqueue(req);
							break;
						}
					}

					// ダウンロードのAPI呼び出しだけ行う
					// すべてのダウンロード中の処理をするとCPU負荷が激しい
					if (downloadTasks.Count > 0)
					{
						// 先頭のタスクを更新する.
						if (downloadTasks.Peek().MoveNext() == false)
						{
							// Only the head task is advanced. Its first MoveNext starts
							// ABRManager's coroutine, which runs to its first yield, and returns
							// the Coroutine object. Because the task is stepped by hand rather
							// than by Unity, the next MoveNext does not wait for it and returns
							// false. The task is then dequeued, and the download itself is tracked
							// in downloadingWWWs.
							downloadTasks.Dequeue();
						}
					}
				}
			}

			// ダウンロード項目が無くなって、ダウンロード中もない＝すべて取り終わった.
			if (downloadAssets.Count == 0 && ABRManager.IsDownloading() == false && downloadTasks.Count == 0)
			{
				// Done only when nothing is queued, no task is pending, and ABRManager reports no
				// active download. Failures re-queue items, so a run does not finish while a
				// failed item is still waiting.
				ChangePhase(Phase.Finished);
			}
		}

		// キャッシュを取得も中継地点.
		private System.Collections.IEnumerator CacheAssetBundle(AssetBundleAssetData assetData, System.Action<AssetBundleAssetData> succeeded, System.Action<AssetBundleAssetData> failed)
		{
			// The iterator exists only to be stepped from downloadTasks; the real work belongs to
			// the ABRManager coroutine it starts.
			yield return SingleObject<ABRManager>.instance.StartCoroutine(SingleObject<ABRManager>.instance.CacheAssetBundle(assetData, succeeded, failed));
		}
	}
}
