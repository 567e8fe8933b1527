// Stand-in for Unity (UnityEngine): objects, components and transforms, with only the members
// that the Gems scripts and the player call. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = "";
		// A component's name is its object's.
		public string name
		{
			get => this is Component c ? c.gameObject.name : objectName;
			set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
		}
		internal bool destroyed;

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original is Component c)
			{
				GameObject copy = (GameObject)Instantiate(c.gameObject, position, rotation);
				return copy.components[c.gameObject.components.IndexOf(c)];
			}
			GameObject clone = ((GameObject)original).Copy(null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.name = original.name + "(Clone)";
			if (!Host.building) clone.AwakeAll();
			return clone;
		}

		public static void Destroy(Object obj)
		{
			// Only game objects are removed; a component passed here is ignored, whereas Unity
			// destroys that component alone.
			if (obj is GameObject go) Host.toDestroy.Add(go);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		private bool activeSelf = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Host.scene.Add(this);
		}

		private GameObject() { }

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		public GUIText guiText => GetComponent<GUIText>();
		public GUITexture guiTexture => GetComponent<GUITexture>();

		public bool active { get => activeSelf; set => SetActive(value); }
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity. An object that becomes active only
		/// gets Awake for scripts not yet woken.
		/// </summary>
		public void SetActive(bool value)
		{
			bool wasAwake = activeInHierarchy;
			activeSelf = value;
			if (!wasAwake && activeInHierarchy && !Host.building) AwakeAll();
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy && !Host.building && Host.scene.Contains(this)) mb.Awaken();
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Component[] GetComponentsInChildren(Type type)
		{
			var found = new List<Component>();
			if (activeInHierarchy) found.AddRange(components.Where(type.IsInstanceOfType));
			foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren(type));
			return found.ToArray();
		}

		public static GameObject Find(string name) => Host.Live().FirstOrDefault(go => go.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(go => go.tag == tag);

		internal GameObject Copy(Transform parent)
		{
			var copy = new GameObject { name = name, tag = tag, activeSelf = activeSelf };
			foreach (Component c in components)
			{
				Component cc = c.Clone();
				cc.gameObject = copy;
				copy.components.Add(cc);
			}
			copy.transform.children.Clear();
			copy.transform.parentTransform = parent;
			parent?.children.Add(copy.transform);
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
			Host.scene.Add(copy);
			return copy;
		}

		internal void AwakeAll()
		{
			if (!activeInHierarchy) return;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList()) mb.Awaken();
			foreach (Transform child in transform.children.ToList()) child.gameObject.AwakeAll();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => gameObject.audio;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public ParticleEmitter particleEmitter => gameObject.particleEmitter;
		public GUIText guiText => gameObject.guiText;
		public GUITexture guiTexture => gameObject.guiTexture;

		public Component GetComponent(string type) => gameObject.GetComponent(type);

		internal virtual Component Clone() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Awaken()
		{
			if (awoken) return;
			awoken = true;
			Host.Send(this, "Awake");
		}

		internal override Component Clone()
		{
			var c = (MonoBehaviour)base.Clone();
			c.awoken = c.started = false;
			return c;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = this };
			Host.Step(co);
			if (!co.done) Host.coroutines.Add(co);
			return co;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waitingFor;
		internal float resumeAt;
		internal int steppedFrame = -1;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		/// <summary>
		/// The same field as rotation. A transform keeps only world position and rotation, so
		/// moving or turning a parent leaves its children in place, unlike Unity, where children
		/// follow their parent.
		/// </summary>
		public Quaternion localRotation { get => rotation; set => rotation = value; }
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;
		public int childCount => children.Count;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void DetachChildren()
		{
			foreach (Transform child in children) child.parentTransform = null;
			children.Clear();
		}

		internal override Component Clone()
		{
			var t = (Transform)base.Clone();
			t.children = new List<Transform>();
			return t;
		}
	}
}
