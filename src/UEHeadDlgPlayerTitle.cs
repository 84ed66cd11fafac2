/*
 * Shows a player title over the head as a text label, an image, or both, chosen by the title
 * info's type. The constructor clones the title template from the manager and finds its Label and
 * Sprite children. SetTitleID loads the title, fills in a spouse name for couple titles and
 * toggles the two parts. GetHeight then reports a height to UpdatePos from the same type.
 */
using System.Text;
using UnityEngine;
using BelraVex;

public class UEHeadDlgPlayerTitle : UEHeadDlgBase
{
    GameObject Title;
    UILabel _TitleLabel;
    UISprite _TileSprite;
    UETitleInfo info;

    public UEHeadDlgPlayerTitle(UEHeadDlgMan lableMan)
        : base(lableMan)
    {

        Title = lableMan.CreatePlayerTitle();
        mDlgObj = Title.gameObject;
        if (Title.transform.Find("Label") != null)
        {
            GameObject labelObj = Title.transform.Find("Label").gameObject;
            _TitleLabel = labelObj.GetComponent<UILabel>();
        }
        if (Title.transform.Find("Sprite") != null)
        {
            GameObject spriteObj = Title.transform.Find("Sprite").gameObject;
            _TileSprite = spriteObj.GetComponent<UISprite>();
        }
    }

    public void SetTitleID(int id,long playerId)
    {
        info = UETitleMan.Get().getTitleInfo(id);

        string name = info.name;

        // 处理夫妻称号
        if (UIUtility.ParseText(ref name, "$<title_couples_name", ">", UIUtility.TextType.TITLE_COUPLES_NAME))
        {
            // 夫妻称号
            string spouseName = string.Empty;
            UEPlayer player = UEGlobal.GetPlayer(playerId);
            if (null != player)
            {
                spouseName = UEGlobal.GetPlayerName(player.SpouseId);
            }
            if (string.IsNullOrEmpty(spouseName))
            {
                spouseName = UEGlobal.GetString("TITLE_SPOUSE_UNKNOW");
            }
            name = string.Format(name, spouseName);
        } 
     
        // Type 0 is text only, 1 is image only and 2 is both. Each branch changes the display only
        // when the parts it needs are present; otherwise the previous title's parts stay as they
        // were.
        if (info.type == 0)
        {
            if (!string.IsNullOrEmpty(name) && _TitleLabel != null)
            {
                _TileSprite.active = false;
                _TitleLabel.active=true;
                _TitleLabel.text = UETitleMan.Get().setNameLabelColor(name, info.color);
            }
        }
        else if(info.type==1)
        {
            if (!string.IsNullOrEmpty(info.imgPath) && _TileSprite != null)
            {
                _TileSprite.active = true;
                _TitleLabel.active = false;
                UEUITools.SetSpriteName(_TileSprite, info.imgPath);
            }
        }
        else if (info.type == 2)
        {
            if (!string.IsNullOrEmpty(info.imgPath) && _TileSprite != null&&
                   !string.IsNullOrEmpty(name) && _TitleLabel != null)
            {
                _TileSprite.active = true;
                _TitleLabel.active = true;
                UEUITools.SetSpriteName(_TileSprite, info.imgPath);

                _TitleLabel.text = UETitleMan.Get().setNameLabelColor(name, info.color);
                
            }
        }
        // The scales are applied after every branch, whatever the type.
        _TileSprite.transform.localScale = new Vector2(0.65f,0.65f);
        _TitleLabel.transform.localScale = new Vector2(0.88f,0.75f);
    }

    public bool IsEmpty()
    {
        // Counts as empty when the label has no text and the sprite is inactive.
        return string.IsNullOrEmpty(_TitleLabel.text) && _TileSprite.active==false;
    }

    public override void SetColor(Color color)
    {
        if (_TitleLabel != null && _TitleLabel.color != color)
        {
            _TitleLabel.color = color;
        }
    }

    public override void SetAlpha(float alpha)
    {
        if (_TitleLabel != null && _TitleLabel.alpha != alpha)
        {
            _TitleLabel.alpha = alpha;
        }
    }

    public override float GetHeight()
    {
        // Before any SetTitleID, the height is 0, so the title takes no space in the stack. Types
        // 1 and 2 get 45, and text only gets 40.
        if (info == null)
        {
            return 0;
        }

        if (info.type == 0)
        {
            return 40;
        }
        else if(info.type==1)
        {
            return 45;
        }
        else if (info.type == 2)
        {
            return 45;
        }

        return 0;
    }

    public override void clear()
    {
        // Clears the label text and sprite name. info and the active flags are left unchanged.
        base.clear();
        _TitleLabel.text = string.Empty;
        UEUITools.SetSpriteName(_TileSprite, string.Empty);
    }
}
