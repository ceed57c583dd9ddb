// Stand-in for UnityEngine (Unity 4 engine): the player loop behind the scenes (objects, life cycle, coroutines, Invoke, Destroy, Instantiate, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		class Pending { public Object target; public double time; }
		class InvokeCall { public MonoBehaviour owner; public string method; public double time; }

		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<Component> tickers = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly List<Pending> destroyQueue = new List<Pending>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int stamp;
		internal static int pendingLevel = -1;
		internal static int loadedLevel = -1;
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Register(GameObject go) { gameObjects.Add(go); }

		static IEnumerable<GameObject> SceneObjects() { return gameObjects.Where(g => !g.destroyed && g.InScene).ToArray(); }

		internal static List<Object> LiveObjects(Type type, bool firstOnly = false)
		{
			List<Object> found = new List<Object>();
			bool wantGameObject = type.IsAssignableFrom(typeof(GameObject));
			foreach (GameObject go in gameObjects)
			{
				if (!go.activeInHierarchy) continue;
				if (wantGameObject) found.Add(go);
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
				if (firstOnly && found.Count > 0) break;
			}
			return found;
		}

		static MonoBehaviour[] Behaviours()
		{
			behaviours.RemoveAll(mb => mb.destroyed);
			return behaviours.ToArray();
		}

		static void Walk(GameObject go, Action<GameObject> action)
		{
			action(go);
			foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObjectValue, action);
		}

		internal static IEnumerable<Component> ComponentsInChildren(GameObject go, Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Walk(go, g =>
			{
				if (!includeInactive && !g.activeInHierarchy) return;
				foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			});
			return found;
		}

		// ---- life cycle ----

		internal static void Refresh(GameObject go)
		{
			if (go.destroyed) return;
			Walk(go, g => { foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb); });
		}

		static void Refresh(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			GameObject go = mb.gameObjectValue;
			if (go.activeInHierarchy && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			bool active = go.activeInHierarchy;
			bool should = active && mb.enabledValue && !mb.destroyed;
			if (should && !mb.onEnabled)
			{
				mb.onEnabled = true;
				if (!mb.started) pendingStart.Add(mb);
				Call(mb, "OnEnable");
			}
			else if (!should && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
			if (!active) StopCoroutines(mb, null);
		}

		internal static Component AddComponent(GameObject go, Type type, bool wire, int depth = 0)
		{
			if (type == typeof(Transform)) return go.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (wire) Wiring.Wire(c, depth);
			if (c is MonoBehaviour mb) Refresh(mb);
			return c;
		}

		static void Attach(GameObject go, Component c)
		{
			c.gameObjectValue = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			else if (c is Animation || c is AudioSource) tickers.Add(c);
		}

		static readonly string[] frameMethodNames = { "FixedUpdate", "Update", "LateUpdate", "OnGUI" };
		static readonly Dictionary<Type, MethodInfo[]> frameMethods = new Dictionary<Type, MethodInfo[]>();

		static void CallEach(int index)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.destroyed || !mb.onEnabled || !mb.started) continue;
				if (mb.frameMethods == null)
				{
					Type t = mb.GetType();
					if (!frameMethods.TryGetValue(t, out mb.frameMethods))
						frameMethods[t] = mb.frameMethods = frameMethodNames.Select(n => FindMethod(t, n, 0)).ToArray();
				}
				if (mb.frameMethods[index] != null) Invoke(mb, mb.frameMethods[index], null);
			}
		}

		internal static void Step()
		{
			if (pendingLevel >= 0) { int level = pendingLevel; pendingLevel = -1; LoadLevelNow(level); }
			Input.Update();
			RunStarts();
			// FixedUpdate runs exactly once per step here, whereas Unity runs it zero or more
			// times a frame to keep pace with elapsed time.
			CallEach(0);
			stamp++;
			ResumeCoroutines(Coroutine.Phase.Fixed);
			CallEach(1);
			stamp++;
			ResumeCoroutines(Coroutine.Phase.Update);
			RunInvokes();
			tickers.RemoveAll(c => c.destroyed);
			Animation.AdvanceAll();
			AudioSource.AdvanceAll();
			CallEach(2);
			GUI.NewFrame();
			// OnGUI runs once per step, while Unity calls it several times a frame, for layout,
			// repaint and each input event.
			CallEach(3);
			stamp++;
			ResumeCoroutines(Coroutine.Phase.EndOfFrame);
			RunDestroyQueue();
			Time.Advance();
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				MonoBehaviour[] list = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in list)
					if (!mb.destroyed && mb.onEnabled && !mb.started) { mb.started = true; Call(mb, "Start"); }
			}
		}

		// ---- reflection calls ----

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(Members).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition);
			methods[key] = found;
			return found;
		}

		internal static object[] Arguments(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return null;
			Type pt = ps[0].ParameterType;
			if (value == null) return new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
			if (!pt.IsInstanceOfType(value) && value is IConvertible) value = Convert.ChangeType(value, pt);
			return new object[] { value };
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(mb, args);
				// Any called method returning IEnumerator becomes a coroutine here, Update
				// included, which Unity refuses to run as a coroutine.
				if (result is IEnumerator routine && mb.gameObjectValue != null) StartCoroutine(mb, routine, m.Name);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m != null) Invoke(mb, m, null);
		}

		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			int preferred = value == null ? 0 : 1;
			MethodInfo m = FindMethod(mb.GetType(), name, preferred) ?? FindMethod(mb.GetType(), name, 1 - preferred);
			if (m == null) return false;
			object[] args;
			try { args = Arguments(m, value); }
			catch (Exception) { Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": wrong argument type"); return true; }
			Invoke(mb, m, args);
			return true;
		}

		internal static void Broadcast(string name, object value)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.destroyed && mb.gameObjectValue.activeInHierarchy) CallMessage(mb, name, value);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (owner.destroyed || !owner.gameObjectValue.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			object yielded;
			try
			{
				if (!co.routine.MoveNext()) { Finish(co); return; }
				yielded = co.routine.Current;
			}
			catch (Exception e) { Debug.LogException(e); Finish(co); return; }
			if (co.done) return;
			co.stamp = stamp;
			co.phase = Coroutine.Phase.Update;
			co.resumeTime = 0;
			co.waitWWW = null;
			co.waitCoroutine = null;
			if (yielded is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
			else if (yielded is WaitForFixedUpdate) co.phase = Coroutine.Phase.Fixed;
			else if (yielded is WaitForEndOfFrame) co.phase = Coroutine.Phase.EndOfFrame;
			else if (yielded is WWW www) co.waitWWW = www;
			else if (yielded is Coroutine c) co.waitCoroutine = c;
			else if (yielded is IEnumerator nested) co.waitCoroutine = StartCoroutine(co.owner, nested, null);
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			foreach (Coroutine waiter in coroutines.ToArray())
				if (!waiter.done && waiter.waitCoroutine == co) Advance(waiter);
		}

		static void ResumeCoroutines(Coroutine.Phase phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.phase != phase || co.stamp >= stamp) continue;
				if (co.resumeTime > Time.time) continue;
				if (co.waitWWW != null && !co.waitWWW.isDone) continue;
				if (co.waitCoroutine != null && !co.waitCoroutine.done) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner && (name == null || co.methodName == name)) co.done = true;
		}

		// ---- Invoke ----

		internal static void Invoke(MonoBehaviour owner, string method, float time)
		{
			if (FindMethod(owner.GetType(), method, 0) == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called."); return; }
			invokes.Add(new InvokeCall { owner = owner, method = method, time = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeCall call in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToArray())
			{
				if (!invokes.Remove(call) || call.owner.destroyed) continue;
				Call(call.owner, call.method);
			}
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object target, float delay) { destroyQueue.Add(new Pending { target = target, time = Time.time + delay }); }

		static void RunDestroyQueue()
		{
			foreach (Pending p in destroyQueue.Where(p => p.time <= Time.time).ToArray())
			{
				destroyQueue.Remove(p);
				DestroyNow(p.target);
			}
		}

		static void DestroyNow(Object target)
		{
			if (target.destroyed) return;
			if (target is GameObject go)
			{
				List<GameObject> all = new List<GameObject>();
				Walk(go, all.Add);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
					{
						if (c is MonoBehaviour mb) Release(mb);
						c.destroyed = true;
					}
				foreach (GameObject g in all) g.destroyed = true;
				Transform parent = go.transform.parentValue;
				if (parent != null) parent.children.Remove(go.transform);
				go.transform.parentValue = null;
				gameObjects.RemoveAll(g => g.destroyed);
			}
			else if (target is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				if (c is MonoBehaviour mb)
				{
					if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
					Release(mb);
				}
				c.destroyed = true;
				c.gameObjectValue.components.Remove(c);
			}
			else target.destroyed = true;
		}

		static void Release(MonoBehaviour mb)
		{
			if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
			StopCoroutines(mb, null);
			CancelInvoke(mb, null);
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObjectValue;
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = placed ? position : source.transform.position;
			root.transform.localRotation = placed ? rotation : source.transform.rotation;
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform)) Wiring.CopyFields(from, (Component)pair.Value, map);
			root.isPrefab = false;
			Refresh(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.isPrefab = parent == null;
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			if (parent != null) { go.transform.parentValue = parent; parent.children.Add(go.transform); }
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)clone).enabledValue = b.enabledValue;
				Attach(go, clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObjectValue, go.transform, map);
			return go;
		}

		// ---- levels and application events ----

		internal static void LoadLevelNow(int index)
		{
			foreach (GameObject go in SceneObjects().Where(g => g.transform.parentValue == null && !g.dontDestroyOnLoad).ToArray()) DestroyNow(go);
			destroyQueue.RemoveAll(p => p.target.destroyed);
			loadedLevel = index;
			// Scene contents come only from StandIn.SceneBuilder, not from a scene file; with no
			// builder set, the new level stays empty.
			if (StandIn.SceneBuilder != null) StandIn.SceneBuilder(index, StandIn.SceneNames[index]);
			Broadcast("OnLevelWasLoaded", index);
		}

		internal static void Clear()
		{
			foreach (GameObject go in SceneObjects().Where(g => g.transform.parentValue == null).ToArray()) DestroyNow(go);
			gameObjects.Clear();
			behaviours.Clear();
			pendingStart.Clear();
			tickers.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			pendingLevel = -1;
			loadedLevel = -1;
		}
	}
}
