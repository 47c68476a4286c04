/*
 * Relays web view load events to one-shot start and end actions and retries failed loads. OpenURL
 * stores the URL and margins so onLoadFail can reopen them up to the retry limit while the view is
 * open. After that limit, a failure is handled as a finish. CloseURL drops the pending start and
 * end actions and fires the close action once.
 */
using UnityEngine;
using Kogarasi.WebView;

public class WWebViewCallBack : IWebViewCallback
{

    private int m_retry;
    private int m_maxRetry;
    private bool m_open;
    private string m_url;
    private Vector2 m_pos;
    private Vector2 m_size;

    private System.Action m_startCallBack;
    private System.Action m_endCallBack;
    private System.Action m_closeCallBack;

	public WWebViewCallBack(System.Action startCallBack, System.Action endCallBack, System.Action closeCallBack, int retry = 3)
    {
        m_retry = 0;
        m_maxRetry = retry;
        m_open = true;
        m_startCallBack = startCallBack;
        m_endCallBack = endCallBack;
        m_closeCallBack = closeCallBack;
    }

	public void OpenURL(string url, Vector2 pos, Vector2 size)
	{
		m_url = url;
		m_pos = pos;
		m_size = size;

        SingleObject<WebViewManager>.instance.SetMarginsPosition((int)pos.x, (int)pos.y, (int)size.x, (int)size.y);
        SingleObject<WebViewManager>.instance.OpenURL(url, this );
	}

	public void SetMarginPosition(Vector2 pos,Vector2 size)
	{
		m_pos	= pos;
		m_size	= size;
		SingleObject<WebViewManager>.instance.SetMarginsPosition( (int)pos.x, (int)pos.y, (int)size.x, (int)size.y);
	}


	public void CloseURL()
    {
        DeviceOptions.closeSoftwareKeyboard();
        SingleObject<WebViewManager>.instance.Close();
        // Clearing m_open stops onLoadFail from reopening the URL after a close.
        m_open = false;
        m_startCallBack = null;
        m_endCallBack = null;
        if (m_closeCallBack != null)
        {
            m_closeCallBack();
            m_closeCallBack = null;
        }
    }


    public void onLoadStart(string url)
    {
        if (m_startCallBack != null)
        {
            m_startCallBack();
            m_startCallBack = null;
        }
    }
    public void onLoadFinish(string url)
    {
        // Any finished URL containing "close" shuts the view, but this path does not fire the
        // close action.
        if (url.IndexOf("close") != -1)
        {
            SingleObject<WebViewManager>.instance.Close();
        }
        if (m_endCallBack != null)
        {
            m_endCallBack();
            m_endCallBack = null;
        }
    }
    public void onLoadFail(string url)
    {
        // m_retry is never reset, so the limit covers the object's whole lifetime. With the
        // default of 3, the fourth failure falls through to onLoadFinish.
        if (m_retry < m_maxRetry && m_open)
        {
            m_retry++;
            OpenURL(m_url, m_pos, m_size);
        }
        else
        {
            onLoadFinish(url);
        }
    }

}
