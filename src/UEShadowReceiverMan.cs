using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shadow receivers currently enabled in the scene.
/// </summary>
public static class UEShadowReceiverMan
{
    private static List<UEShadowReceiver> msReceivers = new List<UEShadowReceiver>();

    public static void AddReceiver(UEShadowReceiver receiver)
    {
        // Null and repeated receivers are skipped, so each receiver is listed at most once and a
        // single RemoveReceiver call takes it out.
        if (receiver != null && !msReceivers.Contains(receiver))
        {
            msReceivers.Add(receiver);
        }
    }

    public static void RemoveReceiver(UEShadowReceiver receiver)
    {
        msReceivers.Remove(receiver);
    }

    /// <summary>
    /// The receivers whose bounds meet the region.
    /// </summary>
    public static List<UEShadowReceiver> GetShadowReceiverMesh(Bounds region)
    {
        // A new list on each call, so callers may keep or change it without touching msReceivers.
        List<UEShadowReceiver> result = new List<UEShadowReceiver>();
        for (int i = 0; i < msReceivers.Count; ++i)
        {
            UEShadowReceiver receiver = msReceivers[i];
            // Listed entries that are null are passed over rather than asked for bounds.
            if (receiver != null && region.Intersects(receiver.GetBounds()))
            {
                result.Add(receiver);
            }
        }
        return result;
    }
}
