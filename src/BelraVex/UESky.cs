/*
 * Drives the sky dome and weather effects for a scene. Init takes per-renderer material instances
 * of the surround and cap meshes and records the starting fog; ChangeEnvironment loads three
 * textures and fades the materials and fog toward a target; ResumeEnvironment fades back to the
 * recorded fog and the original textures. Update must run each frame: it advances both fades
 * through the shared _blendFactor, rotates the surround parent and, while it rains with thunder,
 * flashes the fog color. Rain and snow prefabs are loaded on first use through ResMgr callbacks
 * and then reused by toggling them active, and UnLoadSky releases the assets, effect objects and
 * material instances.
 */
using System;
using UnityEngine;

namespace BelraVex
{
	public class UESky
	{
        private readonly static string RAIN_THUNDER_SOUND = "Audio&Sound&Rain_Thunder";

        private Transform _surroundParent;
        private Transform _surroundFront;
        private Transform _surroundBack;
        private Transform _cap;
        private bool _isSurroundRotate;
        private float _surroundRatateSpeed;
        /// <summary>
        /// Current mix between the original sky textures (0) and the loaded _ChangeTex set (1);
        /// both fades share it, so each can start where the other stopped.
        /// </summary>
        private float _blendFactor;
        private float _changeStartTime;
        private Material _surroundFrontM;
        private Material _surroundBackM;
        private Material _capM;
        /// <summary>
        /// Region that last called ChangeEnvironment; ResumeEnvironment acts only for this region
        /// unless forced.
        /// </summary>
        private uint _curEnvironmentReiongID;

        //======切换天空盒相关数据======
        private bool _isChangingSky;
        private bool _isResumingSky;
        private float _changeTime;
        private float _blendStart;
        private Color _fogDesColor;
        private float _fogDesStartDistance;
        private float _fogDesEndDistance;
        /// <summary>
        /// Fog captured once in Init; every resume fade ends on these values.
        /// </summary>
        private Color _fogOriginalColor;
        private float _fogOriginalStartDistance;
        private float _fogOriginalEndDistance;

        //数据被改变后的起始值
        private Color _fogBlendStart;
        private float _fogStartDistance;
        private float _fogEndDistance;

        //==========下雨处理相关============
        private bool _isInitOver;
        private bool _isRaining;
        private bool _isThundering;
        private bool _isHandleThunder;
        /// <summary>
        /// Seconds since the last thunder, counted up to _thunderCntEnd.
        /// </summary>
        private float _thunderCntStart;
        private float _thunderCntEnd;
        private Color _thunderStartFogColor;
        private Color _thunderFlashFogColor = Color.white;
        /// <summary>
        /// Elapsed and total length of one lightning flash burst; within it the fog toggles every
        /// _thunderFlashTimeEnd seconds.
        /// </summary>
        private float _thunderFlashTotalStart;
        private float _thunderFlashTotalEnd;
        private float _thunderFlashTimeStart;
        private float _thunderFlashTimeEnd;
        private Transform _rainParent;
        private UERain _rainScrpit;

        //===========下雪处理相关===========
        private bool _isSnowing;
        private bool _isBigSnow;
        /// <summary>
        /// Region that last switched snow on; while it snows, a switch-off from any other region is
        /// ignored.
        /// </summary>
        private uint _curSnowRegion;
        private Transform _snowParent;
        private GameObject _snowObj;
        private GameObject _bigSnowObj;

        //========各个特殊特效相关============
        private string[] _loadTexResName = new string[3];
        /// <summary>
        /// Index 0 is the cap, 1 the front surround and 2 the back surround, in both arrays.
        /// </summary>
        private Texture[] _loadTexRes = new Texture[3];


        //============================================================

        public UESky()
        {


        }

        public void Init(Transform surroundParent, Transform surroundFront, Transform surroundBack, Transform cap)
        {
            _surroundParent = surroundParent;
            _surroundFront = surroundFront;
            _surroundBack = surroundBack;
            _cap = cap;

            // If any transform is missing, no materials are taken and _isInitOver stays false.
            if (_surroundParent == null || _surroundFront == null || _surroundBack == null || _cap == null)
                return;

            // Reading renderer.material gives each renderer its own material instance, which is
            // why UnLoadSky destroys these three.
            if (_surroundFront != null && _surroundFront.renderer != null)
                _surroundFrontM = _surroundFront.renderer.material;
            if (_surroundBack != null && _surroundBack.renderer != null)
                _surroundBackM = _surroundBack.renderer.material;
            if (_cap != null && _cap.renderer != null)
                _capM = _cap.renderer.material;

            // The plain sky shows until a change has all its textures.
            SetSkyBlend(false);

            // The fog at Init time becomes the target of every resume fade.
            _fogOriginalColor = RenderSettings.fogColor;
            _fogOriginalStartDistance = RenderSettings.fogStartDistance;
            _fogOriginalEndDistance = RenderSettings.fogEndDistance;

            _isInitOver = true;
        }

        public bool IsInitOver()
        {
            return _isInitOver;
        }

        /// <summary>
        /// 设置背景天空盒子是否旋转(目前只设置了它的parent)
        /// </summary>
        /// <param name="isTrue"></param>
        public void SetSkySurroundRotate(bool isTrue, float rotateSpeed = 0)
        {
            _isSurroundRotate = isTrue;
            if (_isSurroundRotate)
            {
                // Turning rotation off keeps the previous speed.
                _surroundRatateSpeed = rotateSpeed;
            }
        }

        /// <summary>
        /// 设置特殊特效
        /// </summary>
        /// <param name="isSnowing"></param>
        public void SetSnowing(bool isSnowing, Transform parent, bool isBig, uint snowRegionID = 0)
        {
            //========如果是关闭的特效，需要排除下非我开启的(户外下雪区域是可以交错地图的，当进入其他下雪区域，没有离开之前的无法关闭)
            if(isSnowing == false && _isSnowing == true && snowRegionID != _curSnowRegion)
            {
                return;
            }

            // When switching on with a parent, an existing object of each kind is reparented and
            // made active only if it matches isBig; a missing object is requested only if it is
            // the kind now needed. With isSnowing true but a null parent, the else branch hides
            // both objects while _isSnowing still reads true.
            _isSnowing = isSnowing;
            _curSnowRegion = snowRegionID;
            if (_isSnowing && parent != null)
            {
                _snowParent = parent;
                _isBigSnow = isBig;
                if (_bigSnowObj != null)
                {
                    _bigSnowObj.SetActive(isBig);
                    _bigSnowObj.transform.parent = _snowParent;
                }
                else
                {
                    if (isBig) BelraVexRoot.ResMgr.GetAsset("Effect&Program&Prefabs&DaXue", LoadBigSnowObjCallBack);
                }

                if (_snowObj != null)
                {
                    _snowObj.SetActive(!isBig);
                    _snowObj.transform.parent = _snowParent;
                }
                else
                {
                    if (isBig == false) BelraVexRoot.ResMgr.GetAsset("Effect&Program&Prefabs&XiaoXue", LoadSnowObjCallBack);
                }
            }
            else
            {
                if (_bigSnowObj != null)
                {
                    _bigSnowObj.SetActive(false);
                }

                if (_snowObj != null)
                {
                    _snowObj.SetActive(false);
                }
            }
        }

        public void SetRaining(bool isRaining, Transform parent, bool isThundering = false)
        {
            _isRaining = isRaining;
            _isThundering = isThundering;
            // The first rain start requests the prefab, and later starts reuse the instance; a
            // null parent hides the effect as a stop would.
            if (_isRaining && parent != null)
            {
                _rainParent = parent;
                if (_rainScrpit == null)
                {
                    BelraVexRoot.ResMgr.GetAsset("Effect&Program&Prefabs&Rain&RainObj", LoadRainObjCallBack);

                }
                else
                {
                    _rainScrpit.gameObject.SetActive(true);
                    _rainScrpit.parent = _rainParent;
                }

                //=========重置打雷属性
                if (_isThundering)
                    ResetThunder();
               
            }
            else
            {
                if (_rainScrpit != null)
                {
                    _rainScrpit.gameObject.SetActive(false);
                }
            }

           
        }


        //==========下雪相关的回调
        private void LoadSnowObjCallBack(string resName, object res)
        {
            // A load that finishes after snow was switched off is dropped without instantiating;
            // the instance is shown only if small snow is still the chosen kind, since isBig may
            // have changed during the load.
            if (res != null && _isSnowing == true)
            {
                _snowObj = UEGameObjectUtil.Instantiate(res as UnityEngine.Object) as GameObject;
                if (_isBigSnow == false)
                {
                    _snowObj.SetActive(true);
                    _snowObj.transform.parent = _snowParent;

                    _snowObj.transform.localPosition = Vector3.zero;
                    _snowObj.transform.localRotation = Quaternion.identity;

                }
                else
                {
                    _snowObj.SetActive(false);
                }
            }
        }

        private void LoadBigSnowObjCallBack(string resName, object res)
        {
            // Same rule as the small snow callback, with the instance shown only while big snow is
            // still the chosen kind.
            if (res != null && _isSnowing == true)
            {
                _bigSnowObj = UEGameObjectUtil.Instantiate(res as UnityEngine.Object) as GameObject;
                if (_isBigSnow == true)
                {
                    _bigSnowObj.SetActive(true);
                    _bigSnowObj.transform.parent = _snowParent;
                    _bigSnowObj.transform.localPosition = Vector3.zero;
                    _bigSnowObj.transform.localRotation = Quaternion.identity;
                }
                else
                {
                    _bigSnowObj.SetActive(false);
                }
            }
        }


        //===========下雨相关的回调
        private void LoadRainObjCallBack(string resName, object res)
        {
            // The rain instance gets a UERain component added at runtime; the result is dropped if
            // rain stopped before the load finished.
            if (res != null && _isRaining == true)
            {
                _rainScrpit = (UEGameObjectUtil.Instantiate(res as UnityEngine.Object) as GameObject).AddComponent<UERain>();
                if (_rainScrpit != null)
                    _rainScrpit.parent = _rainParent;
            }
        }

        private void ResetThunder()
        {
            // Clears the flash state and restarts the countdown to the next thunder from zero; a
            // burst lasts 0.2 s in total, toggling every 0.049 s.
            _isHandleThunder = false;
            _thunderCntEnd = UnityEngine.Random.Range(5.0f, 5.0f);
            _thunderCntStart = 0.0f;
            _thunderFlashTotalEnd = 0.2f;
            _thunderFlashTotalStart = 0.0f;
            _thunderFlashTimeEnd = 0.049f;
            _thunderFlashTimeStart = 0.0f;
        }

        public void ChangeEnvironment(string capTex, string surroundFrontTex, string surroundBackTex, Color fogDesColor, float fogStartDis, float fogEndDis, float changeTime,uint regionID)
        {
            _curEnvironmentReiongID = regionID;
            // Setting _isChangingSky cancels any running resume. The fade clock starts now, so
            // texture loading time counts against changeTime, and textures arriving after
            // changeTime make the first Update jump straight to blend 1.
            _isChangingSky = true;
            _isResumingSky = false;
            _changeStartTime = BelraVexRoot.RealTime.RealTime;
            _loadTexResName[0] = capTex;
            _loadTexResName[1] = surroundFrontTex;
            _loadTexResName[2] = surroundBackTex;
            _fogDesColor = fogDesColor;
            _fogDesStartDistance = fogStartDis;
            _fogDesEndDistance = fogEndDis;
            // The current fog becomes the fade's start, so a change begun in the middle of a
            // resume continues from the mixed fog.
            _fogBlendStart = RenderSettings.fogColor;
            _fogStartDistance = RenderSettings.fogStartDistance;
            _fogEndDistance = RenderSettings.fogEndDistance;

            // Clearing the slots holds Update's change fade until all three new textures have come
            // back through SkyTexLoadCallBack.
            ClearTexRes();

            BelraVexRoot.ResMgr.GetAsset(capTex, SkyTexLoadCallBack);
            BelraVexRoot.ResMgr.GetAsset(surroundFrontTex, SkyTexLoadCallBack);
            BelraVexRoot.ResMgr.GetAsset(surroundBackTex, SkyTexLoadCallBack);

            _changeTime = changeTime;
            // Example: from _blendFactor 0.4 with changeTime 2, one second in gives 0.4 + 0.6 ×
            // 0.5 = 0.7.
            _blendStart = _blendFactor;
        }


        public void ResumeEnvironment(float changeTime,uint regionID,bool isForce=false)
        {
            // A resume from a region other than the one that made the change is ignored; isForce
            // skips this check.
            if (regionID != _curEnvironmentReiongID && !isForce)
                return;
            _isChangingSky = false;
            _isResumingSky = true;
            _changeStartTime = BelraVexRoot.RealTime.RealTime;
            _changeTime = changeTime;
            _blendStart = _blendFactor;
            _fogBlendStart = RenderSettings.fogColor;
            _fogStartDistance = RenderSettings.fogStartDistance;
            _fogEndDistance = RenderSettings.fogEndDistance;

            // The blend keyword is switched on so the fade away from the changed textures is
            // visible; Update switches it off when the fade ends.
            SetSkyBlend(true);
            //第一帧立即执行
            Update();
        }

        /// <summary>
        /// 切换天空盒比，效果控制,下雨相关
        /// </summary>
        public void Update()
        {
            if (_isSurroundRotate)
            {
                // Rotation is scaled by frame time, so the speed is in degrees per second around
                // the parent's own Y axis.
                _surroundParent.transform.Rotate(0.0f, _surroundRatateSpeed * Time.deltaTime, 0.0f);
            }
 

            // The change fade waits until all three textures are loaded.
            if (_isChangingSky && _loadTexRes[0] != null && _loadTexRes[1] != null && _loadTexRes[2] != null)
            {
                float realTimedet = BelraVexRoot.RealTime.RealTime - _changeStartTime;
                if (realTimedet <= _changeTime)
                {
                    float changePer = realTimedet / _changeTime;
                    _blendFactor = Mathf.Clamp01(_blendStart + (1 - _blendStart) * changePer);
                    SetMaterialBlendFactor(_blendFactor);

                    RenderSettings.fogColor = Color.Lerp(_fogBlendStart,_fogDesColor,_blendFactor);
                    RenderSettings.fogStartDistance = _blendFactor * (_fogDesStartDistance - _fogStartDistance) + _fogStartDistance;
                    RenderSettings.fogEndDistance = _blendFactor * (_fogDesEndDistance - _fogEndDistance) + _fogEndDistance;
                }
                else
                {
                    _blendFactor = 1.0f;
                    SetMaterialBlendFactor(_blendFactor);

                    RenderSettings.fogColor = _fogDesColor;
                    RenderSettings.fogStartDistance = _fogDesStartDistance;
                    RenderSettings.fogEndDistance = _fogDesEndDistance;
                    _isChangingSky = false;
                }
            }


            // Resume example: from blend 1 with changeTime 2, one second in gives 1 − 1 × 0.5 =
            // 0.5, and the fog sits halfway between the Init fog and the fog captured when the
            // resume began.
            if (_isResumingSky && _loadTexRes[0] != null && _loadTexRes[1] != null && _loadTexRes[2] != null)
            {
                float realTimedet = BelraVexRoot.RealTime.RealTime - _changeStartTime;
                if (realTimedet < _changeTime)
                {
                    float changePer = realTimedet / _changeTime;
                    _blendFactor = Mathf.Clamp01(_blendStart - _blendStart * changePer);
                    SetMaterialBlendFactor(_blendFactor);
                    RenderSettings.fogColor = Color.Lerp(_fogOriginalColor, _fogBlendStart, _blendFactor);
                    RenderSettings.fogStartDistance = _blendFactor * (_fogStartDistance - _fogOriginalStartDistance) + _fogOriginalStartDistance;
                    RenderSettings.fogEndDistance = _blendFactor * (_fogEndDistance - _fogOriginalEndDistance) + _fogOriginalEndDistance;
                }
                else
                {
                    _blendFactor = 0.0f;
                    SetMaterialBlendFactor(_blendFactor);
                    // The final step turns the blend keyword off, leaving only the original
                    // textures.
                    SetSkyBlend(false);

                    RenderSettings.fogColor = _fogOriginalColor;
                    RenderSettings.fogStartDistance = _fogOriginalStartDistance;
                    RenderSettings.fogEndDistance = _fogOriginalEndDistance;
                    _isResumingSky = false;
                }
            }


            //=========控制下雨相关=========
            if (!_isChangingSky && !_isResumingSky && _isRaining && _isThundering)
            {
                uint timedet = (uint)(Time.deltaTime * 1000);
                _thunderCntStart += Time.deltaTime;
                // When the countdown ends, the sound plays and a flash burst starts from the
                // current fog color, which is saved for restoring.
                if (_thunderCntStart >= _thunderCntEnd)
                {
                    BelraVexRoot.SoundMan.PlaySoundByType(RAIN_THUNDER_SOUND, UE_SOUND_TYPE.SOUND_ACTION, UnityEngine.Vector3.zero);
                    ResetThunder();
                    _isHandleThunder = true;
                    _thunderStartFogColor = RenderSettings.fogColor;
                }
                else if (_isHandleThunder == true)
                {
                    // During the burst the fog alternates between the saved color and white about
                    // every 0.049 s, giving roughly four toggles in 0.2 s, after which the saved
                    // color is restored.
                    _thunderFlashTotalStart += Time.deltaTime;
                    if (_thunderFlashTotalStart >= _thunderFlashTotalEnd)
                    {
                        _isHandleThunder = false;
                        _thunderFlashTotalStart = 0.0f;
                        _thunderFlashTimeStart = 0.0f;
                        RenderSettings.fogColor = _thunderStartFogColor;
                    }
                    else
                    {
       
                        _thunderFlashTimeStart += Time.deltaTime;
                        if (_thunderFlashTimeStart >= _thunderFlashTimeEnd)
                        {
                            if (RenderSettings.fogColor == _thunderStartFogColor)
                            {
                                RenderSettings.fogColor = _thunderFlashFogColor;
                            }
                            else
                            {
                                RenderSettings.fogColor = _thunderStartFogColor;
                            }
                            _thunderFlashTimeStart = 0.0f;
                        }
                    }
                }
            }
        }

        //=============内部操作===============
        private void SetSkyTex(Texture cap, Texture sf, Texture sb)
        {
            // Each loaded texture goes into its material's _ChangeTex slot; materials missing from
            // Init are skipped.
            if (_surroundFrontM != null)
            {
                _surroundFrontM.SetTexture("_ChangeTex", sf);
            }

            if (_surroundBackM != null)
            {
                _surroundBackM.SetTexture("_ChangeTex", sb);
            }

            if (_capM != null)
            {
                _capM.SetTexture("_ChangeTex", cap);
            }
 
        }

        private void SetSkyBlend(bool isTrue)
        {
            if (isTrue == true)
            {
                if (_surroundFrontM != null)
                {
                    _surroundFrontM.EnableKeyword("CHANGE_TEX_ON");
                }

                if (_surroundBackM != null)
                {
                    _surroundBackM.EnableKeyword("CHANGE_TEX_ON");
                }

                if (_capM != null)
                {
                    _capM.EnableKeyword("CHANGE_TEX_ON");
                }
            }
            else
            {
                if (_surroundFrontM != null)
                {
                    _surroundFrontM.DisableKeyword("CHANGE_TEX_ON");
                }

                if (_surroundBackM != null)
                {
                    _surroundBackM.DisableKeyword("CHANGE_TEX_ON");
                }

                if (_capM != null)
                {
                    _capM.DisableKeyword("CHANGE_TEX_ON");
                }
            }
        }

        /// <summary>
        /// 设置材质的混合值
        /// </summary>
        /// <param name="factor"></param>
        private void SetMaterialBlendFactor(float factor)
        {
            if (_surroundFrontM != null)
            {
                _surroundFrontM.SetFloat("_blendFactor", factor);
            }

            if (_surroundBackM != null)
            {
                _surroundBackM.SetFloat("_blendFactor", factor);
            }

            if (_capM != null)
            {
                _capM.SetFloat("_blendFactor", factor);
            }
        }

        /// <summary>
        /// 清理贴图缓存
        /// </summary>
        private void ClearTexRes()
        {
            for (int i = 0; i < _loadTexRes.Length; i++)
            {
                _loadTexRes[i] = null;
            }
        }

        private void SkyTexLoadCallBack(string path, object res)
        {
            for (int i = 0; i < _loadTexResName.Length; i++)
            {
                // Each result goes to the first slot whose requested name equals the path; results
                // that are not textures are ignored.
                if (_loadTexResName[i].Equals(path) && res is Texture)
                {
                    _loadTexRes[i] = (Texture)res;

                    break;
                }
            }

            // The textures are applied and blending enabled only once all three slots are filled
            // and a change is still in progress; results for a finished or cancelled change are
            // kept but not applied.
            if (_loadTexRes[0] != null && _loadTexRes[1] != null && _loadTexRes[2] != null)
            {
                if (_isChangingSky == true)
                {
                    SetSkyTex(_loadTexRes[0], _loadTexRes[1], _loadTexRes[2]);
                    SetSkyBlend(true);
                }
            }

        }

        //==============================================
        //--外部调用
        public void UnLoadSky()
        {
            if (BelraVexRoot.ResMgr != null)
            {
                // Releases the three sky textures and unregisters SkyTexLoadCallBack for them.
                BelraVexRoot.ResMgr.ReleaseAsset(_loadTexResName[0], false);
                BelraVexRoot.ResMgr.ReleaseAsset(_loadTexResName[1], false);
                BelraVexRoot.ResMgr.ReleaseAsset(_loadTexResName[2], false);
                BelraVexRoot.ResMgr.ReleaseAssetCallback(_loadTexResName[0], SkyTexLoadCallBack);
                BelraVexRoot.ResMgr.ReleaseAssetCallback(_loadTexResName[1], SkyTexLoadCallBack);
                BelraVexRoot.ResMgr.ReleaseAssetCallback(_loadTexResName[2], SkyTexLoadCallBack);
            }

            // A forced zero-length resume puts back the Init fog and turns blending off at once,
            // provided all three textures were loaded; otherwise the resume stays pending and is
            // blocked by the slot clearing below.
            ResumeEnvironment(0, 0, true);

            //-下雨
            if (_rainScrpit != null)
            {
                UEMonoTools.Destroy(_rainScrpit.gameObject, false);
                _rainScrpit = null;
                BelraVexRoot.ResMgr.ReleaseAsset("Effect&Program&Prefabs&Rain&RainObj", false);
                BelraVexRoot.ResMgr.ReleaseAssetCallback("Effect&Program&Prefabs&Rain&RainObj", LoadRainObjCallBack);
            }
            // Thunder counters restart so a later rain begins with a fresh countdown.
            ResetThunder();


            //-下雪
            if (_snowObj != null)
            {
                UEMonoTools.Destroy(_snowObj, false);
                _snowObj = null;
                BelraVexRoot.ResMgr.ReleaseAsset("Effect&Program&Prefabs&XiaoXue", false);
                BelraVexRoot.ResMgr.ReleaseAssetCallback("Effect&Program&Prefabs&XiaoXue", LoadSnowObjCallBack);
            }

            if (_bigSnowObj != null)
            {
                UEMonoTools.Destroy(_bigSnowObj, false);
                _bigSnowObj = null;
                BelraVexRoot.ResMgr.ReleaseAsset("Effect&Program&Prefabs&DaXue", false);
                BelraVexRoot.ResMgr.ReleaseAssetCallback("Effect&Program&Prefabs&DaXue", LoadBigSnowObjCallBack);

            }

            if (BelraVexRoot.SoundMan != null)
            {
                BelraVexRoot.SoundMan.StopSound(RAIN_THUNDER_SOUND, UE_SOUND_TYPE.SOUND_ACTION);
            }


            // These are the material instances taken in Init, so they are destroyed here.
            if (_surroundFrontM != null)
            {
                UnityEngine.Object.Destroy(_surroundFrontM);
                _surroundFrontM = null;
            }

            if (_surroundBackM != null)
            {
                UnityEngine.Object.Destroy(_surroundBackM);
                _surroundBackM = null;
            }

            if (_capM != null)
            {
                UnityEngine.Object.Destroy(_capM);
                _capM = null;
            }

            ClearTexRes();
        }
	}
}
