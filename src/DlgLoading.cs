/*
 * Loading screen that shows a themed background picture with either a level requirement or a
 * random tip. Its texture, index and data tables are static, so they survive between openings.
 * Each close calls PreloadLoadTexture, which picks the next picture by weighted random over the
 * player's level and starts loading it for the next show. OnShow assigns whichever texture has
 * arrived and chooses the text for the current index. OnClose also tells the host player it has
 * entered the world.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgLoading : DlgPanel
{
    public UITexture LoadingTexture;
    public UILabel Lv;
    public UILabel Name;
    public GameObject LowLvShow;
    public UILabel Tip;
    public Transform EffectRoot;
    public string EffectPath;
    private static Texture msCurTexture;
    private static List<UIDataLoading> mUIData;
    private static List<UIDataLoadingWeight> mLoadWeight;
    private static Dictionary<int, List<string>> mLoadTip;
    private const int TEXTURE_NUM = 5;
    /// <summary>
    /// -1 means no picture has been chosen yet, which OnShow treats as nothing to show.
    /// </summary>
    private static int msCurTexIndex = -1;
    private static string LOADING_TEXTURE_PATH = "Interface&Atlas&Textures&Texture_Loading&Theme";

    public override void OnInit()
    {
        base.OnInit();
        if (EffectRoot != null && !string.IsNullOrEmpty(EffectPath))
        {
            UEGlobal.AddUIEffect(EffectPath, EffectRoot, null);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        DlgJoystick joyDlg = UEGlobal.GetUIMan().GetDialog<DlgJoystick>();
        if (joyDlg != null)
        {
            joyDlg.ResetJoystick();
        }
        if (null != LoadingTexture && null != msCurTexture)
        {
            LoadingTexture.mainTexture = msCurTexture;
        }
        if (null != mUIData && msCurTexIndex >= 0 && msCurTexIndex < mUIData.Count && null != mUIData[msCurTexIndex]
                                    && null != Lv && null != Name &&  null != Tip)
        {
            int myLevel = UEGlobal.GetHostPlayerLevel();
            // A host level of 0 falls back to the level of the selected role.
            if (myLevel == 0)
            {
                UEGameRun run = UEGlobal.GetGameRun();
                if (run != null && run.SelRoleInfo != null)
                {
                    myLevel = run.SelRoleInfo.level;
                }
            }
            // Below the picture's required level, the level and name are shown; at or above it, a
            // random tip for this index is shown instead.
            if (myLevel < mUIData[msCurTexIndex].level)
            {
                LowLvShow.active = true;
                Tip.active = false;
                Lv.text = mUIData[msCurTexIndex].level.ToString();
                Name.text = mUIData[msCurTexIndex].name;
            }
            else
            {
                LowLvShow.active = false;
                Tip.active = true;
                if (null != mLoadTip && mLoadTip.ContainsKey(msCurTexIndex))
                {
                    int index = UnityEngine.Random.Range(0, mLoadTip[msCurTexIndex].Count);
                    Tip.text = mLoadTip[msCurTexIndex][index];
                }
            }
        }
    }
    public void DelayClose(float delayTime)
    {
        // Pending invokes are cancelled first, so calling again restarts the delay instead of
        // closing twice.
        CancelInvoke();
        Invoke("Close", delayTime);
    }

    public override void OnClose()
    {
        base.OnClose();
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (null != player)
        {
            player.OnEnterWorld();
        }
        if (null != LoadingTexture)
        {
            LoadingTexture.mainTexture = null;
        }
        PreloadLoadTexture();
    }
    public static void PreloadLoadTexture()
    {
        if (null == mUIData)
        {
            mUIData = UIDataUtil.GetLstLoading();
        }
        if (null == mLoadTip)
        {
            mLoadTip = UIDataUtil.GetLstLoadingTip();
        }
        int index = GetImgIndexByWeightRandom();
        bool isNeedReload = true;
        // The same index with a texture already held keeps it; a different index releases the old
        // asset before requesting the new one.
        if (null != msCurTexture)
        {
            if (msCurTexIndex == index)
            {
                isNeedReload = false;
            }
            else
            {
                msCurTexture = null;
                UEUITools.ReleaseAsset(LOADING_TEXTURE_PATH + msCurTexIndex, OnTextureLoaded);
            }
        }
        if (isNeedReload)
        {
            UEGlobal.GetUIAsset(LOADING_TEXTURE_PATH + index, OnTextureLoaded);
            // The index is set at request time, while msCurTexture is only filled when the load
            // callback returns a non-null object.
            msCurTexIndex = index;
        }
    }

    private static void OnTextureLoaded(string str, object obj)
    {
        if (null == obj)
            return;
        msCurTexture = obj as Texture;
    }

    public static string GetCurTexturePath()
    {
        // Uses the current index, so after a close it names the newly requested picture even if it
        // has not loaded yet.
        return LOADING_TEXTURE_PATH + msCurTexIndex;
    }

    public static int GetImgIndexByWeightRandom()
    {
        if (null == mLoadWeight)
        {
            mLoadWeight = UIDataUtil.GetLstLoadingWeight();
        }
        int myLv = UEGlobal.GetHostPlayerLevel();
        if (myLv == 0)
        {
            UEGameRun run = UEGlobal.GetGameRun();
            if (run != null && run.SelRoleInfo != null)
            {
                myLv = run.SelRoleInfo.level;
            }
        }
        // Levels outside the weight table, or a null row, give picture 0.
        if (myLv < mLoadWeight.Count && null != mLoadWeight[myLv])
        {
            List<int> weights = new List<int>();
            weights.Add(mLoadWeight[myLv].ImgWeight0);
            weights.Add(mLoadWeight[myLv].ImgWeight1);
            weights.Add(mLoadWeight[myLv].ImgWeight2);
            weights.Add(mLoadWeight[myLv].ImgWeight3);
            weights.Add(mLoadWeight[myLv].ImgWeight4);
            weights.Add(mLoadWeight[myLv].ImgWeight5);
            weights.Add(mLoadWeight[myLv].ImgWeight6);
            weights.Add(mLoadWeight[myLv].ImgWeight7);
            weights.Add(mLoadWeight[myLv].ImgWeight8);
            weights.Add(mLoadWeight[myLv].ImgWeight9);
            int maxWeight = 0;
            for (int i = 0; i < weights.Count; ++i)
            {
                maxWeight += weights[i];
            }
            // Cumulative ranges pick the picture. Weights 2, 3, 5 and zeros sum to 10; a roll of 4
            // skips 0 to 2, falls in 2 to 5 and returns 1.
            int randomNum = UnityEngine.Random.Range(0, maxWeight);
            int minRange = 0;
            for (int i = 0; i < weights.Count; ++i)
            {
                if (minRange <= randomNum && randomNum < minRange + weights[i])
                {
                    return i;
                }
                else
                {
                    minRange += weights[i];
                }
            }
        }
        return 0;
    }
}
