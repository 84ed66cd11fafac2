// Stand-in for the Unity engine: Animator (Mecanim); it keeps its parameters and the state last played (nothing is animated,
// so a state stays at its start).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
		string m_State = "";

		public void Play(string stateName) { m_State = stateName ?? ""; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_State, 0f);
		}

		public void SetBool(string name, bool value) { m_Params[name] = value; }
		public void SetFloat(string name, float value) { m_Params[name] = value; }
		public void SetInteger(string name, int value) { m_Params[name] = value; }
	}

	public struct AnimatorStateInfo
	{
		readonly string m_Name;
		readonly float m_NormalizedTime;

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			m_Name = name;
			m_NormalizedTime = normalizedTime;
		}

		public float normalizedTime { get { return m_NormalizedTime; } }
		public bool IsName(string name) { return name == m_Name; }
	}
}
