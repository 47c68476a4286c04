/*
 * Wraps one WebViewBehavior on this object, which survives scene loads and stays hidden until a
 * page is opened. Each load through OpenURL, LoadURL or OpenWebView adds the URL to a history
 * list. IsBackWebPage pops that list to reload the previous page, and Close hides the view, drops
 * the callback and clears the history.
 */
using System.Collections.Generic;
using UnityEngine;
using Kogarasi.WebView;

/// <summary>
/// WebView(Kogarasi.WebView)の表示位置・読み込み・開閉を管理するクラス
/// </summary>
public class WebViewManager : SingleObject<WebViewManager>
{
	private WebViewBehavior webView;

	/// <summary>
	/// 開いてから読み込んだページの履歴(戻る用)
	/// </summary>
	private List<string> history = new List<string>();

	/// <summary>
	/// シーンをまたいで使うWebViewを生成する
	/// </summary>
	public static void Create()
	{
		SetInstance();
		DontDestroyOnLoad(instance.gameObject);
	}

	void Awake()
	{
		webView = gameObject.AddComponent<WebViewBehavior>();
		webView.SetVisibility(false);
	}

	/// <summary>
	/// 表示位置(左上の座標とサイズ)を画面端からの余白にして設定する
	/// </summary>
	public void SetMarginsPosition(int x, int y, int width, int height)
	{
		// Turns a rectangle into margins from each screen edge; e.g. x 10 and width 300 on a
		// 1080-wide screen give a right margin of 770.
		webView.SetMargins(x, y, Screen.width - (x + width), Screen.height - (y + height));
	}

	/// <summary>
	/// 読み込みの結果を受け取るコールバックを付けてURLを開く
	/// </summary>
	public void OpenURL(string url, IWebViewCallback callback)
	{
		webView.setCallback(callback);
		Load(url);
		webView.SetVisibility(true);
	}

	/// <summary>
	/// 表示する前にURLを読み込んでおく
	/// </summary>
	public void LoadURL(string url)
	{
		Load(url);
	}

	private void Load(string url)
	{
		history.Add(url);
		webView.LoadURL(url);
	}

	/// <summary>
	/// 指定サイズ・位置でWebViewを表示する(読み込み済みでないURLは読み込む)
	/// </summary>
	public void OpenWebView(string url, int width, int height, int x, int y)
	{
		SetMarginsPosition(x, y, width, height);
		// Skipped when that URL is already showing, so it is not added to the history twice.
		if (webView.url != url)
		{
			Load(url);
		}
		webView.SetVisibility(true);
	}

	/// <summary>
	/// 前のページがあればそこへ戻って表示し直す(なければfalse)
	/// </summary>
	public bool IsBackWebPage(int width, int height, int x, int y)
	{
		// Going back needs a current page plus at least one before it.
		if (history.Count < 2)
		{
			return false;
		}
		history.RemoveAt(history.Count - 1);
		string back = history[history.Count - 1];
		SetMarginsPosition(x, y, width, height);
		// Loads directly rather than through Load, so going back doesn't push the page again.
		webView.LoadURL(back);
		webView.SetVisibility(true);
		return true;
	}

	public void Close()
	{
		webView.SetVisibility(false);
		webView.setCallback(null);
		history.Clear();
	}
}
