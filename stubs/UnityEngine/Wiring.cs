// Stand-in for UnityEngine (Unity 4 engine): what authored scenes/prefabs give a component (the wiring rule) and Instantiate's copy of serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Wiring
	{
		const int MaxDepth = 3;
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static int assemblyCount;
		static Type[] componentTypes = new Type[0];
		static HashSet<Type> baseTypes = new HashSet<Type>();

		static void ScanTypes()
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			if (assemblies.Length == assemblyCount) return;
			assemblyCount = assemblies.Length;
			Assembly engine = typeof(Object).Assembly;
			List<Type> found = new List<Type>();
			foreach (Assembly a in assemblies)
			{
				if (a != engine && !a.GetReferencedAssemblies().Any(r => r.Name == engine.GetName().Name)) continue;
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				found.AddRange(types.Where(t => typeof(Component).IsAssignableFrom(t)));
			}
			componentTypes = found.ToArray();
			baseTypes = new HashSet<Type>(componentTypes.Select(t => t.BaseType));
		}

		internal static Type FindComponentType(string name)
		{
			ScanTypes();
			return componentTypes.FirstOrDefault(t => t.Name == name && !t.IsAbstract) ?? componentTypes.FirstOrDefault(t => t.Name == name);
		}

		static bool IsLeaf(Type t) { ScanTypes(); return !t.IsAbstract && !baseTypes.Contains(t); }

		// a singleton manager (a static field/property of its own type) lives in the scene, it is never a prefab's own child
		static bool IsSingleton(Type t)
		{
			const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			Func<Type, bool> own = ft => ft != typeof(MonoBehaviour) && typeof(MonoBehaviour).IsAssignableFrom(ft) && ft.IsAssignableFrom(t);
			for (Type b = t; b != null && b != typeof(MonoBehaviour); b = b.BaseType)
				if (b.GetFields(statics).Any(f => own(f.FieldType)) || b.GetProperties(statics).Any(p => own(p.PropertyType))) return true;
			return false;
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Members)) yield return f;
		}

		static bool Serialized(FieldInfo f)
		{
			return !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		internal static void Wire(Component component, int depth)
		{
			if (component.GetType().Namespace == "UnityEngine") return;
			foreach (FieldInfo f in Fields(component.GetType()))
			{
				if (!Serialized(f) || f.IsInitOnly || f.IsDefined(typeof(HideInInspector), true) || f.GetValue(component) != null) continue;
				Type ft = f.FieldType;
				object value = null;
				if (ft == typeof(string)) value = "";
				else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
				else if (ft == typeof(AnimationClip) || ft == typeof(AudioClip) || ft == typeof(Material) || ft == typeof(Texture2D))
				{
					Object asset = (Object)Activator.CreateInstance(ft, true);
					asset.name = f.Name;
					value = asset;
				}
				else if (depth < MaxDepth && (ft == typeof(GameObject) || ft == typeof(Transform) || (typeof(Component).IsAssignableFrom(ft) && IsLeaf(ft) && !IsSingleton(ft))))
				{
					GameObject child = new GameObject(f.Name);
					child.transform.parent = component.transform;
					child.transform.localPosition = Vector3.zero;
					child.transform.localRotation = Quaternion.identity;
					child.transform.localScale = Vector3.one;
					if (ft == typeof(GameObject)) value = child;
					else if (ft == typeof(Transform)) value = child.transform;
					else value = Engine.AddComponent(child, ft, true, depth + 1);
				}
				if (value != null) f.SetValue(component, value);
			}
		}

		internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				if (f.DeclaringType.Assembly != engine && !Serialized(f)) continue;
				if (CloneValue(f.GetValue(from), map, 0, out object value)) f.SetValue(to, value);
			}
		}

		static bool CloneValue(object v, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) { if (map.TryGetValue(o, out object mapped)) result = mapped; return true; }
			Type t = v.GetType();
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) if (CloneValue(a.GetValue(i), map, depth, out object e)) copy.SetValue(e, i);
				result = copy;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) copy.Add(CloneValue(item, map, depth, out object e) ? e : null);
				result = copy;
				return true;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && depth < 5)
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (FieldInfo f in b.GetFields(Members))
						if (CloneValue(f.GetValue(v), map, depth + 1, out object e)) f.SetValue(copy, e);
				result = copy;
				return true;
			}
			return false;
		}
	}
}
