/// <summary>
/// Servant shortcut fixed at slot 5. Each Tick mirrors the servant's active skill id. When that id
/// is positive and different from the current one, the cell table is reset to hold only that id.
/// </summary>
public class UEShortcutSkillServant : UEShortcutSkill
{
    public UEShortcutSkillServant()
    {
    }

    public override int GetSlot()
    {
        return 5;
    }

    public override void Tick()
    {
        base.Tick();
        if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Servant != null)
        {
            int activeSkillId = (int)UEGlobal.GetHostPlayer().Servant.GetActiveSkillID();
            if (activeSkillId > 0 && mSkillID != activeSkillId)
            {
                mShortcutCellDic.Clear();
                mShortcutCellDic.Add(activeSkillId, new ShortcutCellData());
            }
            mSkillID = activeSkillId;
        }
    }
}
