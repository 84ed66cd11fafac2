/*
 * Fills one attribute row of a mount's star table. Init writes the value and bonus, collects the
 * ten star sprites into an array and lights as many as the data's star count. It then shows the
 * unlocked attribute name, or, for an inactive row, hides the stars and numbers and shows the
 * stage that opens the row. FireStarEffect and FreeEffect add and clear a UI effect on the highest
 * lit star, using the star count saved by Init, so Init must run first.
 */
using System;
using UnityEngine;

/// <summary>
/// 坐骑属性星级tableview的每个格子
/// </summary>
public class DlgMountStarCell : DlgGridCell {
    private const string mEffectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";
    public UILabel AttrNum;
    public UILabel AttrAddNum;
    public UILabel UnlockLevel;
    public UILabel AttrNameLocked;
    public UILabel AttrNameUnLocked;
    public UISprite Star1;
    public UISprite Star2;
    public UISprite Star3;
    public UISprite Star4;
    public UISprite Star5;
    public UISprite Star6;
    public UISprite Star7;
    public UISprite Star8;
    public UISprite Star9;
    public UISprite Star10;
    private UISprite[] Stars;
    /// <summary>
    /// Init replaces this with the passed data, so Data and mdata end up holding the same object.
    /// </summary>
    public MountStarCell Data = new MountStarCell();
    private MountStarCell mdata;
    private int mStarNum;
    public GameObject EffectObj;
    public DlgMountStarCell() {
      
    }

    public void Init(int index, MountStarCell data) {
        Data = data;

        if (AttrNum != null) {
            AttrNum.gameObject.SetActive(true);
        }
        if (AttrAddNum != null) {
            AttrAddNum.gameObject.SetActive(true);
        }

        Index = index;
        mdata = data;
        if (AttrNum!=null)
        {
            AttrNum.text = data.value.ToString();
        }
        if (AttrAddNum!=null)
        {
            // An addvalue of 5 shows as "+5".
            AttrAddNum.text = string.Format("+{0}", data.addvalue);
            
        }
        
       // The array is rebuilt on every Init from the ten inspector fields. SetStarLevel and
       // FireStarEffect index into it, so both depend on Init having run.
       Stars = new UISprite[10];
       Stars[0] = Star1;
       Stars[1] = Star2;
       Stars[2] = Star3;
       Stars[3] = Star4;
       Stars[4] = Star5;
       Stars[5] = Star6;
       Stars[6] = Star7;
       Stars[7] = Star8;
       Stars[8] = Star9;
       Stars[9] = Star10;
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].gameObject.SetActive(true);
        }
        SetStarLevel(data.star);
        mStarNum = data.star;

        if (data.isActive)
        {
            if (AttrNameLocked!=null)
            {
                AttrNameLocked.gameObject.SetActive(false);
            }
            if (AttrNameUnLocked!=null)
            {
                AttrNameUnLocked.gameObject.SetActive(true);
                // Attribute name keys are one-based: index 0 reads MOUNT_ATTR1.
                AttrNameUnLocked.text = UEGlobal.GetString("MOUNT_ATTR" + (data.index + 1));
            }
            if (UnlockLevel!=null)
            {
                UnlockLevel.gameObject.SetActive(false);
            }
            
            
        }
        else
        {
            if (AttrNameLocked!=null)
            {
                AttrNameLocked.gameObject.SetActive(true);
                AttrNameLocked.text = UEGlobal.GetString("MOUNT_ATTR" + (data.index + 1));
            }
            if (AttrNameUnLocked!=null)
            {
                AttrNameUnLocked.gameObject.SetActive(false);
            }
          
            // A locked row shows no stars, overriding what SetStarLevel just lit.
            for (int i = 0; i < Stars.Length; i++)
            {
                if (Stars[i]!=null)
                {
                    Stars[i].gameObject.SetActive(false);
                }
            }
            if (AttrNum!=null)
            {
                AttrNum.gameObject.SetActive(false);
            }
            if (AttrAddNum!=null)
            {
                AttrAddNum.gameObject.SetActive(false);
            }
            if (UnlockLevel!=null)
            {
                UnlockLevel.gameObject.SetActive(true);
                UnlockLevel.text = string.Format(UEGlobal.GetString("MOUNT_OPENSTAGE"), data.star);
            }
           
            
          
        }
    }

    /// <summary>
    /// Lights stars 0 to level-1 and hides the rest up to the tenth. Level 3 shows Star1 to Star3
    /// and hides Star4 to Star10. Null slots are skipped.
    /// </summary>
    public void SetStarLevel(int level) {
        for (int i = 0; i < level; i++)
        {
            if (Stars[i]!=null)
            {
                Stars[i].gameObject.SetActive(true);
            }
        }
        for (int i = level; i < 10; i++)
        {
            if (Stars[i]!=null)
            {
                Stars[i].gameObject.SetActive(false);
            }
        }
    }

    public void FireStarEffect() {
        // The effect goes on the last lit star; with 4 stars that is Stars[3]. EffectObj remembers
        // that star so FreeEffect can clear it.
        UEGlobal.AddUIEffect(mEffectPath, Stars[mStarNum-1].transform);
        EffectObj =  Stars[mStarNum-1].gameObject;
    }

    public void FreeEffect()
    {
        // Clears every child of the star FireStarEffect last used.
        UEMonoTools.DestroyAllChildren(EffectObj, false);
    }
}
