/*
 * Shows a row of element power level pips for the host player: one sprite lights per level, and
 * effects appear at full level. InitResData picks the sprite base name from the buff level show
 * config by profession and branch. UpdateShowData lights pips up to the given level, plays a tween
 * on each newly lit pip, and at the maximum level shows or requests a UI effect under each effect
 * root, which AddEffectCallBack stores by matching its bind transform. UpdateBtnEffectShow
 * instantiates or toggles a button effect from a loaded prefab. OnDestroy destroys that effect,
 * releases assets whose loads have not yet called back, and destroys stored level effects.
 */
using System;
using UnityEngine;
using BelraVex;

public class DlgElementPowerShow : DlgChild
{
    public UISprite[] powerLevels;
    public GameObject[] tweenRoots;
    public GameObject[] effectRoots;
    public Transform powerLevelMaxTrans;
    public Transform[] powerBtns;
    
	public string effectPath;
    /// <summary>
    /// Prefab set by BuffLevelMaxLoadCallBack and instantiated by UpdateBtnEffectShow.
    /// </summary>
    private UnityEngine.Object  _buffLevelMaxEffect = null;
    /// <summary>
    /// Becomes true once the level-max asset load calls back; OnDestroy releases that asset only
    /// while this is still false.
    /// </summary>
    private bool    _isBuffLevelMaxEffectCallBack = false;
    private bool    _isBtnEffectCallBack = false;
    /// <summary>
    /// Level shown by the previous UpdateShowData call, used to tell which pips have just turned
    /// on.
    /// </summary>
    private int _level = 0;
    /// <summary>
    /// Stays false until InitResData runs, and UpdateShowData ignores every call before that.
    /// </summary>
    private bool    _isInitOver = false;
    private GameObject[] powerBtnEffects = null;
    private GameObject _powerBtnEffect = null;
    private bool    _isBtnEffectShow = false;

    private string  _spriteName = null;
    private string  _spriteDisName = null;
	/// <summary>
	/// One slot per effect root, filled by AddEffectCallBack; OnInit sizes it from powerLevels.
	/// </summary>
	private UIEffect[]	powerEffects;
   
    private void SetActive(bool yesOrNo)
    {
        gameObject.SetActive(yesOrNo);
    }
    public override void OnInit()
    {
        base.OnInit();
        // With no host or profession 0, no resource data is set here, so UpdateShowData does
        // nothing until InitResData is called.
        if(UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Profession > 0)
        {
             InitResData(UEGlobal.GetHostPlayer().Profession, UEGlobal.GetHostPlayer().Branch);
        }

        // The panel stays hidden until a level above zero is shown.
        SetActive(false);
		if (powerLevels!=null) 
		{
			powerEffects = new UIEffect[powerLevels.Length];		
		}
    }

    public void InitResData(int profession, int branch)
    {
		// Runs the teardown first, so the button effect, stored level effects and pending asset
		// loads are cleared before the new data is set.
		OnDestroy ();
        _isInitOver = true;
        string tmpPath = null, tmpBtnRes = null;
        UEBuffLevelShowConfig config = UEGlobal.GetXmlConfigMan().GetConfig<UEBuffLevelShowConfig>(UEXmlConfigMan.ConfigType.BuffLevelShow);
        // Only the first output, the sprite base name, is kept; OnDestroy looks up the asset paths
        // again when it needs them.
        config.GetResPathByProfession(profession, branch, ref _spriteName, ref tmpPath, ref tmpBtnRes);
        
        if (!string.IsNullOrEmpty(_spriteName))
        {
            // Disabled pips use the base name plus "_Disable", so "icon" becomes "icon_Disable".
            _spriteDisName = _spriteName + "_" + "Disable";
            for(int i = 0; i < powerLevels.Length; ++i)
            {
                powerLevels[i].spriteName = _spriteDisName;
            }
        }
    }

    public void UpdateShowData(int level)
    {
        if (!_isInitOver) return;

        // Negative levels are clamped to 0, and a level of 0 hides the whole panel.
        if(level < 0)
        {
            level = 0;
        }
        if(level > 0)
        {
            SetActive(true);
        }else
        {
            SetActive(false);
        }
        // Pips below the level get the lit sprite; the rest get the disabled sprite and have their
        // tween root hidden.
        for(int i = 0; i < powerLevels.Length; ++i)
        {
            if(i < level)
            {
                powerLevels[i].spriteName = _spriteName;
            }else
            {
                powerLevels[i].spriteName = _spriteDisName;
                tweenRoots[i].SetActive(false);
            }

            // Only pips newly lit since the last call play the tween. Going from 2 to 4 plays it
            // for indices 2 and 3, while dropping from 4 to 2 plays none.
            if(i >= _level && i < level)
            {
                tweenRoots[i].SetActive(true);
                UEUITools.PlayTween(powerLevels[i].transform.parent.gameObject, 40);
            }
        }

        _level = level;

        // At full level with an effect path, an effect already stored is just made visible.
        // Otherwise the root's children are destroyed and a new effect is requested, which
        // AddEffectCallBack stores later.
        if(_level == powerLevels.Length && !string.IsNullOrEmpty(effectPath))
        {
			for (int i = 0; i < effectRoots.Length; i++) 
			{
				if(powerEffects[i]!=null)
				{
					powerEffects[i].SetVisible(true);					
				}
				else
				{
					for(int j=0; j<effectRoots[i].transform.childCount; j++)
					{
						UnityEngine.Object.Destroy(effectRoots[i].transform.GetChild(j).gameObject);
					}					
	                UEGlobal.AddUIEffect(effectPath, effectRoots[i].transform, AddEffectCallBack);
				}				
			}
	    }
	    else
		{
			// Below full level, stored effects are only hidden, not destroyed, so reaching full
			// level again reuses them.
			for (int i = 0; i < effectRoots.Length; i++) 
			{
				if(powerEffects[i]!=null)
				{
					powerEffects[i].SetVisible(false);
				}
			}

	    }
    }

	void AddEffectCallBack( UIEffect effect )
	{
		if (effect == null) 
		{
			return;
		}
        
		// Finds the root the effect is bound to. If that slot already holds an effect, the new one
		// is destroyed, so each root keeps a single effect.
		for (int i = 0; i < effectRoots.Length; i++) 
		{
			if (effectRoots[i].transform == effect.Bind) 
			{
				if (powerEffects[i]==null) 
				{
					powerEffects[i] = effect;
				}
				else
				{
					effect.Destory();
				}
                return;
			}
		}
	}

    /// <summary>
    /// Does nothing when the requested visibility is unchanged, unless initCallBack forces it. An
    /// existing instance is only toggled. Otherwise a new one is made at powerLevelMaxTrans's
    /// position and layer, but only when showing and once the prefab has loaded.
    /// </summary>
    public void UpdateBtnEffectShow(bool isBtnEffectShow, bool initCallBack = false)
    {
        if (!initCallBack && _isBtnEffectShow == isBtnEffectShow) return;

        _isBtnEffectShow = isBtnEffectShow;
        if(_powerBtnEffect != null)
        {
            _powerBtnEffect.SetActive(isBtnEffectShow);
        }
        else if(isBtnEffectShow && _buffLevelMaxEffect != null)
        {
            GameObject powerBtnEffect = UEMonoTools.Instantiate(_buffLevelMaxEffect) as GameObject;
            _powerBtnEffect = powerBtnEffect;
            powerBtnEffect.transform.position = powerLevelMaxTrans.position;
            powerBtnEffect.transform.localScale = Vector3.one;
            powerBtnEffect.transform.localRotation = Quaternion.identity;
            UEGameObjectUtil.SetLayer(powerBtnEffect, powerLevelMaxTrans.gameObject.layer);
        }
    }

    private void BuffLevelMaxLoadCallBack(string path, object res)
    {
        _buffLevelMaxEffect = res as UnityEngine.Object;
        _isBuffLevelMaxEffectCallBack = true;
    }

    private void BtnLoadCallBack(string path, object res)
    {
    }

    protected override void OnDestroy()
    {
        if (_powerBtnEffect != null)
        {
            UnityEngine.Object.Destroy(_powerBtnEffect);
            _powerBtnEffect = null;
            _isBtnEffectShow = false;
        }
        // Assets whose load has not called back yet are released by path, with the paths looked up
        // again from the host's profession and branch.
        if(!_isBuffLevelMaxEffectCallBack || !_isBtnEffectCallBack)
        {
            string tmpPath = null, tmpBuffLevelMaxRes = null, tmpBtnRes = null ;
            if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Profession > 0)
            {
                UEBuffLevelShowConfig config = UEGlobal.GetXmlConfigMan().GetConfig<UEBuffLevelShowConfig>(UEXmlConfigMan.ConfigType.BuffLevelShow);
                config.GetResPathByProfession(UEGlobal.GetHostPlayer().Profession, UEGlobal.GetHostPlayer().Branch, ref tmpPath, ref tmpBuffLevelMaxRes, ref tmpBtnRes);
                if (!string.IsNullOrEmpty(tmpBuffLevelMaxRes) && !_isBuffLevelMaxEffectCallBack)
                {
                    UEUITools.ReleaseAsset(tmpBuffLevelMaxRes, BuffLevelMaxLoadCallBack);
                }
                if (!string.IsNullOrEmpty(tmpBtnRes) && !_isBtnEffectCallBack)
                {
                    UEUITools.ReleaseAsset(tmpBtnRes, BtnLoadCallBack);
                }
            }            
        }

		// Stored effects are destroyed and their slots cleared, so later full-level updates
		// request fresh ones.
		if (powerEffects!=null) 
		{
			for (int i = 0; i < powerEffects.Length; i++) 
			{
				if(powerEffects[i]!=null)
				{
					powerEffects[i].Destory();					
					powerEffects[i] = null;					
				}
			}			
		}
    }

    /// <summary>
    /// Each tick moves every button effect to its button's position, but only when the two arrays
    /// have the same length.
    /// </summary>
    protected override void Tick()
    {
        if (powerBtnEffects != null && powerBtnEffects.Length == powerBtns.Length)
        {
            for (int i = 0; i < powerBtnEffects.Length; ++i )
            {
                powerBtnEffects[i].transform.position = powerBtns[i].transform.position;
            }
        }
    }

}
