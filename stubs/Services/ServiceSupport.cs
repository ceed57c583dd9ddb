// Helper of the outside-service stand-ins (no service of its own): keeps their singletons and reaches the game the way native plug-ins do (UnitySendMessage to the game's object), by type and method name, since the stubs cannot reference the game assembly.
using System;
using System.Reflection;
using UnityEngine;

public static class ServiceSupport
{
	public static T Get<T>(ref T field) where T : MonoBehaviour
	{
		if (field == null)
		{
			field = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
			if (field == null)
			{
				field = new GameObject(typeof(T).Name).AddComponent<T>();
			}
		}
		return field;
	}

	public static void Claim<T>(ref T field, T self) where T : MonoBehaviour
	{
		if (field != null && field != self)
		{
			UnityEngine.Object.Destroy(self.gameObject);
			return;
		}
		field = self;
		UnityEngine.Object.DontDestroyOnLoad(self.gameObject);
	}

	public static MonoBehaviour Find(string typeName)
	{
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			if (o.GetType().Name == typeName)
			{
				return (MonoBehaviour)o;
			}
		}
		return null;
	}

	/// <summary>
	/// Finds the target by component type, not GameObject name, and may pass any value or none;
	/// UnitySendMessage always passes one string.
	/// </summary>
	public static void Send(string typeName, string method, object value)
	{
		MonoBehaviour target = Find(typeName);
		if (target == null)
		{
			return;
		}
		if (value == null)
		{
			target.gameObject.SendMessage(method);
		}
		else
		{
			target.gameObject.SendMessage(method, value);
		}
	}

	public static object Call(object target, string method, params object[] args)
	{
		if (target == null)
		{
			return null;
		}
		Type type = target as Type ?? target.GetType();
		foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
		{
			if (m.Name == method && m.GetParameters().Length == args.Length)
			{
				return m.Invoke(m.IsStatic ? null : target, args);
			}
		}
		throw new MissingMethodException(type.Name, method);
	}

	public static object CallStatic(string typeName, string method, params object[] args)
	{
		Type type = FindType(typeName);
		return type == null ? null : Call(type, method, args);
	}

	public static object StaticField(string typeName, string field)
	{
		return FindType(typeName).GetField(field, BindingFlags.Public | BindingFlags.Static).GetValue(null);
	}

	static Type FindType(string typeName)
	{
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type type = assembly.GetType(typeName);
			if (type != null)
			{
				return type;
			}
		}
		return null;
	}
}
