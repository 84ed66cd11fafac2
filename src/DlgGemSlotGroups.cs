/*
 * Groups gem slot visuals. Each Slots entry plays an open or close tween group, or resets it
 * without playing. A UI effect is added only when a slot goes from closed to open with the tween
 * played. SetSlotNum opens the first num slots and closes the rest, for example num 2 of 4 opens
 * slots 0 and 1; SetShowNum separately toggles their visibility.
 */
using UnityEngine;

public class DlgGemSlotGroups : MonoBehaviour
{
    [System.Serializable]
    public class Slots
    {
        public GameObject Root;
        public Transform EffectRoot;
        public string EffectPath;

        private bool isOpen;
        private int OpenGuid = 28;
        private int CloseTweenGuid = 24;
        public void Show(bool isShow)
        {
            if (Root != null)
            {
                Root.SetActive(isShow);
            }
        }

        /// <summary>
        /// isOpen starts false, so the first open with a tween adds the effect; repeated opens do
        /// not.
        /// </summary>
        public void SetSate(bool open, bool playTween)
        {
            int tweenid = 0;
            if (open)
            {
                tweenid = OpenGuid;
            }
            else
            {
                tweenid = CloseTweenGuid;
            }
            if (playTween)
            {
                UEUITools.PlayTween(Root, tweenid, true);
                if (!isOpen && open && EffectRoot != null && !string.IsNullOrEmpty(EffectPath))
                {
                    UEGlobal.AddUIEffect(EffectPath, EffectRoot);
                }
            }
            else
            {
                UEUITools.ResetTween(Root, tweenid);
            }
            isOpen = open;
        }
    }
    public Slots[] slots;

    public void Show(bool isShow)
    {
        this.gameObject.SetActive(isShow);
    }

    public void SetSlotNum(int num, bool playTween)
    {
        if (slots != null)
        {
            for (int i = 0; i < slots.Length; ++i)
            {
                if (slots[i] != null)
                {
                    slots[i].SetSate(i < num, playTween);
                }
            }
        }
    }

    public void SetShowNum(int num)
    {
        if (slots != null)
        {
            for (int i = 0; i < slots.Length; ++i)
            {
                if (slots[i] != null)
                {
                    slots[i].Show(i < num);
                }
            }
        }
    }
}
