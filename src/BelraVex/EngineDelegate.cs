/*
 * Holds one static, assignable predicate that takes a GameObject and returns a bool.
 */
using System;
using UnityEngine;
using UEPlatform;

namespace BelraVex
{
	public class EngineDelegate
	{
		//计算一个Prefab是否需要调用Object.Destory, 调用此条件说明该GameObject没有被实例化过, 不应当调用Destory. 
		public static Func<GameObject, bool> PrefabUnInstantiateRule;
	}
}
