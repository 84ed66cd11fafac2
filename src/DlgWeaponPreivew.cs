/*
 * Previews one weapon model in the 3D viewport, with the enhancement effect for a given level.
 * RefreshUI drives it: on a new weapon id it resets the effect, destroys the old models, releases
 * the old model asset and requests the new one by gender. ShowEffect then looks up the enhancement
 * setting for profession and level and requests its effect and distortion textures. Loading is
 * asynchronous, so the callbacks only store results and Tick applies the effect once textures and
 * models exist. Double-weapon professions get two copies on left and right roots; Close destroys
 * effects and releases the assets.
 */
using UnityEngine;
using BelraVex;
using System;


public class DlgWeaponPreivew : Dlg3DViewPort
{
    public GameObject _rotateCollider;
    public Transform _modelRoot_single;
    public Transform _modelRoot_Dancer;
    public Transform _modelDoubleRoot;
    public Transform _modelRoot_left;
    public Transform _modelRoot_right;
    private GameObject _weapon1;
    private GameObject _weapon2;

    /// <summary>
    /// Current weapon template id; 0 until a weapon is shown.
    /// </summary>
    private uint _weaponTid = 0;
    /// <summary>
    /// Level currently shown; ShowEffect returns early when asked for this same level.
    /// </summary>
    private int _effectLV = 0;
    private UEEffect _weaponEnhanceEffect1;
    private UEEffect _weaponEnhanceEffect2;

    private Texture _weaponEffectTex;
    private Texture _weaponDistortTex;

    private string _weaponEffectTexResName = string.Empty;
    private string _weaponDistortTexResName = string.Empty;

    private string _weaponResName = string.Empty;

    /// <summary>
    /// Setting for the current profession and level, null when none exists; effects are applied
    /// only while it is non-null.
    /// </summary>
    private UEWeaponEnhanceConf.WeaponEnhanceSetting _settingData = null;

    /// <summary>
    /// Set when a setting was found and its effect still has to be applied; Tick clears it after
    /// applying.
    /// </summary>
    private bool _waitForLoadEffect = false;

    /// <summary>
    /// Profession and gender start from the host player in OnInit; SetProfession and SetGender
    /// replace them.
    /// </summary>
    private int profession = 0;
    private int gender = 0;

    public override void OnInit()
    {
        base.OnInit();

        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player != null)
        {
            profession = player.Profession;
            gender = player.Gender;
            SetRotateOnDrag();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The viewport is set up on every enable; OnDisable and Close call Reset3DViewCam
        // afterwards.
        InitViewPort();

        DlgRoot.Instance.Camera3DViewport.cullingMask = 513;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        DlgRoot.Instance.Reset3DViewCam();

    }

    public override void OnClose()
    {
        base.OnClose();
    }


    protected override void Tick()
    {
        base.Tick();

        // Waits until each texture is loaded or not required and the models exist; until then the
        // flag stays set and the check repeats every tick.
        if (_waitForLoadEffect && IsWeaponEnhanceTexResReady())
        {

            if (!UEPlayerUtil.DoHaveDoubleWeapon(profession))
            {
                if (_weapon1 != null)
                {
                    if(_settingData != null)
                    {
                        UEPlayerUtil.HandelWeaponEnhanceData(_weapon1, profession, _weaponEffectTex, _weaponDistortTex, _settingData, _effectLV, ref _weaponEnhanceEffect1);
                        _waitForLoadEffect = false;
                    }
                }
            }
            else
            {
                // Double-weapon professions need both copies before either gets the effect, so the
                // flag clears only after both are handled.
                if (_weapon1 != null && _weapon2 != null)
                {
                    if (_settingData != null)
                    {
                        UEPlayerUtil.HandelWeaponEnhanceData(_weapon1, profession, _weaponEffectTex, _weaponDistortTex, _settingData, _effectLV, ref _weaponEnhanceEffect1);
                        UEPlayerUtil.HandelWeaponEnhanceData(_weapon2, profession, _weaponEffectTex, _weaponDistortTex, _settingData, _effectLV, ref _weaponEnhanceEffect2);
                        _waitForLoadEffect = false;
                    }
                }
            }
        }
    }

    public void SetProfession(int prof)
    {
        profession = prof;
    }

    public void SetGender(int gender)
    {
        this.gender = gender;
    }

    /// <summary>
    /// On a weapon change the effect is first reset to level 0, which destroys the old effects and
    /// keeps ShowEffect(lv) from returning early as unchanged; e.g. going from one weapon at level
    /// 3 to another at level 3 still rebuilds the effect.
    /// </summary>
    public void RefreshUI(uint weaponTid, int lv)
    {
        if (_weaponTid != weaponTid)
        {
            ShowEffect(0);
            ShowWeapon(weaponTid);
        }
        ShowEffect(lv);
    }

    /// <summary>
    /// Destroys both model instances and releases the previous model asset by name and callback
    /// before requesting the new one.
    /// </summary>
    private void ShowWeapon(uint weaponTid)
    {
        if (_weaponTid == weaponTid)
        {
            return;
        }

        _weaponTid = weaponTid;

        if (_weapon1 != null)
        {
            UEMonoTools.Destroy(_weapon1);
            _weapon1 = null;
        }

        if (_weapon2 != null)
        {
            UEMonoTools.Destroy(_weapon2);
            _weapon2 = null;
        }

        if (!string.IsNullOrEmpty(_weaponResName))
        {
            BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponResName, GetWeaponObjCallBack);
            _weaponResName = string.Empty;
        }

        EQUIPMENT_ESSENCE weapon = UEDataUtil.GetEquipEssence(_weaponTid);

        if (weapon != null)
        {
            // Gender 0 picks the male model; any other value picks the female model.
            uint modelID = (gender == 0) ? weapon.file_model_male : weapon.file_model_female;

            string res = UEGlobal.GetDataMan().GetPathByID(modelID);

            if (!string.IsNullOrEmpty(res))
            {
                _weaponResName = res;
                // If UI model loading is not allowed, the name is still stored so Close releases
                // it, but no model is requested.
                if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.WEPON_FLASH))
                {
                    BelraVexRoot.ResMgr.GetAsset(_weaponResName, GetWeaponObjCallBack, BelraVex.LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
                }
            }
        }
    }

    /// <summary>
    /// Destroys current effects and fetches the setting for the new level. A texture is requested
    /// again only when its resource name changed, with the old one released first; unchanged names
    /// keep the texture already loaded.
    /// </summary>
    private void ShowEffect(int lv)
    {
        if (_effectLV == lv)
        {
            return;
        }

        _effectLV = lv;

        if (_weaponEnhanceEffect1 != null)
        {
            _weaponEnhanceEffect1.Destroy();
            _weaponEnhanceEffect1 = null;
        }
        if (_weaponEnhanceEffect2 != null)
        {
            _weaponEnhanceEffect2.Destroy();
            _weaponEnhanceEffect2 = null;
        }

        _settingData = UEGlobal.GetWeaponEnhanceSetting(profession, _effectLV);
        if (_settingData != null)
        {
            string weaponEffectTexResName = "Texture&TexForWeapon&" + _settingData.effectTex;
            string weaponDistortTexResName = "Texture&TexForWeapon&" + _settingData.distortTex;

            if (!_weaponEffectTexResName.Equals(weaponEffectTexResName))
            {
                if (!string.IsNullOrEmpty(_weaponEffectTexResName))
                {
                    BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponEffectTexResName, GetWeaponEffectTexCallBack);
                    _weaponEffectTexResName = string.Empty;
                }
                _weaponEffectTex = null;
                _weaponEffectTexResName = weaponEffectTexResName;
                BelraVexRoot.ResMgr.GetAsset(_weaponEffectTexResName, GetWeaponEffectTexCallBack, BelraVex.LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
            }

            if (!_weaponDistortTexResName.Equals(weaponDistortTexResName))
            {
                if (!string.IsNullOrEmpty(_weaponDistortTexResName))
                {
                    BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponDistortTexResName, GetWeaponDistortTexCallBack);
                    _weaponDistortTexResName = string.Empty;
                }
                _weaponDistortTex = null;
                _weaponDistortTexResName = weaponDistortTexResName;
                BelraVexRoot.ResMgr.GetAsset(_weaponDistortTexResName, GetWeaponDistortTexCallBack, BelraVex.LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
            }

            _waitForLoadEffect = true;
        }
        else
        {
            // No setting for this level, so there is nothing to apply and Tick stops waiting.
            _waitForLoadEffect = false;
        }

    }

    #region adjust

    /// <summary>
    /// Removes mesh colliders under this dialog, then makes dragging the rotate collider spin
    /// either the double-weapon root or the single root, chosen by the profession at call time.
    /// </summary>
    public void SetRotateOnDrag()
    {
        UEMonoTools.RemoveComponentsInChildren<MeshCollider>(transform.gameObject);

        if (_rotateCollider.GetComponent<BoxCollider>() == null)
        {
            UELogMan.LogError("_rotateCollider.GetComponent<BoxCollider>() == null");
        }
        if (_rotateCollider != null)
        {
            SpinWithMouse mouse = _rotateCollider.GetOrAddComponent<SpinWithMouse>();
            if (UEPlayerUtil.DoHaveDoubleWeapon(profession))
            {
                mouse.target = _modelDoubleRoot.transform;
            }
            else
            {
                mouse.target = _modelRoot_single.transform;
            }
        }
    }

    #endregion


    #region callback

    /// <summary>
    /// Instantiates the loaded model and zeroes its local position, rotation and scale under a
    /// root. Double-weapon professions get two copies, one on the left and one on the right.
    /// Otherwise one copy goes under the single root, or under the dancer root for PROF_DANCER.
    /// </summary>
    private void GetWeaponObjCallBack(string resName, System.Object res)
    {
        if (res != null)
        {
            if (UEPlayerUtil.DoHaveDoubleWeapon(profession))
            {
                _weapon1 = UEMonoTools.Instantiate(res as UnityEngine.Object) as GameObject;
                _weapon1.transform.parent = _modelRoot_left.transform;
                _weapon1.transform.localPosition = Vector3.zero;
                _weapon1.transform.localRotation = Quaternion.identity;
                _weapon1.transform.localScale = Vector3.one;

                _weapon2 = UEMonoTools.Instantiate(res as UnityEngine.Object) as GameObject;
                _weapon2.transform.parent = _modelRoot_right.transform;
                _weapon2.transform.localPosition = Vector3.zero;
                _weapon2.transform.localRotation = Quaternion.identity;
                _weapon2.transform.localScale = Vector3.one;

            }
            else
            {
                Transform rootContainer = _modelRoot_single;
                if (profession == DataDef.PROF_DANCER)
                {
                    rootContainer = _modelRoot_Dancer;
                }

                _weapon1 = UEMonoTools.Instantiate(res as UnityEngine.Object) as GameObject;
                _weapon1.transform.parent = rootContainer;
                _weapon1.transform.localPosition = Vector3.zero;
                _weapon1.transform.localRotation = Quaternion.identity;
                _weapon1.transform.localScale = Vector3.one;

            }
        }
    }

    /// <summary>
    /// Only stores the texture; Tick sees it through IsWeaponEnhanceTexResReady.
    /// </summary>
    private void GetWeaponEffectTexCallBack(string resName, System.Object res)
    {
        if (res != null)
        {
            _weaponEffectTex = res as Texture;
        }
    }

    private void GetWeaponDistortTexCallBack(string resName, System.Object res)
    {
        if (res != null)
        {
            _weaponDistortTex = res as Texture;
        }
    }

    /// <summary>
    /// A texture counts as ready when the setting names none or it has loaded, and both must be
    /// ready. Reads _settingData, which is non-null whenever _waitForLoadEffect is set, the only
    /// case Tick calls this.
    /// </summary>
    private bool IsWeaponEnhanceTexResReady()
    {
        Boolean isEffectTexReady = false;
        Boolean isDistortTexReady = false;
        if(string.IsNullOrEmpty(_settingData.effectTex))
        {
            isEffectTexReady = true;
        }
        else if(_weaponEffectTex != null)
        {
            isEffectTexReady = true;
        }
        
        if(string.IsNullOrEmpty(_settingData.distortTex))
        {
            isDistortTexReady = true;
        }
        else if(_weaponDistortTex != null)
        {
            isDistortTexReady = true;
        }

        return isEffectTexReady && isDistortTexReady;
    }

    #endregion


    /// <summary>
    /// Destroys effects, releases the effect, distortion and model assets by name and callback,
    /// clearing each name, then calls Reset3DViewCam.
    /// </summary>
    public override void Close()
    {
        base.Close();

        if (_weaponEnhanceEffect1 != null)
        {
            _weaponEnhanceEffect1.Destroy();
        }
        if (_weaponEnhanceEffect2 != null)
        {
            _weaponEnhanceEffect2.Destroy();
        }

        if (!string.IsNullOrEmpty(_weaponEffectTexResName))
        {
            BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponEffectTexResName, GetWeaponEffectTexCallBack);
            _weaponEffectTexResName = string.Empty;
        }

        if (!string.IsNullOrEmpty(_weaponDistortTexResName))
        {
            BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponDistortTexResName, GetWeaponDistortTexCallBack);
            _weaponDistortTexResName = string.Empty;
        }

        if (!string.IsNullOrEmpty(_weaponResName))
        {
            BelraVexRoot.ResMgr.ReleaseAssetCallback(_weaponResName, GetWeaponObjCallBack);
            _weaponResName = string.Empty;
        }

        DlgRoot.Instance.Reset3DViewCam();
    }

}
