/*
 * The engine's own part of the stand-in: the scene's objects, the frame loop and scene loading.
 * Unity calls a script's messages by name (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
 * OnDisable, OnDestroy, OnApplicationPause); so does this. A frame advances Time, runs Start for
 * new scripts, one fixed step, Update, due Invoke calls and coroutines, LateUpdate, the
 * end-of-frame coroutines, then the destroys and the scene load asked for during the frame. Run
 * ends at Application.Quit by writing PlayerPrefs, as Unity does when the game quits.
 * Scenes are not written: the player registers, for each scene name, the setup that builds it.
 * An exception in a message or coroutine is logged and the loop goes on, as in Unity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		sealed class Invocation
		{
			public MonoBehaviour target;
			public string methodName;
			public float time;
			public float repeatRate;
		}

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> sceneSetups = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static string pendingLevel;
		static bool pendingAdditive;
		static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		static bool quitRequested;

		public static int FrameCount { get; private set; }

		public static bool QuitRequested
		{
			get { return quitRequested; }
		}

		// The setup that builds the scene of this name when Application.LoadLevel asks for it.
		public static void RegisterScene(string name, Action setup)
		{
			sceneSetups[name] = setup;
		}

		// Runs frames until Application.Quit or the given count; returns how many ran.
		public static int Run(int frames)
		{
			int ran = 0;
			while (ran < frames && !quitRequested)
			{
				RunFrame();
				ran++;
			}
			// Unity writes PlayerPrefs when the game quits.
			if (quitRequested)
				PlayerPrefs.Save();
			return ran;
		}

		public static void RunFrame()
		{
			FrameCount++;
			Time.Advance();
			foreach (Component c in Behaviours())
				StartIfNeeded(c);
			// Exactly one FixedUpdate and one physics step run per frame, unlike Unity, which runs
			// them once for each fixed timestep that has elapsed. That can be zero or several
			// times in a frame.
			foreach (Component c in Behaviours())
				CallIfRunning(c, "FixedUpdate");
			foreach (Rigidbody2D body in ActiveComponents<Rigidbody2D>())
				body.FixedStep(Time.fixedDeltaTime);
			foreach (Component c in Behaviours())
			{
				StartIfNeeded(c);
				CallIfRunning(c, "Update");
			}
			RunInvocations();
			StepCoroutines(false);
			foreach (Component c in Behaviours())
				CallIfRunning(c, "LateUpdate");
			StepCoroutines(true);
			ProcessDestroys();
			ProcessLevelLoad();
		}

		// Clears the scene and all running work: a fresh engine for the next test or run.
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			scene.Clear();
			coroutines.Clear();
			invocations.Clear();
			destroyQueue.Clear();
			pendingLoads.Clear();
			pendingLevel = null;
			quitRequested = false;
			FrameCount = 0;
			Time.Reset();
			Application.loadedLevelName = "";
		}

		internal static void Quit()
		{
			quitRequested = true;
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return scene.Where(g => !g.destroyed).ToArray();
		}

		static IEnumerable<Component> Behaviours()
		{
			return SceneObjects().SelectMany(g => g.components.ToArray()).Where(c => c is MonoBehaviour).ToArray();
		}

		static IEnumerable<T> ActiveComponents<T>() where T : Component
		{
			return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		static bool IsRunning(Component c)
		{
			return !c.destroyed && c.owner != null && !c.owner.destroyed && c.owner.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
		}

		static void StartIfNeeded(Component c)
		{
			if (c.awoken && !c.started && IsRunning(c))
			{
				c.started = true;
				Call(c, "Start", null);
			}
		}

		static void CallIfRunning(Component c, string message)
		{
			if (c.started && IsRunning(c))
				Call(c, message, null);
		}

		internal static void Register(GameObject go)
		{
			scene.Add(go);
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null)
					return t;
			}
			return null;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
			methodCache[key] = found;
			return found;
		}

		// Calls the named message on one component; false when it has no such method.
		internal static bool Call(Object c, string name, object value)
		{
			if (!(c is MonoBehaviour) && !(c is ScriptableObject))
				return false;
			MethodInfo method = FindMethod(c.GetType(), name);
			if (method == null)
				return false;
			try
			{
				object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
				object result = method.Invoke(c, args);
				if (result is IEnumerator routine && c is MonoBehaviour mb)
					StartCoroutine(mb, routine, name);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		// SendMessage: every enabled-or-not script on an active object gets it, as in Unity.
		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			if (!go.activeInHierarchy)
				return false;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed)
					received |= Call(c, name, value);
			return received;
		}

		internal static void SendLifecycle(Component c, string name)
		{
			Call(c, name, null);
		}

		internal static void Awaken(Component c)
		{
			if (c.awoken)
				return;
			c.awoken = true;
			Call(c, "Awake", null);
			if (!c.destroyed && c.owner.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
				Call(c, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				GameObject child = t.gameObject;
				if (!ActiveBelow(child.transform, go.transform))
					continue;
				foreach (Component c in child.components.ToArray())
				{
					if (nowActive)
					{
						if (!c.awoken)
							Awaken(c);
						else if (!(c is Behaviour b) || b.enabled)
							Call(c, "OnEnable", null);
					}
					else
					{
						if (c.awoken && (!(c is Behaviour b) || b.enabled))
							Call(c, "OnDisable", null);
						if (c is MonoBehaviour mb)
							StopCoroutines(mb, r => true);
					}
				}
			}
		}

		// Whether the object and each parent below the root are active themselves, i.e. whether it
		// is active in the hierarchy while the root is (before it was switched off, or now that it
		// is on).
		static bool ActiveBelow(Transform t, Transform root)
		{
			for (; t != root; t = t.parent)
				if (!t.gameObject.activeSelf)
					return false;
			return true;
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray())
				if (entry.Value <= Time.time)
				{
					destroyQueue.Remove(entry);
					DestroyNow(entry.Key);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			// Destroying a Transform here destroys its whole game object, unlike Unity, which
			// refuses and logs an error.
			if (component is Transform)
				go = component.owner;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					DestroyComponent(c);
				go.transform.Detach();
				go.destroyed = true;
				scene.Remove(go);
			}
			else if (component != null)
			{
				DestroyComponent(component);
				if (component.owner != null)
					component.owner.components.Remove(component);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			if (c.awoken && c.owner != null && c.owner.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
				Call(c, "OnDisable", null);
			if (c.awoken)
				Call(c, "OnDestroy", null);
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, r => true);
				CancelInvokes(mb, null);
			}
		}

		internal static void LoadLevel(string name, bool additive, AsyncOperation operation)
		{
			pendingLevel = name;
			pendingAdditive = additive;
			if (operation != null)
				pendingLoads.Add(operation);
		}

		static void ProcessLevelLoad()
		{
			if (pendingLevel == null)
				return;
			string name = pendingLevel;
			pendingLevel = null;
			if (!pendingAdditive)
			{
				foreach (GameObject go in SceneObjects().ToArray())
					if (go.transform.parent == null && !go.keepOnLoad)
						DestroyNow(go);
				Application.loadedLevelName = name;
				Time.LevelLoaded();
			}
			Debug.Log("Loaded scene " + name);
			Action setup;
			if (sceneSetups.TryGetValue(name, out setup))
				setup();
			else
				Debug.LogWarning("Scene " + name + " has no setup registered");
			foreach (AsyncOperation op in pendingLoads.ToArray())
				op.finished = true;
			pendingLoads.Clear();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			if (routine == null)
			{
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && match(c))
				{
					c.done = true;
					coroutines.Remove(c);
				}
		}

		static void Step(Coroutine c)
		{
			c.lastStepFrame = FrameCount;
			try
			{
				if (!c.routine.MoveNext())
				{
					Finish(c);
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Finish(c);
				return;
			}
			object wait = c.routine.Current;
			if (wait is WaitForSeconds seconds)
				c.resumeAt = Time.time + seconds.seconds;
			else if (wait is IEnumerator nested)
				wait = StartCoroutine(c.owner, nested, null);
			c.waitingOn = wait;
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object wait = c.waitingOn;
			if (wait is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || c.lastStepFrame == FrameCount)
				return false;
			if (wait is WaitForSeconds)
				return Time.time >= c.resumeAt;
			if (wait is Coroutine nested)
				return nested.done;
			if (wait is AsyncOperation op)
				return op.isDone;
			if (wait is WWW www)
				return www.isDone;
			return true;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Ready(c, endOfFrame))
					Step(c);
		}

		internal static void AddInvoke(MonoBehaviour target, string methodName, float time, float repeatRate)
		{
			invocations.Add(new Invocation { target = target, methodName = methodName, time = Time.time + time, repeatRate = repeatRate });
		}

		internal static void CancelInvokes(MonoBehaviour target, string methodName)
		{
			invocations.RemoveAll(i => i.target == (object)target && (methodName == null || i.methodName == methodName));
		}

		internal static bool IsInvoking(MonoBehaviour target, string methodName)
		{
			return invocations.Any(i => i.target == (object)target && i.methodName == methodName);
		}

		static void RunInvocations()
		{
			foreach (Invocation i in invocations.ToArray())
			{
				if (i.time > Time.time || !invocations.Contains(i))
					continue;
				if (i.repeatRate >= 0f)
					i.time += Mathf.Max(i.repeatRate, Time.deltaTime);
				else
					invocations.Remove(i);
				if (i.target == null)
					invocations.Remove(i);
				else
					Call(i.target, i.methodName, null);
			}
		}

		// Sends OnApplicationPause to every script, as the device does when the app is sent away.
		public static void Pause(bool paused)
		{
			foreach (Component c in Behaviours())
				if (IsRunning(c))
					Call(c, "OnApplicationPause", paused);
		}

		/// <summary>
		/// The parent argument is not used here, and the clone stays at the root of the scene.
		/// Unity's Instantiate with a parent puts the clone under that parent.
		/// </summary>
		internal static Object Clone(Object original, Transform parent)
		{
			if (original is GameObject go)
				return CloneHierarchy(go, null, null);
			if (original is Component c)
				return CloneHierarchy(c.owner, c, null);
			Object copy = (Object)CopyValue(original, new Dictionary<object, object>(), 0, true);
			copy.NewInstanceId();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		internal static Object Clone(Object original, Transform parent, Vector3 position, Quaternion rotation)
		{
			Object clone = Clone(original, parent);
			Transform t = clone is GameObject g ? g.transform : (clone as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		static Object CloneHierarchy(GameObject source, Component wanted, Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject root = Build(source, map);
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform))
					CopyFields(from, (Component)pair.Value, map);
			root.name = source.name + "(Clone)";
			foreach (GameObject go in map.Values.OfType<GameObject>())
				Register(go);
			if (root.activeInHierarchy)
				foreach (Transform t in root.GetComponentsInChildren<Transform>(false))
					foreach (Component c in t.gameObject.components.ToArray())
						Awaken(c);
			return wanted == null ? root : (Object)map[wanted];
		}

		static GameObject Build(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, true);
			go.isAsset = false;
			go.layer = source.layer;
			go.tag = source.tag;
			if (!source.activeSelf)
				go.SetActive(false);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.owner = go;
				if (c is Behaviour b && !b.enabled)
					((Behaviour)copy).enabled = false;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = Build(child.gameObject, map);
				childCopy.transform.SetParent(go.transform, false);
			}
			return go;
		}

		// Unity copies what it serializes: public and [SerializeField] fields of the game's scripts,
		// and the engine's own component state.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly)
						continue;
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, 0, false));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth, bool force)
		{
			if (value == null || value is string || value.GetType().IsValueType || value is Delegate)
				return value;
			object mapped;
			if (map.TryGetValue(value, out mapped))
				return mapped;
			if (value is Object && !force)
				return value;
			if (depth > 8)
				return value;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1, false), i);
				return copy;
			}
			Type type = value.GetType();
			if (value is IList list && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(CopyValue(item, map, depth + 1, false));
				return copy;
			}
			if (!force && !type.IsDefined(typeof(SerializableAttribute), false))
				return value;
			object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			map[value] = clone;
			for (Type t = type; t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1, false));
			return clone;
		}
	}
}
