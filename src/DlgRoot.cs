/*
 * Builds and runs the UI root: one object holding five UI cameras, a parent for open dialogs and
 * two off-screen parents for closed and hidden ones. The root is created lazily through Instance,
 * and CretateInstance must run before Init, because Init wires up the cameras it made. When a
 * dialog is shown, ChangeLayerOnShowDlg gives its NGUI panels a depth inside the band for its
 * UIDepthType. It then moves the dialog between top layers and switches cameras on or off to match
 * the layers used by the shown dialogs, which UIManager reports.
 */
using UnityEngine;
using BelraVex;
using System;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////////////////////////
[Flags]
public enum DlgCamLayer
{
    /// <summary>
    /// Each flag is also used as a camera's render depth in SetUICamera, so the bit order sets
    /// which camera draws over which.
    /// </summary>
    NONE        = 0,
    UI_2D       = 1 << 0,
    UI_3D       = 1 << 1,
    UI_3D_Viewport      = 1 << 2,

    UI_2D_Top   = 1 << 3,
    UI_3D_Top   = 1 << 4,

    /// <summary>
    /// Every bit is set, so no single-flag switch in this class matches All, and lookups with it
    /// yield null, -1 or false.
    /// </summary>
    All         = ~0,
}

///////////////////////////////////////////////////////////////////////////////////////////
/// <summary>
/// DlgRoot是整个UI体系中的总父节点，其包含各种Camera、主逻辑、以及保存节点等功能。
/// </summary>
public class DlgRoot : MonoBehaviour
{
	/// <summary>
	/// Cached by Instance; it survives scene loads only when Instance itself created the object.
	/// </summary>
	private static DlgRoot	msInstance		= null;

    public Camera           Camera2D;           //2D摄像机，属于2D层，主要显示2D的控件
	public Camera           Camera3DViewport;	//3D摄像机，属于3D显示区域层
    public Camera           Camera3D;           //3D摄像机，属于3D透明层，主要显示3D模型控件
    public Camera           Camera2DTop;           //2D摄像机，属于2D顶层
    public Camera           Camera3DTop;           //3D摄像机，属于3D顶层
	
	/// <summary>
	/// Set to the root's own GameObject in Init; open dialogs are parented here.
	/// </summary>
	private GameObject		mUIParent			= null;
	/// <summary>
	/// Closed dialogs are parked under this object so they can be reopened without being created
	/// again.
	/// </summary>
	private GameObject		mCloseParent		= null;
	private GameObject		mHideParent			= null;

	/// <summary>
	/// This offset keeps the viewport camera far from the origin, where the other UI cameras sit.
	/// </summary>
	readonly public Vector3 	CAMERA_3D_VIEWPORT_LOCAL_POS 	= new Vector3(1024, 1024, -512);
	readonly public Vector3 	CAMERA_3D_LOCAL_POS 			= new Vector3(0, 0, -668);
	/// <summary>
	/// Both parking objects sit 10000 units up in local space, which keeps their children out of
	/// view of the UI cameras.
	/// </summary>
	readonly public Vector3 	CLOSE_PARENT_POS	= new Vector3(0, 10000f, 0f);
    readonly public Vector3 	HIDE_PARENT_POS		= new Vector3(0, 10000f, 0f);


	/// <summary>
	/// Filled in Init in the index order that GetCameraByLayer expects; it stays null until then.
	/// </summary>
	private Camera[]		mUICameras		= null;

	public static DlgRoot Instance
	{
		get 
		{
			if(msInstance == null)
			{
				// An instance already in the scene is returned as found, and Init is not called on
				// it here.
				msInstance = FindObjectOfType( typeof(DlgRoot) ) as DlgRoot;
				if( msInstance == null )
				{
					// A new root must be set up by Init before use, and DontDestroyOnLoad keeps it
					// across scene changes.
					msInstance = CretateInstance();
					msInstance.Init();

					DontDestroyOnLoad( msInstance.gameObject );
				}
			}

			return msInstance;
		}
	}

	public static Camera CreateUICamera( DlgRoot dlgRoot, string name, bool is2D, bool withUICamera )
	{
		Camera cam	= null;
		GameObject camObj = UEMonoTools.NewGameObject( name );
		cam				= camObj.AddComponent<Camera>();
		// Depth-only clearing lets each stacked UI camera draw over the output of the cameras
		// before it.
		cam.clearFlags	= CameraClearFlags.Depth;
		cam.rect		= new Rect(0.0f, 0.0f, 1.0f, 1.0f);

		UEMonoTools.SetChildIdentity( dlgRoot.gameObject, camObj, true );

		if( is2D )
		{
			cam.orthographic		= true;
			// An orthographic size of 1 with a clip range of -10 to 10 takes in flat widgets
			// placed around the camera's plane.
			cam.orthographicSize 	= 1.0f;
			cam.nearClipPlane 		= -10f;
			cam.farClipPlane 		= 10f;
		}
		else
		{
			cam.orthographic 		= false;
			cam.fieldOfView			= 60f;
			cam.nearClipPlane		= 0.03f;
            cam.farClipPlane 		= 100f;
		}
		
		cam.useOcclusionCulling	= false;
		
		if( withUICamera )
		{
			// Adding UICamera lets this camera deliver NGUI input events; the viewport camera is
			// created without one.
			UICamera uiCam		= camObj.AddComponent<UICamera>();
		}
		
		return cam;
	}

	public static DlgRoot CreateRoot()
	{
		GameObject root = UEMonoTools.NewGameObject( "DlgRoot" );
		// The root object sits on the 2D UI layer and is raised 1000 units, so it is apart from
		// world content at the origin.
		root.layer = UEMonoTools.LAYER_UI_2D;
        root.transform.position = new Vector3(0f, 1000f, 0f);

		UIRoot rt				= root.AddComponent<UIRoot>();
        rt.scalingStyle         = UIRoot.Scaling.FixedSizeOnMobiles;
        // With FixedSizeOnMobiles, NGUI keeps a virtual height of 768 on mobiles, limited to the
        // range 320 to 1536.
        rt.manualHeight         = 768;
		rt.minimumHeight		= 320;
		rt.maximumHeight		= 1536;

		return root.AddComponent<DlgRoot>();
    }

    public static DlgRoot CretateInstance()
    {
        // Two 2D and three 3D cameras are made as children of the root; only the viewport camera
        // has no UICamera.
        DlgRoot root    = CreateRoot();

        root.Camera2D   = CreateUICamera(root, "Camera_2D", true, true);
        root.Camera2DTop = CreateUICamera(root, "Camera_2D_Top", true, true);

        root.Camera3DViewport   = CreateUICamera(root, "Camera_3D_Viewport", false, false);//ClipCamera是用来裁剪出一个3d窗口的摄像机
        root.Camera3D   = CreateUICamera(root, "Camera_3D", false, true);
        root.Camera3DTop = CreateUICamera(root, "Camera_3D_Top", false, true);

        UIPanel layoutPanel = UEMonoTools.GetOrAddComponent<UIPanel>(root.gameObject); //用于嵌入其他的ui，解决发现的alpha失效问题

        return root;
    }

    public void Init()
	{
		// Camera depths follow the flag values, so the draw order is 2D (1), 3D (2), viewport (4),
		// 2D top (8) and 3D top (16).
		SetUICamera( Camera2D, DlgCamLayer.UI_2D );
		SetUICamera( Camera2DTop, DlgCamLayer.UI_2D_Top );
		SetUICamera( Camera3D, DlgCamLayer.UI_3D );
        SetUICamera(Camera3DTop, DlgCamLayer.UI_3D_Top);
		Reset3DViewCam();

		if(Camera3D != null)
		{
			// Both 3D cameras are pulled back 668 units along local z, so perspective models at
			// the root's origin are in front of them.
			Camera3D.transform.localPosition	= CAMERA_3D_LOCAL_POS;
		}

        if (Camera3DTop != null)
        {
            Camera3DTop.transform.localPosition = CAMERA_3D_LOCAL_POS;
        }

		// GetCameraByLayer maps each single-bit flag to its camera's index in this array.
		// Reordering the array changes which camera every EnableCamera call toggles.
		mUICameras		= new Camera[5];
		mUICameras[0]	= Camera3D;
		mUICameras[1]	= Camera2D;
		mUICameras[2]	= Camera3DViewport;
        mUICameras[3] = Camera3DTop;
        mUICameras[4] = Camera2DTop;

		// The two parking objects are created only if missing, so calling Init again does not make
		// duplicates.
		mUIParent		= gameObject;

		if(mCloseParent == null)
		{
			mCloseParent		= UEMonoTools.NewGameObject( "CloseParent" );
			UEMonoTools.SetChildIdentity( mUIParent, mCloseParent, true );
			mCloseParent.transform.localPosition	= CLOSE_PARENT_POS;
		}
		
		if(mHideParent == null)
		{
			mHideParent		= UEMonoTools.NewGameObject( "HideParent" );
			UEMonoTools.SetChildIdentity( mUIParent, mHideParent, true );
			mHideParent.transform.localPosition	= HIDE_PARENT_POS;
		}
	}

	public Camera	GetCameraByLayer( DlgCamLayer layer )
	{
		// Example: DlgCamLayer.UI_3D gives index 0. NONE (0) gives -1, which is rejected and
		// returns null.
		int index		= -1;
		switch( layer )
		{
			case DlgCamLayer.UI_3D:				index = 0; break;
			case DlgCamLayer.UI_2D:				index = 1; break;
			case DlgCamLayer.UI_3D_Viewport:	index = 2; break;
			case DlgCamLayer.UI_3D_Top:			index = 3; break;
			case DlgCamLayer.UI_2D_Top:			index = 4; break;
		}
		// A combined flag or NONE matches no case and stays at -1, and a call before Init finds
		// mUICameras null; both return null.
		if( mUICameras != null && index >= 0 && index < mUICameras.Length )
		{
			return mUICameras[index];
		}

		return null;
	}

    public void Reset3DViewCam()
    {
        if(Camera3DViewport != null)
        {
		    // Restores the viewport camera's fixed pose and perspective mode, then reapplies its
		    // depth, culling mask and clear flags.
		    Camera3DViewport.transform.localPosition	= CAMERA_3D_VIEWPORT_LOCAL_POS;
		    Camera3DViewport.transform.localRotation	= Quaternion.identity;
            Camera3DViewport.orthographic = false; //设置成3d模式
		    SetUICamera( Camera3DViewport, DlgCamLayer.UI_3D_Viewport );
        }
    }

    public void SetTestCamera()
    {
        if (Camera2D != null)
        {
            // Solid colour clearing replaces depth-only clearing on these two cameras, so each
            // fills its own background.
            Camera2D.clearFlags = CameraClearFlags.SolidColor;
            Camera2D.backgroundColor = new Color32(53, 107, 9, 255);
            UEMonoTools.GetOrAddComponent<ShowScreenInEditor>(Camera2D.gameObject);
        }

        if (Camera3D != null)
        {
            Camera3D.clearFlags = CameraClearFlags.SolidColor;
            Camera3D.backgroundColor = new Color32(35, 97, 118, 255);
            UEMonoTools.GetOrAddComponent<ShowScreenInEditor>(Camera3D.gameObject);
        }

        // After this call, only the 3D camera among those switched by EnableCamera stays active.
        EnableCamera(DlgCamLayer.UI_2D, false);
        EnableCamera(DlgCamLayer.UI_3D_Viewport, false);
        EnableCamera(DlgCamLayer.UI_2D_Top, false);
        EnableCamera(DlgCamLayer.UI_3D_Top, false);
    }

	private void SetUICamera( Camera camera, DlgCamLayer depth )
	{
		if( camera == null )
			return;

        camera.clearFlags = CameraClearFlags.Depth;
        // The culling mask and the event mask both come from the same flag, so a camera renders
        // and hit-tests one layer, apart from the viewport camera's wider mask.
        camera.cullingMask = GetLayerMaskByCamLayer(depth);

        camera.depth = (float)depth;
		
        UICamera uiCam = camera.GetComponent<UICamera>();
        if (uiCam != null)
        {
            uiCam.eventType = UICamera.EventType.UI_3D;
            // The event mask is one bit per layer; for example, a layer index of 5 gives mask 32.
            uiCam.eventReceiverMask = 1 << GetLayerByCamLayer(depth);
        }
}

	public Camera[] GetUICameras()
	{
		return mUICameras;
	}

	public LayerMask GetUILayerMask()
	{
		// The five terms are added, which equals OR-ing them only while the five layer indices
		// differ.
		return (1 << UEMonoTools.LAYER_UI_2D) + (1 << UEMonoTools.LAYER_UI_3D) + (1 << UEMonoTools.LAYER_UI_3D_VIEWPORT) + (1 << UEMonoTools.LAYER_UI_2D_TOP) + (1 << UEMonoTools.LAYER_UI_3D_TOP);
	}
	
	public static GameObject CreateDlgPanel( GameObject uiPrefab )
	{
		if( uiPrefab == null )
			return null;
		
		// The copy is reparented to the root and its local transform is reset, so it appears at
		// the root's origin and scale whatever the prefab stored.
		GameObject dlgObj				= UEMonoTools.Instantiate( uiPrefab ) as GameObject;
		
		// 将该对话框的预置体设置为UI的子
		dlgObj.transform.parent 		= Instance.mUIParent.transform;
		dlgObj.transform.localPosition	= Vector3.zero;
		dlgObj.transform.localRotation	= Quaternion.identity;
		dlgObj.transform.localScale		= Vector3.one;
		
		UIResConfig resConfig			= dlgObj.GetComponent<UIResConfig>();
		if(resConfig == null)
		{
			UEMonoTools.Destroy( resConfig, false );
		}
		
		return dlgObj;
	}

    /// <summary>
    /// Child panel depths are kept relative to the dialog's main panel: they are rebased to it, the
    /// main panel gets a new depth, and the offsets are added back.
    /// </summary>
    private void SetUIDepth(DlgPanel dlgPanel, UIDepthType depthType)
    {
        if (dlgPanel == null)
        {
            return;
        }

        // 一个Dlg是由多个层级的UIPanel组成
        UIPanel parentPanel = dlgPanel.Panel;
        if (parentPanel == null)
        {
            UELogMan.LogError("parentPanel == null, " + dlgPanel.name, LoggerFile.LF_DEFAULT);
            return;
        }

        List<UIPanel> uiPanels = dlgPanel.GetUIPanels();
        if (uiPanels != null)
        {
            // 先清零
            for (int i = 0; i < uiPanels.Count; i++)
            {
                if (uiPanels[i] != null && uiPanels[i] != parentPanel)
                {
                    // A child panel with a depth not above the parent's after subtraction is set
                    // to the parent's depth plus one before the rebase.
                    uiPanels[i].depth -= parentPanel.depth;
                    if (uiPanels[i].depth <= 0)
                    {
                        uiPanels[i].depth = parentPanel.depth + 1;
                    }
                }
            }
        }

        // 获取UIPanel（即UIPanel）的最高和最低的层次值
        int maxDepth, minDepth;
        // Other shown dialogs of the same UIDepthType decide where this one lands, so the new
        // dialog stacks above them, or below them for negative types.
        GetEdgeDepth(dlgPanel, depthType, out maxDepth, out minDepth);

        // 获取该对话框的深度
        int depth = 0;
        if ((int)depthType >= 0)
        {
            // Example: a Default dialog with no other shown Default panel leaves maxDepth at 0,
            // which lies in Default's band [0,100), so the depth becomes 1.
            if (IsInCurrentDepth(maxDepth, depthType))
            {
                depth = maxDepth + 1;
            }
            else
            {
                // With no panel already in the band, the enum's own value is the starting depth.
                depth = (int)depthType;
            }
        }
        else
        {
            if (IsInCurrentDepth(minDepth, depthType))
            {
                depth = minDepth - 1;
            }
            else
            {
                depth = (int)depthType;
            }
        }

        // 最低层主节点不增加主UI层的宽度
        parentPanel.depth = depth;
        if (uiPanels != null && uiPanels.Count > 0)
        {
            for (int i = 0; i < uiPanels.Count; i++)
            {
                if (uiPanels[i] != null && uiPanels[i] != parentPanel)
                {
                    // Example: children at 12 and 13 under a parent at 10 become offsets 2 and 3;
                    // with a new parent depth of 16 they end at 18 and 19.
                    uiPanels[i].depth += parentPanel.depth;
                }
            }
        }
    }

    // 获取当前Depath的最高和最低层次
    private void GetEdgeDepth(DlgPanel butPanel, UIDepthType curDepth, out int maxDepth, out int minDepth)
    {
        // Both edges start at 0, so maxDepth is never below 0 and minDepth never above it, even
        // when no panel matches.
        maxDepth = 0;
        minDepth = 0;

        List<DlgPanel> allPanels = UIManager.Instance.GetAllShownPanels();
        if (allPanels == null || allPanels.Count <= 0)
            return;

        DlgPanel dlgPanel = null;
        for (int i = 0; i < allPanels.Count; i++)
        {
            dlgPanel = allPanels[i];
            // The dialog being placed is skipped so its own old depths do not push it further up.
            if (dlgPanel == null || dlgPanel.PanelDepth != curDepth || dlgPanel == butPanel)
            {
                continue;
            }

            List<UIPanel> uiPanels = dlgPanel.GetUIPanels();
            if(uiPanels != null)
            {
                for (int j = 0; j < uiPanels.Count; j++)
                {
                    UIPanel panel = uiPanels[j];
                    if (panel != null)
                    {
                        // 只处理当前层次的
                        if (!IsInCurrentDepth(panel.depth, curDepth))
                            continue;

                        if (panel.depth > maxDepth)
                        {
                            maxDepth = panel.depth;
                        }

                        if (panel.depth < minDepth)
                        {
                            minDepth = panel.depth;
                        }
                    }
                }
            }
            else
            {
                UELogMan.LogError("GetEdgeDepth Error, allPanels == null", LoggerFile.LF_DEFAULT);
            }
        }
    }

    // 判断层次值是否在当前Depth的范围内
    private bool IsInCurrentDepth(int panelDepth, UIDepthType curDepth)
    {
        // Each type owns a half-open depth range; for example, Top covers 100 to 109 and Toppest
        // is everything from 200 up. Types not listed here return false.
        if (curDepth == UIDepthType.BottomLast)
        {
            return panelDepth >= -100 && panelDepth < -80;
        }
        else if (curDepth == UIDepthType.Bottom3)
        {
            return panelDepth >= -80 && panelDepth < -60;
        }
        else if (curDepth == UIDepthType.Bottom2)
        {
            return panelDepth >= -60 && panelDepth < -40;
        }
        else if (curDepth == UIDepthType.Bottom1)
        {
            return panelDepth >= -40 && panelDepth < -20;
        }
        else if(curDepth == UIDepthType.Bottom)
        {
            return panelDepth >= -20 && panelDepth < 0;
        }
        else if (curDepth == UIDepthType.Default)
        {
            return panelDepth >= 0 && panelDepth < 100;
        }
        else if (curDepth == UIDepthType.Top)
        {
            return panelDepth >= 100 && panelDepth < 110;
        }
        else if (curDepth == UIDepthType.Top1)
        {
            return panelDepth >= 110 && panelDepth < 120;
        }
        else if (curDepth == UIDepthType.Top2)
        {
            return panelDepth >= 120 && panelDepth < 130;
        }
        else if (curDepth == UIDepthType.Top3)
        {
            return panelDepth >= 130 && panelDepth < 200;
        }
        else if (curDepth == UIDepthType.Toppest)
        {
            return panelDepth >= 200;
        }

        return false;
    }

    public static void SetViewByCamera( GameObject ui, DlgCamLayer cameraDepth )
    {
        // NGUITools.SetLayer moves the whole hierarchy to the camera's layer, and then that camera
        // is switched on.
        if (!IsLayerInCamLayer(ui.layer, cameraDepth))
        {
            NGUITools.SetLayer(ui.gameObject, GetLayerByCamLayer(cameraDepth));
        }

        Instance.EnableCamera(cameraDepth, true);
    }

    public static int GetLayerByCamLayer(DlgCamLayer cameraDepth)
    {
        // Flags without a single layer, such as NONE or All, return -1.
        int layer = -1;
        switch (cameraDepth)
        {
            case DlgCamLayer.UI_2D:
                layer = UEMonoTools.LAYER_UI_2D;
                break;

            case DlgCamLayer.UI_3D:
                layer = UEMonoTools.LAYER_UI_3D;
                break;

            case DlgCamLayer.UI_3D_Viewport:
                layer = UEMonoTools.LAYER_UI_3D_VIEWPORT;
                break;

            case DlgCamLayer.UI_2D_Top:
                layer = UEMonoTools.LAYER_UI_2D_TOP;
                break;

            case DlgCamLayer.UI_3D_Top:
                layer = UEMonoTools.LAYER_UI_3D_TOP;
                break;
        }

        return layer;
    }

    public static int GetLayerMaskByCamLayer(DlgCamLayer cameraDepth)
    {
        // Flags without a case return -1, whose bits are all set.
        int layer = -1;
        switch (cameraDepth)
        {
            case DlgCamLayer.UI_2D:
                layer = 1 << UEMonoTools.LAYER_UI_2D;
                break;

            case DlgCamLayer.UI_3D:
                layer = 1 << UEMonoTools.LAYER_UI_3D;
                break;

            case DlgCamLayer.UI_3D_Viewport:
                // The viewport camera also renders layers 0, 9 and 13 in addition to its own UI
                // layer.
                layer = 1 << UEMonoTools.LAYER_UI_3D_VIEWPORT | 1 << 0 | 1 << 9 | 1 << 13;
                break;

            case DlgCamLayer.UI_2D_Top:
                layer = 1 << UEMonoTools.LAYER_UI_2D_TOP;
                break;

            case DlgCamLayer.UI_3D_Top:
                layer = 1 << UEMonoTools.LAYER_UI_3D_TOP;
                break;
        }

        return layer;
    }

    public static bool IsLayerInCamLayer(int objLayer, DlgCamLayer cameraDepth)
    {
        return (objLayer & GetLayerMaskByCamLayer(cameraDepth)) > 0;
    }

    // 注意3D摄像机的使用情况
    public void ChangeLayerOnShowDlg(DlgPanel panel)
    {
        // 设置界面的层次
        SetUIDepth(panel, panel.PanelDepth);

        if (panel.PanelDepth == UIDepthType.Bottom)
        {
            return;
        }

        // 3DUI_Top说明已经存在了，就不要设置了
        bool containsViewport = UIManager.Instance.ContainsLayerBut(DlgCamLayer.UI_3D_Viewport, panel);

        bool uiTop3D = panel.ContainsLayer(DlgCamLayer.UI_3D);
        bool uiTopViewport = panel.ContainsLayer(DlgCamLayer.UI_3D_Viewport);
        if (uiTop3D || uiTopViewport)
        {
            if (uiTopViewport)
            {
                if (containsViewport)
                {
                    // 3D渲染层UI不允许同时存在两个
                    UELogMan.LogError("Show multi 3DViewportDlg at the same time is not allowed !", LoggerFile.LF_DEFAULT);
                }
                else
                {
                    // 先将Top层的界面设置到UI_3D_Viewport镜头层
                    List<DlgPanel> higherShowPanels = UIManager.Instance.GetHigherShowPanelsByDepth(UIDepthType.Top);
                    if (higherShowPanels != null && higherShowPanels.Count > 0)
                    {
                        for (int i = 0; i < higherShowPanels.Count; i++)
                        {
                            if (higherShowPanels[i] != null)
                            {
                                higherShowPanels[i].SetTopLayer(true);
                            }
                        }
                    }

                    // 游戏中临时弹出3D区域摄像机
                    List<DlgPanel> normalTopDlgs = GetNormalTopDlgs();
                    if (normalTopDlgs != null && normalTopDlgs.Count > 0)
                    {
                        for (int i = 0; i < normalTopDlgs.Count; i++)
                        {
                            if (normalTopDlgs[i] != null)
                            {
                                normalTopDlgs[i].SetTopLayer(false);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (containsViewport)
            {
                // 说明该界面底下存在3d镜头，那么就设置层次到ui_2d_top
                panel.SetLayer(DlgCamLayer.UI_2D_Top);
            }

            // 上面的界面是否存在3D，有则放到3D视图的顶层
            if (panel.PanelDepth > UIDepthType.Default)
            {
                //Top界面就一定会放到3d镜头的top层中去
                if (ExistAnyTop())
                    panel.SetTopLayer(true);
            }
            else
            {
                if (ExistNormalTop())
                {
                    panel.SetTopLayer(true);
                }
            }
        }

        // 3D视图的显示掩码设置
        SetShowCamera(null, panel);
    }

    private bool ExistNormalTop()
    {
        List<DlgPanel> topPanels = UIManager.Instance.GetShowPanelsByDepth(UIDepthType.Default);

        return ExistTopPanel(topPanels);
    }

    private List<DlgPanel> GetNormalTopDlgs()
    {
        // Only shown Default dialogs on either top camera layer are returned; the list is empty,
        // never null.
        List<DlgPanel> topDlgs = new List<DlgPanel>();

        List<DlgPanel> topPanels = UIManager.Instance.GetShowPanelsByDepth(UIDepthType.Default);
        if (topPanels != null && topPanels.Count > 0)
        {
            for (int i = 0; i < topPanels.Count; i++)
            {
                if (topPanels[i] != null)
                {
                    if (topPanels[i].GetLayer() == DlgCamLayer.UI_2D_Top || topPanels[i].GetLayer() == DlgCamLayer.UI_3D_Top)
                    {
                        topDlgs.Add(topPanels[i]);
                    }
                }
            }
        }

        return topDlgs;
    }

    private bool ExistTopPanel(List<DlgPanel> panels)
    {
        if (panels != null && panels.Count > 0)
        {
            for (int i = 0; i < panels.Count; i++)
            {
                if (panels[i] != null)
                {
                    if (panels[i].GetLayer() == DlgCamLayer.UI_2D_Top || panels[i].GetLayer() == DlgCamLayer.UI_3D_Top)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    private bool ExistAnyTop()
    {
        List<DlgPanel> topPanels = UIManager.Instance.GetAllShownPanels();
        
        return ExistTopPanel(topPanels);
    }

    public void ChangeLayerOnHideDlg(DlgPanel panel)
    {
        // 根据当前需要显示和加载的UI，设置对应的摄像机显示状态
        SetShowCamera(panel, null);
    }

    /**
    * 根据当前显示的界面所含的层，设置各摄像机的显示状态
    * */
    public void SetShowCamera(DlgPanel butPanel, DlgPanel includePanel)
    {
        // 正在显示的和将有显示的和将有加载的
        bool uiContainer = UIManager.Instance.ContainsLayerBut(DlgCamLayer.UI_2D, butPanel);
        bool ui3DContainer = UIManager.Instance.ContainsLayerBut(DlgCamLayer.UI_3D, butPanel);
        bool uiViewportContainer = UIManager.Instance.ContainsLayerBut(DlgCamLayer.UI_3D_Viewport, butPanel);
        bool ui2DTopContainer = UIManager.Instance.ContainsLayerBut(DlgCamLayer.UI_2D_Top, butPanel);
        bool ui3DTopContainer = UIManager.Instance.ContainsLayerBut(DlgCamLayer.UI_3D_Top, butPanel);
        if (includePanel != null)
        {
            uiContainer |= includePanel.ContainsLayer(DlgCamLayer.UI_2D);
            ui3DContainer |= includePanel.ContainsLayer(DlgCamLayer.UI_3D);
            uiViewportContainer |= includePanel.ContainsLayer(DlgCamLayer.UI_3D_Viewport);
            ui2DTopContainer |= includePanel.ContainsLayer(DlgCamLayer.UI_2D_Top);
            ui3DTopContainer |= includePanel.ContainsLayer(DlgCamLayer.UI_3D_Top);
        }

        // Only the 3D, viewport and two top cameras are switched here; Camera2D keeps its active
        // state.
        EnableCamera(DlgCamLayer.UI_3D, ui3DContainer);
        EnableCamera(DlgCamLayer.UI_3D_Viewport, uiViewportContainer);
        EnableCamera(DlgCamLayer.UI_2D_Top, ui2DTopContainer);
        EnableCamera(DlgCamLayer.UI_3D_Top, ui3DTopContainer);
    }

    private void EnableCamera(DlgCamLayer layer, bool isEanble)
    {
        Camera cam = GetCameraByLayer(layer);
        if (cam != null)
        {
            // Turning off the camera's GameObject also turns off the UICamera on it, so that layer
            // stops taking input.
            cam.gameObject.SetActive(isEanble);
        }
    }

    /**
    * 提供窗口摄像机的显示区域
    * */
    public void Set3DCameraViewPort(Transform topLeft, Transform bottomRight)
    {
        // UIViewport takes the screen area between the two transforms, as seen by Camera2D, and
        // limits the viewport camera's output to that area.
        UIViewport viewport = UEMonoTools.GetOrAddComponent<UIViewport>(Camera3DViewport.gameObject);
        if (viewport != null)
        {
            viewport.sourceCamera = Camera2D;
            viewport.topLeft = topLeft;
            viewport.bottomRight = bottomRight;
        }
    }

    public void SetDlgDestory(DlgPanel dlgPanel, bool isDestory)
    {
        if (dlgPanel != null && mCloseParent != null)
        {
            if (isDestory)
            {
                // A closed dialog is moved under the off-screen CloseParent and kept alive; those
                // flagged IsDisableIfDontClose are also turned off.
                dlgPanel.transform.parent = mCloseParent.transform;
                dlgPanel.transform.localPosition = Vector3.zero;

                // 对待隐藏的特殊UI也做处理
                if (dlgPanel.IsDisableIfDontClose)
                {
                    dlgPanel.gameObject.SetActive(false);
                }
            }
            else
            {
                dlgPanel.transform.parent = mUIParent.transform;
                dlgPanel.transform.localPosition = Vector3.zero;

                // 对待隐藏的特殊UI也做处理
                if (dlgPanel.IsDisableIfDontClose)
                {
                    dlgPanel.gameObject.SetActive(true);
                }
            }

            // 被关闭时刷新3D
            dlgPanel.SetRefresh(!isDestory);
        }
    }

    public void SetDlgHide(DlgPanel dlgPanel, bool isHide)
    {
        if (dlgPanel != null && mHideParent != null)
        {
            if (isHide)
            {
                // A hidden dialog keeps its active state and is only moved under HideParent, so it
                // is out of view until it is parented back.
                dlgPanel.transform.parent = mHideParent.transform;
                dlgPanel.transform.localPosition = Vector3.zero;
            }
            else
            {
                dlgPanel.transform.parent = mUIParent.transform;
                dlgPanel.transform.localPosition = Vector3.zero;
            }

            // 被隐藏时刷新3D
            dlgPanel.SetRefresh(!isHide);
        }
    }
}
