// Stand-in for UniWebView (the native web view plug-in). There is no web view here: it keeps what
// is set on it, loads nothing, and reports each Load as failed through OnLoadComplete on the next
// frame (Update), as the plug-in reports a load when it ends. It runs no JavaScript and raises no
// message, so OnReceivedMessage and OnEvalJavaScriptFinished are never raised.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);

	public event ReceivedMessageDelegate OnReceivedMessage;
	public event LoadCompleteDelegate OnLoadComplete;
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;

	/// <summary>The page Load opens.</summary>
	public string url;

	/// <summary>Whether the view shows itself once a load completes.</summary>
	public bool autoShowWhenLoadComplete;

	/// <summary>The margins of the view.</summary>
	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

	private bool mShown;
	private bool mLoading;

	public void Load()
	{
		mLoading = true;
	}

	public void Show()
	{
		mShown = true;
	}

	public void Hide()
	{
		mShown = false;
	}

	/// <summary>No page was opened, so there is no page to go back to.</summary>
	public void GoBack()
	{
	}

	/// <summary>No page was opened, so there is no page to go forward to.</summary>
	public void GoForward()
	{
	}

	/// <summary>There is no page to run the script in.</summary>
	public void EvaluatingJavaScript(string javaScript)
	{
	}

	void Update()
	{
		if (!mLoading)
		{
			return;
		}
		mLoading = false;
		if (OnLoadComplete != null)
		{
			OnLoadComplete(this, false, "no web view on this platform: " + url);
		}
	}
}
