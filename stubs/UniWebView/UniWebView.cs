// Stand-in for the UniWebView plug-in, a native web view (a renderer): it keeps its URL and whether
// it shows, and raises the load events at once. It uses the project's own UniWebViewEdgeInsets and
// UniWebViewMessage, so it builds into the game's assembly (src/Game.csproj includes this folder).
using UnityEngine;

public enum UniWebViewOrientation { Portrait, LandScape }

public class UniWebView : MonoBehaviour
{
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate void LoadBeginDelegate(UniWebView webView, string loadingUrl);
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
	public delegate UniWebViewEdgeInsets InsetsForScreenOrientationDelegate(UniWebView webView, UniWebViewOrientation orientation);

	public event ReceivedMessageDelegate OnReceivedMessage;
	public event LoadBeginDelegate OnLoadBegin;
	public event LoadCompleteDelegate OnLoadComplete;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
	public event InsetsForScreenOrientationDelegate InsetsForScreenOreitation;

	public string url { get; set; }
	public UniWebViewEdgeInsets insets { get; set; } = new UniWebViewEdgeInsets(0, 0, 0, 0);
	public bool backButtonEnable { get; set; } = true;
	/// <summary>Whether the web view shows.</summary>
	public bool shown { get; private set; }

	public void Load()
	{
		OnLoadBegin?.Invoke(this, url);
		OnLoadComplete?.Invoke(this, true, null);
	}
	public void Show() => shown = true;
	public void Hide() => shown = false;
	public void Stop() { }
	public void CleanCache() { }
	public void CleanCookie(string key = null) { }
	/// <summary>The user presses the device's back button.</summary>
	public bool Back() => OnWebViewShouldClose?.Invoke(this) ?? true;
}

/// <summary>The plug-in's demo script: it keeps the alerts it was asked to show in the web view.</summary>
public class UniWebDemo : MonoBehaviour
{
	public readonly System.Collections.Generic.List<string> alerts = new System.Collections.Generic.List<string>();
	public void ShowAlertInWebview(float time, bool first) => alerts.Add(time.ToString("0.0") + (first ? " first" : ""));
}
