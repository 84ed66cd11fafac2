/*
 * Defines the link item types and the abstract base that turns a link into a url payload and
 * parses it back. Serialize produces "<type><color><name>", and subclasses append a fourth
 * "<a|b|...>" group. CreateContent stores that string in url, and GetText wraps url and name in
 * NGUI url markup. Unserialize runs the reverse path: GetUrl extracts the payload from the markup,
 * UnserializeItemType reads the first group, CreateItem builds the subclass, and the subclass's
 * UnserializeContent parses the remaining groups.
 */
using System.Collections.Generic;


public enum UEEditItemType
{
    /// <summary>
    /// Invalide is the -1 sentinel. The other members count up from 0 in declaration order (Emotion
    /// 0 through Sacrifice 7), and that integer is written into the payload, so reordering members
    /// changes how stored links are read.
    /// </summary>
    Invalide = -1,

    /// <summary>
    /// 表情
    /// </summary>
    Emotion,

    /// <summary>
    /// 装备
    /// </summary>
    IvtrItem,

    /// <summary>
    /// 坐标
    /// </summary>
    InputCoord,

    /// <summary>
    /// 队伍坐标
    /// </summary>
    TeamCoord,

    AnnounceCoord,

    /// <summary>
    /// 语音
    /// </summary>
    Voice,

    /// <summary>
    /// 角色名
    /// </summary>
    PlayerName,
    

    /// <summary>
    /// 祭坛鼓舞
    /// </summary>
    Sacrifice
}
/// <summary>
/// 编辑框输入框链接项基类
/// </summary>
public abstract class UEEditItemBase
{
	public UEEditItemType EditType;
	protected string name;
	protected string url;
	protected string color;

	public UEEditItemBase(UEEditItemType type)
	{
		this.EditType = type;
	}

	public const string URL_FORMAT = "[url={0}][u]{1}[/u][/url]";
	/// <summary>
	/// Takes the last "[url=" and returns the text between it and the next "]", but only when a
	/// "[/url]" follows; otherwise it returns null. For example,
	/// "[url=&lt;1&gt;&lt;ff0000&gt;&lt;Sword&gt;&lt;2|5&gt;][u]x[/u][/url]" yields
	/// "&lt;1&gt;&lt;ff0000&gt;&lt;Sword&gt;&lt;2|5&gt;".
	/// </summary>
	public static string GetUrl(string text)
	{
		int index = text.LastIndexOf("[url=");
		if (index != -1)
		{
			index = index + 5;
			int endUrl = text.IndexOf("]", index);
			if (endUrl != -1)
			{
				int endHref = text.IndexOf("[/url]", endUrl);
				if (endHref != -1)
				{
					return text.Substring(index, endUrl - index);
				}
			}
		}
		return null;
	}


	/// <summary>
	/// Returns null for Invalide or for any integer that matches no case. Each subclass passes its
	/// own type to the base constructor.
	/// </summary>
	public static UEEditItemBase CreateItem(UEEditItemType type)
	{
		UEEditItemBase createItem = null;
		switch (type)
		{
			case UEEditItemType.IvtrItem:
				{
					createItem = new UELinkIvtrItem();
				}
				break;
			case UEEditItemType.Emotion:
				{
					createItem = new UEEmotionItem();
				}
				break;
			case UEEditItemType.InputCoord:
				{
					createItem = new UELinkInputCoord();
				}
				break;
			case UEEditItemType.TeamCoord:
				{
					createItem = new UELinkTeamCoord();
				}
				break;
			case UEEditItemType.AnnounceCoord:
				{
					createItem = new UELinkAnnounceCoord();
				}
				break;
			case UEEditItemType.Voice:
				{
					createItem = new UELinkVoice();
				}
				break;
			case UEEditItemType.PlayerName:
				{
					createItem = new UELinkPlayerName();
				}
				break;
			case UEEditItemType.Sacrifice:
				{
					createItem = new UESacrificeHelp();
				}
				break;
		}
		return createItem;
	}

	/// <summary>
	/// With isContent true, text is already the payload; otherwise the payload is pulled from url
	/// markup first.
	/// </summary>
	public static UEEditItemBase Unserialize(string text, bool isContent = false)
	{
		string content;
		if (isContent)
		{
			content = text;
		}
		else
		{
			content = GetUrl(text);
		}

		if (content == null)
		{
            BelraVex.UELogMan.LogError("parse link error, text = " + text, BelraVex.LoggerFile.LF_DEFAULT);
			return null;
		}

		// An out-of-range integer still parses, but CreateItem has no case for it and returns
		// null, so the method returns null as well.
		UEEditItemType type = UnserializeItemType(content);
		if (type == UEEditItemType.Invalide)
		{
			return null;
		}

		UEEditItemBase editItem = CreateItem(type);
		if (editItem != null)
		{
			editItem.UnserializeContent(content);
		}
		return editItem;
	}

	/// <summary>
	/// Only the first group is read. Text that is not numeric logs an error and gives Invalide, and
	/// an empty group list gives Invalide without logging. Any integer is cast without a range
	/// check.
	/// </summary>
	public static UEEditItemType UnserializeItemType(string content)
	{
		List<string> list = SplitContent(content);
		if (list != null && list.Count >= 1)
		{
			int typeInt = -1;
			if (!int.TryParse(list[0], out typeInt))
			{
                BelraVex.UELogMan.LogError("parse link error, content = " + content, BelraVex.LoggerFile.LF_DEFAULT);
                return UEEditItemType.Invalide;
			}

			return (UEEditItemType)typeInt;
		}

		return UEEditItemType.Invalide;
	}




	public abstract void DoLink();

	public virtual string Name { get { return name; } set { name = value; } }
	public virtual string Url { get { return url; } set { url = value; } }
	public virtual string Color { get { return color; } set { color = value; } }

	/// <summary>
	/// url is a snapshot of Serialize, so Name, Color and any subclass fields must be set before
	/// this call.
	/// </summary>
	public void CreateContent()
	{
		url = Serialize();
	}

	/// <summary>
	/// With a color, the name is wrapped as color + name + "[-]", which closes the NGUI color tag
	/// so the color does not spill past the link.
	/// </summary>
	public virtual string GetText()
	{
		if (string.IsNullOrEmpty(color))
		{
			return string.Format(URL_FORMAT, url, name);
		}
		else
		{
			return string.Format(URL_FORMAT, url, color + name + "[-]");
		}
	}

	/// <summary>
	/// Leading '[' and trailing ']' are trimmed so that the payload never carries those brackets,
	/// and UnserializeContent adds them back. For example, IvtrItem with color "[ff0000]" and name
	/// "[Sword]" gives "&lt;1&gt;&lt;ff0000&gt;&lt;Sword&gt;".
	/// </summary>
	public virtual string Serialize()
	{
		string color2 = string.Empty;
		if (!string.IsNullOrEmpty(color))
		{
			color2 = color.TrimStart(new char[] { '[' });
			color2 = color2.TrimEnd(new char[] { ']' });
		}

		string name2 = string.Empty;
		if (!string.IsNullOrEmpty(name))
		{
			name2 = name.TrimStart(new char[] { '[' });
			name2 = name2.TrimEnd(new char[] { ']' });
		}

		return string.Format("<{0}><{1}><{2}>", (int)EditType, color2, name2);
	}

	/// <summary>
	/// Splits on '&lt;', skips empty pieces and trims trailing '&gt;'. An empty group still
	/// survives as "": "&lt;1&gt;&lt;&gt;&lt;Sword&gt;" splits into "", "1&gt;", "&gt;" and
	/// "Sword&gt;", which gives "1", "" and "Sword", so group positions stay aligned. Values must
	/// not contain '&lt;' or '&gt;', or the groups shift.
	/// </summary>
	public static List<string> SplitContent(string content)
	{
		string[] strList = content.Split('<');
		List<string> resList = new List<string>();
		if (strList != null && strList.Length > 0)
		{
			for (int i = 0; i < strList.Length; i++)
			{
				if (!string.IsNullOrEmpty(strList[i]))
				{
					string res = strList[i].TrimEnd('>');
					resList.Add(res);
				}
			}
		}
		return resList;
	}

	/// <summary>
	/// With fewer than three groups, color and name are left unchanged. Non-empty values get their
	/// brackets back, so "ff0000" becomes "[ff0000]".
	/// </summary>
	public virtual void UnserializeContent(string content)
	{
		List<string> list = SplitContent(content);
		if (list.Count >= 3)
		{
			color = string.IsNullOrEmpty(list[1]) ? string.Empty : "[" + list[1] + "]";
			name = string.IsNullOrEmpty(list[2]) ? string.Empty : "[" + list[2] + "]";
		}
	}
}
