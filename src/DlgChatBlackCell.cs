/*
 * A blacklist cell with no behaviour beyond DlgChatRoleCellBase.
 */
using UnityEngine;

public class DlgChatBlackCell : DlgChatRoleCellBase
{
    
}
