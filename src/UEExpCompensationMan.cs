/*
 * Holds the experience compensation offer sent by the server: a flag that shows the small entry
 * button, plus three experience amounts and their matching costs. ExpCompensationComming fills
 * these values, and GetCompensation clears the flag and closes the dialog.
 */
using System.Xml.Serialization;

public class UEExpCompensationMan
{

    #region Public

    /// <summary>
    ///   可以显示小的自动补偿入口
    /// </summary>
    public bool CanShowSmalExpBtn;

    // 钻石的消费
    public long exp1, exp2, exp3;
    public int cashCost1, cashCost2, cashCost3;

    /// <summary>
    ///   初始化
    /// </summary>
    public bool Init()
    {
        return true;
    }

    //收到自动补偿信息
    public void ExpCompensationComming( UEGSS2CCompensateExpInfo cmd )
    {
        // Every incoming offer sets this flag again; only GetCompensation clears it.
        CanShowSmalExpBtn = true;  
        exp1 = cmd.comp_exp_level1;
        exp2 = cmd.comp_exp_level2;
        exp3 = cmd.comp_exp_level3;

        cashCost1 = cmd.comsume_items_level1;
        cashCost2 = cmd.comsume_items_level2;
        cashCost3 = cmd.comsume_items_level3;
    }

    /// <summary>
    ///   领取奖励
    /// </summary>
    public void GetCompensation()
    {
        //领取完毕之后关闭按钮
        CanShowSmalExpBtn = false;
        UEGlobal.GetUIMan().CloseDialog<DlgExpCompensation>();
    }


    public void Tick( uint deltaTime )
    {
       
    }

    #endregion

}
