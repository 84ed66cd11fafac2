/*
 * Polls the keyboard every frame while the platform debug setting is on and turns key presses into
 * debug actions. It toggles the console, posts jump and skill-cast messages to the game run, and
 * shows or hides UI roots. Game actions go through UEGameRun.PostMessage instead of acting
 * directly. Skill keys only work while CanCastSkill approves the current client state and host
 * player.
 */
using UnityEngine;

public class UEDebugInput : MonoBehaviour
{
    public UEDebugInput()
    {
    }

    void Start()
    {

    }

    void Update()
    {
        // This early return disables every key below, including the F1 to F5 skill keys, whenever
        // debug settings are off.
        if ( !UEPlatform.Platform.UseDebugSet )
        {
            return;
        }

        if ( Input.GetKeyDown( KeyCode.T ) )
        {
        }
        if ( Input.GetKeyDown( KeyCode.BackQuote ) && UEPlatform.Platform.UseDebugSet )
        {
            // 显示控制台
            DlgConsole pConsole = UEGlobal.GetUIMan().GetDialog<DlgConsole>();
            // If the console dialog has not been created yet, a message asks the game run to open
            // it; once it exists, the backquote key toggles it between shown and closed.
            if ( null == pConsole )
            {
                UEGameRun pGame = UEGlobal.GetGameRun();
                if ( null != pGame )
                    pGame.PostMessage( UEMsgType.MSG_ONPENCONSOLE, 0, 0, 0, 0, 0 );
            }
            else
            {
                if ( !pConsole.IsShow() )
                    pConsole.Show();
                else
                    UEGlobal.GetUIMan().CloseDialog<DlgConsole>();
            }
        }

        if ( Input.GetKeyDown( KeyCode.Space ) )
        {
            UEGameRun pGame = UEGlobal.GetGameRun();
            if ( null != pGame )
                pGame.PostMessage( UEMsgType.MSG_HST_JUMP, 0, 0, 0, 0, 0 );
        }

        // F12显示UI
        if ( Input.GetKeyDown( KeyCode.F12 ) )
        {
            // F12, F11 and F10 flip the active state of their root objects, so a second press
            // undoes the first.
            DlgRoot.Instance.gameObject.SetActive( !DlgRoot.Instance.gameObject.activeSelf );
        }
        // F11显示头顶菜单
        if ( Input.GetKeyDown( KeyCode.F11 ) )
        {
            UEHeadDlgMan.Root.gameObject.SetActive( !UEHeadDlgMan.Root.gameObject.activeSelf );
        }
        // F10显示角色贴花图
        if ( Input.GetKeyDown( KeyCode.F10 ) )
        {
            UEBubbleDecal.DecalRoot.gameObject.SetActive( !UEBubbleDecal.DecalRoot.gameObject.activeSelf );
        }
        if ( Input.GetKeyDown( KeyCode.F6 ) )
        {
            UEGlobal.GetConfig().SetGeneralSettingLvl( -1 );
        }

        if ( CanCastSkill() )
        {
            // F1~F5 释放1~5技能
            int skillIdx = -1;
            // GetKey is used instead of GetKeyDown, so holding a key posts a cast message every
            // frame; if several keys are held, the lowest-numbered one wins through the else-if
            // chain.
            if ( Input.GetKey( KeyCode.F1 ) )
            {
                skillIdx = 0;
            }
            else if ( Input.GetKey( KeyCode.F2 ) )
            {
                skillIdx = 1;
            }
            else if ( Input.GetKey( KeyCode.F3 ) )
            {
                skillIdx = 2;
            }
            else if ( Input.GetKey( KeyCode.F4 ) )
            {
                skillIdx = 3;
            }
            else if ( Input.GetKey( KeyCode.F5 ) )
            {
                skillIdx = 4;
            }
            // skillIdx stays -1 when no skill key is held, so nothing is posted; holding F3 posts
            // index 2 as the third message argument.
            if ( skillIdx >= 0 && skillIdx <= 4 )
            {
                UEGameRun pGame = UEGlobal.GetGameRun();
                if ( null != pGame )
                    pGame.PostMessage( UEMsgType.MSG_CAST_SKILL, 0, skillIdx, 0, 0, 0 );
            }
        }
    }

    /// <summary>
    /// All four checks must pass: the main frame exists, the client is in the GAMEGAME state, the
    /// host player exists, and that player may currently cast skills.
    /// </summary>
    private bool CanCastSkill()
    {
        if ( UEMainFrame.Get() == null )
        {
            return false;
        }

        if ( UEMainFrame.Get().ClientState != UEMainFrame.CLIENT_STATE.GAMEGAME )
        {
            return false;
        }

        if ( UEGlobal.GetHostPlayer() == null )
        {
            return false;
        }

        if ( !UEGlobal.GetHostPlayer().CanDo( UEHostPlayer.CANDO_WORK.CASTSKILL ) )
        {
            return false;
        }

        return true;
    }
}
