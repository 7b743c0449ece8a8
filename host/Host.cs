// The player: starts the stand-in engine at a scene, holds the scene and prefab tables (tables/*.txt) and carries out
// the commands that stand for the touch screen, the animation events and the inspector wiring of a phone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public class Host {
	static Dictionary<FieldInfo, object> statics;
	GameObject pressed;

	// A new start of the game: empty engine, the save folder and the seed given, the game's static fields as at first load.
	public Host(string dataPath = null, int seed = 0) {
		if (dataPath != null) Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Engine.Reset(seed);
		if (!Engine.Assemblies.Contains(typeof(Parameter).Assembly)) Engine.Assemblies.Insert(0, typeof(Parameter).Assembly);
		LoadTables();
		ResetStatics();
		TouchScreenKeyboard.last = null;
		UIButton.current = null;
	}

	// GameParameter reads Parameter once, as in one run of the app; GameScore's round totals start anew.
	static void ResetStatics() {
		if (statics == null) {
			statics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(Parameter).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && t != typeof(GameParameter) && t != typeof(GameScore))) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsLiteral && !f.IsInitOnly) statics[f] = f.GetValue(null);
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> kv in statics) kv.Key.SetValue(null, kv.Value);
		typeof(GameScore).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Activator.CreateInstance(typeof(GameScore), true));
	}

	// Reads every table: "[scene NAME]" or "[prefab PATH]" opens a table (or goes on with one opened in another file), then lines
	// "path: Component Component(field=value; field=@resource) #Tag -inactive pos=x,y,z scale=x,y,z".
	static void LoadTables() {
		Engine.Scenes.Clear();
		Engine.Prefabs.Clear();
		Assembly a = typeof(Host).Assembly;
		foreach (string res in a.GetManifestResourceNames().Where(n => n.StartsWith("tables/")).OrderBy(n => n)) {
			using StreamReader reader = new StreamReader(a.GetManifestResourceStream(res));
			List<Blueprint> table = null;
			string line;
			while ((line = reader.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("//")) continue;
				Match head = Regex.Match(line, @"^\[(scene|prefab) (.+)\]$");
				if (head.Success) {
					Dictionary<string, List<Blueprint>> tables = head.Groups[1].Value == "scene" ? Engine.Scenes : Engine.Prefabs;
					if (!tables.TryGetValue(head.Groups[2].Value, out table)) tables[head.Groups[2].Value] = table = new List<Blueprint>();
					continue;
				}
				int colon = line.IndexOf(':');
				Blueprint b = new Blueprint { path = line.Substring(0, colon).Trim() };
				foreach (Match m in Regex.Matches(line.Substring(colon + 1), @"#(\S+)|-inactive|(pos|scale)=(\S+)|(\w+)(?:\(([^)]*)\))?")) {
					if (m.Groups[1].Success) b.tag = m.Groups[1].Value;
					else if (m.Value == "-inactive") b.active = false;
					else if (m.Groups[2].Value == "pos") b.position = Engine.ParseVector(m.Groups[3].Value);
					else if (m.Groups[2].Value == "scale") b.scale = Engine.ParseVector(m.Groups[3].Value);
					else {
						Dictionary<string, string> fields = new Dictionary<string, string>();
						foreach (string f in m.Groups[5].Value.Split(';', StringSplitOptions.RemoveEmptyEntries)) {
							fields[f.Substring(0, f.IndexOf('=')).Trim()] = f.Substring(f.IndexOf('=') + 1).Trim();
						}
						b.components.Add(new KeyValuePair<string, Dictionary<string, string>>(m.Groups[4].Value, fields));
					}
				}
				table.Add(b);
			}
		}
	}

	public void Start(string scene = "co_logo") {
		Engine.Build(scene, false);
	}

	public void Wait(float seconds) {
		for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++) Engine.Frame();
	}

	// The object at PATH in the scene, active ones first; never made up.
	public static GameObject Find(string path) {
		bool rooted = path.StartsWith("/");
		string[] parts = path.Trim('/').Split('/');
		return Engine.objects.Where(o => !o.destroyed && Engine.Matches(o, parts, rooted)).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
	}

	// Runs METHOD on the nearest component that has it, up from the object, else anywhere in the scene.
	static bool CallUp(GameObject go, string method, object arg = null) {
		for (Transform t = go.transform; t != null; t = t.parent) {
			foreach (Component c in t.gameObject.GetComponents<Component>()) {
				if (Engine.Method(c.GetType(), method) != null) return Engine.Send(c, method, arg);
			}
		}
		foreach (Component c in Engine.components.ToArray()) {
			if (!c.destroyed && c.gameObject.activeInHierarchy && Engine.Method(c.GetType(), method) != null) return Engine.Send(c, method, arg);
		}
		return false;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// One command line (a path with spaces goes in quotes); returns false for quit.
	public bool Run(string line) {
		string[] w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		string rest = line.Trim().Substring(w[0].Length).Trim();
		GameObject go;
		switch (w[0]) {
		case "wait": Wait(Number(w[1])); break;
		case "touch":
		case "move":
			Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
			Input.SetMouse(true);
			Engine.Frame();
			break;
		case "release":
			Input.SetMouse(false);
			if (pressed) pressed.SendMessage("OnPress", false);
			pressed = null;
			Engine.Frame();
			break;
		case "click":
			if ((go = Target(w[1])) == null) break;
			Collider col = go.GetComponents<Collider>().FirstOrDefault();
			UIButton button = go.GetComponents<UIButton>().FirstOrDefault();
			if (!go.activeInHierarchy || col != null && !col.enabled || button != null && !button.enabled) { Engine.Print("ignored: " + w[1]); break; }
			UIButton.current = button;
			if (UIButton.current != null) EventDelegate.Execute(UIButton.current.onClick);
			go.SendMessage("OnClick");
			if (w.Length > 2 && !CallUp(go, w[2])) Engine.Print("no method " + w[2]);
			Engine.Frame();
			break;
		case "press":
			if ((go = Target(w[1])) == null) break;
			if (go.GetComponents<Collider>().Any(c => !c.enabled)) { Engine.Print("ignored: " + w[1]); break; }
			pressed = go;
			go.SendMessage("OnPress", true);
			Engine.Frame();
			break;
		case "dblclick":
			if ((go = Target(w[1])) == null) break;
			go.SendMessage("OnDoubleClick");
			Engine.Frame();
			break;
		case "event":
			if ((go = Target(w[1])) == null) break;
			if (!CallUp(go, w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null)) Engine.Print("no method " + w[2]);
			Engine.Frame();
			break;
		case "trigger":
		case "untrigger":
			GameObject other = Target(w[2]);
			if ((go = Target(w[1])) == null || other == null) break;
			Collider hit = other.GetComponents<Collider>().FirstOrDefault() ?? other.AddComponent<BoxCollider>();
			go.SendMessage(w[0] == "trigger" ? "OnTriggerEnter" : "OnTriggerExit", hit);
			Engine.Frame();
			break;
		case "key":
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
			Engine.Frame();
			break;
		case "type":
			if (TouchScreenKeyboard.last == null) { Engine.Print("no keyboard"); break; }
			TouchScreenKeyboard.last.text = rest;
			TouchScreenKeyboard.last.done = true;
			Engine.Frame();
			break;
		case "load":
			Engine.Build(w[1], false);
			break;
		case "show":
			foreach (GameObject root in w.Length > 1 ? new[] { Target(w[1]) }.Where(g => g != null) : Engine.objects.Where(o => !o.destroyed && o.transform.parent == null && o.activeInHierarchy).ToArray()) {
				Show(root, "");
			}
			break;
		case "save":
			FileManager.Result r = SaveManager.Instance.Read(w[1]);
			Engine.Print("save " + w[1] + ": " + (r.code == FileManager.CODE.SUCCESS ? r.value[2] : r.code.ToString().ToLower()));
			break;
		case "quit": return false;
		default: Engine.Print("unknown command: " + w[0]); break;
		}
		return true;
	}

	static GameObject Target(string path) {
		GameObject go = Find(path);
		if (go == null) Engine.Print("no object " + path);
		return go;
	}

	// The active objects under go, one a line, with their components and widget state.
	static void Show(GameObject go, string indent) {
		if (!go.activeInHierarchy) return;
		List<string> parts = new List<string>();
		foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform))) {
			string s = c.GetType().Name;
			if (c is UILabel l) s += " \"" + l.text + "\"";
			if (c is UISprite sp) s += " [" + sp.spriteName + "]";
			if (c is Behaviour b && !b.enabled || c is Collider cl && !cl.enabled) s += " (off)";
			parts.Add(s);
		}
		Engine.Print(indent + go.name + (parts.Count > 0 ? ": " + string.Join(", ", parts) : ""));
		foreach (Transform t in go.transform.children.ToArray()) {
			if (!t.destroyed) Show(t.gameObject, indent + "  ");
		}
	}
}
