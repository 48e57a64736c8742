using UnityEngine;

/// <summary>
/// 会回调传递对象 UniWebView方法。
/// <title>UniWebView扩展类</title>
/// </summary>
public static class UniWebViewExtension {

    /// <summary>
    /// 会回调传递对象 UniWebView 的 Load 方法
    /// </summary>
	public static void Load2(this UniWebView webView, string url, bool skipEncoding = false) {
        webView.Load(url, skipEncoding);
	}

	/// <summary>
	/// 会回调传递对象 UniWebView 的 SetBackButtonEnabled 方法
	/// </summary>
	public static void SetBackButtonEnabled2(this UniWebView webView, bool enabled)
	{
		webView.SetBackButtonEnabled(enabled);
	}
	
	/// <summary>
	/// 会回调传递对象 UniWebView 的 SetShowSpinnerWhileLoading 方法
	/// </summary>
	public static void SetShowSpinnerWhileLoading2(this UniWebView webView, bool flag)
	{
        webView.SetShowSpinnerWhileLoading(flag);
	}

	/// <summary>
	/// 会回调传递对象 UniWebView 的 SetShowToolbar 方法
	/// </summary>
	public static void SetShowToolbar2(this UniWebView webView, bool show, bool animated = false, bool onTop = true, bool adjustInset = false)
	{
        // By default the toolbar sits on top, appears without animation and leaves the content
        // inset unchanged.
        webView.SetShowToolbar(show, animated, onTop, adjustInset);	
	}

	/// <summary>
	/// 会回调传递对象 UniWebView 的 Show 方法
	/// </summary>
	public static void Show2(this UniWebView webView)
	{
        // Always shows at once, with no fade and no edge transition; 0.4 seconds is still passed
        // as the duration, and no completion handler is given.
        webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}

}
