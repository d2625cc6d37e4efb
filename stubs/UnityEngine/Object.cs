// Stand-in for the game engine (not the engine itself): objects, components and the scene hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (Alive(obj)) Engine.DestroyNow(obj); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original is GameObject ? (GameObject)(Object)original : ((Component)(Object)original).gameObject;
			GameObject clone = GameObject.CloneTree(source, null);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.AwakeTree();
			if (original is GameObject) return (T)(Object)clone;
			int index = source.components.IndexOf((Component)(Object)original);
			return (T)(Object)clone.components[index];
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		private bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			isPrefab = Engine.creatingPrefab;
			Engine.Register(this);
			AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool inScene { get { return !isPrefab && !destroyed; } }

		public void SetActive(bool value)
		{
			active = value;
			if (value) AwakeTree();
		}

		// Awake for the components of this tree that are active in the scene and not yet awake.
		internal void AwakeTree()
		{
			if (!activeInHierarchy || isPrefab || Engine.building) return;
			foreach (Component c in components.ToArray()) Engine.AwakeComponent(c);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.AwakeTree();
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (components.Count > 1) Engine.AwakeComponentIfActive(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() { return components.Where(Alive).OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.Where(Alive).FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.Where(Alive).OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			CollectChildren(this, list);
			return list.ToArray();
		}
		private static void CollectChildren<T>(GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children) CollectChildren(child.gameObject, list);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && Alive(mb)) Engine.Invoke(mb, methodName, value == null ? new object[0] : new object[] { value });
			}
		}

		public static GameObject Find(string path)
		{
			return Engine.FindAll(path).FirstOrDefault(g => g.activeInHierarchy);
		}

		internal bool MatchesPath(string[] parts, bool anchored)
		{
			if (parts.Length == 0) return false;
			Transform t = transform;
			for (int i = parts.Length - 1; i >= 0; i--) {
				if (t == null || t.gameObject.name != parts[i]) return false;
				t = t.parent;
			}
			return !anchored || t == null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		// Copies this object and its children with their components; fields pointing into the tree are pointed at the copies.
		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			bool root = map == null;
			if (root) map = new Dictionary<Object, Object>();
			bool wasPrefab = Engine.creatingPrefab;
			Engine.creatingPrefab = false;
			GameObject clone = new GameObject(source.name);
			Engine.creatingPrefab = wasPrefab;
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.active = source.active;
			clone.components.Clear();
			map[source] = clone;
			foreach (Component c in source.components) {
				Component copy = c.CloneFor(clone);
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToArray()) {
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.SetParent(clone.transform, false);
			}
			if (root) {
				foreach (Object copy in map.Values.ToArray()) {
					if (copy is Component) RemapFields((Component)copy, map);
				}
			}
			return clone;
		}

		private static void RemapFields(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					Object o = v as Object;
					if (o != null && map.ContainsKey(o)) f.SetValue(c, map[o]);
				}
			}
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectRef;
		internal bool awoken, started;
		public GameObject gameObject { get { return gameObjectRef; } internal set { gameObjectRef = value; } }
		public Transform transform { get { return gameObjectRef.transform; } }
		public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }
		public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }
		public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return gameObjectRef.GetComponentInParent<T>(); }

		internal virtual Component CloneFor(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObjectRef = owner;
			copy.awoken = false;
			copy.started = false;
			copy.destroyed = false;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 position
		{
			// The world position applies the parents' scales but not their rotations; Unity
			// applies both.
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(localPosition, parentTransform.lossyScale); }
			set { localPosition = parentTransform == null ? value : Div(value - parentTransform.position, parentTransform.lossyScale); }
		}
		/// <summary>
		/// The world rotation is the local one, with no parent rotation applied; Unity combines it
		/// with the parents' rotations.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(localScale, parentTransform.lossyScale); } }

		private static Vector3 Div(Vector3 a, Vector3 s) { return new Vector3(s.x == 0 ? a.x : a.x / s.x, s.y == 0 ? a.y : a.y / s.y, s.z == 0 ? a.z : a.z / s.z); }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			// Only the world position is kept; Unity keeps the world rotation and scale as well.
			if (worldPositionStays) position = world;
		}

		/// <summary>
		/// The angles are added to the local Euler angles and relativeTo is ignored; Unity composes
		/// the rotations and honours Space.World.
		/// </summary>
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Vector3 e = localRotation.eulerAngles + eulers;
			localRotation = Quaternion.Euler(e.x, e.y, e.z);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/').Where(p => p.Length > 0)) {
				t = t.children.FirstOrDefault(c => Alive(c) && c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		internal override Component CloneFor(GameObject owner)
		{
			Transform copy = (Transform)base.CloneFor(owner);
			copy.parentTransform = null;
			copy.children = new List<Transform>();
			return copy;
		}
	}

	public class RectTransform : Transform { }
}
