using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part at the player's side: reads a command, runs frames, delivers clicks, taps,
/// drags, tilt and keys as Unity's event system would, and draws the scene as plain text (show).
/// Game time moves only inside a command.
/// </summary>
public class Player
{
	GameObject dragged;

	/// <summary>Registers the scenes, loads the lobby and runs its first frame, as the game starts.</summary>
	public Player()
	{
		Scenes.Register();
		Engine.Load(Scenes.Lobby);
		Engine.Frame();
	}

	/// <summary>Runs one command and returns what it shows; the game's own log goes to the console.</summary>
	public string Do(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		if (dragged != null) Release();
		try
		{
			switch (w[0])
			{
				case "wait": Engine.Run(Number(w[1])); return "";
				case "show": return Show();
				case "click": return Click(Find(Rest(w, 1)));
				case "tap": return Tap(Number(w[1]), Number(w[2]));
				case "toggle": return Toggle(Find(Rest(w, 1, 1)), w[w.Length - 1] == "on");
				case "slide":
					Find(Rest(w, 1, 1)).GetComponent<Slider>().value = Number(w[w.Length - 1]);
					return Frame("");
				case "drag": return Drag(Find(Rest(w, 1, 1)), Number(w[w.Length - 1]));
				case "tilt":
					Input.gyro.rotationRateUnbiased = new Vector3(Number(w[1]), Number(w[2]), 0);
					return "";
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
					return Frame("");
				default: return "unknown command: " + w[0];
			}
		}
		catch (NotFound e) { return "nothing is called " + e.Message; }
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
		{
			return "can't do that: " + line.Trim();
		}
	}

	class NotFound : Exception { public NotFound(string name) : base(name) { } }

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static string Rest(string[] w, int from, int dropLast = 0) { return string.Join(" ", w.Skip(from).Take(w.Length - from - dropLast)); }

	static string Frame(string said)
	{
		Engine.Frame();
		return said;
	}

	// ---- finding objects by name or path end ----

	/// <summary>Each active object with its path: names, with [n] where siblings share a name.</summary>
	static IEnumerable<(GameObject go, List<string> path)> Walk()
	{
		var stack = new Stack<(GameObject, List<string>)>();
		foreach (GameObject root in Engine.SceneRoots().Reverse()) stack.Push((root, new List<string> { root.name }));
		while (stack.Count > 0)
		{
			var (go, path) = stack.Pop();
			if (!go.activeInHierarchy) continue;
			yield return (go, path);
			var children = go.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
			for (int i = children.Count - 1; i >= 0; i--)
				stack.Push((children[i], path.Append(Label(children, i)).ToList()));
		}
	}

	static string Label(List<GameObject> siblings, int i)
	{
		string name = siblings[i].name;
		var same = siblings.Where(s => s.name == name).ToList();
		return same.Count > 1 ? name + "[" + same.IndexOf(siblings[i]) + "]" : name;
	}

	static GameObject Find(string spec)
	{
		string[] want = spec.Split('/');
		foreach (var (go, path) in Walk())
		{
			if (path.Count < want.Length) continue;
			bool match = true;
			for (int i = 0; i < want.Length && match; i++)
			{
				string have = path[path.Count - want.Length + i];
				match = have == want[i] || have.EndsWith("]") && have.Substring(0, have.LastIndexOf('[')) == want[i];
			}
			if (match) return go;
		}
		throw new NotFound(spec);
	}

	// ---- input ----

	/// <summary>Goes to the nearest object, itself or a parent, that takes clicks.</summary>
	static string Click(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			var handlers = t.gameObject.GetComponents<IPointerClickHandler>();
			if (handlers.Length == 0) continue;
			foreach (IPointerClickHandler h in handlers) h.OnPointerClick(new PointerEventData());
			return Frame("");
		}
		return Frame(go.name + " takes no click");
	}

	static string Tap(float x, float y)
	{
		var ray = new Ray(new Vector3(x, y, -1000), Vector3.forward);
		if (!Physics.Raycast(ray, out RaycastHit hit)) return Frame("nothing there");
		return Click(hit.collider.gameObject);
	}

	static string Toggle(GameObject go, bool on)
	{
		var toggle = go.GetComponent<Toggle>();
		if (!toggle.interactable) return go.name + " takes no input";
		toggle.isOn = on;
		return Frame("");
	}

	/// <summary>Begins a drag on the nearest draggable object and moves by dx; the finger stays down until the next command.</summary>
	string Drag(GameObject go, float dx)
	{
		while (go.GetComponent<IDragHandler>() == null && go.transform.parent != null) go = go.transform.parent.gameObject;
		var data = new PointerEventData { delta = new Vector2(dx, 0) };
		foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
		foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
		dragged = go;
		Input.anyKey = true;
		return Frame("");
	}

	void Release()
	{
		foreach (IEndDragHandler h in dragged.GetComponents<IEndDragHandler>()) h.OnEndDrag(new PointerEventData());
		dragged = null;
		Input.anyKey = false;
	}

	// ---- the plain renderer ----

	/// <summary>Every active object that shows something, indented by depth; leaf children on their parent's line.</summary>
	public static string Show()
	{
		var text = new StringBuilder();
		foreach (GameObject root in Engine.SceneRoots())
			foreach (string line in Render(root, root.name, 0)) text.AppendLine(line);
		return text.ToString();
	}

	static List<string> Render(GameObject go, string label, int depth)
	{
		var lines = new List<string>();
		if (!go.activeInHierarchy) return lines;
		var (own, at) = Parts(go);
		// A part of a thing (a card, a button) goes on its line; a plain container lists its children.
		bool thing = go.GetComponents<Component>().Length > 1;
		var children = go.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
		for (int i = 0; i < children.Count; i++)
		{
			GameObject child = children[i];
			if (!child.activeInHierarchy) continue;
			bool leaf = child.transform.Cast<Transform>().All(t => !t.gameObject.activeInHierarchy);
			var (parts, childAt) = Parts(child);
			if (leaf && parts.Length > 0 && (thing || childAt == null))
			{
				own += "  " + Label(children, i) + ":" + parts;
				at = at ?? childAt;
			}
			else lines.AddRange(Render(child, Label(children, i), depth + 1));
		}
		if (at != null) own += " at " + (Vector2)at.Value;
		if (own.Length > 0 || lines.Count > 0) lines.Insert(0, new string(' ', depth * 2) + label + own);
		return lines;
	}

	static (string, Vector3?) Parts(GameObject go)
	{
		var s = new StringBuilder();
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Text t && t.text.Length > 0) s.Append(" \"" + t.text + "\"");
			else if (c is Image i && (i.sprite != null || i.fillAmount < 1))
				s.Append(" " + (i.sprite != null ? i.sprite.name : "image") + (i.fillAmount < 1 ? " fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
			else if (c is SpriteRenderer r && r.sprite != null && r.color.a > 0) s.Append(" " + r.sprite.name);
			else if (c is Toggle g) s.Append(g.isOn ? " on" : " off").Append(g.interactable ? "" : " locked");
			else if (c is Slider sl) s.Append(" slider " + sl.value.ToString(CultureInfo.InvariantCulture));
			else if (c is Button) s.Append(" button");
			else if (c is AudioSource a && a.isPlaying && a.clip != null) s.Append(" playing " + a.clip.name);
			else if (c is BoxCollider box && box.enabled) s.Append(" cell");
			else if (c is ScrollRect scroll) s.Append(" content x " + scroll.content.localPosition.x.ToString("0", CultureInfo.InvariantCulture));
		}
		bool placed = s.Length > 0 && (go.GetComponent<SpriteRenderer>() != null || go.GetComponent<BoxCollider>() != null);
		return (s.ToString(), placed ? go.transform.position : (Vector3?)null);
	}
}
