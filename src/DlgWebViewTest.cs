/*
 * Sets up the panel so its buttons drive a web view and everything the web view reports back is
 * logged. OnPostInit fills in a default page address, binds the load and script buttons, and
 * registers three web view callbacks. Each field is null-checked before use, so an unassigned
 * field turns its feature off instead of throwing.
 */
using UnityEngine;
using BelraVex;

/// <summary>
/// Test panel for loading a URL into a web view and calling page JavaScript. All results are
/// written to the error log.
/// </summary>
public class DlgWebViewTest : DlgPanel
{
    #region defines

    public UIInput   UrlInput;

    public DlgButton LoadBtn;

    public DlgButton CallJSBbtn;

    public DlgWebView WebView;


    #endregion

    #region public

    public override void OnPostInit()
    {
        base.OnPostInit();

        if (UrlInput != null) 
        {
            // Pre-fills a demo page address so Load works without typing.
            UrlInput.value = "http://uniwebview.onevcat.com/demo/index1-1.html";                                 
        }  
        
        if(LoadBtn!=null)
        {
            LoadBtn.SetOnClickCallback(this.OnLoadBtnClickHandler);         
        }
        
        if(CallJSBbtn!=null)
        {
            CallJSBbtn.SetOnClickCallback(this.OnCallJSBtnClickHandler);
        }
             
        if (WebView != null)
        {
            // These registrations route load, message and script results to the logging handlers
            // below.
            WebView.RegLoadComplete(OnLoadComplete);
            WebView.RegReceiveMessage(OnReceiveMessage);
            WebView.RegEvaluatingJSFinish(OnEvaluatingJSFinish);
        }
    }
    #endregion

    #region private

    private void OnLoadBtnClickHandler()
    {
        string url=string.Empty;
        if (UrlInput != null) 
        {
            url=UrlInput.value;
        }

        // An unassigned or empty input leaves url empty, so no page is opened.
        if (WebView != null && !string.IsNullOrEmpty(url))
        {
            WebView.OpenURL(url, true);        
        }
    }

    private void OnCallJSBtnClickHandler()
    {
        if (WebView != null)
        {
            // Calls the page function sample with the current frame delta as its argument.
            WebView.EvaluatingJavaScript("sample("+UnityEngine.Time.deltaTime+")");
        }
    }

    #endregion

    #region webview_callback

    private void OnLoadComplete(bool success, string errorMessage)
    {       
        // Logged at error level even when success is true.
        UELogMan.LogError("loadResult ="+success+"  erromessage="+errorMessage);
    }

    private void OnReceiveMessage(WebViewMessage msg)
    {
        UELogMan.LogError("receiveMessage path="+msg.path);
        UELogMan.LogError("receiveMessage scheme="+msg.scheme);

        string args=string.Empty;
        // Flattens the message arguments into one "[key:]k[value:]v" string for the log.
        var enumer=msg.args.GetEnumerator();
        // Pairs are joined with no separator, e.g. args {a:1, b:2} give
        // "[key:]a[value:]1[key:]b[value:]2".
        while(enumer.MoveNext())
        {
            args+="[key:]";
            args+=enumer.Current.Key;
            args+="[value:]";
            args+=enumer.Current.Value;
        }

        UELogMan.LogError("receiveMessage args="+args);
    }

    private void OnEvaluatingJSFinish(string result)
    {
        // The script result is logged as it arrives.
        UELogMan.LogError("OnEvaluationgJSFinish =="+result);
    }
    #endregion
}
