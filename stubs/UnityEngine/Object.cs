// Stands in for the Unity engine: objects, game objects in the scene and their components.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
	public string name;
	internal bool destroyed;
	
	/// <summary>
	/// False when null or destroyed, as the scripts' `if (instance)` expects.
	/// </summary>
	public static implicit operator bool (Object o) {
		return o != null && !o.destroyed;
	}
	
	/// <summary>
	/// A texture copies its pixels; a transform copies its whole hierarchy into the scene, with
	/// fields that pointed into the original pointing at the copies.
	/// </summary>
	public static Object Instantiate (Object original) {
		if (original is Texture2D texture)
			return texture.copy();
		Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
		GameObject copy = ((Transform) original).gameObject.copy(null, copies);
		foreach (Object o in copies.Values) {
			for (System.Type t = o.GetType(); t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (field.GetValue(o) is Object value && copies.TryGetValue(value, out Object mapped))
						field.SetValue(o, mapped);
				}
			}
		}
		if (copy.activeInHierarchy)
			Host.enable(copy);
		return copy.transform;
	}
	
	/// <summary>
	/// Only game objects are destroyed by the scripts; their children go with them.
	/// </summary>
	public static void Destroy (Object obj) {
		GameObject go = (GameObject) obj;
		go.destroyed = true;
		go.components.ForEach(c => c.destroyed = true);
		Host.scene.Remove(go);
		go.transform.children.ForEach(child => Destroy(child.gameObject));
	}
	
	public static void DontDestroyOnLoad (Object target) {
		((GameObject) target).keep = true;
	}
	
	public static T[] FindObjectsOfType<T> () where T : Object {
		return Host.activeObjects().SelectMany(go => go.components.OfType<T>()).ToArray();
	}
	
	internal Object cloneFields () {
		return (Object) MemberwiseClone();
	}
}

public sealed class GameObject : Object {
	public readonly Transform transform;
	internal readonly List<Component> components = new List<Component>();
	internal bool selfActive = true, awake, keep;
	
	/// <summary>
	/// A new object joins the scene.
	/// </summary>
	public GameObject (string name) {
		this.name = name;
		transform = AddComponent<Transform>();
		Host.scene.Add(this);
	}
	
	public bool activeSelf { get { return selfActive; } }
	
	internal bool activeInHierarchy {
		get { return selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
	}
	
	public void SetActive (bool value) {
		bool wasActive = activeInHierarchy;
		selfActive = value;
		if (!wasActive && activeInHierarchy && !Host.building)
			Host.enable(this);
	}
	
	public T AddComponent<T> () where T : Component, new() {
		T component = new T();
		component.name = name;
		component.gameObject = this;
		components.Add(component);
		return component;
	}
	
	public T GetComponent<T> () where T : Component {
		return components.OfType<T>().FirstOrDefault();
	}
	
	public T[] GetComponents<T> () where T : Component {
		return components.OfType<T>().ToArray();
	}
	
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public GUIText guiText { get { return GetComponent<GUIText>(); } }
	public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	
	/// <summary>
	/// Active scene objects only.
	/// </summary>
	public static GameObject Find (string name) {
		return Host.activeObjects().FirstOrDefault(go => go.name == name);
	}
	
	internal GameObject copy (Transform parent, Dictionary<Object, Object> copies) {
		GameObject go = new GameObject(name);
		copies[this] = go;
		copies[transform] = go.transform;
		go.selfActive = selfActive;
		go.transform.parent = parent;
		go.transform.localPosition = transform.localPosition;
		go.transform.localScale = transform.localScale;
		go.transform.rotation = transform.rotation;
		foreach (Component c in components.Where(c => c != transform)) {
			Component k = (Component) c.cloneFields();
			go.components.Add(k);
			copies[c] = k;
		}
		foreach (Transform child in transform.children)
			child.gameObject.copy(go.transform, copies);
		return go;
	}
}

public class Component : Object {
	public GameObject gameObject;
	
	public Transform transform { get { return gameObject.transform; } }
	public GUIText guiText { get { return GetComponent<GUIText>(); } }
	public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
	
	public T GetComponent<T> () where T : Component {
		return gameObject.GetComponent<T>();
	}
	
	public T[] GetComponents<T> () where T : Component {
		return gameObject.GetComponents<T>();
	}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool started;
	
	/// <summary>
	/// Calls the named method on game time, first after time seconds, then every repeatRate.
	/// </summary>
	public void InvokeRepeating (string methodName, float time, float repeatRate) {
		Host.invokes.Add(new Host.Invoke { target = this, method = methodName, next = Host.now + time, rate = repeatRate });
	}
	
	/// <summary>
	/// The scripts' one coroutine is a plain method, so it runs to its end at once.
	/// </summary>
	public void StartCoroutine (string methodName) {
		Host.send(this, methodName);
	}
}

/// <summary>
/// Position and scale follow the parent; rotation is kept but not applied to points.
/// </summary>
public class Transform : Component {
	public Vector3 localPosition;
	public Vector3 localScale = new Vector3(1, 1, 1);
	public Quaternion rotation = Quaternion.identity;
	internal readonly List<Transform> children = new List<Transform>();
	Transform parentTransform;
	
	/// <summary>
	/// Setting the parent keeps the local values.
	/// </summary>
	public Transform parent {
		get { return parentTransform; }
		set {
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}
	}
	
	internal Vector3 lossyScale {
		get {
			Vector3 s = parent == null ? new Vector3(1, 1, 1) : parent.lossyScale;
			return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
		}
	}
	
	public Vector3 position {
		get {
			if (parent == null)
				return localPosition;
			Vector3 o = parent.position, s = parent.lossyScale;
			return new Vector3(o.x + localPosition.x * s.x, o.y + localPosition.y * s.y, o.z + localPosition.z * s.z);
		}
		set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
	}
	
	public Vector3 InverseTransformPoint (Vector3 p) {
		Vector3 o = position, s = lossyScale;
		return new Vector3((p.x - o.x) / s.x, (p.y - o.y) / s.y, (p.z - o.z) / s.z);
	}
	
	public Transform FindChild (string name) {
		return children.FirstOrDefault(child => child.gameObject.name == name);
	}
}
