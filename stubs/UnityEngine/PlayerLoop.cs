// Stand-in for the Unity engine: the frame driver. The player program (stubs/UnityPlayer) and tests call
// PlayerLoop.RunFrame(deltaTime) once a frame; it advances Time and calls the scripts' lifecycle methods,
// Invoke timers and coroutines, then removes what was destroyed, as Unity's player loop does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
		static readonly List<Action> s_EndOfFrameWork = new List<Action>();
		/// <summary>
		/// The step cannot be changed here; in Unity it is Time.fixedDeltaTime, 0.02 by default and
		/// settable.
		/// </summary>
		const float FixedStep = 0.02f;
		static float s_FixedTime;
		static bool s_QuitRequested;
		static bool s_QuitSent;

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
			public bool cancelled;
		}

		struct PendingDestroy
		{
			public Object obj;
			public float time;
		}

		/// <summary>True once Application.Quit was called (OnApplicationQuit goes out at the end of that frame).</summary>
		public static bool quitRequested { get { return s_QuitRequested; } }

		/// <summary>Runs one frame: Time advances by deltaTime (seconds, unscaled).</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);

			MonoBehaviour[] snapshot = s_Behaviours.ToArray();
			foreach (MonoBehaviour mb in snapshot)
				if (!mb.m_Started && IsRunning(mb))
				{
					mb.m_Started = true;
					CallMessage(mb, "Start");
				}

			// FixedUpdate runs in steps of FixedStep seconds of game time, as many as fit
			int fixedSteps = 0;
			while (s_FixedTime + FixedStep <= Time.time && fixedSteps < 50)
			{
				s_FixedTime += FixedStep;
				fixedSteps++;
				foreach (MonoBehaviour mb in snapshot)
					if (mb.m_Started && IsRunning(mb)) CallMessage(mb, "FixedUpdate");
			}
			// After 50 catch-up steps (one second of game time) the rest of the backlog is
			// dropped; Unity bounds the catch-up with Time.maximumDeltaTime, a third of a second
			// by default.
			if (fixedSteps == 50) s_FixedTime = Time.time;

			foreach (MonoBehaviour mb in snapshot)
				if (mb.m_Started && IsRunning(mb)) CallMessage(mb, "Update");

			RunInvokes();
			RunCoroutines(false);

			snapshot = s_Behaviours.ToArray();
			foreach (MonoBehaviour mb in snapshot)
				if (mb.m_Started && IsRunning(mb)) CallMessage(mb, "LateUpdate");

			RunCoroutines(true);
			if (s_EndOfFrameWork.Count > 0)
			{
				Action[] work = s_EndOfFrameWork.ToArray();
				s_EndOfFrameWork.Clear();
				foreach (Action a in work) a();
			}
			RunDestroys();
			Input.EndFrame();

			if (s_QuitRequested && !s_QuitSent) Quit();
		}

		/// <summary>Sends OnApplicationQuit to every script, as Unity does when the player exits.</summary>
		public static void Quit()
		{
			s_QuitRequested = true;
			if (s_QuitSent) return;
			s_QuitSent = true;
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed) CallMessage(mb, "OnApplicationQuit");
		}

		/// <summary>Sends OnApplicationPause(paused) to every script, as Unity does when the app is paused/resumed.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnApplicationPause", paused);
		}

		internal static void RequestQuit() { s_QuitRequested = true; }
		internal static void AtEndOfFrame(Action work) { s_EndOfFrameWork.Add(work); }

		static bool IsRunning(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && (object)mb.gameObject != null
				&& !mb.gameObject.m_Suspended && mb.gameObject.activeInHierarchy;
		}

		// ---- registry ----

		internal static void RegisterGameObject(GameObject go) { s_GameObjects.Add(go); }
		internal static void UnregisterGameObject(GameObject go) { s_GameObjects.Remove(go); }
		internal static void RegisterBehaviour(MonoBehaviour mb) { s_Behaviours.Add(mb); }
		internal static void UnregisterBehaviour(MonoBehaviour mb) { s_Behaviours.Remove(mb); }
		internal static List<GameObject> AllGameObjects() { return new List<GameObject>(s_GameObjects); }
		internal static List<GameObject> RootObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in s_GameObjects)
				if (go.transform != null && go.transform.parent == null) roots.Add(go);
			return roots;
		}

		/// <summary>The objects of the type on active GameObjects (FindObjectOfType(s)).</summary>
		internal static List<Object> FindObjects(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in s_GameObjects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_Components)
				{
					if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
					found.Add(c);
				}
			}
			return found;
		}

		/// <summary>Destroys every root object not kept with DontDestroyOnLoad (a new level is loaded).</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject root in RootObjects())
				if (!root.m_DontDestroyOnLoad) root.DestroyNow();
		}

		internal static void SendToAll(string message, object value)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.gameObject.activeInHierarchy) CallMessage(mb, message, value);
		}

		// ---- lifecycle ----

		internal static void RefreshActiveState(GameObject go)
		{
			if ((object)go == null || go.m_Destroyed || go.m_Suspended) return;
			foreach (Component c in go.m_Components.ToArray()) RefreshComponent(c);
			foreach (Transform child in go.transform.ChildrenSnapshot()) RefreshActiveState(child.gameObject);
		}

		internal static void RefreshComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null || mb.m_Destroyed) return;
			GameObject go = mb.gameObject;
			if ((object)go == null || go.m_Suspended) return;
			bool goActive = go.activeInHierarchy;
			if (goActive && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				CallMessage(mb, "Awake");
				if (mb.m_Destroyed) return;
				goActive = go.activeInHierarchy;
			}
			bool shouldEnable = goActive && mb.m_Enabled && mb.m_Awoken;
			if (shouldEnable != mb.m_EnableDelivered)
			{
				mb.m_EnableDelivered = shouldEnable;
				CallMessage(mb, shouldEnable ? "OnEnable" : "OnDisable");
			}
			if (!goActive) StopCoroutines(mb, null, null, null);
		}

		internal static void TearDownBehaviour(MonoBehaviour mb)
		{
			if (mb.m_EnableDelivered)
			{
				mb.m_EnableDelivered = false;
				CallMessage(mb, "OnDisable");
			}
			if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
			StopCoroutines(mb, null, null, null);
			CancelInvoke(mb, null);
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj.m_DestroyPending && delay <= 0f)
			{
				// an earlier timed request is brought forward
				s_Destroys.RemoveAll(d => ReferenceEquals(d.obj, obj));
			}
			else if (obj.m_DestroyPending) return;
			obj.m_DestroyPending = true;
			s_Destroys.Add(new PendingDestroy { obj = obj, time = delay > 0f ? Time.time + delay : float.NegativeInfinity });
		}

		static void RunDestroys()
		{
			if (s_Destroys.Count == 0) return;
			List<PendingDestroy> due = new List<PendingDestroy>();
			for (int i = 0; i < s_Destroys.Count; i++)
				if (s_Destroys[i].time <= Time.time)
				{
					due.Add(s_Destroys[i]);
					s_Destroys.RemoveAt(i);
					i--;
				}
			foreach (PendingDestroy d in due)
				if (!d.obj.m_Destroyed) d.obj.DestroyNow();
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + Math.Max(0f, time), repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) e.cancelled = true;
			s_Invokes.RemoveAll(e => e.cancelled);
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (!e.cancelled && ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) return true;
			return false;
		}
		static void RunInvokes()
		{
			InvokeEntry[] entries = s_Invokes.ToArray();
			foreach (InvokeEntry e in entries)
			{
				if (e.cancelled) continue;
				if (e.owner.m_Destroyed)
				{
					e.cancelled = true;
					continue;
				}
				if (e.time > Time.time) continue;
				if (e.repeat > 0f) e.time += e.repeat;
				else if (e.repeat == 0f) e.time = Time.time;
				else e.cancelled = true;
				if (!CallMessage(e.owner, e.method))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
			s_Invokes.RemoveAll(e => e.cancelled);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if ((object)owner.gameObject != null && !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.lastStepFrame = Time.frameCount;
			co.child = null;
			co.waitObject = null;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || co.finished)
			{
				Finish(co);
				return;
			}
			object y = co.routine.Current;
			if (y == null)
				co.wait = CoroutineWait.NextFrame;
			else if (y is WaitForSeconds)
			{
				co.wait = CoroutineWait.Seconds;
				co.resumeAt = Time.time + ((WaitForSeconds)y).m_Seconds;
			}
			else if (y is WaitForEndOfFrame)
				co.wait = CoroutineWait.EndOfFrame;
			else if (y is Coroutine)
			{
				co.wait = CoroutineWait.Child;
				co.child = (Coroutine)y;
			}
			else if (y is IEnumerator)
			{
				co.wait = CoroutineWait.Child;
				Coroutine child = new Coroutine { owner = co.owner, routine = (IEnumerator)y, parent = co };
				co.child = child;
				s_Coroutines.Add(child);
				Step(child);
			}
			else if (y is AsyncOperation || y is IAsyncDone)
			{
				co.wait = CoroutineWait.Object;
				co.waitObject = y;
			}
			else
				co.wait = CoroutineWait.NextFrame;
		}

		static void Finish(Coroutine co)
		{
			co.finished = true;
			s_Coroutines.Remove(co);
		}

		static bool IsReady(Coroutine co, bool endOfFrame)
		{
			switch (co.wait)
			{
				case CoroutineWait.EndOfFrame: return endOfFrame;
				case CoroutineWait.NextFrame: return !endOfFrame && co.lastStepFrame < Time.frameCount;
				case CoroutineWait.Seconds: return !endOfFrame && Time.time >= co.resumeAt;
				case CoroutineWait.Child: return co.child == null || co.child.finished;
				case CoroutineWait.Object:
					if (endOfFrame) return false;
					object o = co.waitObject;
					if (o is AsyncOperation) return ((AsyncOperation)o).isDone;
					if (o is IAsyncDone) return ((IAsyncDone)o).isDone;
					return true;
			}
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			Coroutine[] list = s_Coroutines.ToArray();
			foreach (Coroutine co in list)
			{
				if (co.finished) continue;
				MonoBehaviour owner = co.owner;
				if (owner.m_Destroyed || (object)owner.gameObject == null || !owner.gameObject.activeInHierarchy)
				{
					Finish(co);
					continue;
				}
				if (IsReady(co, endOfFrame)) Step(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine, Coroutine handle)
		{
			List<Coroutine> stop = new List<Coroutine>();
			foreach (Coroutine co in s_Coroutines)
			{
				if (!ReferenceEquals(co.owner, owner)) continue;
				if (methodName != null && co.methodName != methodName) continue;
				if (routine != null && !ReferenceEquals(co.routine, routine)) continue;
				if (handle != null && !ReferenceEquals(co, handle)) continue;
				stop.Add(co);
			}
			foreach (Coroutine co in stop) StopChain(co);
		}

		// a stopped coroutine takes the nested routines it waits on with it
		static void StopChain(Coroutine c)
		{
			c.finished = true;
			s_Coroutines.Remove(c);
			if (c.wait == CoroutineWait.Child && c.child != null && ReferenceEquals(c.child.parent, c) && !c.child.finished) StopChain(c.child);
		}

		internal static IEnumerator CallForRoutine(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), methodName, value != null ? 1 : 0, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			try
			{
				return (IEnumerator)m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// ---- messages ----

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_MethodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		/// <summary>The methods named so, most-derived declaring type first (private ones too), stopping at MonoBehaviour.</summary>
		static MethodInfo[] MethodsNamed(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_MethodCache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				s_MethodCache[type] = byName;
			}
			MethodInfo[] methods;
			if (byName.TryGetValue(name, out methods)) return methods;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			}
			methods = list.ToArray();
			byName[name] = methods;
			return methods;
		}

		static MethodInfo FindMethod(Type type, string name, int argCount, object value)
		{
			MethodInfo[] methods = MethodsNamed(type, name);
			if (argCount == 1)
			{
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
				}
			}
			foreach (MethodInfo m in methods)
				if (m.GetParameters().Length == 0) return m;
			if (argCount == 0)
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].HasDefaultValue) return m;
				}
			return null;
		}

		internal static bool CallMessage(MonoBehaviour mb, string name) { return CallMessage(mb, name, null, false); }
		internal static bool CallMessage(MonoBehaviour mb, string name, object value) { return CallMessage(mb, name, value, true); }

		static bool CallMessage(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasValue ? 1 : 0, value);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) args = new object[] { hasValue ? value : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			try
			{
				object result = m.Invoke(mb, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && !mb.m_Destroyed) StartCoroutine(mb, routine, name);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		/// <summary>SendMessage: calls the method on every script of the object; true when one had it.</summary>
		internal static bool SendMessageTo(GameObject go, string methodName, object value)
		{
			// messages are not sent to inactive objects
			if (!go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_Destroyed) continue;
				received |= CallMessage(mb, methodName, value, value != null);
			}
			return received;
		}

		// ---- cloning ----

		/// <summary>Instantiate of a script: a new instance, with the serialized fields (public or [SerializeField]) copied.</summary>
		internal static Component CloneBehaviour(MonoBehaviour original, GameObject target)
		{
			MonoBehaviour copy = (MonoBehaviour)target.CreateComponent(original.GetType());
			copy.m_Enabled = original.m_Enabled;
			copy.hideFlags = original.hideFlags;
			for (Type t = original.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null) continue;
					f.SetValue(copy, CopySerialized(f.GetValue(original)));
				}
			}
			return copy;
		}

		// serialized arrays, lists and [Serializable] class values are copied, not shared, as Unity serializes them
		static object CopySerialized(object value) { return CopySerialized(value, 0); }
		static object CopySerialized(object value, int depth)
		{
			// Past depth 7 a value is handed over uncopied and so stays shared with the original;
			// Unity's serializer goes ten levels deep and copies nothing past that.
			if (value == null || depth > 7) return value;
			Type type = value.GetType();
			if (value is Array && ((Array)value).Rank == 1)
			{
				Array array = (Array)((Array)value).Clone();
				if (Prefab.IsSerializableClass(type.GetElementType()))
					for (int i = 0; i < array.Length; i++) array.SetValue(CopySerialized(array.GetValue(i), depth + 1), i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (object v in (System.Collections.IList)value) list.Add(CopySerialized(v, depth + 1));
				return list;
			}
			// A value of another class reaches the copy as the same object; Unity does not
			// serialize such a field, so in its copy the field holds only what construction gave
			// it.
			if (!Prefab.IsSerializableClass(type)) return value;
			object copy = Activator.CreateInstance(type, true);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Prefab.IsSerialized(f)) f.SetValue(copy, CopySerialized(f.GetValue(value), depth + 1));
			return copy;
		}

		/// <summary>After a hierarchy is cloned, references to objects inside it point to their copies.</summary>
		internal static void RemapReferences(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				if (t.Assembly == typeof(Object).Assembly && c is MonoBehaviour) break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.Name == "m_GameObject") continue;
					if (typeof(Object).IsAssignableFrom(f.FieldType) || c is MonoBehaviour) RemapField(c, f, map, 0);
				}
			}
		}

		static void RemapField(object holder, FieldInfo f, Dictionary<Object, Object> map, int depth)
		{
			object value = f.GetValue(holder);
			if (typeof(Object).IsAssignableFrom(f.FieldType))
			{
				Object v = value as Object;
				Object mapped;
				if ((object)v != null && map.TryGetValue(v, out mapped) && f.FieldType.IsInstanceOfType(mapped)) f.SetValue(holder, mapped);
			}
			else if (f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
			{
				System.Collections.IList list = value as System.Collections.IList;
				if (list == null) return;
				for (int i = 0; i < list.Count; i++)
				{
					Object v = list[i] as Object;
					Object mapped;
					if ((object)v != null && map.TryGetValue(v, out mapped))
					{
						try { list[i] = mapped; }
						catch (ArgumentException) { }
						catch (InvalidCastException) { }
					}
					else if (list[i] != null && depth < 7 && Prefab.IsSerializableClass(list[i].GetType())) RemapInside(list[i], map, depth + 1);
				}
			}
			else if (value != null && depth < 7 && Prefab.IsSerializableClass(value.GetType())) RemapInside(value, map, depth + 1);
		}

		// the fields of a [Serializable] class value held by a script
		static void RemapInside(object value, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Prefab.IsSerialized(f)) RemapField(value, f, map, depth);
		}
	}

	/// <summary>An engine object a coroutine can wait on until it is done (WWW, AssetBundleCreateRequest).</summary>
	internal interface IAsyncDone
	{
		bool isDone { get; }
	}
}
