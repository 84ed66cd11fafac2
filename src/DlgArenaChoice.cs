/*
 * Presents the arena selection hub, with one entry per arena mode. OnInit pairs each slot of
 * Arenas with a row of the award list by position, giving it a mode, a background texture path and
 * two reward items. Each ArenaCell then loads its texture, shows its rewards and opens its mode's
 * dialog when clicked. Closing the panel releases every cell's texture, and OperateCall opens a
 * mode dialog from a numeric string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgArenaChoice : DlgPanel
{
    /// <summary>
    /// Asset paths for each entry's background. They are passed to ArenaCell.Init and released
    /// again in ArenaCell.Close.
    /// </summary>
    public static string Texture_path_battle = "Interface&Atlas&Textures&Texture_Arena&Battle";         //战场
    public static string Texture_path_arena = "Interface&Atlas&Textures&Texture_Arena&Arean";           //竞技场  
    public static string Texture_path_3V3 = "Interface&Atlas&Textures&Texture_Arena&3V3";               //3V3竞技场
    public static string Texture_path_ChaosBattle = "Interface&Atlas&Textures&Texture_Arena&LeagueWar";//联赛战场

    public enum ArenaType
    {
        Battle,     //战场
        Pvp,        //无尽战神
        Arean3V3,   //3V3
        ChaosBattle,
    }

    /// <summary>
    /// Serializable so that each entry's widgets can be assigned in the inspector. It holds the
    /// mode, award config and texture path that Init sets.
    /// </summary>
    [Serializable]
    public class ArenaCell
    {
        public UITexture Pic;      //图片
        public DlgButton Btn;      //入口按钮
        public DlgInventoryItem AwardRight;   //右边奖励
        public DlgButton AwardRightButton;    //右边按钮
        public DlgInventoryItem AwardLeft;    //左边奖励
        public DlgButton AwardLeftButton;     //左边按钮

        private ArenaType mType;
        private UIDataAward3v3Main mConfig = null;
        private string mPath = null;

        public void Init(ArenaType type, UIDataAward3v3Main config, string path)
        {
            mType = type;
            mConfig = config;
            mPath = path;
            if (null != Btn)
            {
                Btn.SetOnClickCallback(ClickHandler);
            }
            // The texture is requested only when Pic has none, so reopening with a texture still
            // attached does not load it again. OnTextureLoaded ignores a null result.
            if (null != Pic && null == Pic.mainTexture)
            {
                UEGlobal.GetUIAsset(path, this.OnTextureLoaded);
            }
            if(null != AwardRight)
            {
                // Each reward is a single item built from the config's template ID, so Init needs
                // a non-null config.
                UEIvtrItem item = UEIvtrItem.CreateItem((uint)mConfig.rightTid, 0, 1, null);
                AwardRight.SetItem(item, -1);
            }
            if(null != AwardLeft)
            {
                UEIvtrItem item = UEIvtrItem.CreateItem((uint)mConfig.leftTid, 0, 1, null);
                AwardLeft.SetItem(item, -1);
            }
            if(null != AwardRightButton)
            {
                AwardRightButton.SetOnClickCallback(AwardRightClick);
            }
            if(null != AwardLeftButton)
            {
                AwardLeftButton.SetOnClickCallback(AwardLefClick);
            }
        }

        private void OnTextureLoaded(string str, object obj)
        {
            if (obj == null)
                return;

            if (null != Pic)
            {
                Pic.mainTexture = obj as Texture;
            }
        }

        private void ClickHandler()
        {
            switch (mType)
            {
                case ArenaType.Arean3V3:
                    UEGlobal.GetUIMan().OpenDialog<DlgArena3V3>(false);
                    break;
                // Battle and ChaosBattle check their feature switch and show an error notice when
                // it is off. Their red point is cleared whether or not the dialog opened.
                case ArenaType.Battle:
                    bool isBattleOpen = UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_BATTLE);
                    if (!isBattleOpen)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("BATTLE_SWITCH_CLOSE"), DlgTipMan.MessageType.ERROR, false);
                    }
                    else
                    {
                        UEGlobal.GetUIMan().OpenDialog<DlgBattle>(false);
                    }
                    if (UEGlobal.GetRedPointMan() != null)
                    {
                        UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.Battle, false);
                    }
                    break;
                case ArenaType.Pvp:
                    UEGlobal.GetUIMan().OpenDialog<DlgArenaOffLine>(false);
                    break;
                case ArenaType.ChaosBattle:
                    bool isChaosWarOpen = UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_CHAOS_WAR);
                    if (!isChaosWarOpen)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("CHAOS_WAR_SWITCH_CLOSE"), DlgTipMan.MessageType.ERROR, false);
                    }
                    else
                    {
                        UEGlobal.GetUIMan().OpenDialog<DlgChaosBattle>(false);
                    }
                    if (UEGlobal.GetRedPointMan() != null)
                    {
                        UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.ChaosWar, false);
                    }
                    break;
            }
        }

        private void AwardRightClick()
        {
            if(null != AwardRight)
            {
                UIUtility.ShowIvtrItemHover(AwardRight.IvtrItem,DlgEquipHover.From.Other,EQUIPMENT_SLOT.INVALID, -1);
            }
        }

        private void AwardLefClick()
        {
            if(null != AwardLeft)
            {
                UIUtility.ShowIvtrItemHover(AwardLeft.IvtrItem, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
            }
        }

        /// <summary>
        /// Clears the texture before releasing the asset loaded under mPath, using the same
        /// callback that loaded it.
        /// </summary>
        public void Close()
        {
            if (null != Pic)
            {
                Pic.mainTexture = null;
                UEUITools.ReleaseAsset(mPath, OnTextureLoaded, true);
            }
        }

        /// <summary>
        /// Returns the mode stored by Init; GetBtnByType matches on it.
        /// </summary>
        public ArenaType GetType()
        {
            return mType;
        }
    }

    public ArenaCell[] Arenas;

    public override void OnInit()
    {
        base.OnInit();
        List<UIDataAward3v3Main> list = UIDataUtil.GetLstAward3v3Main();
        if (null == list || null == Arenas)
            return;

        // A slot's position fixes its mode: 0 is Battle, 1 is Pvp, 2 is 3V3 and 3 is ChaosBattle.
        // Null slots, slots beyond list.Count and slots past 3 are left without Init.
        for(int i=0;i<Arenas.Length;i++)
        {
            if(null != Arenas[i] && i < list.Count)
            {
                switch(i)
                {
                    case 0:
                        Arenas[i].Init(ArenaType.Battle, list[i], Texture_path_battle);
                        break;
                    case 1:
                        Arenas[i].Init(ArenaType.Pvp, list[i], Texture_path_arena);
                        break;
                    case 2:
                        Arenas[i].Init(ArenaType.Arean3V3, list[i], Texture_path_3V3);
                        break;
                    case 3:
                        Arenas[i].Init(ArenaType.ChaosBattle, list[i], Texture_path_ChaosBattle);
                        break;
                }
            }
        }

        // Only the Battle entry is grayed here when its switch is off; ChaosBattle's switch is
        // checked only on click.
        bool isBattleOpen = UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_BATTLE);
        DlgButton BtnByType = GetBtnByType(ArenaType.Battle);
        if (BtnByType != null)
        {
            BtnByType.SetGray(!isBattleOpen);
        }
    }

    public override void OperateCall(string str)
    {
        base.OperateCall(str);

        // int.Parse throws on text that is not a number. Mode 0 opens the offline arena and mode 1
        // the 3V3 dialog; values outside 0 to 2 return early.
        int mode = int.Parse(str);
        if (mode < 0 || mode > 2)
            return;
        switch (mode)
        {
            case 0:     //竞技场
                UEGlobal.GetUIMan().OpenDialog<DlgArenaOffLine>(false);
                break;
            case 1:     //3V3
                UEGlobal.GetUIMan().OpenDialog<DlgArena3V3>(false);
                break;
        }
    }

    /// <summary>
    /// Returns the button of the first non-null cell with that mode, or null when none matches or
    /// Arenas is unset.
    /// </summary>
    public DlgButton GetBtnByType(ArenaType type)
    {
        if (null == Arenas)
            return null;
        for (int i = 0; i < Arenas.Length; i++)
        {
            if (null != Arenas[i] && Arenas[i].GetType() == type)
            {
                return Arenas[i].Btn;
            }
        }
        return null;

    }

    /// <summary>
    /// Runs the base close first and then releases each cell's loaded texture.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (null == Arenas)
            return;
        for (int i = 0; i < Arenas.Length; i++)
        {
            if (null != Arenas[i])
            {
                Arenas[i].Close();
            }
        }
    }


}
