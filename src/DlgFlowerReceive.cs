/*
 * Shows a received-flowers notice and plays the effect configured for that exact flower count,
 * then closes after that effect's time.
 */
using UnityEngine;

public class DlgFlowerReceive : DlgPanel
{
    // 特效配置
    [System.Serializable]
    public class FlowerEffect
    {
        public float flowerNum; // 鲜花数量
        public float EffectTime; // 特效时间
        public Transform EffectNode; // 特效节点
        public string EffectName; // 特效名称
        public string FlowerIcon; // 鲜花小图标名称
    }

    public UILabel NameLabel; // 文本中显示赠送者的名字和送花数量
    public UISprite FlowerSprite; // 显示鲜花图片
    public FlowerEffect[] FlowerEffects; // 特效配置
    public GameObject TipObj;
    public int TipTweenID = 1;  // 做tween的id
    /// <summary>
    /// Largest count played since OnInit; any later gift that is smaller or equal plays no effect.
    /// </summary>
    private float mCurFlowerNum; // 当前鲜花数量
	public override void OnInit() {
		base.OnInit ();
        mCurFlowerNum = 0f;
	}

    // 播放特效
    public void PlayEffect(int flowerNum)
    {
        if (flowerNum <= 0) 
            return;
        // 只有比当前更多首付时才会进行特效播放
        if (flowerNum > mCurFlowerNum)
        {
            // Only a count with a matching entry in FlowerEffects updates mCurFlowerNum and plays.
            // E.g. with entries for 9 and 99, a gift of 50 does nothing, and 9 after 99 is
            // skipped.
            FlowerEffect eff = GetEffect(flowerNum);
            if (eff != null)
            {
                mCurFlowerNum = flowerNum;
                UEGlobal.AddUIEffect(eff.EffectName, eff.EffectNode, null, null);
                DelayClose(eff.EffectTime);
            }
        }
    }

    // 获取特效播放配置
    private FlowerEffect GetEffect(int flowerNum)
    {
        // Matches on exact equality between the configured count and flowerNum; the first match
        // wins.
        for (int i = 0; i < FlowerEffects.Length; i++)
        {
            if (FlowerEffects[i] != null && FlowerEffects[i].flowerNum == flowerNum)
            {
                return FlowerEffects[i];
            }
        }
        return null;
    }

    // 播放特效之后要延迟关闭UI
    private void DelayClose(float delayTime)
    {
        // Cancelling first means a later effect replaces the pending close with its own delay.
        CancelInvoke();
        Invoke("Close", delayTime);
    }

    // 显示赠送提示
    public void ShowTip(bool isShow)
    {
        if (TipObj != null)
        {
            TipObj.SetActive(isShow);
            // The tween plays whether the tip is being shown or hidden.
            UEUITools.PlayTween(TipObj, TipTweenID, true, false);
        }
    }

    // 设置赠送数据
    public void SetData(int num, string senderName)
    {
        if (NameLabel != null)
        {
            NameLabel.text = string.Format(UEGlobal.GetString("SEND_FLOWER_TIP"), senderName, num);
        }
        if (FlowerSprite != null)
        {
            // The sprite keeps its previous icon when no effect entry matches num.
            FlowerEffect eff = GetEffect(num);
            if (eff != null)
            {
                FlowerSprite.spriteName = eff.FlowerIcon;
            }
        }
    }
}
