/*
 * Non-generic IComparer for sorting LeagueApplyInfo objects: it returns -1 when the first
 * apply_time is larger, 1 when it is smaller and 0 when they are equal.
 */
using System.Collections.Generic;
using LANRAREL.Rpcdata;
using System.Collections;

//
// 公会申请者排序
// 按照 申请时间 从新到旧排序
// 
public class RpcDataComparer : IComparer
{
    int IComparer.Compare(object i, object j)
    {
        if (((LeagueApplyInfo)i).apply_time == ((LeagueApplyInfo)j).apply_time) return 0;
        // For example, times 200 and 100 give -1, so the entry with 200 sorts first.
        return (((LeagueApplyInfo)i).apply_time > ((LeagueApplyInfo)j).apply_time) ? ( -1 ) : 1;
    }
}
