// Stand-in for the Unity engine: MonoBehaviour, the base of game scripts (lifecycle, Invoke, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// lifecycle state, driven by PlayerLoop
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_EnableDelivered;

		public MonoBehaviour() { }

		internal override void OnEnabledChanged() { PlayerLoop.RefreshComponent(this); }
		internal override void OnRemoved() { PlayerLoop.TearDownBehaviour(this); }
		internal override Component CloneOnto(GameObject target) { return PlayerLoop.CloneBehaviour(this, target); }

		// ---- Invoke ----

		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
		/// <summary>
		/// The repeat rate goes through unchecked: zero here repeats every frame and a negative
		/// rate runs once; Unity rejects rates at or below 0.00001 with an exception.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { PlayerLoop.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			return PlayerLoop.StartCoroutine(this, routine, null);
		}
		public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, methodName, null, null); }
		public void StopCoroutine(IEnumerator routine) { if (routine != null) PlayerLoop.StopCoroutines(this, null, routine, null); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) PlayerLoop.StopCoroutines(this, null, null, routine); }
		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, null, null, null); }
	}
}
