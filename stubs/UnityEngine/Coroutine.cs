// Stand-in for the Unity engine: coroutine handles and the things a coroutine can wait on.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool finished;
		internal Coroutine parent;

		// what the coroutine waits on
		internal CoroutineWait wait;
		internal float resumeAt;
		internal Coroutine child;
		internal object waitObject;
		internal int lastStepFrame;

		internal Coroutine() { }
	}

	internal enum CoroutineWait
	{
		NextFrame,
		Seconds,
		EndOfFrame,
		Child,
		Object
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A background operation (level load, asset bundle request); done once its work has run.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;

		public bool isDone { get { return m_IsDone; } }
		public float progress { get { return m_Progress; } }
		public int priority { get; set; }

		internal void SetDone()
		{
			m_Progress = 1f;
			m_IsDone = true;
		}
	}
}
