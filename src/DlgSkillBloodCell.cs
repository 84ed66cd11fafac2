/*
 * Binds one grid cell to a UESkillBlood and shows its state: icon sprite and grayness, the lock,
 * unlock and activation marks, and a red point when the skill can be unlocked or upgraded. The
 * owning panel calls Init for each cell by index. OnClickCell passes clicks to the base tab cell
 * only for skills with a positive id.
 */
using UnityEngine;


    public class DlgSkillBloodCell : DlgTabCell
    {
        public UESkillBlood SkillData;

        public UISprite _skillIcon;

        Transform mUnLockMark;
        Transform mLockMark;
        Transform mActiveMark;
        /// <summary>
        /// Alpha target that UpdateAlpha uses for runes locked above the player's level.
        /// </summary>
        public float lockAlhap = 0.2f;
        // Use this for initialization
        public void Init(UESkillBlood data)
        {

            // Stored before the manager check, so IsDataInited can report true even when the cell
            // was disabled below.
            SkillData = data;
            UEPassiveSkillMan skillMgr = UEGlobal.GetPassiveSkillMan();

            // check data
            if (skillMgr == null)
            {
                DisableAll();
                if (_skillIcon != null)
                {
                    _skillIcon.gameObject.SetActive(false);
                }
                return;
            }

            if (_skillIcon == null)
            {
                // Falls back to a child named "Icon" when no sprite was assigned.
                _skillIcon = UEMonoTools.GetComponentInChildrenByName<UISprite>(gameObject, "Icon");
            }

            // set skill icon
            if (_skillIcon != null)
            {
                _skillIcon.spriteName = UESkill.GetIconName((uint)SkillData.GetSkillID());
                _skillIcon.SetGray(SkillData.IsLocked());
            }
            mUnLockMark = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "UnLock");
            if(mUnLockMark != null)
            {
                // Shown only for a skill that is unlocked but not active.
                mUnLockMark.gameObject.SetActive(!SkillData.IsLocked() && !SkillData.Active);
            }
            //set skill status
            mLockMark = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "Lock");
            if (mLockMark != null)
            {
                mLockMark.gameObject.SetActive(SkillData.IsLocked());
            }
            mActiveMark = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "Activation");
            if (mActiveMark != null)
            {
                if (SkillData.IsRune())
                {
                    mActiveMark.gameObject.SetActive(SkillData.Active);
                }
                else
                {
                    mActiveMark.gameObject.SetActive(false);
                }
            }
            

            ShowRedPoint(SkillData.CanUnlockOrUpgrade(),DlgButton.RedPointType.Red);
        }

        /// <summary>
        /// Sets the TweenAlpha target: lockAlhap for a locked rune whose unlock level is above the
        /// player's, and 1 otherwise. For example, unlock level 40 with a level-35 player gives
        /// 0.2.
        /// </summary>
        void UpdateAlpha()
        {
            UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
            TweenAlpha alpha = gameObject.GetComponent<TweenAlpha>();
            if (SkillData == null || hostPlayer == null || alpha == null)
                return;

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

        void DisableAll()
        {
            ShowRedPoint(false,DlgButton.RedPointType.Red);
        }

        public override void OnClickCell()
        {
            if (SkillData != null)
            {
                // A skill id of zero or less shows a notice instead of the base click; null data
                // does nothing.
                if (SkillData.GetSkillID() > 0)
                {
                    base.OnClickCell();
                }
                else
                {
                    UEGlobal.ShowNotify("no rune", DlgTipMan.MessageType.ERROR);
                }
            }
        }

        public bool IsDataInited()
        {
            return SkillData != null;
        }
    };
