/*
 * Moves the login-screen camera between fixed views and scripted watch sequences. Reset places it
 * at the selected role's configured position and direction. StartWatch eases toward a watch's
 * position and direction over the 500 ms transition counter. Tick then plays its camera animation
 * and copies the animation's position and direction onto the camera each frame until it stops,
 * after which the state returns to FIXED. FixPosDir and EndCurWatch stop any running animation.
 */
using UELogMan = BelraVex.UELogMan;

public class UELoginCamCtrl : UECameraCtrl
{
	public enum WATCH_STATE
	{
		FIXED,
		CHANGE_POS,
		PLAY_ANIM
	}

	public class WatchParam
	{
		public UnityEngine.Vector3 CamPos;

		public UnityEngine.Vector3 CamDir;

		public UECamAnimPlay CamAnim;
	}

	private UELoginCamCtrl.WATCH_STATE mWatchState;

	private UECounter mCntTrans;

	private UELoginCamCtrl.WatchParam mCurWatch;

	private bool mPrintFirstFrameInfo;

	public UELoginCamCtrl() : base()
	{
		this.CtrlType = UECameraCtrl.CTRL_TYPE.LOGIN;
		this.mCntTrans = new UECounter();
		this.mCntTrans.period = 500u;
		this.mCntTrans.Reset(false);
	}

	public override bool Reset()
	{
		bool result = base.Reset();
		UELoginRoleConf loginConf = UELogin.Get().LoginConf;
		if (loginConf != null && loginConf.GetSelectRoleInfo() != null)
		{
			this.FixPosDir(loginConf.GetSelectRoleInfo().camPos, loginConf.GetSelectRoleInfo().camDir);
		}
		return result;
	}

	public void FixPosDir(UnityEngine.Vector3 pos, UnityEngine.Vector3 dir)
	{
		this.EndCurWatch();
		// A fixed view eases in over 100 ms rather than the watch transition time.
		base.SetDestPos(pos, 100u);
		base.SetDestDir(dir, 100u);
		this.mWatchState = UELoginCamCtrl.WATCH_STATE.FIXED;
	}

	public void EndCurWatch()
	{
		if (this.mCurWatch == null)
		{
			return;
		}
		// mCurWatch is kept, so Tick still runs for it but does nothing in FIXED.
		this.mWatchState = UELoginCamCtrl.WATCH_STATE.FIXED;
		if (this.mCurWatch.CamAnim != null)
		{
			this.mCurWatch.CamAnim.StopAnim();
		}
	}

	public void StartWatch(UELoginCamCtrl.WatchParam param)
	{
		this.EndCurWatch();
		if (param == null)
		{
			return;
		}
		this.mCurWatch = param;
		this.mCntTrans.Reset(false);
		base.SetDestPos(this.mCurWatch.CamPos, this.mCntTrans.period);
		base.SetDestDir(this.mCurWatch.CamDir, this.mCntTrans.period);
		this.mWatchState = UELoginCamCtrl.WATCH_STATE.CHANGE_POS;
	}

	public override void Tick(uint deltime)
	{
		// Base Tick runs first; during PLAY_ANIM the animation's position and direction then
		// override it.
		base.Tick(deltime);
		if (this.mCurWatch == null)
		{
			return;
		}
		if (this.mWatchState == UELoginCamCtrl.WATCH_STATE.CHANGE_POS)
		{
			// The animation starts only after the full transition period has elapsed.
			if (this.mCntTrans.IncCounter(deltime))
			{
				this.mWatchState = UELoginCamCtrl.WATCH_STATE.PLAY_ANIM;
				if (this.mCurWatch.CamAnim != null)
				{
					this.mCurWatch.CamAnim.PlayAnim(true);
				}
			}
		}
		else if (this.mWatchState == UELoginCamCtrl.WATCH_STATE.PLAY_ANIM)
		{
			// A watch without an animation, or one whose animation has finished, ends here.
			if (this.mCurWatch.CamAnim == null || !this.mCurWatch.CamAnim.IsAnimPlaying())
			{
				this.mWatchState = UELoginCamCtrl.WATCH_STATE.FIXED;
			}
			else
			{
				UnityEngine.Vector3 pos = this.Pos;
				UnityEngine.Vector3 dir = this.Dir;
				this.mCurWatch.CamAnim.GetCamPosDir(ref pos, ref dir);
				base.SetPos(pos);
				base.SetDir(dir);
				if (this.mPrintFirstFrameInfo)
				{
					UELogMan.LogMsg("CamInitPos: " + pos.ToString("f4"), BelraVex.LoggerFile.LF_DEFAULT);
					UnityEngine.Quaternion quaternion = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.forward, dir);
					UELogMan.LogMsg("CamInitRotRot: " + quaternion.eulerAngles.ToString("f4"), BelraVex.LoggerFile.LF_DEFAULT);
					this.mPrintFirstFrameInfo = false;
				}
			}
		}
	}
}
