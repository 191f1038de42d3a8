// Stand-in for the Unity engine, not Unity's code: the host's side, which registers scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Call
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Call> invokes = new List<Call>();
		internal static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static List<string> sceneNames = new List<string>();
		static List<Action> sceneBuilders = new List<Action>();
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		static HashSet<string> pressed = new HashSet<string>();
		static GameObject pointed;
		internal static float now;
		internal static int pendingLevel = -1;

		// what the last frame drew: each label's text or texture's name, with its rect
		public static List<KeyValuePair<string, Rect>> drawn = new List<KeyValuePair<string, Rect>>();

		// set by Application.Quit
		public static bool quit;

		// scenes are numbered in the order they are registered, from 0
		public static void registerScene(string name, Action build)
		{
			sceneNames.Add(name);
			sceneBuilders.Add(build);
		}

		public static void setPrefsFile(string path) { PlayerPrefs.file = path; }

		// an object kept out of the scene, to be instantiated
		public static GameObject prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isPrefab = true;
			return go;
		}

		// held down for the next frame: a button's name, a key's KeyCode name or an axis
		public static void press(string name) { pressed.Add(name); }

		public static void point(GameObject target)
		{
			if (pointed != null) sendTo(pointed, "OnMouseExit");
			pointed = target;
			if (pointed != null) sendTo(pointed, "OnMouseEnter");
		}

		public static void click()
		{
			if (pointed != null) sendTo(pointed, "OnMouseDown");
		}

		public static void runFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.timeSinceLevelLoad += deltaTime;
			now += deltaTime;
			Input.down = pressed;
			pressed = new HashSet<string>();

			List<MonoBehaviour> fresh;
			while ((fresh = behaviours().FindAll(b => !b.started)).Count > 0) {
				foreach (MonoBehaviour b in fresh) {
					b.started = true;
					sendTo(b, "Start");
				}
			}
			send("Update");

			foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in coroutines.ToArray())
				if (c.Key == null || !c.Value.MoveNext()) coroutines.Remove(c);
			Call call;
			while ((call = invokes.Find(i => i.due <= now)) != null) {
				invokes.Remove(call);
				if (call.owner != null) sendTo(call.owner, call.method);
			}

			moveAndTouch();

			drawn.Clear();
			send("OnGUI");

			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray()) {
				if (d.Value > now) continue;
				destroyQueue.Remove(d);
				if (d.Key != null) Object.Destroy(d.Key);
			}

			if (pendingLevel >= 0) loadLevel();
		}

		static void moveAndTouch()
		{
			foreach (Component c in components.ToArray()) {
				Rigidbody body = c as Rigidbody;
				if (body != null && body.gameObject.inScene) body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			}
			List<Collider> colliders = new List<Collider>();
			foreach (Component c in components)
				if (c is Collider && c.gameObject.inScene) colliders.Add((Collider)c);
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					Vector3 between = a.transform.position - b.transform.position;
					// Any two overlapping colliders get OnTriggerEnter here, each told of the
					// other, once until they part. Unity sends trigger messages only when a
					// trigger collider and a Rigidbody are involved, and it also sends
					// OnTriggerExit, which this host never does.
					if (between.n.Length() >= a.radius + b.radius) {
						touching.Remove(pair);
					} else if (touching.Add(pair)) {
						sendTo(a.gameObject, "OnTriggerEnter", b);
						sendTo(b.gameObject, "OnTriggerEnter", a);
					}
				}
			}
		}

		static void loadLevel()
		{
			// Every object is destroyed, while Unity keeps objects marked with DontDestroyOnLoad.
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			touching.Clear();
			pointed = null;
			Application.loadedLevel = pendingLevel;
			Time.timeSinceLevelLoad = 0f;
			pendingLevel = -1;
			sceneBuilders[Application.loadedLevel]();
		}

		static List<MonoBehaviour> behaviours()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (Component c in components)
				if (c is MonoBehaviour && c.gameObject.inScene) live.Add((MonoBehaviour)c);
			return live;
		}

		// a message by name to every live behaviour, as the engine sends them
		internal static void send(string message)
		{
			foreach (MonoBehaviour b in behaviours()) sendTo(b, message);
		}

		static void sendTo(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour) sendTo((MonoBehaviour)c, message, args);
		}

		static void sendTo(MonoBehaviour b, string message, params object[] args)
		{
			if (b == null) return;
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
		}
	}
}
