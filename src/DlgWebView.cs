/*
 * Hosts a UniWebView native web view inside a dialog. Awake finds the component on
 * WebViewGameObject or adds one. OpenURL fits the view to the screen area between two anchor
 * widgets, loads the URL and can show it at once. The Reg methods each store a single callback and
 * forward the matching web-view event to it. The native view is shown only while the dialog is
 * shown and either an immediate show was requested or a page has finished loading. Hide and
 * OnDestroy hide the native view.
 */
using UnityEngine;

public class DlgWebView : DlgObject
{
    public UIWidget viewTopLeft = null;
    public UIWidget viewBottomRight = null;
    public GameObject WebViewGameObject;

    private UniWebView WebView = null;
    private WVReceiveDelegate mReceiveCallBack;
    private WVLoadComplete mLoadCompleteCallBack;
    private WVEvaluatingJSFinish mEvaluationgJSFinishCallBack;
    /// <summary>
    /// Set on the first load completion and not cleared here, so later Show calls display the view.
    /// </summary>
    bool mLoadComplete = false;
    /// <summary>
    /// Taken from the last OpenURL call.
    /// </summary>
    private bool mShowImmediatly = false;

    protected override void  Awake()
    {
        base.Awake();

        if (WebViewGameObject != null)
        {
            WebView = WebViewGameObject.GetComponent<UniWebView>();
            if (WebView == null)
            {
                WebView = WebViewGameObject.AddComponent<UniWebView>();
            }
        }
    }

    protected override void Start()
    {
        base.Start();

    }

    public void RegReceiveMessage(WVReceiveDelegate receiveBack)
    {
        mReceiveCallBack = receiveBack;
        if (WebView != null)
        {
            // Removing the handler before adding it means repeated registration attaches it once.
            // A later call replaces the stored callback.
            WebView.OnReceivedMessage -= OnReceivedMessage;
            WebView.OnReceivedMessage += OnReceivedMessage;
        }
    }

    /// <summary>
    /// Copies scheme, path and args into a WebViewMessage. Nothing is forwarded when no callback is
    /// registered.
    /// </summary>
    private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        if (mReceiveCallBack != null)
        {
            WebViewMessage tempMsg;
            tempMsg = new WebViewMessage();
            tempMsg.scheme = message.scheme;
            tempMsg.path = message.path;
            tempMsg.args = message.args;
            mReceiveCallBack(tempMsg);
        }
    }

    public void RegLoadComplete(WVLoadComplete loadComplete)
    {
        mLoadCompleteCallBack = loadComplete;
        if (WebView != null)
        {
            WebView.OnLoadComplete -= OnLoadComplete;
            WebView.OnLoadComplete += OnLoadComplete;
        }
    }

    /// <summary>
    /// Runs whether or not the load succeeded. It forwards the result, marks the page as loaded and
    /// shows the view if the dialog is visible.
    /// </summary>
    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        BelraVex.UELogMan.LogMsg("OnLoadComplete success: " + success + " errorMessage: " + errorMessage, BelraVex.LoggerFile.LF_DEFAULT);
        if (mLoadCompleteCallBack != null)
        {
            mLoadCompleteCallBack(success, errorMessage);
        }
        mLoadComplete = true;
        if (IsShow())
        {
            webView.Show();
        }
    }

    public void RegEvaluatingJSFinish(WVEvaluatingJSFinish jsFinish)
    {
        mEvaluationgJSFinishCallBack = jsFinish;
        if (WebView != null)
        {
            WebView.OnEvalJavaScriptFinished -= OnEvaluatingJSFinish;
            WebView.OnEvalJavaScriptFinished += OnEvaluatingJSFinish;
        }
    }

    private void OnEvaluatingJSFinish(UniWebView webView, string result)
    {
        if (mEvaluationgJSFinishCallBack != null)
        {
            mEvaluationgJSFinishCallBack(result);
        }
    }

    public void OpenURL(string url,bool showImmediatly = true)
    {
        BelraVex.UELogMan.LogMsg("DlgWebView OpenURL : " + url + " showImmediatly: " + showImmediatly, BelraVex.LoggerFile.LF_DEFAULT);
        if (WebView != null)
        {
            SetWebViewWidget();
            WebView.url = url;
            // Auto-show is off, so visibility follows Show and OnLoadComplete.
            WebView.autoShowWhenLoadComplete = false;
            WebView.Load();
            mShowImmediatly = showImmediatly;
            if (mShowImmediatly)
            {
                WebView.Show();
            }
        }
    }

    public void EvaluatingJavaScript(string function)
    {
        if (WebView != null)
        {
            WebView.EvaluatingJavaScript(function);
        }
    }

    public void GoBack()
    {
        if (WebView != null)
        {
            WebView.GoBack();
        }
    }

    public void GoForward()
    {
        if (WebView != null)
        {
            WebView.GoForward();
        }
    }

    /// <summary>
    /// Converts pixel insets to points, passing false for the vertical edges and true for the
    /// horizontal ones.
    /// </summary>
    private void SetWebViewWidget()
    {
        int viewPortTop = 0;
        int viewPortLeft = 0;
        int viewPortBottom = 0;
        int viewPortRight = 0;
        GetWebViewInset(viewTopLeft, viewBottomRight, out viewPortTop, out viewPortLeft, out viewPortBottom, out viewPortRight);
        if (WebView != null)
        {
            BelraVex.UELogMan.LogMsg("SetWebViewWidget" + " top: " + viewPortTop + " left: " + viewPortLeft + " bottom: " + viewPortBottom + " right: " + viewPortRight, BelraVex.LoggerFile.LF_DEFAULT);
            WebView.insets = new UniWebViewEdgeInsets(UniWebViewHelper.ConvertPixelToPoint(viewPortTop, false), UniWebViewHelper.ConvertPixelToPoint(viewPortLeft, true), UniWebViewHelper.ConvertPixelToPoint(viewPortBottom, false), UniWebViewHelper.ConvertPixelToPoint(viewPortRight, true));
        }
    }

    
    /// <summary>
    /// Computes distances from the screen edges to the anchor widgets' centers. Screen y grows
    /// upward, so on a 1080-high screen a top-left center at y 900 gives top 180. On a 1920-wide
    /// screen a bottom-right center at x 1700 gives right 220. A missing widget leaves its two
    /// insets at 0.
    /// </summary>
    private void GetWebViewInset(UIWidget topLeftObj, UIWidget bottomRightObj,out int top,out int left,out int bottom,out int right)
    {
        top = 0;
        left = 0;
        bottom = 0;
        right = 0;
        Camera camera = DlgRoot.Instance.Camera2D;
        int screenHeigh = UniWebViewHelper.screenHeight;
        int screenWidth = UniWebViewHelper.screenWidth;
		BelraVex.UELogMan.LogMsg("GetWebViewInset begin : screenheigh: " + screenHeigh + " screenWidth: " + screenWidth, BelraVex.LoggerFile.LF_DEFAULT);
        if (topLeftObj != null)
        {
            Vector3 topLeftPos = camera.WorldToScreenPoint(topLeftObj.worldCenter);
            top = screenHeigh - (int)topLeftPos.y;
            left = Mathf.CeilToInt(topLeftPos.x);
            BelraVex.UELogMan.LogMsg("GetWebViewInset topLeftObj : tlpos: " + topLeftPos + " top: " + top + " left: " + left + " topleftobj: " + topLeftObj.transform.position + " wtoscreen: " + BelraVex.BelraVexRoot.UECamera.Camera.WorldToScreenPoint(topLeftObj.transform.position), BelraVex.LoggerFile.LF_DEFAULT);
        }

        if (bottomRightObj != null)
        {
            Vector3 bottomRightPos = camera.WorldToScreenPoint(bottomRightObj.worldCenter);
            bottom = Mathf.CeilToInt(bottomRightPos.y);
            right = screenWidth - (int)bottomRightPos.x;
            BelraVex.UELogMan.LogMsg("GetWebViewInset bottomRightObj : brpos: " + bottomRightPos + " bottom: " + bottom + " right: " + right + " bottomRightObj: " + bottomRightObj.transform.position +" wtoscreen: " + BelraVex.BelraVexRoot.UECamera.Camera.WorldToScreenPoint(bottomRightObj.transform.position), BelraVex.LoggerFile.LF_DEFAULT);
        }
    }

    public override void Hide()
    {
        base.Hide();
        if (WebView != null)
        {
            WebView.Hide();
        }
    }

    public override bool Show()
    {
        bool isSuccess = base.Show();
        if (WebView != null)
        {
            // Without an immediate show or a finished load, the native view stays hidden until
            // OnLoadComplete shows it.
            if (mShowImmediatly || mLoadComplete)
            {
                WebView.Show();
            }
        }

        return isSuccess;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (WebView != null)
        {
            // Hides the native view before removing the component and detaching the handlers.
            WebView.Hide();
            Destroy(WebView);
            WebView.OnReceivedMessage -= OnReceivedMessage;
            WebView.OnLoadComplete -= OnLoadComplete;
            WebView.OnEvalJavaScriptFinished -= OnEvaluatingJSFinish;
            WebView = null;
        }
    }

}
