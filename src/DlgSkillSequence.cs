/*
 * Displays the skill chain bound to a shortcut as a row of numbered cells, each marked done, in
 * use, next or pending. ShowSkillSeq hides the row for a missing shortcut or one with fewer than
 * two cells. Otherwise it refreshes the grid for the given skill and plays each cell's tween.
 * UpdateSkillGrid rebuilds the ordered chain through SortSkill only when a different shortcut
 * arrives. playToHide slides the cells onto the first one and hides the row once the last cell's
 * slide completes; it is triggered by an instant final skill's tween or by StopSkill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgSkillSequence : DlgChild
{
    public DlgGridView _skillGridView;
    public UIPlayTween _hidePlayTween;
    
    /// <summary>
    /// Holds the skill chain in use order, rebuilt by SortSkill; the grid cell at index i shows
    /// skillList[i].
    /// </summary>
    public List<SkillNode> skillList = new List<SkillNode>();

    /// <summary>
    /// Remembers the shortcut that the current skillList was built from. UpdateSkillGrid compares
    /// against it to decide whether to rebuild.
    /// </summary>
    private UEShortcutSkill mShortCut;
    private int mSkillId;

    private int mcurrIndex;
    private bool isLastSkill = false;
    
    public void ShowSkillSeq(UEShortcutSkill shortcut, int skillId)
    {
        if(shortcut == null)
        {
            Hide();
            return;
        }

        if(shortcut.GetShortcutCellDic().Count <= 1)
        {
            Hide();
            return;
        }
        
        isLastSkill = shortcut.IsEndSkill(skillId);
        
        UESkill skill = UEGlobal.GetHostUserSkill() == null? null : UEGlobal.GetHostUserSkill().GetSkill(skillId);
        
        // mSkillId must be set before UpdateSkillGrid, because that method looks it up in
        // skillList to find the current step.
        mSkillId = skillId;
        
        Show();
        
        UpdateSkillGrid(shortcut);
        
        List<DlgGridCell> cellList = _skillGridView.GetCellList();
        for(int i = 0; i < cellList.Count; i++)
        {
            DlgSkillSequenceCell skillCell = cellList[i].GetComponent<DlgSkillSequenceCell>();
            if(skillCell != null)
            {
                // Only an instant final skill hides the row by itself after the cell tween. In
                // every other case the finish handlers are cleared, so a hide registered by an
                // earlier call does not fire.
                if (skill != null && skill.IsInstant() && isLastSkill)
                {
                    skillCell._playTween.onFinished.Add(new EventDelegate(playToHide));
                }
                else
                {
                    skillCell._playTween.onFinished.Clear();
                }
                
                skillCell.PlayTween();
            }
        }
    }

    public void StopSkill(int skillId)
    {
        // Stopping any skill other than the chain's end skill leaves the row shown.
        if(mShortCut != null && mShortCut.IsEndSkill(skillId))
        {
            playToHide();
        }
    }

    public void playToHide()
    {
        List<DlgGridCell> cellList = _skillGridView.GetCellList();
        for (int i = 0; i < cellList.Count; i++)
        {
            DlgSkillSequenceCell skillCell = cellList[i].GetComponent<DlgSkillSequenceCell>();
            if(skillCell == null)
            {
                continue;
            }
            // Every cell except the first slides from its own position to the first cell's
            // position. Only the last cell's slide calls TweenFinish, so the row is hidden when
            // that slide completes.
            if (i != 0)
            {
                skillCell._hideTweenPostion.from = cellList[i].transform.localPosition;
                skillCell._hideTweenPostion.to = cellList[0].transform.localPosition;
                if (i == cellList.Count - 1)
                {
                    skillCell._hideTweenPostion.AddOnFinished(TweenFinish);
                }
                else
                {
                    skillCell._hideTweenPostion.onFinished.Clear();
                }
            }

            skillCell.HideLine();
        }

        _hidePlayTween.ResetTween();
        _hidePlayTween.Play();
    }

    
    private void TweenFinish()
    {
        _hidePlayTween.ResetTween();
        _hidePlayTween.StopAll();
        Hide();
    }

    private void UpdateSkillGrid(UEShortcutSkill shortcut)
    {
        // A new shortcut resets the hide tween, rebuilds skillList and recreates one cell per
        // node. It also shifts the grid left by 30 per cell, so three skills place it at x = -90.
        // The same shortcut only recomputes the current index and refreshes the view.
        if(shortcut != mShortCut)
        {
            _hidePlayTween.StopAll();
            _hidePlayTween.ResetTween();
            mShortCut = shortcut;
            SortSkill();
            mcurrIndex = 0;
            // If the id appears more than once, the last match wins; if it is absent, the index
            // stays 0.
            for(int m = 0; m < skillList.Count; m++)
            {
                if(skillList[m].skillId == mSkillId)
                {
                    mcurrIndex = m;
                }
            }
            _skillGridView.Init(skillList.Count, createSkillCell, null);
            _skillGridView.UpdateView();
           
            Vector3 splocalPosition = _skillGridView.transform.localPosition;
            
            splocalPosition.x = -skillList.Count * 30;
            
            _skillGridView.transform.localPosition = splocalPosition;
        }
        else
        {
            mcurrIndex = 0;
            for(int m = 0; m < skillList.Count; m++)
            {
                if(skillList[m].skillId == mSkillId)
                {
                    mcurrIndex = m;
                }
            }
            _skillGridView.UpdateView();
        }
        
        List<DlgGridCell> cellList = _skillGridView.GetCellList();
        for(int i = 0; i < cellList.Count; i++)
        {
            DlgSkillSequenceCell skillCell = cellList[i].GetComponent<DlgSkillSequenceCell>();
            if(skillCell != null)
            {
                // Each cell's state follows its distance from the current index. With current
                // index 1 of four cells, cell 0 is complete, cell 1 is in use, cell 2 can be used
                // and cell 3 is not yet usable.
                if(i < mcurrIndex)
                {
                    skillCell.UseState = DlgSkillSequenceCell.USE_STATE.complete;
                }
                else if(i == mcurrIndex)
                {
                    skillCell.UseState = DlgSkillSequenceCell.USE_STATE.isUsing;
                }
                else if(i == mcurrIndex + 1)
                {
                    skillCell.UseState = DlgSkillSequenceCell.USE_STATE.canUse;
                    if (i >= 0 && i < skillList.Count)
                    {
					    // Only the next cell gets a time: its premise active time divided by 1000
					    // with the fraction dropped, so 2500 becomes 2.
					    skillCell.ActiveTime = skillList[i].activeTime / 1000;
                    }
				}
				else if (i > mcurrIndex + 1)
				{
					skillCell.UseState = DlgSkillSequenceCell.USE_STATE.unUse;
				}

				skillCell.UpdateInfo();
				skillCell._hideTweenPostion.enabled = false;
			}
        }
    }

    private void createSkillCell(DlgGridCell cell, int index)
    {
        DlgSkillSequenceCell skillCell = cell.GetComponent<DlgSkillSequenceCell>();
        if(skillCell == null)
        {
            return;
        }
        // Indices 0 to 4 get their numbered gold and gray sprites; cells after the fifth keep the
        // sprites they already had.
        switch(index)
        {
            case 0:
                skillCell._finishIndexSp.spriteName = "Main_Skillsequence_GoldOne";
            skillCell._unfinishIndexSp.spriteName = "Main_Skillsequence_GrayOne";
                break;
            case 1:
                skillCell._finishIndexSp.spriteName = "Main_Skillsequence_GoldTwo";
            skillCell._unfinishIndexSp.spriteName = "Main_Skillsequence_GrayTwo";
                break;
            case 2:
                skillCell._finishIndexSp.spriteName = "Main_Skillsequence_GoldThree";
            skillCell._unfinishIndexSp.spriteName = "Main_Skillsequence_GrayThree";
                break;
            case 3:
                skillCell._finishIndexSp.spriteName = "Main_Skillsequence_GoldFour";
            skillCell._unfinishIndexSp.spriteName = "Main_Skillsequence_GrayFour";
                break;
            case 4:
                skillCell._finishIndexSp.spriteName = "Main_Skillsequence_GoldFive";
            skillCell._unfinishIndexSp.spriteName = "Main_Skillsequence_GrayFive";
                break;
        }
        // Only the cell at the last index is flagged isEnd.
        if(index == skillList.Count - 1)
        {
            skillCell.isEnd = true;
        }
        else
        {
            skillCell.isEnd = false;
        }
    }

    /// <summary>
    /// Rebuilds skillList as a linked chain. Each shortcut skill becomes a node keyed by its id,
    /// with its premise skill as preId. Each node whose premise is present sets that premise's
    /// nextId, and a node with preId 0 or less becomes the start. For example, 101 (no premise),
    /// 102 (after 101) and 103 (after 102) give 101, 102, 103. When several nodes lack a premise,
    /// the one enumerated last is used as the start.
    /// </summary>
    private void SortSkill()
    {
        SkillNode startNode = null;
        Dictionary<int, SkillNode> skillNodePool = new Dictionary<int, SkillNode>();
        Dictionary<int, ShortcutCellData>.Enumerator iter_Shortcut = mShortCut.GetShortcutCellDic().GetEnumerator();
        while(iter_Shortcut.MoveNext())
        {
            if(skillNodePool.ContainsKey(iter_Shortcut.Current.Key) == false)
            {
                SkillNode nt;
                nt = new SkillNode();
                nt.skillId = iter_Shortcut.Current.Key;
                nt.preId = iter_Shortcut.Current.Value.baseData.premiseSkillId;
                nt.activeTime = iter_Shortcut.Current.Value.baseData.premiseSkillActiveTime;
                nt.nextId = -1;
                skillNodePool.Add(iter_Shortcut.Current.Key, nt);
            }
        }
        
        Dictionary<int, SkillNode>.Enumerator iter_SkillNode = skillNodePool.GetEnumerator();
        while(iter_SkillNode.MoveNext())
        {
            if(iter_SkillNode.Current.Value.preId > 0)
            {
                SkillNode skill;
                skillNodePool.TryGetValue(iter_SkillNode.Current.Value.preId, out skill);
                // A node whose premise is not in the shortcut is never linked to, so it is left
                // out of skillList.
                if (skill != null)
                {
                    skill.nextId = iter_SkillNode.Current.Key;
                }
            }
            else
            {
                startNode = iter_SkillNode.Current.Value;
            }
        }

        skillList.Clear();
        skillList.Add(startNode);
        // Walks the nextId links from the start node; a nextId of -1 or an id with no node ends
        // the walk.
        while(startNode != null && startNode.nextId > 0)
        {
            skillNodePool.TryGetValue(startNode.nextId, out startNode);
            if(startNode != null)
            {
                skillList.Add(startNode);
            }
        }
    }
    
    public override void OnHide()
    {
        base.OnHide();
        // Stops the hide tween and clears every cell's state while the row is hidden.
        _hidePlayTween.StopAll();
        if(_skillGridView != null)
        {
            List<DlgGridCell> cellList = _skillGridView.GetCellList();
            if(cellList == null)
            {
                return;
            }

            for(int i = 0; i < cellList.Count; i++)
            {
                DlgSkillSequenceCell skillCell = cellList[i].GetComponent<DlgSkillSequenceCell>();
                if(skillCell != null)
                {
                    skillCell.clear();
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        skillList = null;
    }

    /// <summary>
    /// Represents one step of the chain. nextId stays -1 unless another skill names this one as its
    /// premise. activeTime is copied from the shortcut data's premiseSkillActiveTime.
    /// </summary>
    public class SkillNode
    {
        public int skillId;
        public int preId;
        public int nextId;
        public uint activeTime;
    }
}
