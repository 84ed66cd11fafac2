/*
 * Drives one skill shortcut button. Start finds the optional child sprites and label by name.
 * UpdateShortcutIcon then reads the assigned UEShortcutSkill and sets the lock, cooldown, ready
 * and icon visuals from it. SetShortcut must run first, because UpdateShortcutIcon returns at once
 * without a shortcut. IsLock is the shared state: LockSkillBtn sets it before UpdateSkillIcon
 * reads it to keep the cooldown cover hidden on a locked button. A separate path snaps position,
 * rotation and widget alpha to the fold or unfold values, and IsPlaying reports whether the fold
 * or unfold tween is running.
 */
using System;
using UnityEngine;

public class DlgButtonSkill : DlgButton
{
	/// <summary>
	/// Chooses how UpdateShortcutIcon treats locking: NO_LOCKED forces the button unlocked, while
	/// NONE and SHOW_ALL both go through the same unlock-level and guide checks.
	/// </summary>
	public enum IconState
	{
		NONE,
		SHOW_ALL,
		NO_LOCKED
	}

	/// <summary>
	/// Set by LockSkillBtn; UpdateSkillIcon reads it so that a cooling-down skill shows no CD cover
	/// while the button is locked.
	/// </summary>
	public bool IsLock;

	protected UISprite SkillIcon;

	protected UILabel mUnlockLabel;

	protected UISprite mCDCover;

	protected UISprite mLockCover;

	protected UISprite mReadyCover;

	protected UIEffect mBtnEffect;

	public GameObject NoticeObj;

	protected int mBtnID;

	protected UEShortcutSkill mShortcut;

	/// <summary>
	/// ResetUnfold snaps the button to UnfoldPos or FoldPos, and IsUnfold compares the current
	/// local position against UnfoldPos only.
	/// </summary>
	public Vector3 UnfoldPos;

	public Vector3 FoldPos;

	/// <summary>
	/// Widget alpha that ResetAlpha applies for the unfolded and the folded state.
	/// </summary>
	public float UnfoldAlpha;

	public float FoldAlpha;

	private UIWidget mWidget;

	/// <summary>
	/// Tweeners found under this object; Start picks the first tween of each group from them.
	/// </summary>
	private UITweener[] mTweeners;

	/// <summary>
	/// The first tweener found in tween group 2; IsPlaying treats it as the fold tween.
	/// </summary>
	private UITweener mOneFoldTween;

	/// <summary>
	/// The first tweener found in tween group 1; IsPlaying treats it as the unfold tween.
	/// </summary>
	private UITweener mOneUnfoldTween;

	protected override void Start()
	{
		base.Start();
		// Each child lookup is optional, so any of these fields may stay null, and every helper
		// null-checks before using them.
		Transform transform = base.transform.FindChild("SkillIcon");
		if (transform != null)
		{
			this.SkillIcon = transform.GetComponent<UISprite>();
		}
		transform = base.transform.FindChild("UnlockLabel");
		if (transform != null)
		{
			this.mUnlockLabel = transform.GetComponent<UILabel>();
		}
		transform = base.transform.FindChild("CoverCD");
		if (transform != null)
		{
			this.mCDCover = transform.GetComponent<UISprite>();
			// The CD cover is forced to Filled so that SetProgress can drive it through
			// fillAmount; the SetProgress(0) call just below makes it start empty.
			this.mCDCover.type = UIBasicSprite.Type.Filled;
		}
		transform = base.transform.FindChild("CoverLock");
		if (transform != null)
		{
			this.mLockCover = transform.GetComponent<UISprite>();
		}
		transform = base.transform.FindChild("CoverReady");
		if (transform != null)
		{
			this.mReadyCover = transform.GetComponent<UISprite>();
		}
		this.SetProgress(0f);
		this.mWidget = base.GetComponent<UIWidget>();
		this.mTweeners = UEMonoTools.GetComponentsInChildren<UITweener>(base.gameObject, true, true);
		if (this.mTweeners != null)
		{
			for (int i = 0; i < this.mTweeners.Length; i++)
			{
				if (this.mTweeners[i] != null)
				{
					// Only the first tweener of group 1 and the first of group 2 are kept; later
					// tweeners in the same group and tweeners in other groups are not tracked.
					if (this.mTweeners[i].tweenGroup == 1)
					{
						if (this.mOneUnfoldTween == null)
						{
							this.mOneUnfoldTween = this.mTweeners[i];
						}
					}
					else if (this.mTweeners[i].tweenGroup == 2)
					{
						if (this.mOneFoldTween == null)
						{
							this.mOneFoldTween = this.mTweeners[i];
						}
					}
				}
			}
		}
		// The notice starts hidden; a subclass override of ShowNotice also runs here.
		this.ShowNotice(false);
	}

	public void Init(string effectPath)
	{
		// Once the callback has stored an effect, later Init calls return without loading another
		// one.
		if (this.mBtnEffect != null)
		{
			return;
		}
		UIManager uIMan = UEGlobal.GetUIMan();
		if (uIMan != null)
		{
			// The effect arrives through EffectObjLoadedCallBack; until then, SetBtnEffectVisible
			// does nothing.
			uIMan.AddEffect(effectPath, base.gameObject.transform, new DelegateAddEffect(this.EffectObjLoadedCallBack), null);
		}
	}

	private void EffectObjLoadedCallBack(UIEffect effect)
	{
		this.mBtnEffect = effect;
		if (this.mBtnEffect != null)
		{
			// When an effect is attached, this button's game object is moved to layer 16 through
			// BelraVex.UEGameObjectUtil and the effect starts hidden.
			BelraVex.UEGameObjectUtil.SetLayer(base.gameObject, 16, false);
			this.mBtnEffect.SetVisible(false);
		}
	}

	public void SetBtnEffectVisible(bool yesOrNo)
	{
		if (this.mBtnEffect != null)
		{
			this.mBtnEffect.SetVisible(yesOrNo);
		}
	}

	private void Clear()
	{
		this.SetProgress(0f);
	}

	public UEShortcut GetShortcut()
	{
		return this.mShortcut;
	}

	public void SetBtnID(int id)
	{
		this.mBtnID = id;
	}

	public void SetShortcut(UEShortcutSkill sc)
	{
		this.mShortcut = sc;
	}

	/// <summary>
	/// The progress is a fill fraction for the CD cover, so 0.25 fills a quarter of it; with no CD
	/// cover the call is ignored.
	/// </summary>
	private void SetProgress(float progress)
	{
		if (this.mCDCover != null)
		{
			this.mCDCover.fillAmount = progress;
		}
	}

	private void ShowCDCover(bool isShow)
	{
		if (this.mCDCover != null)
		{
			this.mCDCover.gameObject.SetActive(isShow);
		}
	}

	/// <summary>
	/// Refreshes the lock state before the icon, because UpdateSkillIcon reads the IsLock value
	/// that LockSkillBtn sets. Example: with state NONE and no skill in the slot, the button locks
	/// and its label shows the shortcut's unlock level.
	/// </summary>
	public void UpdateShortcutIcon(DlgButtonSkill.IconState state)
	{
		if (this.mShortcut == null)
		{
			return;
		}
		// The button is shown before the lock decision, so a locked slot stays visible with its
		// lock cover.
		base.Show(true);
		UESkill skill = this.mShortcut.GetSkill();
		if (state != DlgButtonSkill.IconState.NO_LOCKED)
		{
			int unlockLevel = this.mShortcut.GetUnlockLevel();
			if (skill == null)
			{
				this.LockSkillBtn(true, unlockLevel);
			}
			else if (UEGlobal.GetHelpHintMan() != null && UEGlobal.GetHelpHintMan().IsGuideSkill(skill.GetSkillID(), this.mShortcut.GetSlot()))
			{
				// A skill that the help-hint manager reports as a guide skill for this slot is
				// shown locked even though the skill exists.
				this.LockSkillBtn(true, unlockLevel);
			}
			else
			{
				this.LockSkillBtn(false, unlockLevel);
			}
		}
		else
		{
			// NO_LOCKED unlocks the button whatever the skill is; the -1 level is never displayed,
			// because the label is cleared when unlocked.
			this.LockSkillBtn(false, -1);
		}
		this.UpdateSkillIcon(state);
	}

	private void LockSkillBtn(bool isLock, int level)
	{
		// The lock cover and the skill icon always show opposite states. Locking also hides the CD
		// cover, while unlocking leaves that cover for UpdateSkillIcon to decide.
		this.IsLock = isLock;
		this.ShowLockCover(isLock);
		this.ShowSkillIcon(!isLock);
		if (isLock)
		{
			this.ShowCDCover(false);
		}
		if (this.mUnlockLabel != null)
		{
			// The label shows the level text only while locked and is empty otherwise.
			this.mUnlockLabel.text = ((!isLock) ? string.Empty : UIUtility.GetLevelText(level));
		}
	}

	private void UpdateSkillIcon(DlgButtonSkill.IconState state)
	{
		// The cooldown fill is reset first. The method then returns early if the shortcut, skill,
		// host player or host user skill is missing, leaving the covers and icon as they were.
		this.Clear();
		if (this.mShortcut == null)
		{
			return;
		}
		UESkill skill = this.mShortcut.GetSkill();
		if (skill == null)
		{
			return;
		}
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer == null)
		{
			return;
		}
		UEHostUserSkill hostUserSkill = UEGlobal.GetHostUserSkill();
		if (hostUserSkill == null)
		{
			return;
		}
		if (!skill.ReadyToCast())
		{
			// While the skill cools down, the CD cover appears only if the button is unlocked,
			// filled to UESkill.GetCoolPercent for this skill.
			this.ShowCDCover(true && !this.IsLock);
			this.SetProgress(UESkill.GetCoolPercent(skill.GetSkillID()));
		}
		else
		{
			this.ShowCDCover(false);
		}
		// A positive limited-time scale shows the ready cover scaled uniformly by that value, so
		// 0.5 halves its size; zero or less hides the cover.
		float useSkillLimitedTimeScale = this.mShortcut.GetUseSkillLimitedTimeScale(skill.GetSkillID());
		if (useSkillLimitedTimeScale > 0f)
		{
			this.ShowReadyCover(true);
			this.SetReadyCoverScale(useSkillLimitedTimeScale);
		}
		else
		{
			this.ShowReadyCover(false);
		}
		if (this.SkillIcon != null)
		{
			// The atlas is taken from the new icon name; both are assigned only on change.
			string iconName = skill.GetIconName();
			UIAtlas atlasBySpriteName = UIAtlasMan.Instance.GetAtlasBySpriteName(iconName);
			if (this.SkillIcon.atlas != atlasBySpriteName)
			{
				this.SkillIcon.atlas = atlasBySpriteName;
			}
			if (!this.SkillIcon.spriteName.Equals(iconName))
			{
				this.SkillIcon.spriteName = iconName;
			}
		}
	}

	private void ShowReadyCover(bool isShow)
	{
		if (this.mReadyCover != null)
		{
			this.mReadyCover.gameObject.SetActive(isShow);
		}
	}

	private void SetReadyCoverScale(float showTimeScale)
	{
		if (this.mReadyCover != null)
		{
			this.mReadyCover.transform.localScale = Vector3.one * showTimeScale;
		}
	}

	private void ShowSkillIcon(bool isShow)
	{
		if (this.SkillIcon != null)
		{
			this.SkillIcon.gameObject.SetActive(isShow);
		}
	}

	private void ShowLockCover(bool isShow)
	{
		if (this.mLockCover != null)
		{
			this.mLockCover.gameObject.SetActive(isShow);
		}
	}

	public virtual void ShowNotice(bool isShow)
	{
		if (this.NoticeObj != null)
		{
			this.NoticeObj.SetActive(isShow);
		}
	}

	public void ResetUnfold(bool isUnfold)
	{
		// Snaps straight to the end state without tweens: position goes to UnfoldPos or FoldPos,
		// rotation to identity, and then alpha to the matching value.
		if (base.transform != null)
		{
			if (isUnfold)
			{
				base.transform.localPosition = this.UnfoldPos;
				base.transform.localRotation = Quaternion.Euler(Vector3.zero);
			}
			else
			{
				base.transform.localPosition = this.FoldPos;
				base.transform.localRotation = Quaternion.Euler(Vector3.zero);
			}
		}
		this.ResetAlpha(isUnfold);
	}

	public void ResetAlpha(bool isUnfold)
	{
		if (isUnfold)
		{
			this.SetAlpha(this.UnfoldAlpha);
		}
		else
		{
			this.SetAlpha(this.FoldAlpha);
		}
	}

	private void SetAlpha(float alpha)
	{
		if (this.mWidget != null)
		{
			this.mWidget.alpha = alpha;
		}
	}

	private float GetAlpha()
	{
		// Falls back to fully opaque (1) when no UIWidget is attached.
		if (this.mWidget != null)
		{
			return this.mWidget.alpha;
		}
		return 1f;
	}

	public bool IsPlaying()
	{
		// True only when both a fold tween and an unfold tween were found and at least one is
		// enabled; a button missing either tween reports false.
		return this.mOneFoldTween != null && this.mOneUnfoldTween != null && (this.mOneFoldTween.enabled || this.mOneUnfoldTween.enabled);
	}

	public bool IsUnfold()
	{
		// Unity's Vector3 equality tolerates tiny differences, so a position very close to
		// UnfoldPos still counts as unfolded.
		return base.transform != null && base.transform.localPosition == this.UnfoldPos;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		this.mTweeners = null;
	}
}
