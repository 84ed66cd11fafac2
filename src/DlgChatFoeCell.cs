/*
 * Extends the shared role cell by showing in NewMsg a localized prefix and the enemy's pktime. The
 * game converts pktime to server time, formatted as yyyy-MM-dd HH:mm.
 */
using UnityEngine;
public class DlgChatFoeCell : DlgChatRoleCellBase
{
    public override void Init(UEFriendMan.ROLE_BASE roleBase)
    {
        base.Init(roleBase);

        // The role passed in is treated as an ENEMY to reach pktime.
        var enemy = roleBase as UEFriendMan.ENEMY;

        if (NewMsg != null)
        {
            var game = UEGlobal.GetGame();
            if (game != null)
            {
                var packetTime = game.GetServDateTime(enemy.pktime);
                NewMsg.gameObject.SetActive(true);
                NewMsg.text = UEGlobal.GetString("CHAT_FOE_RECENT_KILL_TIME") + packetTime.ToString("yyyy-MM-dd HH:mm");
            }
        }
    }
}
