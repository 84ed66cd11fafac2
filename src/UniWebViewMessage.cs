using System.Collections.Generic;
using UnityEngine;

//! @brief Message structure used by UniWebView.
//! @details This structure represents a message received from URL scheme callback process.
public struct UniWebViewMessage {

	public UniWebViewMessage (string rawMessage) {
		this.rawMessage = rawMessage;
		var components = rawMessage.Split(new string[]{"://"}, System.StringSplitOptions.None);
		if (components.Length >= 2) {
			scheme = components[0];
			var left = string.Empty;
			for (int i = 1; i < components.Length; i++) {
				left += components[i];
			}
			// Only text before the first '?' is the path, and only text between the first and
			// second '?' is read as arguments.
			var body = left.Split("?"[0]);
			path = body[0];
			args = new Dictionary<string, string>();
			if (body.Length > 1) {
				var paramArray = body[1].Split("&"[0]);
				foreach (string param in paramArray) {
					var pair = param.Split("="[0]);
					// A parameter with no '=' is skipped. A repeated key keeps its last value, and
					// only the value is unescaped.
					if (pair.Length > 1) {
						args[pair[0]] = WWW.UnEscapeURL(pair[1]);
					}
				}
			}
		} else {
			// On this path scheme, path and args stay null.
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
		}
	}

	//! @brief The raw url string, without any parse.
	public string rawMessage { get; private set; }

	//! @brief The scheme part of the URL.
	public string scheme {get; private set;}

	//! @brief The path part of the URL.
	public string path {get; private set;}

	//! @brief All other keys and their values in passed URL.
	public Dictionary<string, string> args { get; private set;}
}
