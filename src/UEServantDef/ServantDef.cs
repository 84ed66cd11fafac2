/*
 * Enumerations for servant list sort orders and servant experience stone kinds.
 */
namespace UEServantDef
{
    public enum SORT_TYPE
    {
        SORT_NULL = -1,
        SORT_BY_DEFAULT = 0,            //默认排序规则
        SORT_BY_STAR = 1,               //按照灵宠的星级排序，从大到小
        SORT_BY_FIGHTPOWER = 2,         //按照灵宠战力从大到小排序
        SORT_BY_ATTACK,           //物攻排序
        SORT_BY_DEFENCE,          //防御排序
        SORT_BY_HP,               //生命排序
        /// <summary>
        /// SORT_COUNT is 6, the number of sort types from 0 to 5; SORT_NULL lies outside that
        /// range.
        /// </summary>
        SORT_COUNT,
    }

    //灵宠经验石类型
    public enum ExpStoneType
    {
        Stone1 = 0,
        Stone2 = 1,
        Stone3 = 2,
        Count,
    }
}
