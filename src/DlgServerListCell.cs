/*
 * Shows one entry of a server list. SetInfo picks the normal or new variant and writes the name
 * into the matching label. It also toggles the recent marker and shows at most one state icon. A
 * null server clears every node.
 */
using UnityEngine;

public class DlgServerListCell : DlgScrollCell 
{
    public GameObject NormalServer;
    public GameObject NewServer;
    public GameObject ResentServer;
    /// <summary>
    /// 正常服务器名称
    /// </summary>
    public UILabel NormalServerName;
    /// <summary>
    /// 新服的名称
    /// </summary>
    public UILabel NewServerName;
    public GameObject Hot;
    public GameObject Normal;
    public GameObject NoPing;

    public DlgServerListCell()
    {}



    /// <summary>
    /// Hides the nodes only. The two name labels keep their text until the next SetName.
    /// </summary>
    public void Clear()
    {
        NormalServer.SetActive(false);
        NewServer.SetActive(false);
        ResentServer.SetActive(false);
        Hot.SetActive(false);
        Normal.SetActive(false);
        NoPing.SetActive(false);
    }

    public void SetInfo(UEServerInfo info)
    {
        if (info == null)
        {
            Clear();
            return;
        }

        if (info.IsNew)
        {
            NormalServer.SetActive(false);
            NewServer.SetActive(true);
        }
        else 
        {
            NormalServer.SetActive(true);
            NewServer.SetActive(false);
        }
        if (info.IsResentServer)
            ResentServer.SetActive(true);
        else
            ResentServer.SetActive(false);
        
        SetName(info.ServerName, info.IsNew);
        SetSevState(info.SevState);
    }


    /// <summary>
    /// All three icons are hidden first, so at most one shows. States other than HOT, NORMAL and
    /// MAINTAIN show none.
    /// </summary>
    private void SetSevState(SERVER_STATE state)
    {
        Hot.SetActive(false);
        Normal.SetActive(false);
        NoPing.SetActive(false);
        switch(state)
        {
            case SERVER_STATE.HOT:
                Hot.SetActive(true);
                break;
            case SERVER_STATE.NORMAL:
                Normal.SetActive(true);
                break;
            case SERVER_STATE.MAINTAIN:
                NoPing.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Both names are blanked first, so a reused cell does not keep a stale name in the variant
    /// that is now hidden.
    /// </summary>
    private void SetName(string name,bool isnew)
    {
        NormalServerName.text = string.Empty;
        NewServerName.text = string.Empty;
        if (isnew)
        {
            NewServerName.text = name;
        }
        else 
        {
            NormalServerName.text = name;
        }


    }




}
