// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, components).
// No renderer and no physics: Engine.cs runs the messages, coroutines and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name = string.Empty;
		internal bool destroyed, dying;

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) && IsNull(b) || (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override string ToString() { return name; }
		internal Object Clone() { return (Object)MemberwiseClone(); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object o) {
			if(!o) return;
			o.dying = true;
			Engine.destroys.Add(o);
		}
		public static void DestroyImmediate(Object o) { Engine.Remove(o); }
		public static void DontDestroyOnLoad(Object o) { } // one scene here
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Any non-GameObject argument throws in this stub, whereas Unity also instantiates a
			// component by copying its GameObject and returning the copied component.
			if(!(original is GameObject)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Engine.Copy((GameObject)original, position, rotation);
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal bool active = true, inScene;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { Engine.SetActive(this, value); }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(c => c); }
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}
		/// <summary>
		/// Only exact names match in this stub, whereas Unity also accepts a path with '/'
		/// separators.
		/// </summary>
		public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(g => g.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.Active().FirstOrDefault(g => g.tag == tag); }
	}

	public class Component : Object {
		internal GameObject owner;
		/// <summary>Throws once the component is destroyed, as in Unity.</summary>
		public GameObject gameObject {
			get { if(destroyed) throw new MissingReferenceException(GetType().Name + " has been destroyed"); return owner; }
			internal set { owner = value; }
		}
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		internal bool awoke, started;
		public bool enabled {
			get { return isEnabled; }
			set {
				if(isEnabled == value) return;
				isEnabled = value;
				if(awoke && gameObject.inScene && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) { Debug.Log(message); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component {
		/// <summary>
		/// Position is a plain field in this stub, so moving a parent leaves its children where
		/// they are, unlike Unity.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Transform parent {
			get { return parentTransform; }
			set {
				if((object)parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if((object)value != null) value.children.Add(this);
			}
		}
	}

	/// <summary>
	/// Nothing in this stub applies velocity to the position, unlike Unity's physics.
	/// </summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	/// <summary>Bounds of the given size around its transform.</summary>
	public class Renderer : Component {
		public Vector3 size = new Vector3(1, 1, 1);
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	/// <summary>An orthographic camera; main is the first active one tagged MainCamera.</summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public static Camera main {
			get { return Engine.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
		}
		/// <summary>
		/// This stub always maps as orthographic and ignores the camera's rotation, unlike Unity.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
			Vector3 at = transform.position;
			return new Vector3(at.x + (p.x / Screen.width * 2 - 1) * halfWidth, at.y + (p.y / Screen.height * 2 - 1) * halfHeight, at.z + p.z);
		}
	}

	public sealed class Coroutine { }
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class UnityException : Exception {
		public UnityException(string message) : base(message) { }
	}

	public class MissingReferenceException : Exception {
		public MissingReferenceException(string message) : base(message) { }
	}
}
