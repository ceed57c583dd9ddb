// Stand-in for UnityEngine (Unity 4 engine): Component, Behaviour and the Unity 4 shortcut properties.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectValue;

		public GameObject gameObject { get { return gameObjectValue; } }
		public Transform transform { get { return gameObjectValue == null ? null : gameObjectValue.transform; } }
		public override string name { get { return gameObjectValue == null ? base.name : gameObjectValue.name; } set { if (gameObjectValue != null) gameObjectValue.name = value; else base.name = value; } }
		public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component { return gameObjectValue.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectValue.GetComponent(type); }
		public Component GetComponent(string type) { return gameObjectValue.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObjectValue.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObjectValue.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { gameObjectValue.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectValue.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectValue.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set { if (enabledValue == value) return; enabledValue = value; if (gameObjectValue != null) Engine.Refresh(gameObjectValue); }
		}
	}
}
