// Stand-in for UnityEngine (Unity 4 engine): what authored scenes/prefabs give a component (the wiring rule) and Instantiate's copy of serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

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

		static HashSet<FieldInfo> assigned = new HashSet<FieldInfo>();
		static HashSet<Type> foundByFind = new HashSet<Type>();
		static int assignedAssemblyCount;
		static Dictionary<short, OperandType> opcodes;

		// the game's code, read once: fields it stores into (outside constructors) it sets itself at run time, and the types it
		// looks up with FindObjectOfType(s) are scene objects of their own; neither is a part of a prefab
		static void ScanCode()
		{
			ScanTypes();
			if (assignedAssemblyCount != assemblyCount)
			{
				assignedAssemblyCount = assemblyCount;
				assigned = new HashSet<FieldInfo>();
				foundByFind = new HashSet<Type>();
				foreach (Type t in componentTypes.Select(c => c.Assembly).Distinct().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } }))
					foreach (MethodInfo m in t.GetMethods(Members)) ScanMethod(m);
			}
		}

		static void ScanMethod(MethodInfo m)
		{
			if (opcodes == null)
				opcodes = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value, o => o.OperandType);
			byte[] il;
			try { il = m.GetMethodBody()?.GetILAsByteArray(); } catch (Exception) { return; }
			if (il == null) return;
			Type[] typeArgs = m.DeclaringType.IsGenericType ? m.DeclaringType.GetGenericArguments() : null, methodArgs = m.IsGenericMethod ? m.GetGenericArguments() : null;
			Type lastToken = null;
			for (int i = 0; i < il.Length;)
			{
				short code = il[i] == 0xFE && i + 1 < il.Length ? (short)(0xFE00 | il[i + 1]) : il[i];
				i += code > 0xFF || code < 0 ? 2 : 1;
				if (!opcodes.TryGetValue(code, out OperandType operand)) return;
				if (i + 4 <= il.Length && (code == OpCodes.Stfld.Value || code == OpCodes.Ldtoken.Value || code == OpCodes.Call.Value || code == OpCodes.Callvirt.Value))
				{
					try
					{
						MemberInfo member = m.Module.ResolveMember(BitConverter.ToInt32(il, i), typeArgs, methodArgs);
						if (member is FieldInfo stored && code == OpCodes.Stfld.Value) assigned.Add(stored);
						else if (member is Type token) lastToken = token;
						else if (member is MethodBase call && lastToken != null && (call.Name == "FindObjectOfType" || call.Name == "FindObjectsOfType")) foundByFind.Add(lastToken);
					}
					catch (Exception) { }
				}
				switch (operand)
				{
					case OperandType.InlineNone: break;
					case OperandType.ShortInlineBrTarget: case OperandType.ShortInlineI: case OperandType.ShortInlineVar: i += 1; break;
					case OperandType.InlineVar: i += 2; break;
					case OperandType.InlineI8: case OperandType.InlineR: i += 8; break;
					case OperandType.InlineSwitch: i += 4 + 4 * (i + 4 <= il.Length ? BitConverter.ToInt32(il, i) : 0); break;
					default: i += 4; break;
				}
			}
		}

		static bool IsLeaf(Type t) { ScanTypes(); return !t.IsAbstract && !baseTypes.Contains(t); }

		static bool AssignedInCode(FieldInfo f) { ScanCode(); return assigned.Contains(f); }

		// a manager (Mng_/Manager_ by the game's naming, a singleton with a static field/property of its own type, or a type the code
		// finds with FindObjectOfType) lives in the scene on its own: it is never a prefab's part
		static bool IsSceneObject(Type t)
		{
			ScanCode();
			if (t.Name.StartsWith("Mng_") || t.Name.StartsWith("Manager_") || foundByFind.Contains(t)) return true;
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

		/// <summary>
		/// Unity gives a scene or prefab component only the object references an author assigned,
		/// and leaves the others null; this stub fills such null fields itself, with blank clips,
		/// materials and textures named after the field, a blank prefab for a Pf_ field, and up to
		/// MaxDepth levels of new child objects for other GameObject, Transform and some component
		/// fields.
		/// </summary>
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
				else if (f.Name.StartsWith("Pf_") && (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && IsLeaf(ft))))
				{
					// a prefab reference: a blank prefab asset (not in the scene) carrying that component
					GameObject prefab = new GameObject(f.Name);
					prefab.isPrefab = true;
					value = ft == typeof(GameObject) ? prefab : (object)Engine.AddComponent(prefab, ft, true, depth + 1);
				}
				else if (depth < MaxDepth && (ft == typeof(GameObject) || ft == typeof(Transform)
					|| (typeof(Component).IsAssignableFrom(ft) && IsLeaf(ft) && !ft.IsAssignableFrom(component.GetType()) && !IsSceneObject(ft) && !AssignedInCode(f))))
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
