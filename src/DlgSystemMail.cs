/*
 * Shows one system mail in detail: its title, body, sender, resource rewards and item attachments.
 * It also has buttons to take attachments, delete, reply, step to neighbouring mails and, for
 * marriage invitations, travel. UpdateView is the entry point: it stores the mail in mMailInfo,
 * rebuilds mResList from the positive reward fields, and sizes both grids, whose cell callbacks
 * read mMailInfo and mResList back by index. OnInit wires the buttons and calls UpdateView(null)
 * so the dialog starts empty; the handlers that read mMailInfo.header expect a mail to have been
 * set since then.
 */
using LANRAREL;
using LANRAREL.Rpcdata;
using System;
using System.Collections.Generic;
using UnityEngine;

/*
  筛选过的系统邮件格式统一，详情界面可供现实以便阅读和提取附件
*/

public class DlgSystemMail : DlgPanel
{
	private enum ResType
	{
		Money,
		Exp,
		BindCash,
		Cash,
		Reputation
	}

	public UILabel TitleLabel;

	public DlgScrollTextView ContentLabel;

	public UILabel SenderLabel;

	public DlgButton PreBtn;

	public DlgButton NextBtn;

	public DlgButton GetAttachBtn;

	public DlgButton DeleteBtn;

	public DlgButton ReplyBtn;

	public DlgContainer AttachRoot;

	public DlgGridView ResGridView;

	public DlgGridView ItemGridView;

	public GameObject[] SendMarkObjs;

	public GameObject[] TitleMarkObjs;

	/// <summary>
	/// 婚恋邀请信显示
	/// </summary>
	public GameObject MarryInfoRoot;
	public GameObject NormalInfoRoot;

	public GameObject MarryBgRoot;
	public GameObject MarryBgLow;
	public GameObject MarryBgHight;
	public GameObject NormalBgRoot;

	/// <summary>
	/// 婚恋前往按钮
	/// </summary>
	public DlgButton MarryBtn;

	/// <summary>
	/// 显示邮件的扩展信息
	/// </summary>
	private UEMailMan.MailInfo mMailInfo = null;

	/// <summary>
	/// Rebuilt on every non-null UpdateView. OnCreateResCell turns a grid index into a key by its
	/// position in this dictionary's key list.
	/// </summary>
	private Dictionary<DlgSystemMail.ResType, long> mResList = new Dictionary<DlgSystemMail.ResType, long>();

	public override void OnInit()
	{
		base.OnInit();

		GetAttachBtn.SetOnClickCallback(GetAttachBtnOnClick);
		DeleteBtn.SetOnClickCallback(DeleteBtnOnClick);
		PreBtn.SetOnClickCallback(PreviousBtnOnClick);
		NextBtn.SetOnClickCallback(NextBtnOnClick);
        if (MarryBtn != null)
        {
            MarryBtn.SetOnClickCallback(OnMarryClick);
        }
		if (ReplyBtn != null)
		{
			ReplyBtn.SetOnClickCallback(ReplyBtnOnClick);
		}
		UpdateView(null);
	}

	private void GetAttachBtnOnClick()
	{
		UEMailMan mailMan = UEGlobal.GetMailMan();
		if (mailMan != null)
		{
			mailMan.RequestMailAttach(mMailInfo.header.id);
		}
	}

	private void DeleteBtnOnClick()
	{
		Close();
		UEMailMan mailMan = UEGlobal.GetMailMan();
		if (mailMan != null)
		{
			mailMan.RequestDeleteMail(mMailInfo.header.id);
		}
	}

	//通过数据刷新整个界面
	public void UpdateView(UEMailMan.MailInfo mailInfo)
	{
		mMailInfo = mailInfo;
		if (mMailInfo == null)
		{
			TitleLabel.text = string.Empty;
			if (SenderLabel != null)
			{
				SenderLabel.text = string.Empty;
			}
			// With no mail, both grids get zero cells and the action buttons are hidden.
			// ShowSenderMark(-1) then hides every sender and title mark, because -1 is out of
			// range and no marriage mail is set.
			ResGridView.Init(0, OnCreateResCell, null);
			ResGridView.UpdateView(-1);
			ItemGridView.Init(0, OnCreateItemCell, OnSelectItemCell);
			ItemGridView.UpdateView(-1);
			if (GetAttachBtn != null)
			{
				GetAttachBtn.Show(false);
			}
			if (DeleteBtn != null)
			{
				DeleteBtn.Show(false);
			}
			if (ReplyBtn != null)
			{
				ReplyBtn.Show(false);
			}
			ShowSenderMark(-1);
		}
		else
		{
            TitleLabel.text = mailInfo.GetTitle();
            if (ContentLabel != null)
            {
                ContentLabel.SetText(mailInfo.GetContext());
            }

			if (SenderLabel != null)
			{
				SenderLabel.text = mailInfo.GetSenderName();
			}
			mResList.Clear();
			// Only positive fields are added. For example, money 500 and cash 0 give one Money
			// entry and no Cash entry.
			if (mailInfo.detail.attach_money > 0L)
			{
				mResList.Add(DlgSystemMail.ResType.Money, mailInfo.detail.attach_money);
			}
			if (mailInfo.detail.attach_exp > 0L)
			{
				// attach_exp is shared by two kinds: the reputation flag wins over the exp flag,
				// and with neither flag set the value is dropped.
				if ((mailInfo.header.attribute & MAIL_ATTRIBUTE.ATTACH_REPUTATION) > 0)
				{
					mResList.Add(DlgSystemMail.ResType.Reputation, mailInfo.detail.attach_exp);
				}
				else if ((mailInfo.header.attribute & MAIL_ATTRIBUTE.ATTACH_EXP) > 0)
				{//只能二者选一
					mResList.Add(DlgSystemMail.ResType.Exp, mailInfo.detail.attach_exp);
				}
			}
			if (mailInfo.detail.attach_bind_cash > 0L)
			{
				mResList.Add(DlgSystemMail.ResType.BindCash, mailInfo.detail.attach_bind_cash);
			}
			if (mailInfo.detail.attach_cash > 0L)
			{
				mResList.Add(DlgSystemMail.ResType.Cash, mailInfo.detail.attach_cash);
			}
			ResGridView.Init(mResList.Count, OnCreateResCell, null);
			ResGridView.UpdateView(-1);
			ItemGridView.Init(mailInfo.detail.attach_objs.Count, OnCreateItemCell, OnSelectItemCell);
			ItemGridView.UpdateView(-1);
			if (GetAttachBtn != null)
			{
				// Taking attachments and deleting are offered in turn: while HasAttach is true
				// only the take button shows, and after that only delete.
				GetAttachBtn.Show(mailInfo.HasAttach());
			}
			if (DeleteBtn != null)
			{
				DeleteBtn.Show(!mailInfo.HasAttach());
			}
			if (ReplyBtn != null)
			{
				// Reply shows only for sender_type 0, which also selects mark index 0 in
				// ShowSenderMark.
				ReplyBtn.Show(mailInfo.header.sender_type == 0);
			}
			ShowSenderMark(mailInfo.header.sender_type);
		}
	}

	private void ShowSenderMark(int senderType)
	{
		bool isMarry = (mMailInfo != null) && mMailInfo.IsMarryInvitation();

		if (MarryInfoRoot != null)
			MarryInfoRoot.SetActive(isMarry);
		if (NormalInfoRoot != null)
			NormalInfoRoot.SetActive(!isMarry);

		if (MarryBgRoot != null)
			MarryBgRoot.SetActive(isMarry);
		if (NormalBgRoot != null)
			NormalBgRoot.SetActive(!isMarry);

        if (isMarry && mMailInfo!=null && mMailInfo.header != null)
        {
            // The background level comes from the title parsed as an integer. A title of 0, or one
            // that fails to parse, shows the low background; 1 shows the high one; any other
            // number hides both.
            string title = UEDataUtil.UnmarshalString(mMailInfo.header.title);
            int level = 0;
            int.TryParse(title, out level);

            if (MarryBgLow != null)
                MarryBgLow.SetActive(level == 0);

            if (MarryBgHight != null)
                MarryBgHight.SetActive(level == 1);
        }

		if (SendMarkObjs != null)
		{
			// Each pass hides entry i and then activates the chosen mark, so by the end only the
			// chosen index stays on. A marriage mail uses index 4 whatever its sender type. The
			// title marks below follow the same rule.
			for (int i = 0; i < this.SendMarkObjs.Length; i++)
			{
				if (this.SendMarkObjs[i] != null)
				{
					this.SendMarkObjs[i].SetActive(false);
				}
				int markIndex = senderType;
				if (isMarry)
				{
					markIndex = 4;
				}
				if (markIndex >= 0 && markIndex < this.SendMarkObjs.Length && this.SendMarkObjs[markIndex] != null)
				{
					this.SendMarkObjs[markIndex].SetActive(true);
				}
			}
		}
		if (TitleMarkObjs != null)
		{
			for (int j = 0; j < this.TitleMarkObjs.Length; j++)
			{
				if (this.TitleMarkObjs[j] != null)
				{
					this.TitleMarkObjs[j].SetActive(false);
				}
				int markIndex = senderType;
				if (isMarry)
				{
					markIndex = 4;
				}
				if (markIndex >= 0 && markIndex < this.TitleMarkObjs.Length && this.TitleMarkObjs[markIndex] != null)
				{
					this.TitleMarkObjs[markIndex].SetActive(true);
				}
			}
		}
	}

	private void OnCreateItemCell(DlgGridCell cell, int index)
	{
		RoleItem roleItem = mMailInfo.detail.attach_objs[index] as RoleItem;
		// The item is built from its id, expiry, count and data buffer. It is marked bound when
		// proctype has the 16 flag set, and then placed in the cell.
		UEIvtrItem item = UEIvtrItem.CreateItem((uint)roleItem.id, (uint)roleItem.expire_date, roleItem.total_count, roleItem.data.buffer);
		if (roleItem != null && item != null)
		{
			if ((roleItem.proctype & 16) != 0)
			{
				item.SetBind(true);
			}
			DlgInventoryItem component = cell.GetComponent<DlgInventoryItem>();
			if (component != null)
			{
				component.SetItem(item, -1);
			}
		}
	}

	private void OnSelectItemCell(DlgGridCell cell, int index)
	{
		RoleItem roleInfo = mMailInfo.detail.attach_objs[index] as RoleItem;
		UEIvtrItem item = UEIvtrItem.CreateItem((uint)roleInfo.id, (uint)roleInfo.expire_date, roleInfo.total_count, roleInfo.data.buffer);
		UIUtility.ShowIvtrItemHover(item, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
	}

	private void OnCreateResCell(DlgGridCell cell, int index)
	{
		// The key list is rebuilt for every cell, so index i picks the i-th key in the
		// dictionary's enumeration.
		List<ResType> list = new List<ResType>(this.mResList.Keys);
		DlgSystemMail.ResType key = list[index];
		long resNum;
		this.mResList.TryGetValue(key, out resNum);
		string spriteName = string.Empty;
		if (key == DlgSystemMail.ResType.Money)
		{
			spriteName = "common_ico_gold";
		}
		else if (key == DlgSystemMail.ResType.Exp)
		{
			spriteName = "common_RewardEXP_ico";
		}
		else if (key == DlgSystemMail.ResType.BindCash)
		{
			spriteName = "common_ico_diamond_blue";
		}
		else if (key == DlgSystemMail.ResType.Cash)
		{
			spriteName = "common_ico_diamond_gold";
		}
		else if (key == DlgSystemMail.ResType.Reputation)
		{
			// A reputation value packs two parts, and the high 32 bits give the type. Only types
			// 58, 60, 61 and 62 get the reputation icon; others get an empty sprite name. For
			// example, a value whose high part is 60 and low part is 150 gets the icon and the
			// count 150.
			int reputationType = (int)(resNum >> 32);
			if (reputationType != 58)
			{
				if (reputationType != 60)
				{
					if (reputationType != 61)
					{
						if (reputationType == 62)
						{
							spriteName = UIShareRes.icon_reputation;
						}
					}
					else
					{
						spriteName = UIShareRes.icon_reputation;
					}
				}
				else
				{
					spriteName = UIShareRes.icon_reputation;
				}
			}
			else
			{
				spriteName = UIShareRes.icon_reputation;
			}
		}
		UILabel countLabel = cell.GetCellComponent<UILabel>(1);
		UISprite iconSprite = cell.GetCellComponent<UISprite>(0);
		if (countLabel != null)
		{
			if (key == DlgSystemMail.ResType.Reputation)
			{
				// Only the low 16 bits are shown as the count.
				countLabel.text = (resNum & 65535L).ToString();
			}
			else
			{
				countLabel.text = resNum.ToString();
			}
		}
		if (iconSprite != null)
		{
			iconSprite.spriteName = spriteName;
		}
	}

	private void PreviousBtnOnClick()
	{
		ChooseNearMail(false);
	}

	private void NextBtnOnClick()
	{
		ChooseNearMail(true);
	}

	private void ReplyBtnOnClick()
	{
		DlgMailEdit dlgMailEdit = UEGlobal.GetUIMan().OpenDialog<DlgMailEdit>(false);
		if (dlgMailEdit != null)
		{
			dlgMailEdit.SetReceiver(mMailInfo.header.sender, mMailInfo.GetSenderName());
		}
	}

	private void ChooseNearMail(bool isNext)
	{
		UEMailMan uemailMan = UEGlobal.GetMailMan();
		if (uemailMan != null)
		{
			// The neighbour is found by the current mail's id. If its detail is already loaded the
			// view switches at once; otherwise only a detail request is sent and this view is left
			// unchanged.
			UEMailMan.MailInfo nearMail = uemailMan.GetNearMail(mMailInfo.header.id, isNext);
			if (nearMail != null)
			{
				if (nearMail.isGetDetail)
				{
					UpdateView(nearMail);
				}
				else
				{
					uemailMan.RequestMailDetail(nearMail.header.id);
				}
			}
		}
	}

	protected override void BackButtonOnClick()
	{
		base.BackButtonOnClick();
		// After the base handling, going back opens DlgChatMail.
		UEGlobal.GetUIMan().OpenDialog<DlgChatMail>(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		mResList = null;
	}

    private void OnMarryClick()
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        UEHostMarry marry = UEGlobal.GetHostMerry();
        if (player != null && marry != null)
        {
            Vector3 pos = new Vector3();
            int scene_id = 0;
            // GetMarryStarPos fills the scene id and position through its ref parameters, and the
            // host then navigates there.
            marry.GetMarryStarPos(ref scene_id, ref pos);
			player.NavToPos(pos, scene_id, null, false, true, false);
        }
    }
}
