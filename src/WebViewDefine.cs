/*
 * Declares web view enums, three callback delegate types, and WebViewMessage, a struct holding a
 * scheme, a path and a string dictionary.
 */
using System.Collections.Generic;

public enum UniWebViewOrientation
{
    Portrait = 0,
    LandScape = 1,
}

public delegate void WVEvaluatingJSFinish(string result);

public delegate void WVLoadComplete(bool success, string errorMessage);

public delegate void WVReceiveDelegate(WebViewMessage msg);

public struct WebViewMessage
{
    public string scheme;
    public string path;
    public Dictionary<string, string> args;
}
