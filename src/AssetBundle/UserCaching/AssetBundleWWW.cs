/*
 * Wraps one WWW download with its version hash, CRC, cache flag, success and failure callbacks,
 * and a stall timer. UpdateTime restarts a 30-second countdown whenever the WWW's progress value
 * changes, and otherwise subtracts the frame time. IsTimeout reports when the countdown has
 * reached exactly zero.
 */
using UnityEngine;
using System;

namespace UserCaching
{
	/// <summary>
	/// WWWを使用してアセットバンドルを読み込む処理.
	/// 2014-10-13
	/// </summary>
	public class AssetBundleWWW
	{
		/// <summary>
		/// Seconds without any progress change before a download counts as stalled.
		/// </summary>
		public static readonly float TIMEOUT = 30f;

		public WWW www;				///< WWW.
		public Hash128 hash;		///< バージョン.
		public uint crc;			///< CRC.
		public bool isCache;		///< キャッシュするか.
		private Action<AssetBundleWWW> succeeded;	///< 成功時Delegate.
		private Action<AssetBundleWWW> failed;	///< 失敗時Delegate.
		public float timeout;		///< 残り読み込み時間.
		public float progress;		///< 前回の進捗.

		/// <summary>
		/// No callbacks and isCache false, so Succeeded and Failed do nothing for this wrapper.
		/// </summary>
		public AssetBundleWWW(WWW www)
		{
			this.www = www;
			this.hash = Hash128.Parse(string.Empty);
			this.crc = 0;
			this.isCache = false;
			this.succeeded = null;
			this.failed = null;
			this.timeout = TIMEOUT;
			this.progress = 0f;
		}

		public AssetBundleWWW(WWW www, Hash128 hash, uint crc, bool isCache, Action<AssetBundleWWW> succeeded, Action<AssetBundleWWW> failed)
		{
			this.www = www;
			this.hash = hash;
			this.crc = crc;
			this.isCache = isCache;
			this.succeeded = succeeded;
			this.failed = failed;
			this.timeout = TIMEOUT;
			this.progress = 0f;
		}

		/// <summary>
		/// 成功処理.
		/// </summary>
		public void Succeeded()
		{
			if (succeeded != null)
			{
				succeeded(this);
			}
		}

		/// <summary>
		/// 失敗処理.
		/// </summary>
		public void Failed()
		{
			if (failed != null)
			{
				failed(this);
			}
		}

		/// <summary>
		/// 進捗停滞確認処理.
		/// </summary>
		public bool IsTimeout()
		{
			// Exact comparison works because UpdateTime clamps the countdown to exactly 0 instead
			// of letting it go negative.
			return object.Equals(0f, timeout);
		}

		/// <summary>
		/// 進捗停滞時間更新処理
		/// </summary>
		public void UpdateTime()
		{
			// Once the countdown reaches 0 it stays there, even if progress changes again later.
			if (timeout > 0f)
			{
				// ダウンロードの進捗が変わっているか確認して変化があったらタイムアウトをリセット.
				if (progress != www.progress)
				{
					progress = www.progress;
					// Any change in progress restarts the full 30 seconds. For example, progress
					// stuck at 0.4 for 30 seconds of frames drives the countdown to 0.
					timeout = TIMEOUT;
				}
				else
				{
					// 時間経過.
					timeout = Mathf.Max(0f, timeout - Time.deltaTime);
				}
			}
		}
	}
}
