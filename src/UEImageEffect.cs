/*
 * Runs a stack of full-screen camera effects (black fade, blood overlay, QTE button animation and
 * death grayscale) plus a global darkening that works through fog color and a global shader float
 * rather than a screen pass. Public Set methods flip a per-effect flag, stamp Time.time into that
 * effect's parameter object and re-enable the component. Update then advances each effect's factor
 * or frame index from elapsed time, and clears a flag once its animation finishes. OnRenderImage
 * reads those flags and factors, chaining the screen passes through an intermediate render texture
 * when more than one is active. When every flag is off the component disables itself, which also
 * frees that texture; materials are built lazily from hidden shaders and destroyed on teardown.
 */
using UnityEngine;
using BelraVex;

public class UEImageEffect : MonoBehaviour
{
	#region 体处理类

    /// <summary>
    /// Timing state for the black fade. Update moves destBlackFactor between 0 and 1 using
    /// startTime and changeTime, and OnRenderImage passes it to the shader as _blackFactor.
    /// </summary>
    public class BlackFadeParam //黑幕参数
    {
        public float changeTime = 0.5f;
        /// <summary>
        /// Used by SetBlackFade whenever its changeTime argument is negative, as with the -1
        /// default.
        /// </summary>
        public const float defaultChangeTime = 1.0f;
        public float destBlackFactor = 0.0f;
        /// <summary>
        /// True fades toward black and then holds at 1 with the effect still on; false fades from 1
        /// back to 0 and then switches the effect off.
        /// </summary>
        public bool isIncrease = true;
        public float startTime = 0.0f;

        /// <summary>
        /// Called from ResetAllEffect to return the fade to its idle values.
        /// </summary>
        public void Reset()
        {
            changeTime = 1.0f;
            destBlackFactor = 0;
            startTime = 0;
            isIncrease = true;
        }
    }

    /// <summary>
    /// Timing state for the death grayscale. Update moves destGrayFactor between 0 and 1, and
    /// OnRenderImage sends it to the shader as _GrayFactor.
    /// </summary>
    public class DeadParam //死亡效果参数
    {
        public float changeTime = 1.0f;
        public const float defaultChangeTime = 1.0f;
        public float destGrayFactor = 0.0f;
        /// <summary>
        /// True ramps to full gray and holds there; false ramps from 1 down to 0 and then clears
        /// isDeadGray.
        /// </summary>
        public bool isIncrease = true;
        public float startTime = 0.0f;

        public void Reset()
        {
            changeTime = 1.0f;
            destGrayFactor = 0;
            startTime = 0;
            isIncrease = true;
        }
    }

    /// <summary>
    /// Sprite-sheet animation state for the QTE overlay. The control texture is treated as a 4 by 2
    /// grid of frames, aniIndex picks the current cell and offsetArray holds each cell's UV offset.
    /// </summary>
    public class QTEParam //QTE的参数
    {
        public const int countX = 4; //x个数
        public const int countY = 2; //y个数
        public int aniIndex = 0; //动画帧索引
        /// <summary>
        /// When true, Update steps aniIndex backward instead of forward.
        /// </summary>
        public bool isPlayBack = false;
        public Vector2[] offsetArray = new Vector2[countX * countY];
        /// <summary>
        /// Time of the last frame step; the next step happens once changeTime has passed since this
        /// value.
        /// </summary>
        public float changeStartTime = 0.0f;
        /// <summary>
        /// At 0.025 seconds per step, the 7 steps from frame 0 to frame 7 take at least 0.175
        /// seconds, and longer at low frame rates, because at most one step happens per Update.
        /// </summary>
        public float changeTime = 0.025f; //每次改变时间差

        public QTEParam() //构造函数
        {
            //计算每个值
            for (int i = 0; i < offsetArray.Length; i++)
            {
                // Cells run left to right, top row first. For i = 3 this gives x = 3 / 4 = 0.75
                // and y = 1 - 1 / 2 = 0.5; for i = 4 it gives x = 0 and y = 1 - 2 / 2 = 0, the
                // bottom-left cell.
                float x = i % countX * 1.0f / countX;
                // The integer row term is divided by a float countY, so the fraction is kept
                // rather than truncated to 0.
                float y = 1.0f - (i / countX + 1) * 1 / (float)countY;
                offsetArray[i] = new Vector2(x,y);
            }
        }

        public void Reset()
        {
            aniIndex = 0;
            changeTime = 0.025f;
            isPlayBack = false;
            changeStartTime = 0;
        }
    }

    /// <summary>
    /// Timing for the global darkening. The effect ramps up over changeTime, holds for stayTime,
    /// ramps back down over changeTime and then ends; lastFogColor is the fog color it lerps from
    /// and restores.
    /// </summary>
    public class GlobalDark//全局变暗
    {
        public float changeTime = 0.3f;
        public bool isIncrease = true;
        public float destDarkFactor = 0;
        public float stayTime = 0;//停留时间
        public float startTime = 0;//开始时间
        public Color lastFogColor;

        public void Reset()
        {
            changeTime = 0.3f;
            destDarkFactor = 0;
            stayTime = 0;
            startTime = 0;
            isIncrease = true;
        }
	}
    #endregion
	#region 参数类
    /// <summary>
    /// Per-effect on flags. NeedDisable turns the component off when every one is false, and the
    /// Set methods that start an effect turn it back on.
    /// </summary>
    private bool isShowGlow = false;
    private bool isGlobalDark = false;
    private bool isQTE = false;
    private bool isDeadGray = false;
    private bool isBadHurt = false;
    private bool isBlackFade = false;
    private bool isShowBloom = false;


    private BlackFadeParam _blackFadeParam = new BlackFadeParam();
    private DeadParam _deadParam = new DeadParam();
    private QTEParam _qteParam = new QTEParam();
    private GlobalDark _globalDarkParam = new GlobalDark();


    private Material m_blackFadeMaterial; //渐变到黑屏后再显出来
    private Material m_badHurtMaterial; //血滴
    private Material m_deadMaterial; //死亡灰度
    private Material m_qteMaterial; //QTE按钮
    private Material m_CompositeMaterial;//泛光材质
    private Material m_BlurMaterial;//泛光模糊材质
    private Material m_DownsampleMaterial;//泛光下采样材质


    /// <summary>
    /// Intermediate target for chaining screen passes. It is allocated in OnRenderImage only when
    /// the active count is not exactly one, and released on disable, on destroy, or when a single
    /// effect remains.
    /// </summary>
    private RenderTexture middleTex;

    /// <summary>
    /// FourTapCone reads glowBlurSpread for its tap offsets, and BlitGlow clamps glowIntensity into
    /// 0 to 1.
    /// </summary>
    public float glowIntensity = 1.1f;
    public int glowBlurIterations = 4;
    public float glowBlurSpread = 0.5f;

    public float bloomIntensity = 0.5f;
    public float bloomThreshhold = 0.5f;
    public Color bloomThreshholdColor = Color.white;
    public int bloomBlurIterations = 4;
    public float bloomBlurSpread = 2.5f;
	public bool isBloomHighEffect = true;

    private Material m_BloomBlurMaterial;
    private Material m_BloomFilterMaterial;
    private Material m_DownsampleBloomMaterial;


	#endregion	
	#region 黑屏淡入淡出
    /// <summary>
    /// Returns false without changing any state when the shader is unsupported. Passing true fades
    /// to black and stays black; false fades from full black back to the scene, starting at factor
    /// 1. A negative changeTime selects the 1-second default, so SetBlackFade(true) takes one
    /// second.
    /// </summary>
    public bool SetBlackFade(bool isFadeInBlack, float changeTime = -1)
    {
        if (!IsBlackFadeSupported())
            return false;


        isBlackFade = true;
        // Re-enabling is needed because Update turns the component off once every effect flag is
        // false, and a disabled component receives neither Update nor OnRenderImage.
        enabled = true;
        _blackFadeParam.isIncrease = isFadeInBlack;
        _blackFadeParam.startTime = Time.time;
        if (changeTime < 0)
        {
            _blackFadeParam.changeTime = BlackFadeParam.defaultChangeTime;
        }
        else
        {
            _blackFadeParam.changeTime = changeTime;
        }

        return true;
    }

    protected Material blackFadeMaterial
    {
        get
        {
            // The material is built on first use from the hidden shader. HideAndDontSave keeps it
            // out of the scene and out of automatic unloading, so Release has to destroy it; once
            // Release nulls the field, the next access builds a new one.
            if (m_blackFadeMaterial == null)
            {
                Shader shader = Shader.Find("Hidden/BlackFade");
                m_blackFadeMaterial = new Material(shader);
                m_blackFadeMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_blackFadeMaterial;
        }
    }

	/// <summary>
	/// 是否支持黑屏效果
	/// </summary>
	/// <returns></returns>
	public bool IsBlackFadeSupported()
	{
        // Reading the property here creates the material, so a support check also allocates it.
        if (!blackFadeMaterial.shader.isSupported)
        {
            return false;
        }

        return true;

	}
	#endregion
	#region 血滴效果
    /// <summary>
    /// Turns the blood overlay on or off. It has no timing and shows at full strength while the
    /// flag is set. Turning it off leaves enabled alone, and Update disables the component later if
    /// nothing else is active.
    /// </summary>
    public bool SetBadHurt(bool isTrue)
    {
        if (!IsBadHurtSupported())
            return false;

        isBadHurt = isTrue;
        if (isTrue)
        {
            enabled = true;
        }

        return true;
    }

    protected Material badHurtMaterial
    {
        get
        {
            if (m_badHurtMaterial == null)
            {
                // Same lazy creation and manual cleanup as blackFadeMaterial.
                Shader shader = Shader.Find("Hidden/BadHurt");
                m_badHurtMaterial = new Material(shader);
                m_badHurtMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_badHurtMaterial;
        }
    }

    /// <summary>
    /// 是否支持血滴效果
    /// </summary>
    /// <returns></returns>
    public bool IsBadHurtSupported()
    {
        if (!badHurtMaterial.shader.isSupported)
        {
            return false;
        }

        return true;
    }
	#endregion
    #region 死亡灰度处理
    /// <summary>
    /// 设置死亡灰度
    /// </summary>
    /// <param name="isDead">是否死亡</param>
    /// <param name="changeTime">变化时间</param>
    public bool SetDeadEffect(bool isDead, float changeTime = -1)
    {
        // Returns false before any flag changes when the shader is unsupported; as with the black
        // fade, a negative changeTime means the 1-second default.
        if (!IsDeadSupported())
            return false;

        // Death takes over from the blood overlay, so that pass is dropped when turning gray.
        if (isDead)
        {
            isBadHurt = false;
        }

        // Asking to leave the dead state when it is not on does nothing and returns false.
        // Otherwise a fade starts, and recovery always starts from full gray. For example, with
        // changeTime 1, Update sets the factor to 0.75 at 0.25 seconds into recovery.
        if (!isDead && !isDeadGray)
        {
            isDeadGray = false;
            return false;
        }

        isDeadGray = true;
        enabled = true;
        _deadParam.startTime = Time.time;
        _deadParam.isIncrease = isDead;
        if (changeTime < 0)
        {
            _deadParam.changeTime = DeadParam.defaultChangeTime;
        }
        else
        {
            _deadParam.changeTime = changeTime;
        }

        return true;
    }

    protected Material deadMaterial
    {
        get
        {
            if (m_deadMaterial == null)
            {
                Shader shader = Shader.Find("Hidden/DeadGrayEffect");
                m_deadMaterial = new Material(shader);
                m_deadMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_deadMaterial;
        }
    }

    /// <summary>
    /// 是否支持死亡灰度效果
    /// </summary>
    /// <returns></returns>
    public bool IsDeadSupported()
    {
        if (!deadMaterial.shader.isSupported)
        {
            return false;
        }

        return true;
    }

    #endregion
    #region QTE
    /// <summary>
    /// Starting always rewinds to frame 0 and plays forward. Stopping plays the frames backward
    /// from the current aniIndex, and Update clears isQTE when it reaches frame 0. Stopping when no
    /// QTE is running returns false.
    /// </summary>
    public bool SetQTEEffect(bool isStart)
    {
        if (!IsQTESupported())
        {
            return false;
        }

        if (isStart)
        {
            isQTE = true;
            _qteParam.aniIndex = 0;
            _qteParam.isPlayBack = false;
            _qteParam.changeStartTime = Time.time;
            enabled = true;
        }
        else
        {
            if (!isQTE)
            {
                return false;
            }

            _qteParam.isPlayBack = true;
            _qteParam.changeStartTime = Time.time;
        }

        return true;
    }


    protected Material qteMaterial
    {
        get
        {
            if (m_qteMaterial == null)
            {
                Shader shader = Shader.Find("Hidden/qte");
                m_qteMaterial = new Material(shader);
                m_qteMaterial.hideFlags = HideFlags.HideAndDontSave;
                // Scales _ControlTex to one grid cell, a quarter of the width and half of the
                // height, so the per-frame offset from offsetArray selects a single frame.
                m_qteMaterial.SetTextureScale("_ControlTex", new Vector2(1.0f / QTEParam.countX, 1.0f / QTEParam.countY));
            }
            return m_qteMaterial;
        }
    }


    /// <summary>
    /// 是否支持QTE效果
    /// </summary>
    /// <returns></returns>
    public bool IsQTESupported()
    {
        if (!qteMaterial.shader.isSupported)
        {
            return false;
        }

        return true;
    }
    #endregion
    #region 全局变黑
    /// <summary>
    /// 设置全局变暗
    /// </summary>
    /// <param name="isTrue">开启关闭</param>
    /// <param name="destDarkFactor">变暗程度</param>
    /// <param name="stayTime">停留时间</param>
    public void SetGlobalDark(bool isTrue, float destDarkFactor = 0.7f, float stayTime = 1.0f)
    {
        // Switching off while active restores the saved fog color and zeroes the shader global
        // immediately. Doing this before the capture at the end of the method keeps lastFogColor
        // from recording a darkened color.
        if (!isTrue && isGlobalDark)
        {
            RenderSettings.fogColor = _globalDarkParam.lastFogColor;
            Shader.SetGlobalFloat("_globalDarkFactor", 0);
        }
        isGlobalDark = isTrue;
        if (isTrue)
        {
            enabled = true;
        }
        // Every call restarts the timeline at the current time and records the fog color as it is
        // now.
        _globalDarkParam.destDarkFactor = destDarkFactor;
        _globalDarkParam.stayTime = stayTime;
        _globalDarkParam.isIncrease = true;
        _globalDarkParam.startTime = Time.time;
        _globalDarkParam.lastFogColor = RenderSettings.fogColor;
    }
    #endregion
    #region 泛光
    /// <summary>
    /// 设置泛光
    /// </summary>
    /// <param name="isGlow"></param>
    /// <returns></returns>
    public bool SetGlow(bool isGlow)
    {
        return true;
    }

    protected Material compositeMaterial
    {
        get
        {
            if (m_CompositeMaterial == null)
            {
                Shader shader = Shader.Find("Hidden/GlowCompose");
                m_CompositeMaterial = new Material(shader);
                m_CompositeMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_CompositeMaterial;
        }
    }

    protected Material blurMaterial
    {
        get
        {
            if (m_BlurMaterial == null)
            {
                // Same lazy creation and manual cleanup as the other materials.
                Shader shader = Shader.Find("Hidden/GlowConeTap");
                m_BlurMaterial = new Material(shader);
                m_BlurMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_BlurMaterial;
        }
    }

    protected Material downsampleMaterial
    {
        get
        {
            if (m_DownsampleMaterial == null)
            {
                Shader shader = Shader.Find("Hidden/Glow Downsample");
                m_DownsampleMaterial = new Material(shader);
                m_DownsampleMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_DownsampleMaterial;
        }
    }


    /// <summary>
    /// Blurs by sampling four diagonal taps at plus or minus off texels. The offset widens with
    /// each iteration: with glowBlurSpread 0.5, iteration 0 uses 0.5 and iteration 2 uses 1.5.
    /// </summary>
    public void FourTapCone(RenderTexture source, RenderTexture dest, int iteration)
    {
        float off = 0.5f + iteration * glowBlurSpread;
        Graphics.BlitMultiTap(source, dest, blurMaterial,
                       new Vector2(off, off),
                       new Vector2(-off, off),
                       new Vector2(off, -off),
                       new Vector2(-off, -off)
            );
    }

    private void DownSample4x(RenderTexture source, RenderTexture dest)
    {
        // downsample & blur
        Graphics.Blit(source, dest, downsampleMaterial);
    }

    public void BlitGlow(RenderTexture source, RenderTexture dest, RenderTexture blurTex)
    {
        // combine
        compositeMaterial.SetTexture("_BlurTex", blurTex);
        // Intensity goes into the alpha of the material color, clamped to 0 to 1, so the default
        // 1.1 is used as 1.
        compositeMaterial.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Clamp01(glowIntensity));
        Graphics.Blit(source, dest, compositeMaterial);
    }

    /// <summary>
    /// 是否支持Glow
    /// </summary>
    /// <returns></returns>
    public bool IsGlowSupported()
    {
        // All three glow materials must be supported, and checking creates any that do not exist
        // yet.
        if (!blurMaterial.shader.isSupported ||
            !compositeMaterial.shader.isSupported ||
            !downsampleMaterial.shader.isSupported)
        {
            return false;
        }
        return true;
    }
    #endregion
    #region 全局高光
    /// <summary>
    /// 设置bloom屏幕效果
    /// </summary>
    /// <param name="isBloom">开启关闭</param>
    /// <returns></returns>
    public bool SetBloom(bool isBloom)
    {
		return true;
    }

    public bool IsBloomSupported()
    {
        // All three bloom materials must be supported, and checking creates any that do not exist
        // yet.
        if (!bloomBlurMaterial.shader.isSupported ||
            !bloomFilterMaterial.shader.isSupported ||
            !downsampleBloomMaterial.shader.isSupported)
        {
            return false;
        }
        return true;
    }

    void BrightFilter(Color threshColor, RenderTexture from, RenderTexture to)
    {
        // Passes the threshold color to the filter shader as a four-component vector, then filters
        // from into to.
        bloomFilterMaterial.SetVector("_Threshhold", (Vector4)threshColor);
        Graphics.Blit(from, to, bloomFilterMaterial);
    }

    protected Material bloomBlurMaterial
    {
        get
        {
            if (m_BloomBlurMaterial == null)
            {
                Shader shader = Shader.Find("Hidden/Bloom Blur");
                m_BloomBlurMaterial = new Material(shader);
                m_BloomBlurMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_BloomBlurMaterial;
        }
    }

    protected Material bloomFilterMaterial
    {
        get
        {
            if (m_BloomFilterMaterial == null)
            {
                Shader shader = Shader.Find("Hidden/Bloom Filter");
                m_BloomFilterMaterial = new Material(shader);
                m_BloomFilterMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_BloomFilterMaterial;
        }
    }

    protected Material downsampleBloomMaterial
    {
        get
        {
            if (m_DownsampleBloomMaterial == null)
            {
                Shader shader = Shader.Find("Hidden/Bloom Downsample");
                m_DownsampleBloomMaterial = new Material(shader);
                m_DownsampleBloomMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_DownsampleBloomMaterial;
        }
    }
    
	#endregion	
    #region 全局效果管理
    public void ResetAllEffect()
    {
        // Clears every effect flag and parameter object at once. If the component is enabled, the
        // next Update finds nothing active and disables it.
        isDeadGray = false;
        _deadParam.Reset();

        isQTE = false;
        _qteParam.Reset();

        isGlobalDark = false;
        _globalDarkParam.Reset();

        isShowGlow = false;
        isBlackFade = false;
        _blackFadeParam.Reset();
        isShowBloom = false;
        isBadHurt = false;
    }
    #endregion
    #region 生命周期函数
    void Start()
    {
        // Without image effect support, the component releases its materials and destroys itself.
        if (!SystemInfo.supportsImageEffects)
        {
            Release();
            Destroy(this);
        }
		// The QTE sheet and blood textures are delivered to callbacks that set them on their
		// materials; until then those passes draw without them.
		if (BelraVexRoot.ResMgr != null)
		{
			BelraVexRoot.ResMgr.GetAsset("Texture&TexForShader&qteTexture", LoadQTETextureCallBack, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
			BelraVexRoot.ResMgr.GetAsset("Texture&TexForShader&badHurt", LoadBadHurtTextureCallBack, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
		}
    }

    void LoadQTETextureCallBack(string name, object obj)
    {
      
        // A null asset leaves the material unchanged; an object that is not a Texture becomes null
        // through the as cast and is set as null.
        if (obj != null)
        {
			qteMaterial.SetTexture("_ControlTex",obj as Texture);
        }
    }

    void LoadBadHurtTextureCallBack(string name, object obj)
    {
        if (obj != null)
        {
            badHurtMaterial.SetTexture("_BloodTex",obj as Texture);
        }
    }

    void Update()
    {
        //先做判断
        if (NeedDisable())
        {
            // Turning off here stops both Update and OnRenderImage, and OnDisable then frees the
            // intermediate texture.
            enabled = false;
            return;
        }

        #region 全局变黑
        if (isGlobalDark)
        {
            // Four phases by elapsed time. With the defaults 0.3, 1.0 and 0.7: at 0.15 s the
            // factor is 0.15 / 0.3 * 0.7 = 0.35; from 0.3 to 1.3 s it holds at 0.7; at 1.45 s it
            // is back to 0.35; after 1.6 s the fog is restored and the effect ends.
            float deltaTime = Time.time - _globalDarkParam.startTime;

            //变速阶段
            if (deltaTime <= _globalDarkParam.changeTime)
            {
                float factor = deltaTime / _globalDarkParam.changeTime * _globalDarkParam.destDarkFactor;
                RenderSettings.fogColor = Color.Lerp(_globalDarkParam.lastFogColor, Color.black, factor);
                Shader.SetGlobalFloat("_globalDarkFactor", factor);
            }
            //停留阶段
            else if (deltaTime <= _globalDarkParam.changeTime + _globalDarkParam.stayTime)
            {
                // The hold phase leaves the fog at the color last set by the ramp.
                Shader.SetGlobalFloat("_globalDarkFactor", _globalDarkParam.destDarkFactor);
            }
            //恢复阶段
            else if (deltaTime <= _globalDarkParam.changeTime * 2 + _globalDarkParam.stayTime)
            {
                // Shifts time to the start of the recovery ramp, so the factor falls linearly from
                // destDarkFactor to 0.
                deltaTime -= _globalDarkParam.changeTime + _globalDarkParam.stayTime;
                float factor = (1 - deltaTime / _globalDarkParam.changeTime) * _globalDarkParam.destDarkFactor;
                RenderSettings.fogColor = Color.Lerp(_globalDarkParam.lastFogColor, Color.black, factor);
                Shader.SetGlobalFloat("_globalDarkFactor", factor);
            }
            //恢复完毕
            else if (deltaTime > _globalDarkParam.changeTime * 2 + _globalDarkParam.stayTime)
            {
                RenderSettings.fogColor = _globalDarkParam.lastFogColor;
                Shader.SetGlobalFloat("_globalDarkFactor", 0);
                isGlobalDark = false;
            }
        } 
        #endregion

        #region QTE
        if (isQTE)
        {
            if (!_qteParam.isPlayBack)
            {
                float deltaTime = Time.time - _qteParam.changeStartTime;
                // Forward play stops at the last cell, index 7, and stays there until
                // SetQTEEffect(false). The timer restarts from the current time instead of adding
                // changeTime, so there is at most one step per Update.
                if (_qteParam.aniIndex < _qteParam.offsetArray.Length - 1 && deltaTime >= _qteParam.changeTime)
                {
                    _qteParam.aniIndex++;
                    _qteParam.changeStartTime = Time.time;
                }
            }
            else
            {
                float deltaTime = Time.time - _qteParam.changeStartTime;
                if (_qteParam.aniIndex > 0 && deltaTime >= _qteParam.changeTime)
                {
                    _qteParam.aniIndex--;
                    _qteParam.changeStartTime = Time.time;
                }

                // Reaching frame 0, whether by stepping down or because play-back began there,
                // ends the QTE.
                if (_qteParam.aniIndex == 0)
                {
                    isQTE = false;
                }
            }
        } 
        #endregion

        #region 死亡效果
        if (isDeadGray)
        {
            float t = Time.time - _deadParam.startTime;
            // Fading in rises linearly to 1 and holds there with isDeadGray still set; fading out
            // falls from 1 to 0 and then clears the flag.
            if (_deadParam.isIncrease)
            {
                if (t <= _deadParam.changeTime)
                {
                    _deadParam.destGrayFactor = t / _deadParam.changeTime;
                }
                else
                {
                    _deadParam.destGrayFactor = 1;
                }
            }
            else
            {
                if (t <= _deadParam.changeTime)
                {
                    _deadParam.destGrayFactor = 1 - t / _deadParam.changeTime;
                }
                else
                {
                    isDeadGray = false;
                }
            }
        } 
        #endregion
        #region 黑屏
        if (isBlackFade)
        {
            float t = Time.time - _blackFadeParam.startTime;
            // Same ramp as the death effect: fading in holds at full black with the flag still
            // set, and fading out ends by clearing isBlackFade.
            if (_blackFadeParam.isIncrease)
            {
                if (t <= _blackFadeParam.changeTime)
                {
                    _blackFadeParam.destBlackFactor = t / _blackFadeParam.changeTime;
                }
                else
                {
                    _blackFadeParam.destBlackFactor = 1;
                }
            }
            else
            {
                if (t <= _blackFadeParam.changeTime)
                {
                    _blackFadeParam.destBlackFactor = 1 - t / _blackFadeParam.changeTime;
                }
                else
                {
                    isBlackFade = false;
                }
            }
        } 
        #endregion
    }
	#endregion
	#region 功能函数
    /// <summary>
    /// 是否需要关闭组件,提高效率
    /// </summary>
    /// <returns></returns>
    bool NeedDisable()
    {
      
        // All seven flags must be false. Global darkening counts here even though it adds no
        // screen pass, so the component stays enabled while fog is being animated.
        if (!isShowBloom && !isShowGlow && !isQTE && !isBadHurt && !isDeadGray && !isBlackFade && !isGlobalDark)
        {
            return true;
        }

        return false;
    }

    void OnDisable()
    {
        // Runs whenever the component is turned off, including by Update; OnRenderImage recreates
        // the texture when it is needed again.
        ReleaseMiddleTex();
    }

    void OnDestroy()
    {
        Release();
    }

	/// <summary>
	/// 释放
	/// </summary>
    private void Release()
    {
        // Frees the intermediate texture and destroys every lazily built material, nulling each
        // field so the property getters would rebuild it on later use.
        ReleaseMiddleTex();

        if (m_blackFadeMaterial != null)
        {
            Destroy(m_blackFadeMaterial);
            m_blackFadeMaterial = null;
        }

        if (m_badHurtMaterial != null)
        {
            Destroy(m_badHurtMaterial);
            m_badHurtMaterial = null;
        }

        if (m_deadMaterial != null)
        {
            Destroy(m_deadMaterial);
            m_deadMaterial = null;
        }

        if (m_qteMaterial != null)
        {
            Destroy(m_qteMaterial);
            m_qteMaterial = null;
        }

        if (m_CompositeMaterial != null)
        {
            Destroy(m_CompositeMaterial);
            m_CompositeMaterial = null;
        }

        if (m_BlurMaterial != null)
        {
            Destroy(m_BlurMaterial);
            m_BlurMaterial = null;
        }

        if (m_DownsampleMaterial != null)
        {
            Destroy(m_DownsampleMaterial);
            m_DownsampleMaterial = null;
        }

        if (m_BloomBlurMaterial != null)
        {
            Destroy(m_BloomBlurMaterial);
            m_BloomBlurMaterial = null;
        }

        if (m_BloomFilterMaterial != null)
        {
            Destroy(m_BloomFilterMaterial);
            m_BloomFilterMaterial = null;
        }

        if (m_DownsampleBloomMaterial != null)
        {
            Destroy(m_DownsampleBloomMaterial);
            m_DownsampleBloomMaterial = null;
        }
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    void ReleaseMiddleTex()
    {
        if (middleTex != null)
        {
            // Release frees the texture's GPU-side resources before Destroy removes the object
            // itself.
            middleTex.DiscardContents();
            middleTex.Release();
            Destroy(middleTex);
            middleTex = null;
        }
    }

    /// <summary>
    /// 是否只有一个效果开启
    /// </summary>
    /// <returns></returns>
    bool IsOnlyOneEffect()
    {
        // Counts six flags; global darkening is left out because it renders through fog and a
        // shader global. Exactly one active effect lets its pass write straight to the
        // destination.
        int activeCount = 0;
        if (isShowGlow)
        {
            activeCount++;
        }
        if (isQTE)
        {
            activeCount++;
        }
        if (isDeadGray)
        {
            activeCount++;
        }
        if (isBadHurt)
        {
            activeCount++;
        }
        if (isBlackFade)
        {
            activeCount++;
        }
        if (isShowBloom)
        {
            activeCount++;
        }

        if (activeCount == 1)
        {
            return true;
        }

        return false;
    }
	#endregion
	#region 核心函数
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // True while the latest image is in source, false while it is in middleTex. Each pass
        // reads from the current holder and writes to the other, using source itself as the second
        // buffer.
        bool result = true;
        //判断是否有任何功能
        if (NeedDisable())
        {
            // With nothing active, the frame is copied through unchanged.
            Graphics.Blit(source, destination);
            return;
        }

        // A single effect needs no intermediate texture, so any leftover one is freed. Otherwise
        // the texture is allocated at the source size in the format from GetRightFormat, and
        // reallocated when it is missing or the source width changes.
        if (IsOnlyOneEffect())
        {
            ReleaseMiddleTex();
        }
        else
        {
			if (middleTex == null || middleTex.width != source.width)
            {
				ReleaseMiddleTex();
				middleTex = new RenderTexture(source.width, source.height, 0,GetRightFormat());
				middleTex.name = "image middle tex";
            }
        }

        // A single pass writes straight to destination.
        RenderTexture target = IsOnlyOneEffect() ? destination : middleTex;

        //渐变到黑屏后再出现
        if (isBlackFade && IsBlackFadeSupported())
        {
            // Pass order is fixed: black fade, blood, QTE, then gray. In single-effect mode the
            // first pass writes to destination, since target is destination there.
            blackFadeMaterial.SetFloat("_blackFactor", _blackFadeParam.destBlackFactor);
            
			if (result)
            {
				Graphics.Blit(source,target, blackFadeMaterial);
            }
            else
            {
				Graphics.Blit(middleTex,source, blackFadeMaterial);
            }

            result = !result;
        }

        //血滴效果
        if (isBadHurt && IsBadHurtSupported())
        {
            if (result)
            {
                Graphics.Blit(source,target, badHurtMaterial);
            }
            else
            {
				Graphics.Blit(middleTex,source, badHurtMaterial);
            }
            result = !result;
        }

        //QTE
        if (isQTE && IsQTESupported())
        {
            // Selects the current grid cell of the control texture before drawing.
            qteMaterial.SetTextureOffset("_ControlTex", _qteParam.offsetArray[_qteParam.aniIndex]);
            if (result)
            {
                Graphics.Blit(source,target, qteMaterial);
            }
            else
            {
				Graphics.Blit(middleTex,source, qteMaterial);
            }
            result = !result;
        }

        //死亡效果
        if (isDeadGray && IsDeadSupported())
        {
            deadMaterial.SetFloat("_GrayFactor", _deadParam.destGrayFactor);
            if (result)
            {
                Graphics.Blit(source,target, deadMaterial);
            }
            else
            {
				Graphics.Blit(middleTex,source, deadMaterial);
            }
            result = !result;
        }
        
		// Final copy when chaining. With black fade and gray active, source goes to middleTex and
		// then back into source, so result is true again and source is copied out; with three
		// passes the image ends in middleTex and that is copied. In single-effect mode middleTex
		// is null and this step is skipped.
		if (middleTex != null)
        {
			if (result)
            {
                Graphics.Blit(source, destination);
            }
            else
            {
                Graphics.Blit(middleTex, destination);
            }
        }
    }

    private RenderTextureFormat GetRightFormat()
    {
        // Prefers half-float ARGB for the intermediate texture and falls back to 8-bit ARGB32 when
        // the device cannot render to it.
        if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf))
            return RenderTextureFormat.ARGBHalf;
        else
            return RenderTextureFormat.ARGB32;

    } 
    #endregion
}
