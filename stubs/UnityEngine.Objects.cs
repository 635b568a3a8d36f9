// Stand-in for UnityEngine (the host, Unity, which does not run here): objects, components and the
// built-in components that the game's files call. Nothing is drawn or heard: a renderer keeps its
// colour, an audio source remembers what it played, an animator the state it was told to play.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		// A component's name is its GameObject's, as in Unity.
		public string name
		{
			get { return this is Component c && c.gameObject != null ? c.gameObject.name : objectName; }
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else objectName = value; }
		}

		// A destroyed object equals null and is false, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// The object goes at once in this stub, unlike Unity, which destroys it only after the
		/// current Update loop.
		/// </summary>
		public static void Destroy(Object obj) { Host.DestroyNow(obj); }
		public static void Destroy(Object obj, float t) { Host.DestroyLater(obj, t); }

		/// <summary>
		/// Only components are searched, so asking for GameObject gives an empty array in this
		/// stub, unlike Unity, which returns the active GameObjects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (GameObject go in Host.objects)
				if (go.live && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t) found.Add(t);
			return found.ToArray();
		}

		/// <summary>
		/// Clones the object's GameObject with its children and components; references that point
		/// inside the original point at the clone's own objects. The clone is awakened at once.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = source.CloneTree(map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Object copy in map.Values)
				if (copy is Component c)
				{
					Remap(c, map);
					Host.pending.Add(c);
				}
			Host.AwakePending();
			return map[original];
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					if (value is Object o && map.ContainsKey(o))
						f.SetValue(c, map[o]);
					else if (value is Object[] array)
					{
						var copy = (Object[])array.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy[i] is Object e && map.ContainsKey(e)) copy[i] = map[e];
						f.SetValue(c, copy);
					}
				}
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal bool activeSelf = true, prefab;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public bool active { get { return activeSelf; } set { SetActive(value); } }
		/// <summary>
		/// Only the flag changes in this stub: no OnEnable or OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		// Live: in the scene, not destroyed and not kept as a prefab.
		internal bool live { get { return !destroyed && !prefab && (transform.parent == null || transform.parent.gameObject.live); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			// Awake waits for the next Host.Step in this stub, unlike Unity, which calls it inside
			// AddComponent when the object is active.
			Host.pending.Add(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.Find(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		internal GameObject CloneTree(Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component k = c.Copy();
					k.gameObject = copy;
					copy.components.Add(k);
					map[c] = k;
				}
			foreach (Transform child in transform.children)
			{
				Transform t = child.gameObject.CloneTree(map).transform;
				t.parentTransform = copy.transform;
				copy.transform.children.Add(t);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal virtual Component Copy()
		{
			var k = (Component)MemberwiseClone();
			k.awoken = k.started = false;
			return k;
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Quaternion localRot = Quaternion.identity;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Quaternion localRotation { get { return localRot; } set { localRot = value.normalized; } }

		// Setting the parent keeps the world position and rotation, as Unity does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			// The parent's localScale is not applied in this stub, unlike Unity, which scales the
			// local position by it.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRot : parent.rotation * localRot; }
			set { localRotation = parent == null ? value : parent.rotation.inverse * value.normalized; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		// Both in the object's own axes.
		public void Rotate(Vector3 eulers) { localRotation = localRot * Quaternion.Euler(eulers); }
		public void Translate(Vector3 translation) { position += rotation * translation; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Host.Schedule(this, methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.Schedule(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Host.CancelInvokes(this); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Host.Find(GetType(), methodName, 1);
			object arg = Convert.ChangeType(value, m.GetParameters()[0].ParameterType);
			return StartCoroutine((IEnumerator)m.Invoke(this, new[] { arg }));
		}

		public void StopAllCoroutines() { Host.StopRoutines(this); }
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double wakeTime;
		internal int wakeFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type) { this.type = type; }
	}

	/// <summary>Plain physics: AddForce is one step of Unity's 0.02 s, and the frame loop moves the body by its velocity. No gravity.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;

		public void AddForce(Vector3 force) { velocity += force * (0.02f / mass); }
	}

	/// <summary>A box of the given size around its object, unturned.</summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		// Each renderer has its own material, as Unity's renderer.material gives.
		internal override Component Copy()
		{
			var k = (Renderer)base.Copy();
			k.material = new Material { color = material.color };
			return k;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Font : Object { }

	public class AudioClip : Object { }

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color;
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public List<AudioClip> played = new List<AudioClip>();

		public void Play() { played.Add(clip); }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }

		internal override Component Copy()
		{
			var k = (AudioSource)base.Copy();
			k.played = new List<AudioClip>();
			return k;
		}
	}

	public class Animator : Behaviour
	{
		public string state;

		public void Play(string stateName) { state = stateName; }
	}

	/// <summary>The main camera looks along z; screen pixels are world x and y.</summary>
	public class Camera : Behaviour
	{
		public static readonly Camera main = new Camera();

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, -1000), Vector3.forward); }
	}
}
