// Stand-in for UnityEngine (the host, Unity, which does not run here): the frame loop that Unity runs,
// and the engine's static services that the game's files call. The host's side (the example, a
// test) builds a scene from plain objects and calls Host.Step for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Builds the scene that Application.LoadLevel names; handed in by the host's side.</summary>
		public static Action<string> sceneBuilder;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> pending = new List<Component>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		static double clock;
		internal static string levelToLoad;

		class Invocation
		{
			public MonoBehaviour owner;
			public MethodInfo method;
			public double due;
			public float rate;
			public bool cancelled;
		}

		/// <summary>Keeps the object and its children out of the scene, as a prefab asset.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.prefab = true;
			return go;
		}

		/// <summary>Empties the scene and the schedules, and sets the clock back to 0.</summary>
		public static void Reset()
		{
			Clear();
			clock = 0;
			Time.time = 0;
			Time.frameCount = 0;
		}

		// A scene change: every object goes, with its invokes and coroutines; the clock runs on.
		static void Clear()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			pending.Clear();
			invokes.Clear();
			coroutines.Clear();
			doomed.Clear();
			overlaps.Clear();
			levelToLoad = null;
		}

		/// <summary>
		/// One frame: new objects are awakened, bodies move and contacts are sent, Start runs before
		/// a behaviour's first Update, then Update, due invokes, due coroutines and timed destroys.
		/// Input set for the frame is cleared after it; a level asked for is loaded last.
		/// </summary>
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			clock += deltaTime;
			Time.time = (float)clock;
			Time.frameCount++;
			AwakePending();
			Simulate(deltaTime);
			foreach (MonoBehaviour b in Behaviours())
				if (Runs(b) && !b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (MonoBehaviour b in Behaviours())
				if (Runs(b)) Send(b, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (var d in doomed.ToArray())
				if (d.Value <= clock + 1e-6)
				{
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
			Input.Clear();
			if (levelToLoad != null)
			{
				string level = levelToLoad;
				Clear();
				sceneBuilder?.Invoke(level);
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour b) list.Add(b);
			return list;
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.live && b.gameObject.activeInHierarchy;
		}

		internal static void AwakePending()
		{
			foreach (Component c in pending.ToArray())
			{
				GameObject go = c.gameObject;
				if (c.destroyed || !go.live)
					pending.Remove(c);
				else if (go.activeInHierarchy)
				{
					pending.Remove(c);
					c.awoken = true;
					Send(c, "Awake");
				}
			}
		}

		/// <summary>Finds a method by name and number of parameters, private ones and inherited ones included.</summary>
		internal static MethodInfo Find(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			if (!methods.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length == parameters)
						{
							found = m;
							break;
						}
				methods[key] = found;
			}
			return found;
		}

		static void Send(Component c, string message, params object[] args)
		{
			if (c is MonoBehaviour && !c.destroyed)
				Find(c.GetType(), message, args.Length)?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Schedule(MonoBehaviour owner, string methodName, float time, float rate)
		{
			MethodInfo m = Find(owner.GetType(), methodName, 0);
			if (m == null)
				Debug.Log("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
			else
				invokes.Add(new Invocation { owner = owner, method = m, due = clock + time, rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour owner)
		{
			foreach (Invocation i in invokes)
				if (ReferenceEquals(i.owner, owner)) i.cancelled = true;
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
				while (!i.cancelled && !i.owner.destroyed && i.due <= clock + 1e-6)
				{
					if (i.rate > 0) i.due += i.rate;
					else i.cancelled = true;
					i.method.Invoke(i.owner, BindingFlags.DoNotWrapExceptions, null, null, null);
				}
			invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);
		}

		/// <summary>Runs the routine up to its first yield now; it resumes on a later frame.</summary>
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopRoutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, owner)) co.done = true;
		}

		static void Advance(Coroutine co)
		{
			if (!co.routine.MoveNext())
			{
				co.done = true;
				return;
			}
			co.wakeFrame = Time.frameCount + 1;
			co.wakeTime = co.routine.Current is WaitForSeconds w ? clock + w.seconds : 0;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner.destroyed)
					co.done = true;
				else if (!co.done && Time.frameCount >= co.wakeFrame && clock + 1e-6 >= co.wakeTime)
					Advance(co);
			coroutines.RemoveAll(co => co.done);
		}

		internal static void DestroyLater(Object obj, float t)
		{
			doomed.Add(new KeyValuePair<Object, double>(obj, clock + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				go.transform.parentTransform?.children.Remove(go.transform);
				foreach (Component c in go.components) c.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
		}

		/// <summary>Moves bodies by their velocity, then sends a contact to both objects of each pair of boxes that begins to overlap.</summary>
		static void Simulate(float deltaTime)
		{
			foreach (GameObject go in objects)
				if (go.live && go.activeInHierarchy && go.GetComponent<Rigidbody>() is Rigidbody r)
					go.transform.position += r.velocity * deltaTime;
			Collider[] colliders = Object.FindObjectsOfType<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
					now.Add((a, b));
					if (overlaps.Contains((a, b)) || a.destroyed || b.destroyed) continue;
					if (a.isTrigger || b.isTrigger)
					{
						SendAll(a.gameObject, "OnTriggerEnter", b);
						SendAll(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						SendAll(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
						SendAll(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			overlaps = now;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 d = a.transform.position - b.transform.position, s = a.size + b.size;
			return Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
		}

		static void SendAll(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray()) Send(c, message, arg);
		}
	}

	public static class Physics
	{
		/// <summary>The nearest box on the ray, within the distance, on a layer of the mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			float best = maxDistance;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
				Vector3 p = c.transform.position;
				float near = 0, far = float.PositiveInfinity;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { p.x - c.size.x / 2, p.y - c.size.y / 2, p.z - c.size.z / 2 }, hi = { p.x + c.size.x / 2, p.y + c.size.y / 2, p.z + c.size.z / 2 };
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (d[i] == 0)
					{
						if (o[i] < lo[i] || o[i] > hi[i]) near = float.PositiveInfinity;
						continue;
					}
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near <= best)
				{
					best = near;
					hitInfo = new RaycastHit { collider = c };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static class Time
	{
		public static float deltaTime, time;
		public static int frameCount;
	}

	/// <summary>Touches and the mouse, set by the host's side before a frame; all but the mouse position are cleared after it.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool[] mouseButton = new bool[3], mouseButtonDown = new bool[3], mouseButtonUp = new bool[3];

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButton(int button) { return mouseButton[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseButtonDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseButtonUp[button]; }

		internal static void Clear()
		{
			touches = new Touch[0];
			mouseButton = new bool[3];
			mouseButtonDown = new bool[3];
			mouseButtonUp = new bool[3];
		}
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public static class Application
	{
		/// <summary>Answered from this machine's own network interfaces.</summary>
		public static NetworkReachability internetReachability
		{
			get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		/// <summary>The scene changes at the end of the frame, through Host.sceneBuilder.</summary>
		public static void LoadLevel(string name) { Host.levelToLoad = name; }
	}

	/// <summary>The game's log lines go to the standard error, apart from the host's own output.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>Nothing is drawn here: the gizmos only keep their colour.</summary>
	public static class Gizmos
	{
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius) { }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static void SetInt(string key, int value) { ints[key] = value; }
		public static int GetInt(string key) { return ints.TryGetValue(key, out int v) ? v : 0; }
		public static void DeleteAll() { ints.Clear(); }
	}
}
