/*
 * Wraps an NGUI UIInput and keeps, per item type, the link items inserted into its text. AddItem
 * appends an item's display Name to the input value. GetItemCount drops items whose Name no longer
 * appears in that value. GetLinkText swaps each stored item's display Name for the markup from the
 * item's GetText. The input's value is the shared state, and all item bookkeeping depends on each
 * Name being a substring of it.
 */
using System.Collections.Generic;

public class UEEditInput
{
	protected UIInput mInput;
    protected Dictionary<UEEditItemType, List<UEEditItemBase>> mItemSet;

    public UEEditInput(UIInput input)
    {
        this.mInput = input;
        mItemSet = new Dictionary<UEEditItemType, List<UEEditItemBase>>();
    }

    /// <summary>
    /// Returns 0 for a type that was never added. Otherwise it also prunes: an item whose Name is
    /// no longer in the input text is removed. For example, if InputCoord holds items named "A" and
    /// "B" and the user deletes "B" from the text, the call returns 1 and "B" is gone from the
    /// list.
    /// </summary>
    public int GetItemCount(UEEditItemType type)
    {
        List<UEEditItemBase> itemList = null;
        if (!mItemSet.TryGetValue(type, out itemList))
        {
            return 0;
        }

        if (itemList == null)
        {
            return 0;
        }

        if (itemList.Count <= 0)
        {
            return itemList.Count;
        }

        // Removals are collected first and applied afterwards, because removing inside the index
        // loop would shift the list and skip the element after each removed one.
        List<UEEditItemBase> delList = new List<UEEditItemBase>();
        for (int i = 0; i < itemList.Count; i++)
        {
            if (!mInput.value.Contains(itemList[i].Name))
            {
                delList.Add(itemList[i]);
            }
        }

        if (delList.Count > 0)
        {
            for (int i = 0; i < delList.Count; i++)
            {
                itemList.Remove(delList[i]);
            }
        }
        return itemList.Count;
    }

    /// <summary>
    /// Counts only IvtrItem and InputCoord links, and prunes both of those lists as a side effect.
    /// </summary>
    public int GetAllLinkItemCount()
    {
        return GetItemCount(UEEditItemType.IvtrItem) + GetItemCount(UEEditItemType.InputCoord);
    }

    /// <summary>
    /// A list is created on the first item of a type. Adding the same instance again does not add
    /// it to the list a second time, but its Name is still appended to the text again.
    /// </summary>
    public void AddItem(UEEditItemBase item)
    {
        List<UEEditItemBase> itemList = null;
        if (!mItemSet.TryGetValue(item.EditType, out itemList))
        {
            itemList = new List<UEEditItemBase>();
            mItemSet.Add(item.EditType, itemList);
        }

        if (!itemList.Contains(item))
        {
            itemList.Add(item);
        }

        AppendItemText(item.Name);
    }
    private void AppendItemText(string strText)
    {
        if (mInput != null)
        {
            mInput.value += strText;
        }
    }


    /// <summary>
    /// A caller that passes a non-null text gets it overwritten with the plain, filtered text
    /// before any replacement. A null text stays null. The return value is that same text with
    /// every occurrence of each stored item's Name replaced by its link markup. Stale items are not
    /// pruned here, so they simply find nothing to replace.
    /// </summary>
    public string GetLinkText(ref string text)
    {
        string linkText = GetText();
        if (text != null)
        {
            text = string.Empty + linkText;
        }

        if (mItemSet != null)
        {
            List<UEEditItemType> typeList = new List<UEEditItemType>(mItemSet.Keys);
            for (int i = 0; i < typeList.Count; ++i)
            {
                List<UEEditItemBase> itemList = null;
                if (mItemSet.TryGetValue(typeList[i], out itemList))
                {
                    if (itemList != null && itemList.Count > 0)
                    {
                        for (int j = 0; j < itemList.Count; ++j)
                        {
                            if (itemList[j] != null)
                            {
                                linkText = linkText.Replace(itemList[j].Name, itemList[j].GetText());
                            }
                        }
                    }
                }
            }
        }
        return linkText;
    }

    /// <summary>
    /// Returns an empty string when there is no input. Otherwise NGUI symbol markup is stripped
    /// first, and the bad-word filter runs on the result.
    /// </summary>
    public string GetText()
    {
        if (mInput == null)
        {
            return string.Empty;
        }

        string plainText = NGUIText.StripSymbols(mInput.value);
        return UEGlobal.FilterBadWords(plainText);
    }

    public void SetText(string strText)
    {
        if (mInput != null)
        {
            mInput.value = strText;
        }
    }

    public void SetFocus(bool isFocus)
    {
        if (mInput != null)
        {
            mInput.isSelected = isFocus;
        }
    }

    /// <summary>
    /// Text made only of whitespace counts as empty.
    /// </summary>
    public bool IsEmpty()
    {
        if (mInput == null)
        {
            return true;
        }

        if (string.IsNullOrEmpty(mInput.value))
        {
            return true;
        }

        if (string.IsNullOrEmpty(mInput.value.Trim()))
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Clears only the text. The item lists are left as they are, and the next GetItemCount prunes
    /// them because their names are no longer in the text.
    /// </summary>
    public void Clear()
    {
        if (mInput != null)
        {
            mInput.value = string.Empty;
        }
    }
}
