/*
 * Handles mail replies and notices from the server. Each handler returns 1 when there is no
 * session, then casts the protocol to its reply type and updates the mail manager from UEGlobal.
 * It then refreshes or closes the related chat and mail dialogs and shows notices. A new-mail
 * notice triggers a full list request and adds a message-center entry, whose callback
 * NewMailCallback opens the mail panel. RegisterPrtclMail binds the handlers to their protocol
 * ids.
 */
using LANRAREL;
using UnityEngine;

public class UEPrtclMail
{
	public UEPrtclMail()
	{
	}

	private static int On_Protocol_GetMailList_Re(Protocol protocol)
	{
		UESession session = UEGlobal.GetSession();
		if (session == null)
		{
			return 1;
		}
		GetMailList_Re getMailList_Re = (GetMailList_Re)protocol;
		UEMailMan mailMan = UEGlobal.GetMailMan();
		if (mailMan != null)
		{
			mailMan.AddMailList(getMailList_Re.mail_list);
		}
		// Once the list is added, the auction filter dialog, if it exists, rechecks its auction
		// mail.
		DlgAuctionFilter dialog = UEGlobal.GetUIMan().GetDialog<DlgAuctionFilter>();
		if (dialog != null)
		{
			dialog.CheckAuctionMail();
		}
		return 0;
	}

	private static int On_Protocol_GetMail_Re(Protocol protocol)
	{
		UESession session = UEGlobal.GetSession();
		if (session == null)
		{
			return 1;
		}
		GetMail_Re getMail_Re = (GetMail_Re)protocol;
		if (UEGlobal.GetMailMan() != null)
		{
			UEGlobal.GetMailMan().AddMailDetail(getMail_Re.mail);
		}
		return 0;
	}

	private static int On_Protocol_GetMailAttach_Re(Protocol protocol)
	{
		UESession session = UEGlobal.GetSession();
		if (session == null)
		{
			return 1;
		}
		GetMailAttach_Re getMailAttach_Re = (GetMailAttach_Re)protocol;
		NET_ERROR nETERROR = (NET_ERROR)getMailAttach_Re.retcode;
		// A failed collection only shows the error and returns 1. On success, the mail is deleted
		// locally, DlgChatMail is opened if needed and refreshed, DlgSystemMail is closed and a
		// success notice appears.
		if (nETERROR != NET_ERROR.ERR_SUCCESS)
		{
			UEGlobal.NotifyNetError(nETERROR, false);
			return 1;
		}
		UEMailMan mailMan = UEGlobal.GetMailMan();
		if (mailMan != null)
		{
			mailMan.DeleteMail(getMailAttach_Re.mail_id);
			DlgChatMail dialog = UEGlobal.GetUIMan().OpenDialog<DlgChatMail>(false);
			if (dialog != null)
			{
				dialog.UpdateView();
			}
			DlgSystemMail dialog2 = UEGlobal.GetUIMan().GetDialog<DlgSystemMail>();
			if (dialog2 != null)
			{
				dialog2.Close();
			}
			UEGlobal.ShowNotify(UEGlobal.GetString("MAIL_GET_ATTACH_SUCCESS"), DlgTipMan.MessageType.ERROR, false);
			UEGrowthyMan.SendGrowthySocialEvent(GROWTHY_SOCIAL_RSN.RECEIVE_PRESENT, string.Empty);
		}
		return 0;
	}

	private static int On_Protocol_GetAllMailAttach_Re(Protocol protocol)
	{
		UESession session = UEGlobal.GetSession();
		if (session == null)
		{
			return 1;
		}
		GetAllMailAttach_Re getAllMailAttach_Re = (GetAllMailAttach_Re)protocol;
		// Retcode 0 and retcodes 307 through 309 all delete the listed mails and refresh
		// DlgChatMail; 0 then shows the success notice, and 307 to 309 show their net error. Any
		// other retcode returns 1 with no notice. Example: retcode 308 with ids [4, 9] deletes
		// mails 4 and 9, then reports error 308.
		if (getAllMailAttach_Re.retcode == 0 || (getAllMailAttach_Re.retcode >= 307 && getAllMailAttach_Re.retcode <= 309))
		{
			UEMailMan mailMan = UEGlobal.GetMailMan();
			if (mailMan != null && getAllMailAttach_Re.mail_ids.Count > 0)
			{
				for (int i = 0; i < getAllMailAttach_Re.mail_ids.Count; i++)
				{
					ushort mail_id = (ushort)getAllMailAttach_Re.mail_ids[i];
					mailMan.DeleteMail(mail_id);
				}
				DlgChatMail dialog = UEGlobal.GetUIMan().GetDialog<DlgChatMail>();
				if (dialog != null)
				{
					dialog.UpdateView();
				}
			}
			if (getAllMailAttach_Re.retcode == 0)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("MAIL_GET_ALL_ATTACH_SUCCESS"), DlgTipMan.MessageType.ERROR, false);
			}
			else
			{
				UEGlobal.NotifyNetError((NET_ERROR)getAllMailAttach_Re.retcode, false);
			}
		}
		else
		{
			return 1;
		}
		return 0;
	}

	private static int On_Protocol_AnnounceNewMail(Protocol protocol)
	{
		UESession session = UEGlobal.GetSession();
		if (session == null)
		{
			return 1;
		}
		AnnounceNewMail announceNewMail = (AnnounceNewMail)protocol;
		if (UEGlobal.GetMailMan() != null)
		{
			// The whole list is requested again rather than built from the announced ids, which
			// are used only for hint notices.
			UEGlobal.GetMailMan().RequestMailList();
		}
		// the new mail waits in the HUD's message center
		ShowCenterMsgMail();
		// Each id is looked up in the config id space. Only a SYSTEM_MAIL_CONFIG record with
		// non-empty hint text shows a notice.
		for (int i = 0; i < announceNewMail.mail_ids.Count; i++)
		{
			uint mailId = (ushort)announceNewMail.mail_ids[i];
			DATA_TYPE dt;
			SYSTEM_MAIL_CONFIG mailConfig = UEGlobal.GetDataMan().GetData(mailId, ID_SPACE.ID_SPACE_CONFIG, out dt) as SYSTEM_MAIL_CONFIG;
			if (mailConfig != null && dt == DATA_TYPE.DT_SYSTEM_MAIL_CONFIG)
			{
				string hintText = UEGlobal.GetDataMan().GetTextByID(mailConfig.hint_text_id);
				if (!string.IsNullOrEmpty(hintText))
				{
					UEGlobal.ShowNotify(hintText, DlgTipMan.MessageType.ERROR, false);
				}
			}
		}
		return 0;
	}

	public static void ShowCenterMsgMail()
	{
		UEMessageCenterMan messageCenter = UEGlobal.GetMessageCenter();
		if (messageCenter != null)
		{
			messageCenter.AddMessage(string.Empty, UEMessageCenterMan.MessageType.Mail, new UEMessageCenterMan.MessageDelegate(UEPrtclMail.NewMailCallback), null);
		}
	}

	/// <summary>
	/// Runs when the mail entry is chosen in the message center. If IsServerCentral() is true it
	/// only shows ARENA_FORBID. Otherwise it opens DlgChatMain on its mail tab, closes the normal
	/// and friend chat panels, then opens the mail panel.
	/// </summary>
	private static void NewMailCallback(bool b, object obj)
	{
		if (UEGlobal.IsServerCentral())
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
			return;
		}
		DlgChatMain dialog = UEGlobal.GetUIMan().OpenDialog<DlgChatMain>(false);
		if (dialog != null)
		{
			dialog.SelectMailTab(false);
		}
		UEGlobal.GetUIMan().CloseDialog<DlgChatNormal>();
		UEGlobal.GetUIMan().CloseDialog<DlgChatFriend>();
		UEGlobal.GetUIMan().OpenDialog<DlgChatMail>(false);
	}

	private static int On_Protocol_DeleteMail_Re(Protocol protocol)
	{
		UESession session = UEGlobal.GetSession();
		if (session == null)
		{
			return 1;
		}
		DeleteMail_Re deleteMail_Re = (DeleteMail_Re)protocol;
		// The local deletion and the dialog refresh both happen only when the mail manager exists.
		if (UEGlobal.GetMailMan() != null)
		{
			UEGlobal.GetMailMan().DeleteMail(deleteMail_Re.mail_id);
			DlgChatMail dialog = UEGlobal.GetUIMan().GetDialog<DlgChatMail>();
			if (dialog != null)
			{
				dialog.UpdateView();
			}
		}
		return 0;
	}

	private static int On_Protocol_PlayerSendMail_Re(Protocol protocol)
	{
		UESession session = UEGlobal.GetSession();
		if (session == null)
		{
			return 1;
		}
		PlayerSendMail_Re playerSendMail_Re = (PlayerSendMail_Re)protocol;
		NET_ERROR nETERROR = (NET_ERROR)playerSendMail_Re.retcode;
		if (nETERROR != NET_ERROR.ERR_SUCCESS)
		{
			UEGlobal.NotifyNetError(nETERROR, false);
			return 1;
		}
		if (UEGlobal.GetMailMan() != null)
		{
			DlgMailEdit dialog = UEGlobal.GetUIMan().GetDialog<DlgMailEdit>();
			if (dialog != null)
			{
				dialog.Close();
			}
			UEGlobal.ShowNotify(UEGlobal.GetString("MAIL_SEND_SUCCESS"), DlgTipMan.MessageType.ERROR, false);
			// The send-present statistic fires only when an attachment was included, that is when
			// attach_obj_pos is not -1 and attach_obj_num is not 0.
			if (playerSendMail_Re.attach_obj_pos != -1 && playerSendMail_Re.attach_obj_num != 0)
			{
				UEGrowthyMan.SendGrowthySocialEvent(GROWTHY_SOCIAL_RSN.SEND_PRESENT, playerSendMail_Re.receiver.ToString());
			}
		}
		return 0;
	}

	public static void RegisterPrtclMail(ProtocolHandler handler)
	{
		if (handler == null)
		{
			return;
		}
		// Every mail handler passes 2 as the last HandlerStub argument.
		handler.RegisterHandler(403, new HandlerStub(new PrtclHandler(UEPrtclMail.On_Protocol_GetMailList_Re), 2));
		handler.RegisterHandler(405, new HandlerStub(new PrtclHandler(UEPrtclMail.On_Protocol_GetMail_Re), 2));
		handler.RegisterHandler(407, new HandlerStub(new PrtclHandler(UEPrtclMail.On_Protocol_GetMailAttach_Re), 2));
		handler.RegisterHandler(401, new HandlerStub(new PrtclHandler(UEPrtclMail.On_Protocol_AnnounceNewMail), 2));
		handler.RegisterHandler(409, new HandlerStub(new PrtclHandler(UEPrtclMail.On_Protocol_DeleteMail_Re), 2));
		handler.RegisterHandler(425, new HandlerStub(new PrtclHandler(UEPrtclMail.On_Protocol_GetAllMailAttach_Re), 2));
		handler.RegisterHandler(413, new HandlerStub(new PrtclHandler(UEPrtclMail.On_Protocol_PlayerSendMail_Re), 2));
	}
}
