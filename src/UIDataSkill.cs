/*
 * Holds one skill row read in column order after the id. name, attackType, useDesc and compDesc
 * are resolved from text IDs, while descNum, compDescNum, actionName and postion keep raw cell
 * text; tid and resultType become 0 when blank or unparsable.
 */
using UnityEngine;
using BelraVex;

public class UIDataSkill : UIDataBase
{
    public string name;
    public uint tid;
    public string attackType;	// 攻击类型
    public string useDesc;		// 描述使用
    public string descNum;		// 数值
    public string compDesc;            // 综合描述
    public string compDescNum;	// 综合描述数值
    public string actionName;	// 对应技能动作
    public string postion;		// 攻击位置
    public int resultType;		// 表现类型

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        tid = ReadUInt();
        attackType = ReadStringByID();

        useDesc = ReadStringByID();
        descNum = ReadString();
        compDesc = ReadStringByID();
        compDescNum = ReadString();
        actionName = ReadString();
        postion = ReadString();
        resultType = ReadInt();
        return true;
    }
}
