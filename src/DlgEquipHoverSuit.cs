/*
 * Fills the set-bonus section of an equipment hover through SetAddonEquipDescs: the set name, the
 * member item names and the bonus descriptions. Each label array is matched to its string array by
 * index. Labels past the end of the strings are hidden, as are all labels when the strings are
 * null. Null label entries are skipped.
 */
using UnityEngine;

public class DlgEquipHoverSuit : DlgChild
{
    public UILabel SuiteName;
    public UILabel[] SuiteEquips;
    public UILabel[] SuiteAddonDesc;

    public DlgEquipHoverSuit()
    { }

    public override void OnHide()
    {
        base.OnHide();
    }
    public override void OnShow()
    {
        base.OnShow();
    }

    private void SetSuiteName(string suitename)
    {
        if (SuiteName != null)
        {
            SuiteName.text = suitename;
        }
    }
    private void SetSuiteEquips(string[] equips)
    {
        if (SuiteEquips == null || SuiteEquips.Length <= 0)
        {
            return;
        }

        for (int i = 0; i < SuiteEquips.Length; ++i)
        {
            if (SuiteEquips[i] == null)
            {
                continue;
            }

            if (equips != null && i < equips.Length)
            {
                SuiteEquips[i].gameObject.SetActive(true);
                SuiteEquips[i].text = equips[i];
            }
            else
            {
                SuiteEquips[i].gameObject.SetActive(false);
            }
        }
    }
    private void SetAddonDescs(string[] addondescs)
    {
        if (SuiteAddonDesc == null || SuiteAddonDesc.Length <= 0)
        {
            return;
        }

        for (int i = 0; i < SuiteAddonDesc.Length; ++i)
        {
            if (SuiteAddonDesc[i] == null)
            {
                continue;
            }

            if (addondescs != null && i < addondescs.Length)
            {
                SuiteAddonDesc[i].gameObject.SetActive(true);
                SuiteAddonDesc[i].text = addondescs[i];
            }
            else
            {
                SuiteAddonDesc[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The three parts are set independently, so a missing label or a null array affects only its
    /// own part.
    /// </summary>
    public void SetAddonEquipDescs(string suitname, string[] suitequips, string[] suitaddondescs)
    {
        SetSuiteName(suitname);
        SetSuiteEquips(suitequips);
        SetAddonDescs(suitaddondescs);
    }
}
