/*
 * Tracks an interaction between the host and one NPC, held as that NPC's id, where a non-zero id
 * means a service is in progress. Tick ends the service when asked to end on the next tick, or
 * when the NPC is missing or farther than 5 from the host.
 */
using UnityEngine;
using BelraVex;

public class UEService
{
    // NPC id
    public long nidSevNPC {get; set; }

    public UEService()
    {
    }

    bool _endInNextTick;

    bool CheckNPCAvailable()
    {
        if (!IsInteracting())
        {
            return false;
        }

        // An NPC at exactly distance 5 still counts as in range.
        UENPC pNPC = UEGlobal.GetNPC(nidSevNPC, 0);
        if (pNPC != null)
        {
            return pNPC.DistToHost <= 5;
        }

        return false;
    }

    public void Tick(uint deltime)
    {
        if (IsInteracting())
        {
            // A pending end takes priority and skips the range check.
            if (_endInNextTick)
            {
                EndServece();
                return;
            }

            if (!CheckNPCAvailable())
            {
                EndServece();
            }
        }
    }

    public bool IsInteracting()
    {
        return nidSevNPC != 0;
    }
    
    // 用于服务开始前做一些初始化工作
    public void PrepareService()
    {
    }
    
    // 开始服务
    // npc开始服务
    public bool BeginNPCService(UENPC npc)
    {
        return true;
    }

    public bool BeginNPCService(long nid)
    {
        UENPC npc = UEGlobal.GetNPC(nid);
        if (npc == null)
        {
            return false;
        }

        return BeginNPCService(npc);
    }

    // 自己开始服务
    public bool BeginSelfService(uint tidNPC)
    {
        return false;
    }
    
    // 结束服务
    public void EndServece()
    {
    }
  
}
