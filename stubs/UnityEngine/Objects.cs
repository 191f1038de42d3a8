// Stand-in for the Unity engine, not Unity's code: objects, components and the scene they live in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		public string name;
		internal bool destroyed;

		// a destroyed object compares equal to null
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// clones the whole tree and returns the clone's counterpart of original
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = cloneTree(source, null, map);
			foreach (Object o in map.Values) {
				if (o is Transform || !(o is Component)) continue;
				for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue(o) as Object;
						if ((object)value != null && map.ContainsKey(value)) f.SetValue(o, map[value]);
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return map[original];
		}

		static GameObject cloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.attach(parent);
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component k = c.clone();
				copy.addComponent(k);
				map[c] = k;
			}
			foreach (Transform child in source.transform.children.ToArray())
				cloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// With no delay the object is removed at once, mid-frame, while Unity holds any Destroy
		/// until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (t > 0f) Host.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Host.now + t));
			else obj.remove();
		}

		/// <summary>
		/// A destroyed component is only marked and stays in its object's list and in
		/// Host.components, while Unity takes it off the object.
		/// </summary>
		internal virtual void remove() { destroyed = true; }
	}

	public class GameObject : Object
	{
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool isPrefab;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			addComponent(transform);
			Host.objects.Add(this);
		}

		// in the scene unless it or a parent is kept out of it as a prefab
		internal bool inScene
		{
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.isPrefab) return false;
				return !destroyed;
			}
		}

		internal void addComponent(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (!(c is Transform)) Host.components.Add(c);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T) return (T)c;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			addComponent(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.objects)
				if (go.name == name && go.inScene) return go;
			return null;
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		internal override void remove()
		{
			foreach (Transform child in transform.children.ToArray()) child.gameObject.remove();
			transform.attach(null);
			foreach (Component c in components) {
				c.destroyed = true;
				Host.components.Remove(c);
			}
			destroyed = true;
			Host.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		internal virtual Component clone() { return (Component)MemberwiseClone(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.Call { owner = this, method = methodName, due = Host.now + time });
		}

		// runs to the first yield now, then one step a frame; yield return null waits a frame
		public void StartCoroutine(IEnumerator routine)
		{
			// Whatever a step yields, the routine waits one frame. In Unity a yielded
			// WaitForSeconds waits that long, and StartCoroutine returns a Coroutine rather than
			// nothing.
			if (routine.MoveNext()) Host.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : parent.rotation.inverse() * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : parent.rotation.inverse() * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// children keep where they stand in the world when they change parent
		public Transform parent
		{
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				attach(value);
				position = p;
				rotation = r;
			}
		}

		internal void attach(Transform newParent)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }

		public void Translate(Vector3 translation) { position = position + rotation * translation; }
	}
}
