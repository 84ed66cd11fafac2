/*
 * Lays out a name label with rows of sprites on its left and right. Sprites are cloned from the
 * template _UISprite, which Awake hides, snapped, and stacked outward from the label's edges with
 * _space gaps. Adding a sprite places it past the last sprite on that side. SetName and RemoveSp
 * lay the whole side out again from the label's edge. Positions treat the label's local position
 * as its horizontal centre, with the label width multiplied by its local x scale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgNameSpLabel : MonoBehaviour
{
    public UILabel _nameLabel;
    public UISprite _UISprite;
    public float _space;
    private List<UISprite> LeftSpList = new List<UISprite>();
    private List<UISprite> RightSpList = new List<UISprite>();

    void Awake()
    {
        this._UISprite.gameObject.SetActive(false);
    }

    public void SetName(string str)
    {
        // A null or unchanged name leaves the layout untouched.
        if (this._nameLabel.text.Equals(str) || str == null)
        {
            return;
        }

        this._nameLabel.text = str;
        // The label is resized to the new text first, because both relayouts read its width.
        this._nameLabel.AssumeNaturalSize();

        RestLeftPostion();
        RestRightPostion();
    }

    public UISprite AddLeftSp(string spName, UIAtlas atlas = null)
    {
        UISprite sp = CreateSp(spName, atlas);
        LeftSpList.Add(sp);
        // The new sprite is already in the list, so Count - 2 is the previous last sprite. For the
        // first sprite that index is -1, which gives the label's edge.
        Vector3 pos = GetSpEndPos(true, LeftSpList.Count - 2);
        pos.x -= _space;
        // Example: a label at x 0, width 100, scale 1, with _space 4 and a first sprite 20 wide
        // gives -50 - 4 - 10 = -64. A second sprite 30 wide then gives -74 - 4 - 15 = -93.
        pos.x -= sp.width * 0.5f;
        sp.transform.localPosition = pos;
        return sp;
    }

    public UISprite AddRightSp(string spName, UIAtlas atlas = null)
    {
        UISprite sp = CreateSp(spName, atlas);
        RightSpList.Add(sp);
        Vector3 pos = GetSpEndPos(false, RightSpList.Count - 2);
        pos.x += _space;
        pos.x += sp.width * 0.5f;
        sp.transform.localPosition = pos;
        return sp;
    }

    public void RemoveSp(UISprite sp)
    {
        // Both lists are tried. Only the side that held the sprite is laid out again, and the
        // object is destroyed even when neither list held it.
        if (LeftSpList.Remove(sp))
        {
            RestLeftPostion();
        }
        if (RightSpList.Remove(sp))
        {
            RestRightPostion();
        }
        if (sp != null)
        {
            UEMonoTools.Destroy(sp.gameObject, false);
        }
    }

    public void Clear()
    {
        for (int i = LeftSpList.Count - 1; i >= 0; i--)
        {
            UISprite sp = LeftSpList[i];
            UEMonoTools.Destroy(sp, false);
        }
        for (int i = RightSpList.Count - 1; i >= 0; i--)
        {
            UISprite sp = RightSpList[i];
            UEMonoTools.Destroy(sp, false);
        }
        // The lists are emptied after the loops, so later adds start again from the label's edges.
        LeftSpList.Clear();
        RightSpList.Clear();
    }

    private void RestLeftPostion()
    {
        // The label's left edge is its centre minus half its scaled width.
        float endPos = _nameLabel.transform.localPosition.x - _nameLabel.width * 0.5f * _nameLabel.transform.localScale.x;
        Vector3 pos;
        pos = new Vector3();
        pos.x = _nameLabel.transform.localPosition.x;
        pos.y = _nameLabel.transform.localPosition.y;
        pos.z = _nameLabel.transform.localPosition.z;
        for (int i = 0; i < LeftSpList.Count; i++)
        {
            if (i > 0)
            {
                // Each step goes from the previous sprite's centre to its outer edge, adds the
                // gap, then adds half the new width. This reproduces the positions AddLeftSp
                // computes.
                endPos -= LeftSpList[i - 1].width * 0.5f;
            }
            endPos -= _space;
            endPos -= LeftSpList[i].width * 0.5f;
            pos.x = endPos;
            LeftSpList[i].transform.localPosition = pos;
        }
    }

    private void RestRightPostion()
    {
        // The mirror of the left layout, starting from the label's right edge.
        float endPos = _nameLabel.transform.localPosition.x + _nameLabel.width * 0.5f * _nameLabel.transform.localScale.x;
        Vector3 pos;
        pos = new Vector3();
        pos.x = _nameLabel.transform.localPosition.x;
        pos.y = _nameLabel.transform.localPosition.y;
        pos.z = _nameLabel.transform.localPosition.z;
        for (int i = 0; i < RightSpList.Count; i++)
        {
            if (i > 0)
            {
                endPos += RightSpList[i - 1].width * 0.5f;
            }
            endPos += _space;
            endPos += RightSpList[i].width * 0.5f;
            pos.x = endPos;
            RightSpList[i].transform.localPosition = pos;
        }
    }

    private Vector3 GetSpEndPos(bool isLeft, int index)
    {
        List<UISprite> spList;
        float sign = 1f;
        Vector3 pos = _nameLabel.transform.localPosition;
        if (isLeft)
        {
            spList = LeftSpList;
            pos.x -= _nameLabel.width * 0.5f * _nameLabel.transform.localScale.x;
            sign = -1f;
        }
        else
        {
            spList = RightSpList;
            pos.x += _nameLabel.width * 0.5f * _nameLabel.transform.localScale.x;
            sign = 1f;
        }
        // An out-of-range index returns the label's edge on that side.
        if (index < 0 || index >= spList.Count)
        {
            return pos;
        }
        pos.x = spList[index].transform.localPosition.x;
        // The sprite's outer edge is its centre plus half its width in the direction of its side.
        pos.x += spList[index].width * 0.5f * sign;
        return pos;
    }

    private UISprite CreateSp(string spName, UIAtlas atlas = null)
    {
        UISprite sp = null;
        // The clone is made under this object and copies the template's scale. It is activated
        // because Awake hid the template.
        GameObject spObject = UEMonoTools.CreateChild(gameObject, _UISprite.gameObject);
        spObject.transform.localScale = _UISprite.transform.localScale;
        spObject.SetActive(true);
        sp = spObject.GetComponent<UISprite>();
        if (atlas != null)
        {
            sp.atlas = atlas;
        }
        sp.spriteName = spName;
        // The sprite is snapped before returning, because callers read sp.width right away for
        // placement.
        UEUITools.SnapSprite(sp, true);
        return sp;
    }

    private void OnDestroy()
    {
        LeftSpList = null;
        RightSpList = null;
    }
}
