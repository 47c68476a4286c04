/*
 * Manages a page that shows a connection or storage error dialog before the common pages are
 * ready. Start waits for scene initialization, disables the input mask, registers the error page
 * and sets sm.isPreCommonPage. When the error page starts, it builds its window once, turns the
 * mask on and chooses a header and body. A storage shortage takes priority; otherwise the choice
 * follows the network status code. Clicking the dialog runs the stored retry callback, or moves to
 * PreCommon_None when no callback is set.
 */
using System.Collections;

using UnityEngine;
using Net;

public class PreCommonPageManager : ManagerPageBase
{
	[System.Serializable]
	public class DataPageNetworkError : CommonPageManager.DataPageDialogWindow
	{
		/// <summary>
		/// Set by Open or NextPage and read by OnClickErrorWindow. It is never cleared here, so it
		/// stays stored until it is replaced.
		/// </summary>
		public System.Action retryCallback = null;
	}
	
	[System.Serializable]
	public class PageNetworkError : PageBase
	{
		PreCommonPageManager.DataPageNetworkError pageNetworkError{ get { return pcpm.dataPageNetworkError; } }
			
		public PageNetworkError(ManagerPageBase mpb,Transform root) : base(mpb,root){}
		
		public override void Start()
		{
			base.Start();
			
			// Creates the dialog only the first time. Later openings reuse the same window.
			if(pageNetworkError.window == null){
				pageNetworkError.CreateWindow (pcpm.rootPageNetworkError, pcpm.OnClickErrorWindow);
			}
			pcpm.dataPageCommon.SystemColliderEnable (true);

			string header = string.Empty;
			string body = string.Empty;
			
			if (UserCaching.AssetBundleCaching.errorCode == UserCaching.AssetBundleCaching.ErrorCode.NoSpace)
			{
				// Integer division turns the install size into megabytes. For example, 52428800 /
				// 1024 / 1024 = 50, and any remainder is dropped.
				int size = SingleObject<UserCaching.AssetBundleCaching>.instance.GetInstallSize() / 1024 / 1024;
				if (SystemConfig.isJapanRom){
					header = "容量不足";
					body = string.Format("端末の空き容量が不足しています\nこのアプリは最大{0}MBの空き容量が必要です\n不要なデータを削除して、\n空き容量を確保してください", size);
				}else{
					header = "Not enough free space.";
					body = string.Format("There isn't enough free space on your device. This app requires a maximum of {0} MB free. Please delete any unnecessary data to free up more space.", size);
				}
			}
			else{
				switch((StatusCode)pcm.statusCode){
				case StatusCode.RequiredNewestVersion:
					if (SystemConfig.isJapanRom){
						header = "バージョンアップ";
						body = "新しいバージョンの\nアプリに更新して下さい。";
					}else{
						header = "Update Required";
						body = "A new version of the app is available.\nPlease update the app.";
					}
					break;
				case StatusCode.ChangeAppleJudgeEnv:
					if (SystemConfig.isJapanRom){
						header = "通信エラー";
						body = "Apple審査環境に切り替えて下さい。";
					}else{
						header = "Failed to Connect";
						body = "Please change to the Apple judge environment.";
					}
					break;
				case StatusCode.ServiceUnavailable:
					// During maintenance, the header and body come from the server response rather
					// than the built-in text.
					if(pcpm.nm.isMaintenance){
						Net.DialogData d = pcpm.nm.resData.dialog_message;
						header = d.header;
						body = d.body;
					}else if (SystemConfig.isJapanRom){
						header = "メンテナンス";
						body = "サービスメンテナンス中につき\n一時的に使用不可能です。";
					}else{
						header = "Failed to Connect";
						body = "Cannot connect to server.\nPlease check your network.";
					}
					break;
				default:
					if (SystemConfig.isJapanRom){
						header = "通信エラー";
						body = "サーバーと通信ができませんでした\n電波の良いところで再度お試しください";
					}else{
						header = "Failed to Connect";
						body = "Cannot connect to server.\nPlease check your network.";
					}
					break;
				}
			}
			// Resets the storage error so that a later error opening falls back to the status-code
			// messages.
			UserCaching.AssetBundleCaching.errorCode = UserCaching.AssetBundleCaching.ErrorCode.None;

			// Every built-in message has a header. Only a server-provided maintenance header that
			// is null or empty hides the window.
			pageNetworkError.window.enabled = !string.IsNullOrEmpty(header);
			pageNetworkError.SetState(header, body, "OK");
			pageNetworkError.UpdateUI();
		}

		/// <summary>
		/// Turns off the mask that Start enabled when leaving this page.
		/// </summary>
		public override void End()
		{
			pcpm.dataPageCommon.SystemColliderEnable (false);
		}
		
		public override void Update()
		{
			base.Update ();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (TransitMode.PreCommon_NetworkError == transitMode);
		}

		/// <summary>
		/// Stores the callback before transitioning. A null argument also clears any earlier
		/// callback.
		/// </summary>
		public void Open(System.Action _retryCallback = null)
		{
			pageNetworkError.retryCallback = _retryCallback;
			mpb.TransitPage (TransitMode.PreCommon_NetworkError);
		}
	}

	public DataPageNetworkError dataPageNetworkError;
	
	public Transform rootPageNetworkError;
	public PageNetworkError pageNetworkError;	
	
	[System.Serializable]
	public class DataPageCommon
	{
		public BoxCollider systemMask;
		public System.Action callback;

		/// <summary>
		/// Toggles only the systemMask collider. The mask must be assigned before this is called.
		/// </summary>
		public void SystemColliderEnable(bool _isEnable)
		{
			systemMask.enabled = _isEnable;
		}
	}
	public DataPageCommon dataPageCommon;
	
	IEnumerator Start()
	{
		while(!SceneManager.isInitialize){ yield return null; }
		// 初期状態ではシステムマスクを無効
		dataPageCommon.SystemColliderEnable (false);

		pages.AddPage(pageNetworkError = new PageNetworkError(this, rootPageNetworkError));

		// 事前共通の完了通知
		sm.isPreCommonPage = true;

		isReady = true;
	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Unlike Open, a null callback here leaves the previously stored callback in place.
	/// </summary>
	public void NextPage(TransitMode _mode, System.Action _retryCallback = null)
	{
		TransitPage(_mode);

		if (_retryCallback != null) {
			dataPageNetworkError.retryCallback = _retryCallback;
		}
	}

	public void OpenNone()
	{
        TransitPage(TransitMode.PreCommon_None);
	} 


	/// <summary>
	/// Retries when a callback is stored. Otherwise it closes the error page by moving to
	/// PreCommon_None.
	/// </summary>
	public void OnClickErrorWindow()
	{
		if( dataPageNetworkError.retryCallback != null ){
			dataPageNetworkError.retryCallback();
		}else{
			OpenNone();
		}
	}

}
