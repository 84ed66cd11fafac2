// Stand-in for the Unity engine: GameObject, a named, activatable holder of components in the scene hierarchy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		Transform m_Transform;
		bool m_ActiveSelf = true;
		string m_Tag = "Untagged";
		internal bool m_DontDestroyOnLoad;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			base.name = name;
			m_Transform = (Transform)CreateComponent(typeof(Transform));
			m_Components.Add(m_Transform);
			PlayerLoop.RegisterGameObject(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		// used by Instantiate: the copy gets its transform from the original
		GameObject(string name, bool noTransform)
		{
			base.name = name;
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored as the layer here, while Unity accepts only layers 0 to 31 and logs an
		/// error for any other value.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_Tag; }
			// Any string is taken as the tag, and null becomes Untagged. Unity throws for a tag
			// that is not defined in the project.
			set { m_Tag = value ?? "Untagged"; }
		}
		internal bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf || m_Destroyed) return false;
				Transform p = m_Transform != null ? m_Transform.parent : null;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		/// <summary>Legacy (Unity 4): reads activeInHierarchy, writes SetActive.</summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			PlayerLoop.RefreshActiveState(this);
		}

		// Legacy (Unity 4) shortcuts to components.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		// ---- components ----

		internal Component CreateComponent(Type type)
		{
			GameObject prev = Component.s_Constructing;
			Component.s_Constructing = this;
			try
			{
				Component c = (Component)Activator.CreateInstance(type, true);
				c.m_GameObject = this;
				return c;
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException ?? e;
			}
			finally
			{
				Component.s_Constructing = prev;
			}
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + componentType);
				return null;
			}
			if (componentType == typeof(Transform)) return null;
			// components the type requires are added first, when the object lacks them
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type != null && GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
			Component c = CreateComponent(componentType);
			m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) PlayerLoop.RegisterBehaviour(mb);
			PlayerLoop.RefreshComponent(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal void AddClonedComponent(Component c)
		{
			if (c is Transform) m_Transform = (Transform)c;
			m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) PlayerLoop.RegisterBehaviour(mb);
		}

		internal void RemoveComponent(Component c)
		{
			if (c is Transform) return;
			c.OnRemoved();
			m_Components.Remove(c);
			c.m_Destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) PlayerLoop.UnregisterBehaviour(mb);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T) return (T)(object)c;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			GetComponents<T>(list);
			return list.ToArray();
		}
		void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T) results.Add((T)(object)c);
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		internal T GetComponentInChildren<T>(bool includeInactive)
		{
			Component c = GetComponentInChildren(typeof(T), includeInactive);
			return (object)c == null ? default(T) : (T)(object)c;
		}
		internal Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return null;
			Component c = GetComponent(type);
			if ((object)c != null) return c;
			foreach (Transform child in m_Transform.ChildrenSnapshot())
			{
				c = child.gameObject.GetComponentInChildren(type, includeInactive);
				if ((object)c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			GetComponentsInChildren<T>(includeInactive, list);
			return list.ToArray();
		}
		void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			List<Component> found = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, found);
			foreach (Component c in found) results.Add((T)(object)c);
		}
		void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform child in m_Transform.ChildrenSnapshot())
				child.gameObject.CollectInChildren(type, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			Component c = GetComponentInParent(typeof(T));
			return (object)c == null ? default(T) : (T)(object)c;
		}
		internal Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.GetComponent(type);
				if ((object)c != null) return c;
			}
			return null;
		}

		// ---- messages ----

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = PlayerLoop.SendMessageTo(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = Broadcast(methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Broadcast(string methodName, object parameter)
		{
			if (!activeInHierarchy) return false;
			bool received = PlayerLoop.SendMessageTo(this, methodName, parameter);
			foreach (Transform child in m_Transform.ChildrenSnapshot())
				received |= child.gameObject.Broadcast(methodName, parameter);
			return received;
		}

		// ---- finding ----

		/// <summary>Finds an active GameObject by name, or by a path from a root ("a/b/c").</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject root in PlayerLoop.RootObjects())
				{
					if (root.name != rootName || !root.activeInHierarchy) continue;
					if (slash < 0) return root;
					Transform t = root.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in PlayerLoop.AllGameObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			// A tag that is not defined just gives an empty array in this stub, unlike Unity,
			// which throws for it.
			foreach (GameObject go in PlayerLoop.AllGameObjects())
				if (go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		// ---- destruction and cloning ----

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			bool wasActive = activeInHierarchy;
			foreach (Transform child in m_Transform.ChildrenSnapshot())
				child.gameObject.DestroyNow();
			for (int i = m_Components.Count - 1; i >= 0; i--)
			{
				Component c = m_Components[i];
				c.OnRemoved();
				c.m_Destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null) PlayerLoop.UnregisterBehaviour(mb);
			}
			m_Transform.DetachFromParent();
			m_Destroyed = true;
			PlayerLoop.UnregisterGameObject(this);
		}

		internal GameObject CloneHierarchy(Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(name, true);
			map[this] = copy;
			copy.m_ActiveSelf = m_ActiveSelf;
			copy.m_Tag = m_Tag;
			copy.layer = layer;
			copy.hideFlags = hideFlags;
			copy.m_Suspended = true;
			PlayerLoop.RegisterGameObject(copy);
			foreach (Component c in m_Components)
			{
				if (c.m_Destroyed) continue;
				Component cc = c.CloneOnto(copy);
				map[c] = cc;
				copy.AddClonedComponent(cc);
			}
			foreach (Transform child in m_Transform.ChildrenSnapshot())
			{
				GameObject childCopy = child.gameObject.CloneHierarchy(map);
				childCopy.transform.AttachTo(copy.m_Transform);
			}
			if ((object)m_Transform.parent == null || !map.ContainsKey(m_Transform.parent.gameObject))
				copy.FixReferences(map);
			return copy;
		}

		// set while a clone is being assembled (no lifecycle calls until it is whole), and always on a prefab's objects
		internal bool m_Suspended;

		/// <summary>An object of a prefab asset: outside the scene and never woken; Instantiate makes the live copies.</summary>
		internal static GameObject CreateAsset(string name, GameObject parent)
		{
			GameObject go = new GameObject(name, true);
			go.m_Suspended = true;
			go.m_Transform = (Transform)go.CreateComponent(typeof(Transform));
			go.m_Components.Add(go.m_Transform);
			if ((object)parent != null) go.m_Transform.AttachTo(parent.m_Transform);
			return go;
		}
		internal Component AddAssetComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type != null && GetComponent(req.m_Type) == null) AddAssetComponent(req.m_Type);
			Component c = CreateComponent(type);
			m_Components.Add(c);
			return c;
		}
		internal void SetAssetActive(bool value) { m_ActiveSelf = value; }

		void FixReferences(Dictionary<Object, Object> map)
		{
			foreach (Object o in map.Values)
			{
				Component c = o as Component;
				if ((object)c != null) PlayerLoop.RemapReferences(c, map);
			}
		}

		internal void ActivateHierarchyAfterClone()
		{
			SetSuspended(false);
			PlayerLoop.RefreshActiveState(this);
		}
		void SetSuspended(bool value)
		{
			m_Suspended = value;
			foreach (Transform child in m_Transform.ChildrenSnapshot()) child.gameObject.SetSuspended(value);
		}
	}
}
