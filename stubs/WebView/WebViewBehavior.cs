// Stand-in for Kogarasi's WebView plugin (Kogarasi.WebView): a web view that keeps its URL, margins and visibility and reports the load on the next frame.
using System;
using System.IO;
using UnityEngine;

namespace Kogarasi.WebView
{
	public interface IWebViewCallback
	{
		void onLoadStart(string url);
		void onLoadFinish(string url);
		void onLoadFail(string url);
	}

	public class WebViewBehavior : MonoBehaviour
	{
		IWebViewCallback callback;
		string pendingUrl;

		public string url { get; private set; }
		public bool visibility { get; private set; }
		public int marginLeft { get; private set; }
		public int marginTop { get; private set; }
		public int marginRight { get; private set; }
		public int marginBottom { get; private set; }

		public void setCallback(IWebViewCallback callback) { this.callback = callback; }

		/// <summary>Starts loading url; on the next frame the callback hears onLoadStart, then onLoadFinish (or onLoadFail for a URL that can't load).</summary>
		public void LoadURL(string url)
		{
			this.url = url;
			pendingUrl = url;
		}

		public void SetMargins(int left, int top, int right, int bottom)
		{
			marginLeft = left;
			marginTop = top;
			marginRight = right;
			marginBottom = bottom;
		}

		public void SetVisibility(bool visible) { visibility = visible; }

		void Update()
		{
			if (pendingUrl == null) return;
			string loading = pendingUrl;
			pendingUrl = null;
			if (callback == null) return;
			callback.onLoadStart(loading);
			if (CanLoad(loading)) callback.onLoadFinish(loading);
			else callback.onLoadFail(loading);
		}

		/// <summary>A web address loads; a file:// address loads when its file exists; anything else fails.</summary>
		static bool CanLoad(string address)
		{
			Uri uri;
			if (!Uri.TryCreate(address, UriKind.Absolute, out uri)) return false;
			if (uri.IsFile) return File.Exists(uri.LocalPath);
			return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
		}
	}
}
