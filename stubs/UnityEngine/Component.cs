// Stand-in for the Unity engine: Component and Behaviour, the parts a GameObject is made of.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] internal static GameObject s_Constructing;

		internal GameObject m_GameObject;

		public Component()
		{
			m_GameObject = s_Constructing;
		}

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
		public string tag
		{
			get { return m_GameObject.tag; }
			// Any string is accepted here through the GameObject setter, while Unity throws for a
			// tag that is not defined in the project.
			set { m_GameObject.tag = value; }
		}

		public override string name
		{
			get { return (object)m_GameObject != null ? m_GameObject.name : base.name; }
			set
			{
				if ((object)m_GameObject != null) m_GameObject.name = value;
				else base.name = value;
			}
		}

		/// <summary>Legacy (Unity 4): the GameObject's active flag.</summary>
		public bool active
		{
			get { return m_GameObject.active; }
			set { m_GameObject.active = value; }
		}

		// Legacy (Unity 4) shortcuts to sibling components.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			if ((object)m_GameObject != null) m_GameObject.RemoveComponent(this);
			else m_Destroyed = true;
		}

		/// <summary>Called by the owner when the component is torn down (OnDisable/OnDestroy for scripts).</summary>
		internal virtual void OnRemoved() { }

		/// <summary>Copies this component onto a cloned GameObject; references are remapped later.</summary>
		internal virtual Component CloneOnto(GameObject target)
		{
			Component copy = (Component)MemberwiseClone();
			copy.NewInstanceID();
			copy.m_Destroyed = false;
			copy.m_DestroyPending = false;
			copy.m_GameObject = target;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public virtual bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				OnEnabledChanged();
			}
		}

		internal bool isActiveAndEnabled
		{
			get { return m_Enabled && (object)m_GameObject != null && m_GameObject.activeInHierarchy; }
		}

		internal virtual void OnEnabledChanged() { }
	}
}
