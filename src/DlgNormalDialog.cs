/*
 * Shows a talk dialog with a 3D portrait of the speaker: an off-screen camera renders one layer
 * into a render texture, and a UI texture displays it. ShowDialog takes a talk template, fills the
 * text and name labels, and calls LoadModel. LoadModel either keeps the held model, builds a demo
 * player from the host's appearance, or loads an NPC model by path, then flags which side anchor
 * the model should go under. Tick advances the held model each frame and, once its resources
 * report ready, parents it under that anchor, aims the camera at it and clears the flag. Close
 * hands back or releases the model and frees the render texture, and clicks on the content button
 * send the current talk id to the dialog manager.
 */
using System;
using UnityEngine;

//------------------------------------------------------------
public class DlgNormalDialog : DlgPanel
{
    public UITexture texture;
    public UILabel content;
    public Transform leftDir;
    public Transform rightDir;
    public Camera picCam;
    public UIPlayTween onShowAni;

    public UILabel speakerName;        // name of dialog speaker  

    public DlgButton contentBtn;

    /// <summary>
    /// Holds either a UENPC or a UEDemoPlayer; Tick, LoadModel and Close each branch on which kind
    /// it is, and the two kinds are disposed of differently.
    /// </summary>
    private UEObject modelPlayer;

    /// <summary>
    /// Created in OnInit and destroyed in Close; picCam renders into it and the UI texture shows
    /// it.
    /// </summary>
    private RenderTexture portraitTex;
    /// <summary>
    /// LoadModel sets exactly one of these two flags, and Tick clears both once the model is
    /// parented, so parenting and camera placement happen once per load.
    /// </summary>
    private bool waitLeftCallBack;
    private bool waitRightCallBack;

    /// <summary>
    /// Kept so OnClickDialog can report which talk entry was clicked; it is null until the first
    /// ShowDialog with a non-null template.
    /// </summary>
    private TALK_PROC curDialogTemplate;      // current dialog template
    //------------------------------------------------------------------
    public override void OnInit()
    {
        base.OnInit();

        modelPlayer = null;
        // A 256x256 target; the same texture is both the camera's output and the UI texture's
        // image.
        portraitTex = new RenderTexture(256, 256, 8);
        portraitTex.name = "DlgNormalDialog tex";
        picCam.targetTexture = portraitTex;

        picCam.enabled = true;        
        // 1 << 16 is 65536, the bit for layer 16, so the camera draws only objects that LoadModel
        // and LoadedCallBack put on layer 16.
        picCam.cullingMask = (1 << 16);
        texture.mainTexture = portraitTex;

        // Renders one frame right away so the texture has content before any model has loaded.
        picCam.Render();
        speakerName.text = string.Empty;        //清空名字文字
        contentBtn.SetOnClickCallback(this.OnClickDialog);

        // This only has an effect when the panel is currently shown, because SetInvisible ignores
        // calls that match IsShow().
        SetInvisible(false);
    }
    //------------------------------------------------------------------
    public void SetInvisible(bool isVisible)
    {
        // The parameter means visible: true shows the panel and plays onShowAni, and false hides
        // it and calls Release on the held model, whichever kind it is. Calls that match the
        // current state do nothing, so the animation does not replay.
        if (isVisible != IsShow())
        {
            Show(isVisible);
            if (isVisible)
            {
                onShowAni.Play(true, false);
            }
            else
            {
                if (modelPlayer != null)
                {
                    modelPlayer.Release();
                }
                
                modelPlayer = null;
            }

        }
    }
    /// <summary>
    /// Runs each frame and advances the held model. If a side flag is pending and the model's
    /// resources are ready, it finishes placement. Left wins if both flags are set, though
    /// LoadModel only ever sets one.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();

        if (modelPlayer != null)
        {
            UENPC _model = modelPlayer as UENPC;
            if (_model != null && _model.GetActiveEntity(false)!= null)
            {
                // Converts seconds to whole milliseconds; a frame of 0.0166 s gives 16.6, which
                // the cast truncates to 16.
                _model.Tick((uint)(Time.deltaTime * 1000.0f));
                _model.GetActiveEntity(false).Update();

                bool isLoaded = false;
                if (waitLeftCallBack || waitRightCallBack)
                {
                    if (_model.ResReady)
                    {
                        isLoaded = true;
                    }
                }

                if (isLoaded)
                {
                    GameObject _dir = null;
                    if (waitLeftCallBack)
                    {
                        _dir = leftDir.gameObject;
                    }
                    else
                    {
                        _dir = rightDir.gameObject;
                    }

                    // The model is parented under the anchor before LoadedCallBack reads the head
                    // bone, so the camera is placed against the model's final position.
                    UEMonoTools.SetChildIdentity(_dir, _model.ObjTransform.gameObject, true);
                    LoadedCallBack(_model.GetActiveEntity(false));
                    _model.PlayAction(UENPCDef.NPC_ACTION.ACT_STAND, false, false, 0.0f, 1.0f);

                    waitLeftCallBack = false;
                    waitRightCallBack = false;
                }
            }
            else
            {
                // Reached when the model is not an NPC or the NPC has no active entity; in the
                // latter case this cast gives null and nothing runs this frame.
                UEDemoPlayer _demoPlayer = modelPlayer as UEDemoPlayer;
                if (_demoPlayer != null && _demoPlayer.PlayerEntity != null)
                {
                    _demoPlayer.PlayerEntity.Update();

                    bool isLoaded = false;
                    if (waitLeftCallBack || waitRightCallBack)
                    {
                        // A demo player counts as loaded once its SKIN resource is ready. Unlike
                        // the NPC branch, it gets no Tick call and no stand action.
                        if (_demoPlayer.IsResReady(BelraVex.UEMODEL_TYPE.SKIN))
                        {
                            isLoaded = true;
                        }
                    }

                    if (isLoaded)
                    {
                        GameObject _dir = null;
                        if (waitLeftCallBack)
                        {
                            _dir = leftDir.gameObject;
                        }
                        else
                        {
                            _dir = rightDir.gameObject;
                        }

                        UEMonoTools.SetChildIdentity(_dir, _demoPlayer.ObjTransform.gameObject, true);
                        LoadedCallBack(_demoPlayer.PlayerEntity);

                        waitLeftCallBack = false;
                        waitRightCallBack = false;
                    }
                }
            }
        }
    }
    //------------------------------------------------------------------
    public void ShowDialog(TALK_PROC dialog)
    {
        // A null template is ignored, which leaves the previous text, model and curDialogTemplate
        // in place.
        if (dialog == null)
        {
            return;
        }
        // Model loading starts first. It may return early for an unknown path, but the text labels
        // below are still updated.
        LoadModel(dialog.modelID, dialog.modelDir);
        content.text = UIUtility.ParseText(UEGlobal.GetDataMan().GetTalkTextByID(dialog.text));
        
        // 对话框人物名字文字设置
        speakerName.text = UIUtility.ParseText(UEGlobal.GetDataMan().GetTalkTextByID(dialog.text_name));
        curDialogTemplate = dialog;
    }

    //------------------------------------------------------------------
    private void LoadModel(int pathID, TALK_PROC.ModelDirType dirType)
    {
        // pathID -1 selects the host player's look through a demo player, and a positive id
        // selects an NPC model path. For 0 or other negative values no model changes. In every
        // case that reaches the end, the side flags are set, even when nothing was created.
        string _pathName = string.Empty;
        if (pathID > 0)
        {
            _pathName = UEGlobal.GetDataMan().GetPathByID((uint)pathID);
            // An id with no path returns before the side flags are touched, so any earlier pending
            // placement stays as it was.
            if (string.IsNullOrEmpty(_pathName))
            {
                return;
            }
        }


        bool isNeedCreate = false;
        if (pathID == -1)
        {
            UEHostPlayer _host = UEGlobal.GetHostPlayer();
            if (_host != null)
            {
                // A held demo player is kept as is; only an empty slot or a held NPC leads to
                // creation.
                if (modelPlayer == null)
                {
                    isNeedCreate = true;
                }
                else
                {
                    UEDemoPlayer _player = modelPlayer as UEDemoPlayer;
                    if (_player == null)
                    {
                        isNeedCreate = true;
                    }
                }

                if (isNeedCreate)
                {
                    if (modelPlayer != null)
                    {
                        modelPlayer.Release();
                        modelPlayer = null;
                    }

                    if (UEGlobal.GetDemoPlayerMan() != null)
                    {
                        UEDemoPlayer demoPlayer = UEGlobal.GetDemoPlayerMan().GetDemoPlayer(DemoPlayerID.NORMAL_TALK);
                        // The shared NORMAL_TALK demo player is reused when its resources are
                        // complete. Otherwise a new one is built from the host's profession,
                        // gender, skin and first equip slot.
                        if (demoPlayer == null || !demoPlayer.IsResComplete())
                        {
                            DemoPlayerInfo _info = new DemoPlayerInfo();
                            _info.pid = 21L;
                            _info.profession = _host.Profession;
                            _info.gender = _host.Gender;
                            _info.skinId = _host.SkinID;
                            _info.weaponId = _host.Equips[0];

                            //加载过渡读索引
                            if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MISC_NORMAL_DIALOG))
                            {
                                // Creation also needs CanLoadUIModel to allow this dialog. If it
                                // refuses, demoPlayer stays whatever GetDemoPlayer returned, which
                                // may be null or incomplete.
                                demoPlayer = UEGlobal.GetDemoPlayerMan().CreateDemoPlayer(_info);
                            }
                        }

                        if (demoPlayer != null)
                        {
                            demoPlayer.Visible = true;
                            if (demoPlayer.PlayerEntity != null)
                            {
                                // Layer 16 matches picCam's culling mask, so the model appears in
                                // the portrait.
                                demoPlayer.PlayerEntity.Layer = 16;
                            }
                            modelPlayer = demoPlayer;
                        }
                    }
                }
            }
        }
        else if (pathID > 0)
        {
            if (modelPlayer == null)
            {
                isNeedCreate = true;
            }
            else
            {
                UENPC _model = modelPlayer as UENPC;
                if (_model == null)
                {
                    isNeedCreate = true;
                }
                else if (_model.GetActiveEntity(false)!= null)
                {
                    // An NPC is kept only when its active entity's path equals the new path; a
                    // different or empty path forces a reload.
                    if (string.IsNullOrEmpty(_model.GetActiveEntity(false).PathName)
                        || !_model.GetActiveEntity(false).PathName.Equals(_pathName))
                    {
                        isNeedCreate = true;
                    }
                }
                else
                {
                    isNeedCreate = true;
                }                
            }

            if (isNeedCreate)
            {
                if (modelPlayer != null)
                {
                    // A demo player is detached, hidden and passed back to the demo player manager
                    // with SetChild instead of being released, and Close does the same. Any other
                    // model is released.
                    if (modelPlayer is UEDemoPlayer)
                    {
                        UEDemoPlayer _demoPlayer = modelPlayer as UEDemoPlayer;
                        _demoPlayer.ObjTransform.parent = null;
                        _demoPlayer.Visible = false;
                        if (UEGlobal.GetDemoPlayerMan() != null)
                        {
                            UEGlobal.GetDemoPlayerMan().SetChild(_demoPlayer);
                        }
                    }
                    else
                    {
                        modelPlayer.Release();
                    }
                    
                    modelPlayer = null;
                }

                UENPC _model = new UENPC(null);

                //加载过渡读索引
                if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.MISC_NORMAL_DIALOG))
                {
                    // Loads at HIGH priority; Tick later sees ResReady and does the placement.
                    _model.LoadNPCModel(_pathName, BelraVex.LOADPRIORITY.HIGH, true);
                    _model.Visible = true;
                    _model.GetActiveEntity(false).Layer = 16;
                }


                // The new UENPC is stored even when CanLoadUIModel refused and nothing was loaded
                // into it.
                modelPlayer = _model;
            }
        }

        // Any value other than LEFT means the right anchor.
        if (dirType == TALK_PROC.ModelDirType.LEFT)
        {
            waitLeftCallBack = true;
            waitRightCallBack = false;
        }
        else
        {
            waitRightCallBack = true;
            waitLeftCallBack = false;            
        }
    }
    //------------------------------------------------------------------
    private void LoadedCallBack(BelraVex.UEActorEntity actorEntity)
    {
        // Called from Tick after parenting. A null entity or a missing bone leaves the camera
        // where it was.
        if (actorEntity != null)
        {
            actorEntity.Visible = true;
            actorEntity.Layer = 16;
            Transform _boneTrans = actorEntity.GetModelTransform("HH_tou");

            if (_boneTrans != null)
            {
                Vector3 _pos = _boneTrans.position;
                // The camera moves 2 units toward negative z from the bone; a bone at (1, 2, 5)
                // puts it at (1, 2, 3). Only its position changes, not its rotation.
                _pos.z -= 2f;
                picCam.transform.position = _pos;
            }
        }
    }
    //------------------------------------------------------------------
    public override void Close()
    {
        base.Close();

        if (modelPlayer != null)
        {
            if (modelPlayer is UEDemoPlayer)
            {
                UEDemoPlayer _demoPlayer = modelPlayer as UEDemoPlayer;
                _demoPlayer.ObjTransform.parent = null;
                _demoPlayer.Visible = false;
                if (UEGlobal.GetDemoPlayerMan() != null)
                {
                    UEGlobal.GetDemoPlayerMan().SetChild(_demoPlayer);
                }
            }
            else
            {
                modelPlayer.Release();
            }

            modelPlayer = null;
        }

        // The texture is discarded, released, destroyed and then set to null, so a second Close
        // skips this block.
        if (portraitTex != null)
        {
            portraitTex.DiscardContents();
            portraitTex.Release();

            UnityEngine.Object.Destroy(portraitTex);

            portraitTex = null;
        }

        // Shows the DlgTeamMate panel again if the UI manager has one.
        DlgTeamMate dlg = UEGlobal.GetUIMan().GetDialog<DlgTeamMate>();
        if (dlg != null)
        {
            dlg.Show();
        }
    }

    private void OnClickDialog()
    {
        UEDialogMan dialogMgr = UEGlobal.GetDialogMan();
        // A click before any ShowDialog, or with no dialog manager, does nothing.
        if (dialogMgr != null && curDialogTemplate != null)
        {
            dialogMgr.ClickDialog(curDialogTemplate.id_talk);
        } 
    }
}
