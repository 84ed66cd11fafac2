/*
 * Shows one exchange category, with its name, icon and the host's holding of the category's token.
 * SetConfig writes the name and icon to both sprites, hides the money node and shows the item
 * node. Refresh then updates MoneyLabel according to token_type. SetConfig must run first, because
 * Refresh reads the stored config without a null check.
 */
using UnityEngine;
using LANRAREL;

public class DlgExchangeType : DlgChild
{
    public UILabel NameLabel;
    public UILabel MoneyLabel;
    public GameObject MoneyNode;
    public GameObject ItemNode;
    public UISprite Icon;
    public UISprite Icon1;


	  private UIDataExchange mConfig;

    


    public void SetConfig(UIDataExchange config)
    {
        mConfig = config;
        if (NameLabel != null)
        {
            NameLabel.text = mConfig.name;
        }
        if (Icon != null)
        {
            Icon.spriteName = mConfig.icon;
        }

        if (Icon1 != null)
        {
            Icon1.spriteName = mConfig.icon;
        }

        if (MoneyNode != null)
        {
            MoneyNode.SetActive(false);
        }

        if (ItemNode != null)
        {
            ItemNode.SetActive(true);
        }
    }

    public void Refresh()
    {
        // With token_type -1 the label shows the total cash string. With -2 it shows the money
        // string. With 1 it shows the count of item token_id. With 0, 2 or any other value the
        // label is left unchanged.
        switch (mConfig.token_type)
        {
            //ÔªÊ¯
            case -1:
                if (MoneyLabel != null)
                {
                    UEHostTreasure treasure = UEGlobal.GetHostTreasure();
                    if (treasure != null)
                    {
                        MoneyLabel.text = treasure.GetTotalCashStr();
                    }
                }
            break;
            //½ðÇ®
            case -2:
                if (MoneyLabel != null)
                {
                    UEHostTreasure treasure = UEGlobal.GetHostTreasure();
                    if (treasure != null)
                    {
                        MoneyLabel.text = treasure.GetMoneyStr();
                    }
                }
            break;
            //¹ÒÆ·
            case 0:
            break;
            //µÀ¾ß
            case 1:
            if (MoneyLabel != null)
            {
                UEHostPackSet pm = UEGlobal.GetHostPackSet();
                if (pm != null)
                {
                    // The token id is cast to uint before the pack lookup. The count is shown as a
                    // plain integer string.
                    MoneyLabel.text = pm.GetItemNum((uint)mConfig.token_id, true).ToString();
                }
            }
            break;
            //ÊÖ¹¤µÀ¾ß
            case 2:

            break;
        }
    }
}
