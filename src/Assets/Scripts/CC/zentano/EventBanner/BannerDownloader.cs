/*
 * Downloads banner and background textures listed in the startup data, stores them by id in
 * ExternalData's dictionaries, then destroys its own GameObject. A LoadAll method resets state and
 * fills a pending map keyed by URL plus a FIFO queue. Each frame, Update moves up to five queued
 * entries into the in-flight list, steps the head DownloadBanner enumerator once, then checks for
 * completion. A failed request pauses new starts until in-flight requests drain, calls the retry
 * callback, and holds failed entries until RetryDownload re-queues them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BannerDownloader : SingleObject<BannerDownloader>
{
	/// <summary>
	/// Downloading starts new requests, RequestPause stops starting them until in-flight ones
	/// finish, and Pause waits for RetryDownload.
	/// </summary>
	private enum Phase
	{
		Downloading,
		RequestPause,
		Pause,
	}

	/// <summary>
	/// どのバナー画像を取得するかのデータ
	/// </summary>
	public class BannerData
	{
		public GameConfig.BannerType bannerType;
		/// <summary>
		/// Holds one of four Net types. The typed getters below cast it, so a getter must match the
		/// constructor used, or the cast throws InvalidCastException.
		/// </summary>
		private object data;

		public BannerData(GameConfig.BannerType _type, Net.BannerData bannerData)
		{
			bannerType = _type;
			data = bannerData;
		}
		public BannerData(Net.GashaFriendData gashaFriendData)
		{
			bannerType = GameConfig.BannerType.GashaFriend;
			data = gashaFriendData;
		}
		public BannerData(Net.GashaRareData gashaRareData)
		{
			bannerType = GameConfig.BannerType.GashaRare;
			data = gashaRareData;
		}
		public BannerData(Net.BackgroundData backgroundData)
		{
			bannerType = GameConfig.BannerType.HomeBg;
			data = backgroundData;
		}

		public Net.BannerData titleData { get { return (Net.BannerData)data; } }
		public Net.BannerData homeData { get { return (Net.BannerData)data; } }
		public Net.GashaFriendData gashaFriendData { get { return (Net.GashaFriendData)data; } }
		public Net.GashaRareData gashaRareData { get { return (Net.GashaRareData)data; } }
		public Net.BackgroundData homeBgData { get { return (Net.BackgroundData)data; } }
		/// <summary>
		/// Picks the URL field by bannerType, with HomeBg using background_img_url; this value is
		/// the key used in downloadBanners and downloadings.
		/// </summary>
		public string bannerImgUrl {
			get {
				switch (bannerType)
				{
				case GameConfig.BannerType.Title:	return titleData.banner_img_url;
				case GameConfig.BannerType.Home:	return homeData.banner_img_url;
				case GameConfig.BannerType.GashaFriend:	return gashaFriendData.banner_img_url;
				case GameConfig.BannerType.GashaRare:	return gashaRareData.banner_img_url;
				case GameConfig.BannerType.HomeBg:	return homeBgData.background_img_url;
				default:	return string.Empty;
				}
			}
		}
	}
	
	/// <summary>
	/// At most five URLs sit in downloadings at once; UpdateDownload only fills the free slots.
	/// </summary>
	private const int MULTI_DOWNLOAD_MAX  = 5;
	private const int REQUEST_PER_FRAME   = 5;

	private Phase phase = Phase.Downloading;

	private int retryCount = 0;

	/// <summary>
	/// An entry leaves this map only on success, so failed entries keep UpdateDestroy from firing.
	/// Two entries with the same URL share one key but are both enqueued.
	/// </summary>
	private Dictionary<string, BannerData> downloadBanners = new Dictionary<string, BannerData>();
	private Queue<BannerData> downloads = new Queue<BannerData>();

	private Queue<BannerData> retryDownloads = new Queue<BannerData>();
	/// <summary>
	/// URLs of requests started but not finished; each completion removes one occurrence.
	/// </summary>
	private List<string> downloadings = new List<string>();
	private Queue<IEnumerator> queues = new Queue<IEnumerator>();

	private System.Action downloadedCallback;
	private System.Action retryCallback;
	/// <summary>
	/// Seconds to hold off new requests after RetryDownload; decremented each frame while in
	/// Downloading.
	/// </summary>
	private float retryWaitTime = 0.0f;


	//-------------------------------------------------
	// member property
	//-------------------------------------------------
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }

	/// <summary>
	/// Counts distinct URLs not yet downloaded successfully.
	/// </summary>
	public int remainCount { get { return downloadBanners.Count; } }

	//-------------------------------------------------
	// function
	//-------------------------------------------------
	public void Start()
	{
	}

	public void End()
	{
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public void Update()
	{
		// The completion check runs last, so if a LoadAll call queued nothing, the first Update
		// calls downloadedCallback and destroys the object.
		UpdateDownload();
		UpdateConnect();
		UpdateDestroy();
	}

	private void ResetBannerDownloadStatus()
	{
		phase = BannerDownloader.Phase.Downloading;
		retryCount = 0;
		downloadedCallback = null;
		retryCallback = null;
		downloadBanners.Clear();
		downloads.Clear();
		retryDownloads.Clear();
		downloadings.Clear();
		queues.Clear();
	}

	/// <summary>
	/// ガチャバナーのダウンロード準備スタート
	/// </summary>
	private void LoadGashaFriendBanners()
	{
		// A null or empty source returns before Clear, so textures from an earlier load stay in
		// the dictionary; the other loaders behave the same way.
		if(nm.startUpData.m_gasha_friend == null || nm.startUpData.m_gasha_friend.Count < 1)
		{
			return;
		}
		ed.friendGashaBanners.Clear();
		foreach (Net.GashaFriendData data in nm.startUpData.m_gasha_friend.Values)
		{
			BannerData bannerData = new BannerData(data);
			// A repeated URL overwrites the earlier map entry while both entries stay in the
			// queue.
			downloadBanners[data.banner_img_url] = bannerData;
			downloads.Enqueue(bannerData);
		}
	}
	private void LoadGashaRareBanners()
	{
		if(nm.startUpData.m_gasha_rare == null || nm.startUpData.m_gasha_rare.Count < 1)
		{
			return;
		}
		ed.rareGashaBanners.Clear();
		foreach (Net.GashaRareData data in nm.startUpData.m_gasha_rare.Values)
		{
			BannerData bannerData = new BannerData(data);
			downloadBanners[data.banner_img_url] = bannerData;
			downloads.Enqueue(bannerData);
		}
	}
	
	/// <summary>
	/// タイトルバナーのダウンロード準備スタート
	/// </summary>
	private void LoadTitleBanners()
	{
		if(nm.startUpData.m_banner == null || nm.startUpData.m_banner.Count < 1)
		{
			return;
		}
		// Cleared whenever m_banner has entries, even if none of them has banner_division 1, in
		// which case nothing is queued.
		ed.titleBanners.Clear();
		foreach (Net.BannerData data in nm.startUpData.m_banner.Values)
		{
			// Only entries with banner_division 1 become Title requests; LoadHomeBanners takes
			// division 2.
			if (data.banner_division == 1)
			{
				BannerData bannerData = new BannerData(GameConfig.BannerType.Title, data);
				downloadBanners[data.banner_img_url] = bannerData;
				downloads.Enqueue(bannerData);
			}
		}
	}

	/// <summary>
	/// ホームバナーのダウンロード準備スタート
	/// </summary>
	private void LoadHomeBanners()
	{
		if(nm.startUpData.m_banner == null || nm.startUpData.m_banner.Count < 1)
		{
			return;
		}
		ed.homeBanners.Clear();
		foreach (Net.BannerData data in nm.startUpData.m_banner.Values)
		{
			if (data.banner_division == 2)
			{
				BannerData bannerData = new BannerData(GameConfig.BannerType.Home, data);
				downloadBanners[data.banner_img_url] = bannerData;
				downloads.Enqueue(bannerData);
			}
		}
	}
	private void LoadHomeBgs()
	{
		if(nm.startUpData.m_background == null || nm.startUpData.m_background.Count < 1)
		{
			return;
		}
		ed.homeBgs.Clear();
		foreach (Net.BackgroundData data in nm.startUpData.m_background.Values)
		{
			BannerData bannerData = new BannerData(data);
			downloadBanners[data.background_img_url] = bannerData;
			downloads.Enqueue(bannerData);
		}
	}

	//-------------------------------------------------
	// interface
	//-------------------------------------------------
	/// <summary>
	/// すべてのタイトルバナーのダウンロード準備スタート.
	/// </summary>
	public void LoadAllTitleBanners(System.Action downloadedCallback, System.Action retryCallback)
	{
		ResetBannerDownloadStatus();
		LoadTitleBanners();
		// Callbacks are stored after the reset, because the reset sets them to null.
		this.downloadedCallback = downloadedCallback;
		this.retryCallback = retryCallback;
	}

	/// <summary>
	/// すべてのホームバナーのダウンロード準備スタート.
	/// </summary>
	public void LoadAllHomeBanners(System.Action downloadedCallback, System.Action retryCallback)
	{
		ResetBannerDownloadStatus();
		LoadHomeBanners();
		// All four sources share one queue, so home banners start first, then friend gasha, rare
		// gasha and backgrounds.
		LoadGashaFriendBanners();
		LoadGashaRareBanners();
		LoadHomeBgs();
		this.downloadedCallback = downloadedCallback;
		this.retryCallback = retryCallback;
	}

	/// <summary>
	/// Sums raw entry counts, so every m_banner entry counts whatever its banner_division. Example:
	/// 3 division-1 and 2 division-2 banners plus 4 backgrounds give 9, while at most 6 are queued
	/// by LoadAllHomeBanners.
	/// </summary>
	public int GetAllHomeBannerCount()
	{
		int count = 0;
		if (nm.startUpData.m_banner != null)
		{
			count += nm.startUpData.m_banner.Count;
		}
		if (nm.startUpData.m_gasha_friend != null)
		{
			count += nm.startUpData.m_gasha_friend.Count;
		}
		if (nm.startUpData.m_gasha_rare != null)
		{
			count += nm.startUpData.m_gasha_rare.Count;
		}
		if (nm.startUpData.m_background != null)
		{
			count += nm.startUpData.m_background.Count;
		}
		return count;
	}

	/// <summary>
	/// ダウンロードを再開します.
	/// </summary>
	/// <param name="time">Time.</param>
	public void RetryDownload(float time = 0f)
	{
		// Acts only in Pause; a call during Downloading or RequestPause is ignored.
		if (phase == Phase.Pause)
		{
			while(retryDownloads.Count > 0)
			{
				// Failed entries go behind any entries never started, so FIFO order is kept.
				downloads.Enqueue(retryDownloads.Dequeue());
			}
			retryCount++;
			// Example: RetryDownload(2f) at 60 fps holds new starts for about 120 frames.
			retryWaitTime = time;
			phase = Phase.Downloading;
		}
	}

	/// <summary>
	/// 更新ダウンロード用.
	/// </summary>
	private void UpdateDownload()
	{
		switch (phase)
		{
		case Phase.Downloading:
			if (retryWaitTime > 0.0f)
			{
				retryWaitTime -= Time.deltaTime;
				return;
			}
			break;
		case Phase.RequestPause:
			// Waits for every in-flight request to report before pausing, so retryCallback runs
			// once per pause with all failures collected in retryDownloads. Queued entries not yet
			// started stay in downloads.
			if (downloadings.Count == 0)
			{
				phase = Phase.Pause;
				if (retryCallback != null)
				{
					retryCallback();
				}
			}
			return;
		case Phase.Pause:
			return;
		default:
			break;
		}

		if (downloadings.Count < MULTI_DOWNLOAD_MAX)
		{
			// Example: with 2 in flight, 3 slots are free, and up to 3 entries are dequeued, fewer
			// if the queue runs out.
			int remainTime = (MULTI_DOWNLOAD_MAX - downloadings.Count);
			while (remainTime > 0)
			{
				if (downloads.Count <= 0) {
					break;
				}
				//キューの先頭からDequeueする
				BannerData bannerData = downloads.Dequeue();
				// The URL is recorded before the enumerator runs, so the slot counts as used while
				// it waits in queues.
				downloadings.Add(bannerData.bannerImgUrl);
				Connect(DownloadBanner(bannerData));
				remainTime--;
			}
		}
	}

	/// <summary>
	/// バナー画像取得
	/// </summary>
	/// <returns>The banner.</returns>
	private IEnumerator DownloadBanner(BannerData bannerData)
	{
		/// ダウンロードに遅延を持たせる
		/// ダウンロードはfareの中で行われるのでフレーム単位の遅延でとりあえず設定
		yield return null;
		// The first step only yields. The next step calls StartCoroutine and yields its Coroutine,
		// which UpdateConnect does not wait on, so the third step ends the enumerator while the
		// HTTP request runs on its own. Example: five enumerators queued in one frame start their
		// requests on frames 2, 5, 8, 11 and 14.
		switch (bannerData.bannerType)
		{
		case GameConfig.BannerType.Title:
			// On success the texture is stored by banner_id unless that id exists, then the URL
			// leaves both the pending map and the in-flight list. On failure the phase becomes
			// RequestPause and the entry moves to retryDownloads while staying in downloadBanners.
			// The other cases do the same with their own dictionaries and ids.
			yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.titleData.banner_img_url,
				(Texture2D texture) => {
					//※サーバーから同一IDを複数返されるリスクを避ける為、IDの重複を避ける
					if (!ed.titleBanners.ContainsKey((uint)bannerData.titleData.banner_id)) {
						ed.titleBanners.Add((uint)bannerData.titleData.banner_id, texture);
					}
					downloadBanners.Remove(bannerData.titleData.banner_img_url);
					downloadings.Remove(bannerData.bannerImgUrl);
				},
				(string failedText) => {
					phase = Phase.RequestPause;
					downloadings.Remove(bannerData.bannerImgUrl);
					retryDownloads.Enqueue(bannerData);
				}
			));
			break;
			
		case GameConfig.BannerType.Home:
			yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.homeData.banner_img_url,
				(Texture2D texture) => {
					//※サーバーから同一IDを複数返されるリスクを避ける為、IDの重複を避ける
					if (!ed.homeBanners.ContainsKey((uint)bannerData.homeData.banner_id)) {
						ed.homeBanners.Add((uint)bannerData.homeData.banner_id, texture);
					}
					downloadBanners.Remove(bannerData.homeData.banner_img_url);
					downloadings.Remove(bannerData.bannerImgUrl);
				},
				(string failedText) => {
					phase = Phase.RequestPause;
					downloadings.Remove(bannerData.bannerImgUrl);
					retryDownloads.Enqueue(bannerData);
				}
			));
			break;
			
		case GameConfig.BannerType.GashaFriend:
			yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.gashaFriendData.banner_img_url,
				(Texture2D texture) => {
					//※サーバーから同一IDを複数返されるリスクを避ける為、IDの重複を避ける
					if (!ed.friendGashaBanners.ContainsKey((uint)bannerData.gashaFriendData.gasha_friend_id)) {
						ed.friendGashaBanners.Add((uint)bannerData.gashaFriendData.gasha_friend_id, texture);
					}
					downloadBanners.Remove(bannerData.gashaFriendData.banner_img_url);
					downloadings.Remove(bannerData.bannerImgUrl);
				},
				(string failedText) => {
					phase = Phase.RequestPause;
					downloadings.Remove(bannerData.bannerImgUrl);
					retryDownloads.Enqueue(bannerData);
				}
			));
			break;
			
		case GameConfig.BannerType.GashaRare:
			yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.gashaRareData.banner_img_url,
				(Texture2D texture) => {
					//※サーバーから同一IDを複数返されるリスクを避ける為、IDの重複を避ける
					if (!ed.rareGashaBanners.ContainsKey((uint)bannerData.gashaRareData.gasha_rare_id)) {
						ed.rareGashaBanners.Add((uint)bannerData.gashaRareData.gasha_rare_id, texture);
					}
					downloadBanners.Remove(bannerData.gashaRareData.banner_img_url);
					downloadings.Remove(bannerData.bannerImgUrl);
				},
				(string failedText) => {
					phase = Phase.RequestPause;
					downloadings.Remove(bannerData.bannerImgUrl);
					retryDownloads.Enqueue(bannerData);
				}
			));
			break;

		case GameConfig.BannerType.HomeBg:
			yield return StartCoroutine(nm.hc.HttpDownLoad(bannerData.homeBgData.background_img_url,
				(Texture2D texture) => {
					//※サーバーから同一IDを複数返されるリスクを避ける為、IDの重複を避ける
					if (!ed.homeBgs.ContainsKey((uint)bannerData.homeBgData.background_id)) {
						ed.homeBgs.Add((uint)bannerData.homeBgData.background_id, texture);
					}
					downloadBanners.Remove(bannerData.homeBgData.background_img_url);
					downloadings.Remove(bannerData.bannerImgUrl);
				},
				(string failedText) => {
					phase = Phase.RequestPause;
					downloadings.Remove(bannerData.bannerImgUrl);
					retryDownloads.Enqueue(bannerData);
				}
			));
			break;
		}
	}

	/// <summary>
	/// 待機処理に挿入.
	/// </summary>
	/// <param name="queue">Queue.</param>
	private void Connect(IEnumerator queue)
	{
		// Only enqueued; nothing runs until UpdateConnect steps it.
		queues.Enqueue(queue);
	}

	/// <summary>
	/// 待機処理実行
	/// </summary>
	private void UpdateConnect()
	{
		/// キュー内が空でない場合
		if (queues.Count != 0) 
		{
			/// 次のフレームへ.
			bool isNext = queues.Peek().MoveNext();

			/// 次のフレームへ行けなければデキュー.
			if (!isNext)
			{
				// Only the head is stepped, once per frame, so queued enumerators run strictly one
				// after another.
				queues.Dequeue();
			}
		}
	}


	/// <summary>
	/// 削除の実行
	/// </summary>
	void UpdateDestroy()
	{
		/// ダウンロード中に存在しない
		/// 未ダウンロードに存在しない
		if ((downloadings.Count == 0) && (downloadBanners.Count == 0))
		{
			// Fires once nothing is pending or in flight; the callback runs before Destroy and
			// sees the filled ExternalData dictionaries.
			if (downloadedCallback != null)
			{
				downloadedCallback();
			}
			Destroy(gameObject);
		}
	}
}
