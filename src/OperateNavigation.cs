/*
 * Sends the host player navigating to a fixed position, using the instance ID from XML. The step
 * finishes in Begin without waiting for arrival, and a false return from NavToPos is only logged.
 */
using System.Xml;
using UnityEngine;

public class OperateNavigation : OperateBase
{
    private int mInstanceID;
    private Vector3 mDestPos;

    public override void Init(XmlElement element, string replaceParam)
    {
        base.Init(element, replaceParam);
        mInstanceID = UEXmlTools.GetInt(element, "instanceID", true);
        mDestPos = UEXmlTools.GetVector3(element, "destPos", true);
    }

    public override void Begin()
    {
        base.Begin();
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null && !hostPlayer.NavToPos(mDestPos, mInstanceID, null, false, true, false))
        {
            BelraVex.UELogMan.LogError("Link navagate error, mInstanceID == " + mInstanceID + ", mDestPos == " + mDestPos, BelraVex.LoggerFile.LF_DEFAULT);
        }
        End();
    }
}
