// Stand-in for Unity's GameObject: name, tag, active flag, components, and the lookups (under a placeholder, a name that no object
// holds and none held before is made as a blank placeholder; names ending in "(Clone)" never are).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public sealed class GameObject : Object {
		string objName;
		internal List<Component> parts = new List<Component>();
		internal bool self = true, kept, asset, placeholder;
		internal HashSet<string> childNames = new HashSet<string>();
		Transform trans;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, false) { }
		internal GameObject(string name, bool asset, bool placeholder) {
			this.asset = asset;
			this.placeholder = placeholder;
			trans = new Transform();
			trans.owner = this;
			trans.awoken = true;
			parts.Add(trans);
			this.name = name;
			if (!asset) { Engine.objects.Add(this); Engine.components.Add(trans); }
		}

		public override string name {
			get { return objName; }
			set {
				objName = value;
				if (!asset) Engine.names.Add(value);
				trans?.parentTransform?.gameObject.childNames.Add(value);
			}
		}
		public string tag { get; set; } = "Untagged";
		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !asset && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (was != activeInHierarchy) Engine.Activate(this, value);
		}
		public void SetActiveRecursively(bool value) {
			foreach (Transform t in trans.children.ToArray()) t.gameObject.SetActiveRecursively(value);
			SetActive(value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			Component c = Attach(type);
			if (placeholder) Engine.Fill(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}
		internal Component Attach(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			parts.Add(c);
			if (!asset) Engine.components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return GetComponent(Engine.TypeNamed(type)); }
		public Component GetComponent(Type type) {
			if (type == null) return null;
			Component found = parts.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
			if (found == null && placeholder && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)) found = AddComponent(type);
			return found;
		}
		public T[] GetComponents<T>() { return parts.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() {
			foreach (GameObject go in Engine.Subtree(this)) {
				T c = go.parts.Where(p => !p.destroyed).OfType<T>().FirstOrDefault();
				if (c != null && go.activeInHierarchy) return c;
			}
			// When no active object in the subtree has one, this falls back to this object's own
			// component even while the object is inactive, unlike Unity, which returns a component
			// only from an active object.
			return GetComponent<T>();
		}

		// Calls the method on every component that has it (the SendMessage of Unity).
		public void SendMessage(string method, object arg = null) {
			if (!activeInHierarchy) return;
			foreach (Component c in parts.ToArray()) {
				if (!c.destroyed) Engine.Send(c, method, arg);
			}
		}

		public static GameObject Find(string path) {
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects) {
				if (!go.destroyed && go.activeInHierarchy && Engine.Matches(go, parts, rooted)) return go;
			}
			string last = parts[parts.Length - 1];
			if (last.EndsWith("(Clone)")) return null;
			if (parts.Length == 1) {
				return Engine.names.Contains(last) ? null : new GameObject(last, false, true);
			}
			GameObject parent = Find((rooted ? "/" : "") + string.Join("/", parts.Take(parts.Length - 1)));
			Transform child = parent?.transform.Find(last);
			return child != null && child.gameObject.activeInHierarchy ? child.gameObject : null;
		}
		public static GameObject FindGameObjectWithTag(string tag) {
			// No tag list is kept, so an unknown tag gives null here and any tag can be set,
			// unlike Unity, which throws for a tag that is not defined.
			return Engine.objects.FirstOrDefault(go => !go.destroyed && go.activeInHierarchy && go.tag == tag);
		}
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public void SetParent(Transform p, bool worldPositionStays = true) {
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			if (p != null) { p.children.Add(this); p.gameObject.childNames.Add(gameObject.name); }
			if (worldPositionStays) {
				Vector3 s = ParentScale;
				localScale = new Vector3(s.x == 0 ? 0 : scale.x / s.x, s.y == 0 ? 0 : scale.y / s.y, s.z == 0 ? 0 : scale.z / s.z);
				position = pos;
				rotation = rot;
			}
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count(c => !c.destroyed); } }
		public Transform GetChild(int index) { return children.Where(c => !c.destroyed).ElementAt(index); }

		Vector3 ParentScale { get { return parentTransform == null ? Vector3.one : Vector3.Scale(parentTransform.ParentScale, parentTransform.localScale); } }
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : parentTransform.rotation.inverse * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return Vector3.Scale(ParentScale, localScale); } }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 s = lossyScale, v = rotation.inverse * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}
		public Matrix4x4 worldToLocalMatrix {
			get { Vector3 s = lossyScale; return new Matrix4x4 { rotation = rotation.inverse, scale = new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z) }; }
		}
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public void Rotate(Vector3 e) { Rotate(e.x, e.y, e.z); }

		public Transform FindChild(string path) { return Find(path); }
		public Transform Find(string path) {
			Transform at = this;
			foreach (string part in path.Split('/')) {
				Transform next = at.children.FirstOrDefault(c => !c.destroyed && c.gameObject.name == part);
				if (next == null) {
					GameObject go = at.gameObject;
					if (!go.placeholder || part.EndsWith("(Clone)") || go.childNames.Contains(part)) return null;
					next = new GameObject(part, go.asset, true).transform;
					next.SetParent(at, false);
				}
				at = next;
			}
			return at;
		}
	}
}
