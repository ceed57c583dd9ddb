// Stand-in for UnityEngine (Unity 4 engine): GameObject, its components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isPrefab;
		internal bool dontDestroyOnLoad;
		Transform transformValue;

		/// <summary>
		/// This stub takes any string as the tag, unlike Unity, which throws when the tag is set to
		/// one not defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int can be set as the layer in this stub, while Unity accepts only layers 0 to 31
		/// and logs an error otherwise.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transformValue = new Transform();
			transformValue.gameObjectValue = this;
			components.Add(transformValue);
			Engine.Register(this);
		}

		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (Transform t = transformValue; ; t = t.parentValue)
				{
					if (!t.gameObjectValue.activeSelfValue) return false;
					if (t.parentValue == null) return !t.gameObjectValue.isPrefab;
				}
			}
		}
		internal bool InScene { get { return !transformValue.root.gameObjectValue.isPrefab; } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType, false); }
		public Component AddComponent(string className)
		{
			Type t = Wiring.FindComponentType(className);
			if (t == null) { Debug.LogError("AddComponent: no component class named " + className); return null; }
			return AddComponent(t);
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			foreach (Component c in Engine.ComponentsInChildren(this, type, false)) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return new List<Component>(Engine.ComponentsInChildren(this, typeof(T), includeInactive)).ConvertAll(c => (T)c).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && Engine.CallMessage(mb, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
	}
}
