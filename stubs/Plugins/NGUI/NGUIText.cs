// Stand-in for NGUI: NGUIText, the label text helpers (markup symbols such as [ff0000], [-], [b], [url=...]).
using System.Collections.Generic;
using System.Text;

public static class NGUIText
{
	// The text without its markup symbols.
	public static string StripSymbols(string text)
	{
		return Strip(text, null);
	}

	// Strips the symbols; when urls is given, it receives, for each character kept, the link it lies in (or null).
	internal static string Strip(string text, List<string> urls)
	{
		if (text == null) return null;
		StringBuilder sb = new StringBuilder(text.Length);
		Stack<string> links = new Stack<string>();
		int i = 0;
		while (i < text.Length)
		{
			if (text[i] == '[')
			{
				int length = SymbolLength(text, i);
				if (length > 0)
				{
					string symbol = text.Substring(i + 1, length - 2);
					if (symbol.StartsWith("url=")) links.Push(symbol.Substring(4));
					else if (symbol == "/url" && links.Count > 0) links.Pop();
					i += length;
					continue;
				}
			}
			sb.Append(text[i]);
			if (urls != null) urls.Add(links.Count > 0 ? links.Peek() : null);
			++i;
		}
		return sb.ToString();
	}

	// Length of the symbol starting at text[index] ('['), or 0 when none starts there.
	static int SymbolLength(string text, int index)
	{
		int close = text.IndexOf(']', index + 1);
		if (close < 0) return 0;
		string s = text.Substring(index + 1, close - index - 1);
		switch (s)
		{
			case "-":
			case "b": case "/b":
			case "i": case "/i":
			case "u": case "/u":
			case "s": case "/s":
			case "c": case "/c":
			case "sub": case "/sub":
			case "sup": case "/sup":
			case "/url":
				return close - index + 1;
		}
		if (s.StartsWith("url=")) return close - index + 1;
		if ((s.Length == 6 || s.Length == 8) && IsHex(s)) return close - index + 1;
		return 0;
	}

	static bool IsHex(string s)
	{
		for (int i = 0; i < s.Length; ++i)
		{
			char c = s[i];
			bool hex = (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
			if (!hex) return false;
		}
		return true;
	}
}
