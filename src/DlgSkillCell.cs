/*
 * Binds a grid cell to a UESkillRune for a branch-based skill view. It sets the icon or rune tint,
 * the red point, the activation mark and the alpha target, and attaches branch effects under an
 * active rune's mark. Init takes whether the cell belongs to the current branch; cells outside it
 * stop after the icon step with the red point cleared. Effects come from the DlgSkillActive
 * dialog's current branch effect and are rebuilt only when that effect object changes.
 */
using UnityEngine;


    public class DlgSkillCell : DlgTabCell
    {
        public UISprite _skillIcon;

        public UESkillRune SkillData;

        Transform mActiveMark;
        //魔晶符文特效，只能有符文有激活这种状态
        Transform mEffectRootBig;
        Transform mEffectRootSmall;
        Transform mEffectRootLine;
        /// <summary>
        /// Last effect applied. A reference match makes AddBranchEffect skip rebuilding, so effects
        /// are not re-added on every Init.
        /// </summary>
        DlgSkillActive.BranchEffect mLastBranchEffect;
        public float lockAlhap = 0.2f;
        // Use this for initialization
        public void Init(UESkillRune data, bool isCurBranch)
        {
            SkillData = data;
            UESkillRuneMan skillMgr = UEGlobal.GetSkillRuneMan();

            // check data
            //注意：如果这里改逻辑，得去改comp cell类似的逻辑
            if (data == null || skillMgr == null)
            {
                DisableAll();
                if (_skillIcon != null)
                {
                    _skillIcon.gameObject.SetActive(false);
                }
                return;
            }
            SkillData = data;
            if (_skillIcon != null)
            {
                _skillIcon.gameObject.SetActive(true);
            }
        

            // For non-runes this sets the sprite and grays it when locked. For runes the sprite is
            // left as is, and only a locked rune is tinted with the dialog's color.
            if (SkillData.IsRune() == false)
            {
                if(_skillIcon == null)
                {
                    _skillIcon = UEMonoTools.GetComponentInChildrenByName<UISprite>(gameObject, "Icon");
                }
                // set skill icon
                if (_skillIcon != null)
                {
                    _skillIcon.spriteName = UESkill.GetIconName((uint)SkillData.GetSkillID());
                    _skillIcon.SetGray(SkillData.IsLocked());
                }
            }
            else//is Rune
            {
                var ui = UEGlobal.GetUIMan().GetDialog<DlgSkillActive>();
                if (ui != null && SkillData.IsLocked())
                {
                    _skillIcon.color = ui.RuneIconUnlockColor;
                }
            }

            // For a cell outside the current branch, the mark lookup, effects and alpha update are
            // skipped.
            if (!isCurBranch)
            {
                DisableAll();
                return;
            }

            // set red point
            ShowRedPoint(SkillData.CanUnlockOrUpgrade(), DlgButton.RedPointType.Red);

            mActiveMark = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "ActiveMark");
            if (mActiveMark != null)
            {
                if (SkillData.IsRune())
                {
                    // The mark follows activation for runes only; an active rune also gets the
                    // branch effects.
                    mActiveMark.gameObject.SetActive(SkillData.IsActived());
                    if (SkillData.IsActived())
                    {
                        AddBranchEffect();
                    }
                }
                else
                {
                    mActiveMark.gameObject.SetActive(false);
                }
                
            }

            UpdateAlpha();
        }

        /// <summary>
        /// Sets the TweenAlpha target to lockAlhap for a locked rune whose unlock level is above
        /// the player's, and to 1 otherwise. For example, 50 above 42 gives 0.2.
        /// </summary>
        void UpdateAlpha()
        {
            UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
            TweenAlpha alpha = gameObject.GetComponent<TweenAlpha>();
            if (SkillData == null || hostPlayer == null || alpha == null)
                return;

            //only rune lock,unlock level > host level 就显示隐约？
            if (SkillData.IsRune() == true && SkillData.IsLocked())
            {
                if (SkillData.GetUnlockLevel() > hostPlayer.Level)
                {
                    alpha.to = lockAlhap;
                    return;
                }
            }
            alpha.to = 1f;
        }

        /// <summary>
        /// Returns early when the dialog or the effect is missing, or the effect is unchanged.
        /// Otherwise it finds three roots under ActiveMark, clears their children so old effects do
        /// not stack, and adds the big, small and line effects.
        /// </summary>
        void AddBranchEffect()
        {
            var dlg = UEGlobal.GetUIMan().GetDialog<DlgSkillActive>();
            if (dlg == null)
                return;

            DlgSkillActive.BranchEffect effect =  dlg.GetBranchEffect();
            if (effect == null)
                return;
            if (mLastBranchEffect != null && mLastBranchEffect == effect)
                return;

            mLastBranchEffect = effect;
            mEffectRootBig = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "ActiveMark/EffectRootBig");
            mEffectRootSmall = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "ActiveMark/EffectRootSmall");
            mEffectRootLine = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "ActiveMark/EffectRootLine");

            if(mEffectRootBig != null)
            {
                UEMonoTools.DestroyAllChildren(mEffectRootBig.gameObject);
            }
            if(mEffectRootSmall != null)
            {
                UEMonoTools.DestroyAllChildren(mEffectRootSmall.gameObject);
            }
            if(mEffectRootLine != null)
            {
                UEMonoTools.DestroyAllChildren(mEffectRootLine.gameObject);
            }
          

            UEGlobal.AddUIEffect(effect.effetPathBig, mEffectRootBig);
            UEGlobal.AddUIEffect(effect.effetPathSmall, mEffectRootSmall);
            UEGlobal.AddUIEffect(effect.effetPathLine, mEffectRootLine);
        }

        /// <summary>
        /// The mark can only be hidden if an earlier Init already found it.
        /// </summary>
        void DisableAll()
        {
            ShowRedPoint(false,DlgButton.RedPointType.Red);
            if (mActiveMark != null)
            {
                mActiveMark.gameObject.SetActive(false);
            }
        }

        public bool IsDataInited()
        {
            return SkillData != null;
        }

        /// <summary>
        /// Clicks without data show a notice instead of selecting the cell.
        /// </summary>
        public override void OnClickCell()
        {
            if (SkillData != null)
            {
                base.OnClickCell();
            }
            else
            {
                UEGlobal.ShowNotify("no rune",DlgTipMan.MessageType.ERROR);
            }
        }
    };
