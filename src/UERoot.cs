/*
 * A MonoBehaviour kept across scene loads that creates the UEMainFrame singleton and forwards
 * Unity's lifecycle callbacks to it. Each forwarder checks for the instance and logs an error when
 * it is gone, for example after OnDestroy has cleared it.
 */
using BelraVex;
using UnityEngine;

public class UERoot : MonoBehaviour {
	
	void Awake()
    {
		DontDestroyOnLoad(gameObject);

		// CreateInstance must come before Get, which otherwise logs and returns null. Awake then
		// runs on the new instance.
		UEMainFrame.CreateInstance();
		UEMainFrame.Get().Awake();
		// the debug keys (the console's back quote), which act only with the debug setting
		gameObject.AddComponent<UEDebugInput>();
		// the profiler, through which the upload log keeps its lines (nothing else made it)
		gameObject.AddComponent<UEProfiler>();
	}
	
	void Start()
    {
		 UEMainFrame frame = UEMainFrame.Get();
		if(frame != null){
			frame.Start();
		}else{
			UELogMan.LogError("mainframe is null!", LoggerFile.LF_DEFAULT);
		}
	}
	
	void Update()
    {
		UEMainFrame frame = UEMainFrame.Get();
		if(frame != null){
			frame.Update();
		}else{
			UELogMan.LogError("mainframe is null!", LoggerFile.LF_DEFAULT);
		}
        UEGame game = UEGlobal.GetGame();
        if (game == null)
        {
            return;
        }
	}
	
	protected void OnDestroy()
    {
		UEMainFrame frame = UEMainFrame.Get();
		if(frame != null){
			// After this call the singleton is null, so any callback arriving later only logs the
			// error.
			frame.OnDestroy();
		}else{
			UELogMan.LogError("mainframe is null!", LoggerFile.LF_DEFAULT);
		}
	}
	
	protected void OnApplicationPause(bool paused)
    {
		UEMainFrame frame = UEMainFrame.Get();
		if(frame != null){
			frame.OnApplicationPause(paused);
		}else{
			UELogMan.LogError("mainframe is null!", LoggerFile.LF_DEFAULT);
		}
    }

    protected void OnApplicationFocus(bool focus)
    {
        UEMainFrame frame = UEMainFrame.Get();
        if (frame != null)
        {
            frame.OnApplicationFocus(focus);
        }
        else
        {
            UELogMan.LogError("mainframe is null!", LoggerFile.LF_DEFAULT);
        }
    }

	protected void LateUpdate()
    {
		UEMainFrame frame = UEMainFrame.Get();
		if(frame != null){
			frame.LateUpdate();
		}else{
			UELogMan.LogError("mainframe is null!", LoggerFile.LF_DEFAULT);
		}
	}
	
	protected void OnLevelWasLoaded()
    {
		UEMainFrame frame = UEMainFrame.Get();
		if(frame != null){
			frame.OnLevelWasLoaded();
		}else{
			UELogMan.LogError("mainframe is null!", LoggerFile.LF_DEFAULT);
		}
	}

    /// <summary>
    /// Passes the warning to the current game when there is one and does nothing otherwise.
    /// </summary>
    public void OnReceiveLowMemoryWarning()
    {
        UEGame game = UEGlobal.GetGame();
        if (game != null)
        {
            game.OnReceiveLowMemoryWarning();
        }
    }
}
