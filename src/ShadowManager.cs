/*
 * Draws projected shadows for nearby actors. Each Tick, ShadowManager prunes its list of casters,
 * moves REALTIME casters onto layer 10, centres an orthographic camera on the host player, sizes
 * it to cover the casters and renders it into a square render texture. The ShadowBlurCamera on
 * that camera then runs in OnPostRender: it blurs the texture (or uses it as is), builds a
 * world-to-texture matrix from the camera, and hands the receiver material back to the manager.
 * The manager puts that material on a mesh combined from nearby shadow receivers. The camera,
 * texture, receiver mesh and all caster entries are rebuilt on every SetShadowLv call, because it
 * begins with OnLeaveScene.
 */
using UnityEngine;
using System.Collections.Generic;
using BelraVex;

/// <summary>
/// Also runs in the editor, and it needs a Camera because OnPostRender and camera.targetTexture
/// come from that component.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class ShadowBlurCamera : MonoBehaviour
{
    /// <summary>
    /// Set by ShadowManager.SetShadowLv right after AddComponent; OnPostRender does nothing while
    /// it is null.
    /// </summary>
    public ShadowManager _shadowManager;
    /// <summary>
    /// Receiver material whose _ShadowTex, _ProjectorMatrix and _lightDir are filled during
    /// OnPostRender before it is handed to ShadowManager; it is created in Start and destroyed in
    /// OnDestroy.
    /// </summary>
    public Material _ProjectorMaterial=null;
    Matrix4x4 _ProjectorMatrix;
    /// <summary>
    /// Maps clip-space x, y and z from [-1, 1] to [0, 1]: each of the first three rows computes 0.5
    /// * v + 0.5, so -1 becomes 0 and 1 becomes 1.
    /// </summary>
    Matrix4x4 _BiasMatrix;
    /// <summary>
    /// When false, the raw shadow render texture is sampled directly and no blur texture is kept.
    /// </summary>
    public bool isEnableBlur = true;
    Matrix4x4 _ViewMatrix;
    /// <summary>
    /// Bias * projection * view, built in OnPostRender and read by RenderShadows.
    /// </summary>
    Matrix4x4 _BPV;
    /// <summary>
    /// Created lazily on first use from the hidden blur shader, so calling IsShadowSupported also
    /// creates it.
    /// </summary>
    protected Material shadowBlurMaterial
    {
        get
        {
            if (m_shadowBlurMaterial == null)
            {
                Shader shadowBlurShader = Shader.Find("Hidden/RTShadow");
                m_shadowBlurMaterial = new Material(shadowBlurShader);
            }
            return m_shadowBlurMaterial;
        }
    }

    public bool IsShadowSupported()
    {
        if (!shadowBlurMaterial.shader.isSupported)
        {
            return false;
        }

        return true;
    }
    void Start()
    {
        _BiasMatrix = new Matrix4x4();
        _BiasMatrix.SetRow(0, new Vector4(0.5f, 0, 0, 0.5f));
        _BiasMatrix.SetRow(1, new Vector4(0, 0.5f, 0, 0.5f));
        _BiasMatrix.SetRow(2, new Vector4(0, 0, 0.5f, 0.5f));
        _BiasMatrix.SetRow(3, new Vector4(0, 0, 0, 1));
        _ProjectorMatrix = new Matrix4x4();
        _MBP = new MaterialPropertyBlock();
        _ProjectorMaterial = new Material(Shader.Find("UE/Shadow/Shadow_Receiver"));
    }
    Matrix4x4 _ModelMatrix;
    Matrix4x4 _FinalMatrix;
    MaterialPropertyBlock _MBP = null;
    Material m_shadowBlurMaterial = null;
    RenderTexture matTexture = null;
    /// <summary>
    /// ShadowManager.Tick calls Render on this camera manually, and that render ends here. This
    /// method produces the texture the receiver samples and the matrix that maps world positions
    /// into it.
    /// </summary>
    void OnPostRender()
    {
        if (_shadowManager == null || camera == null || camera.targetTexture == null)
        {
            return;
        }
        if (!IsShadowSupported() || _shadowManager == null || _shadowManager.GetShadowLv() == ShadowManager.ShadowLv.NONE)
        {
            return;
        }

        if (isEnableBlur)
        {
            // Recreated whenever the blur target is missing or its size differs from the camera's
            // target (1024x1024 from ShadowManager). The material is rebound only here because the
            // same texture object is reused afterwards.
            if (matTexture == null || matTexture.width != camera.targetTexture.width || matTexture.height != camera.targetTexture.height)
            {
                ReleaseMatTexture();
                matTexture = new RenderTexture(camera.targetTexture.width, camera.targetTexture.height, 0, camera.targetTexture.format);
                matTexture.name = "shadow blur";
                _ProjectorMaterial.SetTexture("_ShadowTex", matTexture);
            }
            // Pass 0 of the blur material copies the rendered shadow into matTexture, which is
            // what _ShadowTex points at.
            Graphics.Blit(camera.targetTexture, matTexture, shadowBlurMaterial, 0);
        }
        else
        {
            // Frees any blur texture when blur is switched off and samples the manager's render
            // texture instead.
            ReleaseMatTexture();
            _ProjectorMaterial.SetTexture("_ShadowTex", _shadowManager.GetShadowRT());
        }
        // Matrices are rebuilt only while at least one caster is registered; otherwise the
        // receiver object is left as it was.
        if (_shadowManager.GetShadowLv() != ShadowManager.ShadowLv.NONE && _shadowManager._shadowData.Count > 0)
        {
            float near = camera.nearClipPlane;
            float far = camera.farClipPlane;
            // Width and height both use orthographicSize, which matches the aspect of 1 that
            // ShadowManager gives the shadow camera.
            float orgW = camera.orthographicSize;
            float orh = camera.orthographicSize;
            // Orthographic scale without translation: x and y are divided by the half-size, so
            // with orthographicSize 25 a point 25 units right of the camera maps to 1, which the
            // bias turns into texture coordinate 1. Depth is scaled by -2 / (far - near), which is
            // -2 / 10300 for the manager's planes.
            _ProjectorMatrix.SetRow(0, new Vector4(1 / orgW, 0, 0, 0));
            _ProjectorMatrix.SetRow(1, new Vector4(0, 1 / orh, 0, 0));
            _ProjectorMatrix.SetRow(2, new Vector4(0, 0, -2 / (far - near), 0));
            _ProjectorMatrix.SetRow(3, new Vector4(0, 0, 0, 1));
            // World-to-camera transform, so bias * projection * view takes a world position
            // straight to shadow texture coordinates.
            _ViewMatrix = camera.transform.localToWorldMatrix.inverse;
            _BPV = _BiasMatrix * _ProjectorMatrix * _ViewMatrix;
            RenderShadows();
        }
    }

    /// <summary>
    /// Frees the blur target completely and does nothing when none is held; it is called before
    /// reallocation, when blur is off, and on destroy.
    /// </summary>
    void ReleaseMatTexture()
    {
        if (matTexture != null)
        {
            matTexture.DiscardContents();
            matTexture.Release();
            Object.Destroy(matTexture);
            matTexture = null;
        }
    }

    /// <summary>
    /// Does nothing until a shadow texture is bound. The model matrix is identity, so the final
    /// matrix equals _BPV. _lightDir is this shadow camera's forward vector.
    /// </summary>
    void RenderShadows()
    {
        if (_ProjectorMaterial == null)
        {
            return;
        }
        if (_ProjectorMaterial.GetTexture("_ShadowTex") == null)
        {
            return;
        }

        _ModelMatrix = Matrix4x4.identity;
        _FinalMatrix = _BPV * _ModelMatrix;
        _ProjectorMaterial.SetMatrix("_ProjectorMatrix", _FinalMatrix);
        _ProjectorMaterial.SetVector("_lightDir", transform.forward);
        _shadowManager.SetShadowReceiverObjMaterial(_ProjectorMaterial);
    }

    /// <summary>
    /// Destroys the materials and blur texture this component created; it runs when ShadowManager
    /// destroys the ShadowCam object.
    /// </summary>
    void OnDestroy()
    {
        if (_ProjectorMaterial != null)
        {
            UEMonoTools.Destroy(_ProjectorMaterial);
            _ProjectorMaterial = null;
        }
        if (_MBP != null)
        {
            _MBP.Clear();
            _MBP = null;
        }
        if (m_shadowBlurMaterial != null)
        {
            UEMonoTools.Destroy(m_shadowBlurMaterial);
            m_shadowBlurMaterial = null;
        }
        ReleaseMatTexture();
    }
}

/// <summary>
/// Owns the shadow camera, its render texture, the receiver mesh object and the caster list; Tick
/// must run every frame to keep them in step with the configured level.
/// </summary>
public class ShadowManager
{
    /// <summary>
    /// Tick compares these values with the integer ShadowLevel from the system settings.
    /// </summary>
    public enum ShadowLv
    {
        NONE=0,
        CIRCLE,
        REALTIME,
    }
    /// <summary>
    /// Per-caster bookkeeping. Entity and renderer are cached and refreshed when the caster's
    /// active entity changes; lastLayer holds the layer to restore, or -1 when nothing is pending.
    /// </summary>
    public class ShadowData
    {
        public UEObject _shadowCaster;
        public GameObject _shadowMeshObj;
        public UEActorEntity _curActiveEntity;
        public Renderer _curRenderer;
        public int lastLayer = -1;
        /// <summary>
        /// Destroys the circle plane and, if a layer change is still pending, puts the entity back
        /// on lastLayer so a removed caster is not left on the shadow layer.
        /// </summary>
        public void OnDestroy()
        {
            if (_shadowMeshObj != null)
            {
                UEMonoTools.Destroy(_shadowMeshObj);
            }
            if (lastLayer >= 0 && _shadowCaster!=null && _shadowCaster.GetActiveEntity(false) != null)
            {
                _shadowCaster.GetActiveEntity(false).Layer = lastLayer;
                lastLayer = -1;
            }
        }
    }
	
    private GameObject _shadowPrefab = null;//加载异步，需要标记未加载
    private Transform _shadowRoot = null;
    private ShadowLv shadowLvl = ShadowLv.NONE;
    private Camera _shadowCam = null;
    private RenderTexture _shadowRt = null;
    private Mesh receiverMesh=null;
    /// <summary>
    /// The filter and renderer both sit on the ShadowMesh object: the filter receives the combined
    /// receiver mesh and the renderer the projector material.
    /// </summary>
    private MeshFilter testFilter=null;
    private MeshRenderer testRenderer = null;
    /// <summary>
    /// Euler angles for the shadow camera, stored by OnEnterScene and applied only when SetShadowLv
    /// creates the camera.
    /// </summary>
    private float rotationY = 0f;
    private float rotationX = 0f;
    public List<ShadowData> _shadowData = new List<ShadowData>();
    /// <summary>
    /// Width and height of the square shadow render texture.
    /// </summary>
    private int realTimeTexSize = 1024;
    /// <summary>
    /// When false, Tick stops following the configured shadow level.
    /// </summary>
    private bool _shadowEnable = true;

    public ShadowManager()
    {
        shadowLvl = ShadowLv.NONE;
    }

    public ShadowLv GetShadowLv()
    {
        return shadowLvl;
    }

    /// <summary>
    /// Every call tears everything down through OnLeaveScene, including all registered casters,
    /// then rebuilds for the new level. A CIRCLE request is stored as NONE.
    /// </summary>
    public void SetShadowLv(ShadowLv lv)
    {
        if (lv == ShadowLv.CIRCLE)
        {
            lv = ShadowLv.NONE;
        }
        shadowLvl = lv;
        OnLeaveScene();
        if (shadowLvl != ShadowLv.NONE)
        {
            GameObject camObj = UEMonoTools.NewGameObject();
            camObj.name = "ShadowCam";
            _shadowCam = camObj.AddComponent<Camera>();
            // Kept disabled so it renders only when Tick calls Render, after the casters are
            // placed and the size is fitted.
            _shadowCam.enabled = false;
            _shadowCam.orthographic = true;
            Quaternion q;
            q = new Quaternion();
            q.eulerAngles = new Vector3(rotationX, rotationY, 0);
            _shadowCam.transform.rotation = q;
            _shadowCam.clearFlags = CameraClearFlags.SolidColor;
            _shadowCam.backgroundColor = Color.white;
            // Sees only layer 10, the layer that Tick moves REALTIME casters onto and that CIRCLE
            // planes are given.
            _shadowCam.cullingMask = 1 << 10;
            // A negative near plane lets the orthographic camera also capture geometry behind its
            // position.
            _shadowCam.nearClipPlane = -300;
            _shadowCam.farClipPlane = 10000;
            _shadowCam.aspect = 1f;
            // Uses ARGB4444 when the platform supports it, otherwise the default format.
            RenderTextureFormat rtformat = RenderTextureFormat.ARGB4444;
            if (!SystemInfo.SupportsRenderTextureFormat(rtformat))
            {
                rtformat = RenderTextureFormat.Default;
            }
            _shadowRt = new RenderTexture(realTimeTexSize, realTimeTexSize, 0, rtformat);
            _shadowRt.name = "ShadowRt";
            _shadowCam.targetTexture = _shadowRt;
            _shadowCam.depthTextureMode = DepthTextureMode.None;
            // The component on the same object receives OnPostRender after each manual Render and
            // passes the receiver material back through SetShadowReceiverObjMaterial.
            ShadowBlurCamera shadowBlurCam = camObj.AddComponent<ShadowBlurCamera>();
            shadowBlurCam._shadowManager = this;
            GameObject meshObj = UEMonoTools.NewGameObject();
            meshObj.name = "ShadowMesh";
            meshObj.transform.position = -Vector3.Normalize(_shadowCam.transform.forward) * 0.01f;
            testFilter = meshObj.AddComponent<MeshFilter>();
            testRenderer = meshObj.AddComponent<MeshRenderer>();
            // Stays hidden until SetShadowReceiverObjMaterial assigns a non-null material.
            meshObj.SetActive(false);
            if (shadowLvl == ShadowLv.CIRCLE)
            {
                GameObject rootObj = UEMonoTools.NewGameObject();
                rootObj.name = "ShadowRoot";
                _shadowRoot = rootObj.transform;
                _shadowRoot.position = Vector3.zero;
                _shadowRoot.rotation = Quaternion.identity;
                _shadowRoot.localScale = Vector3.one;
                _shadowCam.GetComponent<ShadowBlurCamera>().isEnableBlur = false;
            }
        }
        else
        {
            if (_shadowCam != null)
            {
                UEMonoTools.Destroy(_shadowCam.gameObject);
                _shadowCam = null;
            }
        }
    }

    /// <summary>
    /// Starts an asynchronous load only while no prefab is held; the CIRCLE path creates no planes
    /// until OnLoadShadowMaterial has stored one.
    /// </summary>
    public void LoadShadowMaterial()
    {
        if (null == _shadowPrefab)
        {
            BelraVexRoot.ResMgr.GetAsset("Effect&Program&Prefabs&Shadow", OnLoadShadowMaterial, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
        }
    }

    /// <summary>
    /// A null result leaves _shadowPrefab null, so a later LoadShadowMaterial call requests the
    /// asset again.
    /// </summary>
    void OnLoadShadowMaterial(string resName, object res)
    {
        if (null != res)
        {
            _shadowPrefab = res as GameObject;
        }
    }

    /// <summary>
    /// Only records the angles; they reach the camera on the next SetShadowLv, which Tick triggers
    /// when the configured level differs. Disabling forces NONE and releases everything
    /// immediately.
    /// </summary>
    public void OnEnterScene(float rotationX, float rotationY, bool enableShadow)
    {
        this.rotationX = rotationX;
        this.rotationY = rotationY;
        _shadowEnable = enableShadow;
        if (!_shadowEnable)
        {
            shadowLvl = ShadowLv.NONE;
            SetShadowLv(shadowLvl);
        }
    }

    /// <summary>
    /// Each frame: follow the configured level, prune and update casters while collecting their
    /// viewport extent and largest size, rebuild the receiver mesh if needed, fit and render the
    /// shadow camera, then undo the per-frame changes.
    /// </summary>
    public void Tick()
    {
        if (_shadowEnable && UEGlobal.GetConfig().SysSet.ShadowLevel != (int)shadowLvl)
        {
            SetShadowLv((ShadowLv)UEGlobal.GetConfig().SysSet.ShadowLevel);
        }
        // deleteData is a reused scratch list; entries are removed only after the loop so indices
        // stay valid while iterating.
        deleteData.Clear();
        // x holds the minimum and y the maximum viewport x, and screenXZMinMax does the same for
        // viewport y. Both start inverted so the first caster sets both bounds.
        Vector2 screenMinMax = new Vector2(float.MaxValue, float.MinValue);
        Vector2 screenXZMinMax = new Vector2(float.MaxValue, float.MinValue);
        Vector2 viewPort;
        float maxShadowObjSize = 0;
        for (int i = 0; i < _shadowData.Count; i++)
        {
            ShadowData shadowData = _shadowData[i];
            if (shadowData == null || shadowData._shadowCaster == null || !shadowData._shadowCaster.Visible)
            {
                deleteData.Add(shadowData);
                continue;
            }
            UEActorEntity entity = shadowData._shadowCaster.GetActiveEntity(false);
            // Casters that are missing, hidden or more than 20 from the host (by DistToHost) are
            // removed from the list, not just skipped, and must be added again through
            // AddShadowCaster.
            if (entity == null || entity.GameObject == null || !entity.Visible || shadowLvl == ShadowLv.NONE || shadowData._shadowCaster.DistToHost > 20f)
            {
                deleteData.Add(shadowData);
                continue;
            }
            // Re-reads the renderer when the active entity is swapped and retries each frame while
            // it is null; a caster without a renderer is skipped but kept.
            if (shadowData._curActiveEntity != entity)
            {
                shadowData._curActiveEntity = entity;
                shadowData._curRenderer = entity.GameObject.renderer;
            }
            if (shadowData._curRenderer == null)
            {
                shadowData._curRenderer = entity.GameObject.renderer;
            }
            if (shadowData._curRenderer == null)
            {
                continue;
            }

            if (shadowLvl == ShadowLv.CIRCLE)
            {
                shadowData.lastLayer = -1;
                if (shadowData._shadowMeshObj == null)
                {
                    if (_shadowPrefab != null)
                    {
                        shadowData._shadowMeshObj = UEMonoTools.Instantiate(_shadowPrefab) as GameObject;
                        shadowData._shadowMeshObj.name = "shadowPlane";
                        shadowData._shadowMeshObj.transform.parent = _shadowRoot;
                        NGUITools.SetLayer(shadowData._shadowMeshObj, 10);
                        shadowData._shadowMeshObj.SetActive(false);
                    }
                }
                else
                {
                    if (IsEntityUnderGround(entity, shadowData._curRenderer))
                    {
                        shadowData._shadowMeshObj.SetActive(false);
                        continue;
                    }
                    shadowData._shadowMeshObj.SetActive(true);
                    // The plane's uniform scale is the larger horizontal half-extent, so extents
                    // (0.4, 1, 0.6) give a scale of 0.6.
                    shadowData._shadowMeshObj.transform.localScale = Vector3.one * Mathf.Max(shadowData._curRenderer.bounds.extents.x, shadowData._curRenderer.bounds.extents.z);
                    Vector3 pos = shadowData._shadowCaster.GetPos();
                    pos.y += shadowData._curRenderer.bounds.extents.y;
                    shadowData._shadowMeshObj.transform.position =pos;
                    // The viewport point uses the camera placement from the previous Tick, since
                    // the camera moves to the host only after this loop.
                    viewPort = _shadowCam.WorldToViewportPoint(shadowData._shadowMeshObj.transform.position);
                    if (viewPort.x < screenMinMax.x)
                    {
                        screenMinMax.x = viewPort.x;
                    }
                    if (viewPort.x > screenMinMax.y)
                    {
                        screenMinMax.y = viewPort.x;
                    }
                    if (viewPort.y < screenXZMinMax.x)
                    {
                        screenXZMinMax.x = viewPort.y;
                    }
                    if (viewPort.y > screenXZMinMax.y)
                    {
                        screenXZMinMax.y = viewPort.y;
                    }
                    float curSize = shadowData._shadowMeshObj.transform.localScale.x;
                    if (curSize > maxShadowObjSize)
                    {
                        maxShadowObjSize = curSize;
                    }
                }
            }
            else if (shadowLvl == ShadowLv.REALTIME)
            {
                // Only NPCs are tested for being under ground on this path.
                if (shadowData._shadowCaster.IsNPC() && IsEntityUnderGround(entity, shadowData._curRenderer))
                {
                    shadowData.lastLayer = -1;
                    continue;
                }
                if (_shadowCam == null || _shadowRt == null)
                {
                    shadowData.lastLayer = -1;
                    continue;
                }
                // Remembers the entity's layer before moving it to layer 10, so the loop after
                // Render can restore it.
                shadowData.lastLayer = entity.Layer;
                entity.SetRenderLayer(10, "Wing");
                viewPort = _shadowCam.WorldToViewportPoint(shadowData._shadowCaster.GetPos());
                if (viewPort.x < screenMinMax.x)
                {
                    screenMinMax.x = viewPort.x;
                }
                if (viewPort.x > screenMinMax.y)
                {
                    screenMinMax.y = viewPort.x;
                }
                if (viewPort.y < screenXZMinMax.x)
                {
                    screenXZMinMax.x = viewPort.y;
                }
                if (viewPort.y > screenXZMinMax.y)
                {
                    screenXZMinMax.y = viewPort.y;
                }
                // REALTIME uses the largest full bounds dimension, whereas CIRCLE uses the plane's
                // scale.
                Vector3 ext = shadowData._curRenderer.bounds.size;
                float maxModelSize = Mathf.Max(Mathf.Max(ext.x, ext.y), ext.z);
                if (maxModelSize > maxShadowObjSize)
                {
                    maxShadowObjSize = maxModelSize;
                }
            }
        }
        // OnDestroy restores any layer still set to 10 and destroys a circle plane.
        for (int i = 0; i < deleteData.Count; i++)
        {
            _shadowData.Remove(deleteData[i]);
            deleteData[i].OnDestroy();
        }
        if (shadowLvl != ShadowLv.NONE && _shadowData.Count > 0)
        {
            // Distance measured with MagnitudeH from where the receiver mesh was last built; with
            // no host it is 0, so only a missing mesh forces a build.
            float distWithLastCreateMesh = UEGlobal.GetHostPlayer() != null ? UEMathUtil.MagnitudeH(UEGlobal.GetHostPlayer().GetPos() - lastCreateMeshPos) : 0f;
            if (receiverMesh == null || distWithLastCreateMesh > createMeshDistance)
            {
                CreateMeshForShadow();
            }

            // shadowFactor is the largest caster size as a fraction of the view width, added on
            // both sides of the viewport span. Example: size 50, x from 0.3 to 0.9, y from 0.4 to
            // 0.6, largest caster 10 gives a factor of 0.1, f = max(0.8, 0.4) = 0.8 and a new size
            // of 40. Sizes below 25 become 25, which also covers spans left negative when no
            // caster set them.
            float curOrthSize = _shadowCam.orthographicSize * 2f;
            float shadowFactor = maxShadowObjSize / curOrthSize;
            _shadowCam.transform.position = UEGlobal.GetHostPlayer() != null ? UEGlobal.GetHostPlayer().GetPos() : UEGlobal.INVALID_POS;
            float f = Mathf.Max(screenMinMax[1] - screenMinMax[0] + shadowFactor * 2f, screenXZMinMax[1] - screenXZMinMax[0] + shadowFactor * 2f);
            _shadowCam.orthographicSize = _shadowCam.orthographicSize * f;
            if (_shadowCam.orthographicSize < 25f)
            {
                _shadowCam.orthographicSize = 25f;
            }
            _shadowCam.Render();

            // Puts REALTIME casters back on their own layers now that the texture is drawn,
            // resetting lastLayer to -1.
            if (shadowLvl == ShadowLv.REALTIME)
            {
                for (int i = 0; i < _shadowData.Count; i++)
                {
                    ShadowData sd = _shadowData[i];
                    if (sd.lastLayer >= 0 && sd._shadowCaster != null && sd._shadowCaster.GetActiveEntity(false) != null)
                    {
                        sd._shadowCaster.GetActiveEntity(false).SetRenderLayer(sd.lastLayer, "Wing");
                        sd.lastLayer = -1;
                    }
                }
            }
            else if (shadowLvl == ShadowLv.CIRCLE)
            {
                // Circle planes are hidden after the render; the next Tick reactivates the ones it
                // positions.
                for (int i = 0; i < _shadowData.Count; i++)
                {
                    ShadowData sd = _shadowData[i];
                    if (sd != null && sd._shadowMeshObj != null)
                    {
                        sd._shadowMeshObj.SetActive(false);
                    }
                }
            }
        }
    }

    public RenderTexture GetShadowRT()
    {
        return _shadowRt;
    }

    /// <summary>
    /// True for a missing entity or GameObject, and when the foot bone lies below the model origin
    /// by more than 30% of the renderer height (height 2 gives a 0.6 threshold, so a foot 0.7 below
    /// counts). Entities without the bone are never under ground, and curRenderer must be non-null
    /// when the bone exists.
    /// </summary>
    private bool IsEntityUnderGround(UEActorEntity entity, Renderer curRenderer)
    {
        if (entity == null || entity.GameObject == null)
        {
            return true;
        }
        var renderer = curRenderer;
        var boneTransform = entity.GetModelTransform("Bip001 Footsteps");
        if (boneTransform != null)
        {
            var footPos = boneTransform.position;
            var modelPos = entity.GameObject.transform.position;
            if (footPos.y < modelPos.y)
            {
                if (Mathf.Abs(footPos.y - modelPos.y) > renderer.bounds.size.y * 0.3f)
                {
                    return true;
                }
            }
        }
        return false;
    }
    
	/// <summary>
	/// Ignored while shadows are off; a caster already in the list as the same reference is not
	/// added twice.
	/// </summary>
	public void AddShadowCaster(UEObject caster)
    {
        if (shadowLvl == ShadowLv.NONE)
        {
            return;
        }
        for (int i = 0; i < _shadowData.Count; i++)
        {
            if (_shadowData[i]._shadowCaster == caster)
            {
                return;
            }
        }
        ShadowData shadowData = new ShadowData();
        shadowData._shadowCaster = caster;
        _shadowData.Add(shadowData);
    }

    /// <summary>
    /// Destroys every scene object, mesh and texture the manager created and drops all casters;
    /// SetShadowLv calls it before rebuilding.
    /// </summary>
    public void OnLeaveScene()
    {
        for (int i = 0; i < _shadowData.Count; i++)
        {
            _shadowData[i].OnDestroy();
        }
        _shadowData.Clear();
        if (_shadowRoot != null)
        {
            UEMonoTools.Destroy(_shadowRoot.gameObject);
            _shadowRoot = null;
        }
        if (_shadowCam != null)
        {
            UEMonoTools.Destroy(_shadowCam.gameObject);
            _shadowCam = null;
        }
        if (testFilter != null)
        {
            // testFilter's object is ShadowMesh, which also carries testRenderer.
            UEMonoTools.Destroy(testFilter.gameObject);
            testFilter = null;
        }
        if (receiverMesh != null)
        {
            receiverMesh.Clear();
            UEMonoTools.Destroy(receiverMesh);
            receiverMesh = null;
        }
        if (_shadowRt != null)
        {
            _shadowRt.DiscardContents();
            _shadowRt.Release();
            Object.Destroy(_shadowRt);
            _shadowRt = null;
        }
    }

    UERayTrace rayTrace = new UERayTrace();
    private bool RayTraceToGetCollisionPos(ref Vector3 pos, Vector3 dir, float distance, float YOffset, bool isTraceTerrain = true)
    {
        Vector3 traceStartPos = new Vector3(pos.x, pos.y + YOffset, pos.z);
        rayTrace.ray = new UnityEngine.Ray(traceStartPos, dir);
        rayTrace.traceDist = distance;
        rayTrace.traceRt.Reset();
        bool isHitTerrain = false;
        if (isTraceTerrain)
        {
            isHitTerrain = BelraVexRoot.Scene.RayTraceTerrain(rayTrace);
        }
        isHitTerrain |= BelraVexRoot.Scene.RayTraceSceneObj(rayTrace);
        if (isHitTerrain)
        {
            if (!rayTrace.traceRt.StartSolid)
            {
                pos = rayTrace.traceRt.hitPos;
                return true;
            }
        }
        return false;
    }
    private float createMeshDistance = 10f;
    private Vector3 lastCreateMeshPos = Vector3.zero;
    /// <summary>
    /// Full size of the host-centred box used to collect receivers: 40 by 10 by 40, which is 20, 5
    /// and 20 on either side.
    /// </summary>
    private Vector3 shadowRegionSize = new Vector3(20f * 2f, 5f * 2f, 20f * 2f);
    private List<ShadowData> deleteData = new List<ShadowData>();
    private List<int> _meshCreatorTemp = new List<int>();
    /// <summary>
    /// Combines the meshes of receivers inside shadowRegionSize around the host, each baked with
    /// its world transform, into one reused mesh on the ShadowMesh filter. Receivers without a mesh
    /// are skipped, and with none the mesh ends up empty. Returns false without touching
    /// lastCreateMeshPos when there is no host or world.
    /// </summary>
    private bool CreateMeshForShadow()
    {
        if (UEGlobal.GetHostPlayer() == null)
        {
            return false;
        }
        List<CombineInstance> combines = new List<CombineInstance>();
        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();
        List<Vector2> UVs = new List<Vector2>();

        UEWorld world = UEGlobal.GetCurWorld();
        if (world == null)
        {
            return false;
        }
        List<UEShadowReceiver> receivers = UEShadowReceiverMan.GetShadowReceiverMesh(new Bounds(UEGlobal.GetHostPlayer().GetPos(), shadowRegionSize));
        if (receivers != null && _shadowCam != null)
        {
            Vector3 camForward = _shadowCam.transform.forward;
            for (int i = 0; i < receivers.Count; i++)
            {
                UEShadowReceiver receiver = receivers[i];
                CombineInstance ci;
                ci = new CombineInstance();
                Mesh m = receiver.GetMesh();
                if (m == null)
                {
                    continue;
                }
                ci.mesh = m;
                ci.transform = receiver.transform.localToWorldMatrix;
                combines.Add(ci);
            }
        }

        // Clears and refills the existing mesh instead of allocating a new one on each rebuild.
        if (receiverMesh != null)
        {
            receiverMesh.Clear();
        }
        else
        {
            receiverMesh = new Mesh();
        }
        receiverMesh.CombineMeshes(combines.ToArray());
        // Tick rebuilds only after the host moves more than createMeshDistance from this point.
        lastCreateMeshPos = UEGlobal.GetHostPlayer().GetPos();
        testFilter.mesh = receiverMesh;
        return true;
    }

    /// <summary>
    /// Called from ShadowBlurCamera.RenderShadows: a null material hides the receiver object, while
    /// a non-null one is assigned and the object is shown.
    /// </summary>
    public void SetShadowReceiverObjMaterial(Material mat)
    {
        if (testRenderer == null)
        {
            return;
        }
        if (mat == null)
        {
            testRenderer.gameObject.SetActive(false);
        }
        else
        {
            testRenderer.material = mat;
            testRenderer.gameObject.SetActive(true);
        }
    }
}
