/*
 * Static registry that routes protocol events to handlers. AddListener chains a
 * Callback<System.Object> onto the delegate stored for a ProtocolEnum, and RemoveListener unchains
 * it, dropping the key once no handler is left. Invoke calls the chain for one protocol with the
 * given payload, and UnInit empties the whole table.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace YunvaIM 
{
	public static class EventListenerManager {
	 
		static private Dictionary<ProtocolEnum, Delegate> mProtocolEventTable = new Dictionary<ProtocolEnum,Delegate>();
		
		static public void AddListener(ProtocolEnum protocolEnum,Callback<System.Object> kHandler)
		{
            lock (mProtocolEventTable)
            {
                if (!mProtocolEventTable.ContainsKey(protocolEnum))
                {
                    mProtocolEventTable.Add(protocolEnum, null);
                }
                // Delegate + appends, so adding the same handler twice makes it run twice per
                // Invoke.
                mProtocolEventTable[protocolEnum] = (mProtocolEventTable[protocolEnum] as Callback<System.Object>) + kHandler;
            }
		}
		

		static public void RemoveListener(ProtocolEnum protocolEnum,Callback<System.Object> kHandler) 
		{
            lock (mProtocolEventTable)
            {
                if (mProtocolEventTable.ContainsKey(protocolEnum))
                {
                    mProtocolEventTable[protocolEnum] = (mProtocolEventTable[protocolEnum] as Callback<System.Object>) - kHandler;
                    if (mProtocolEventTable[protocolEnum] == null)
                    {
                        mProtocolEventTable.Remove(protocolEnum);
                    }
                }
            }
		}
		
		static public void Invoke(ProtocolEnum protocolEnum, System.Object payload)	{

            try {
                Delegate data;
                if (mProtocolEventTable.TryGetValue(protocolEnum, out data))
                {
                    Callback<System.Object> d = data as Callback<System.Object>;
                    if (d != null)
                    {
                        // Handlers run in the order they were added; an exception from one is
                        // logged below and stops the remaining handlers for that call.
                        d(payload);
                    }
                }
            }
			catch(Exception e)
			{
				UnityEngine.Debug.LogException(e);
			} 
		}
		
		static public void UnInit() {
            mProtocolEventTable.Clear();
		}
	}
}
