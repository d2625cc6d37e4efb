// The example host: reads typed commands, loads the scenes, runs frames and feeds input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Each call to Execute turns one text line into engine actions. HostError, missing-argument,
/// number-format and argument failures are printed through Engine.Print, and any other exception
/// propagates out of Execute.
/// </summary>
public class Host
{
	/// <summary>
	/// Scenes are registered before the first command so that a "load" line can name them, and
	/// commands are read until standard input ends and ReadLine returns null.
	/// </summary>
	public static void Main(string[] args)
	{
		Scenes.Register();
		Host host = new Host();
		string line;
		while ((line = Console.ReadLine()) != null) host.Execute(line);
	}

	public void Execute(string line)
	{
		// Words are split at spaces; a name with spaces, such as "Main Camera", goes in double quotes.
		string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
		// Blank lines and lines whose first word starts with # are skipped, so a command script
		// can carry its own comments.
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		try {
			// Each case reads its arguments by fixed position, so too few words raise
			// IndexOutOfRangeException and are reported as missing arguments; for example "frames"
			// alone fails on words[1].
			switch (words[0]) {
			case "load": Engine.LoadScene(words[1]); break;
			case "frames": Engine.Frames(int.Parse(words[1])); break;
			case "seconds": Engine.Seconds(Number(words[1])); break;
			case "click": Click(words[1]); break;
			// "call" passes every word after the method name as a separate argument, while "set"
			// and "type" rejoin the remaining words with single spaces, so an unquoted value with
			// spaces still arrives as one string.
			case "call": Call(words[1], words[2], words[3], words.Skip(4).ToArray()); break;
			case "set": Set(words[1], words[2], words[3], string.Join(" ", words.Skip(4))); break;
			case "get": Get(words[1], words[2], words[3]); break;
			case "type": Type(words[1], string.Join(" ", words.Skip(2))); break;
			// The frame count after the key name is optional and defaults to 1.
			case "key": Key(words[1], words.Length > 2 ? int.Parse(words[2]) : 1); break;
			case "mouse": Mouse(words[1], Number(words[2]), Number(words[3])); break;
			default: Say("unknown command: " + words[0]); break;
			}
		} catch (HostError e) {
			Say(e.Message);
		} catch (IndexOutOfRangeException) {
			Say("missing arguments: " + line);
		} catch (FormatException) {
			Say("bad number: " + line);
		} catch (ArgumentException) {
			// Enum.Parse given a name the enum lacks is one source of this ArgumentException.
			Say("bad argument: " + line);
		}
	}

	/// <summary>
	/// Its message is printed on its own, without the command line, so it has to say what failed.
	/// </summary>
	private class HostError : Exception
	{
		public HostError(string message) : base(message) { }
	}

	private static void Say(string text) { Engine.Print(text); }

	/// <summary>
	/// The invariant culture keeps '.' as the decimal separator whatever the machine's locale.
	/// </summary>
	private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	// PATH as GameObject.Find reads it, inactive objects included; PATH[n] picks the n-th match from 0.
	public static GameObject Find(string path)
	{
		// For "Button[2]" the last '[' sits at index 6, the substring from 7 with length 9 - 6 - 2
		// = 1 reads "2", and the path becomes "Button"; text that is not a number between the
		// brackets raises FormatException.
		int index = 0;
		if (path.EndsWith("]") && path.Contains("[")) {
			int open = path.LastIndexOf('[');
			index = int.Parse(path.Substring(open + 1, path.Length - open - 2));
			path = path.Substring(0, open);
		}
		GameObject[] found = Engine.FindAll(path);
		// Zero matches, or an index at or past the match count, both give "not found".
		if (index >= found.Length) throw new HostError("not found: " + path);
		return found[index];
	}

	/// <summary>
	/// The component is matched by the exact short name of its runtime type, and the first match in
	/// component order wins; the word "GameObject" returns the object itself.
	/// </summary>
	private static object Target(string path, string component)
	{
		GameObject go = Find(path);
		if (component == "GameObject") return go;
		Component c = go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == component);
		if (c == null) throw new HostError("no " + component + " on " + path);
		return c;
	}

	private void Click(string path)
	{
		GameObject go = Find(path);
		Button button = go.GetComponent<Button>();
		if (button == null) throw new HostError("no button: " + path);
		// The click goes through only when the object is active in the hierarchy and the button is
		// enabled and interactable; "refused" tells this case apart from "no button".
		if (!go.activeInHierarchy || !button.enabled || !button.IsInteractable()) throw new HostError("refused: " + path);
		// The button is selected before its handlers run, so they can read it as the current
		// selection; when no EventSystem exists, this step is skipped.
		if (EventSystem.current) EventSystem.current.SetSelectedGameObject(go);
		Guard("click " + path, () => button.onClick.Invoke());
	}

	/// <summary>
	/// Exceptions from game code go to Engine.ReportException with a label instead of reaching
	/// Execute's catches, so an ArgumentException thrown inside the game is not misreported as a
	/// bad argument.
	/// </summary>
	private static void Guard(string where, Action action)
	{
		try {
			action();
		} catch (Exception e) {
			Engine.ReportException(where, e);
		}
	}

	private void Call(string path, string component, string method, string[] args)
	{
		object target = Target(path, component);
		// The first method with the right name wins if it takes at least as many parameters as
		// there are arguments and every extra parameter is optional; with one argument, Foo(int a,
		// bool b = true) matches and Foo(int a, int b) does not.
		MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length >= args.Length && x.GetParameters().Skip(args.Length).All(p => p.HasDefaultValue));
		if (m == null) throw new HostError("no method " + component + "." + method + " taking " + args.Length + " arguments");
		ParameterInfo[] ps = m.GetParameters();
		// Arguments are converted before Guard, so text that cannot be read is reported by
		// Execute's catches and not as a game exception.
		object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
		Guard("call " + component + "." + method, () => {
			object result = m.Invoke(target, values);
			// An IEnumerator result is started as a coroutine on the target, so calling a
			// coroutine method runs it instead of only creating the iterator.
			if (result is System.Collections.IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((System.Collections.IEnumerator)result);
		});
	}

	private void Set(string path, string component, string member, string value)
	{
		object target = Target(path, component);
		// Fields come first, public or private; only when none matches is a public property tried.
		// Only the property setter goes through Guard, since it runs game code.
		FieldInfo f = target.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (f != null) {
			f.SetValue(target, Convert(value, f.FieldType));
			return;
		}
		PropertyInfo p = target.GetType().GetProperty(member);
		if (p == null || !p.CanWrite) throw new HostError("no member " + component + "." + member);
		Guard("set " + component + "." + member, () => p.SetValue(target, Convert(value, p.PropertyType)));
	}

	private void Get(string path, string component, string member)
	{
		object target = Target(path, component);
		FieldInfo f = target.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		// The property lookup happens only when no field has the name, so a field hides a property
		// of the same name.
		PropertyInfo p = f == null ? target.GetType().GetProperty(member) : null;
		if (f == null && p == null) throw new HostError("no member " + component + "." + member);
		object value = f != null ? f.GetValue(target) : p.GetValue(target);
		Say(path + " " + component + "." + member + " = " + Show(value));
	}

	/// <summary>
	/// Show prints floats with up to three decimals (1.23456 prints "1.235", 2 prints "2") and
	/// vectors as comma-joined components, the same form Convert reads back for "set" and "call".
	/// </summary>
	public static string Show(object value)
	{
		if (value is float) return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
		if (value is Vector3) {
			Vector3 v = (Vector3)value;
			return Show(v.x) + "," + Show(v.y) + "," + Show(v.z);
		}
		if (value is Vector2) {
			Vector2 v = (Vector2)value;
			return Show(v.x) + "," + Show(v.y);
		}
		// A destroyed Unity object tests false while its reference is still non-null, so it is
		// shown as "null" like a real null.
		if (value is UnityEngine.Object && !(UnityEngine.Object)value) return "null";
		return value == null ? "null" : value.ToString();
	}

	private static object Convert(string text, System.Type type)
	{
		if (type == typeof(string)) return text;
		if (type == typeof(bool)) return bool.Parse(text);
		if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
		if (type == typeof(float)) return Number(text);
		// "1,2" becomes Vector3(1, 2, 0); for a Vector2 parameter the cast drops z, and a third
		// number is read only for Vector3.
		if (type == typeof(Vector3) || type == typeof(Vector2)) {
			float[] n = text.Split(',').Select(Number).ToArray();
			Vector3 v = new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
			return type == typeof(Vector3) ? (object)v : (Vector2)v;
		}
		// Enum names are matched without regard to case.
		if (type.IsEnum) return Enum.Parse(type, text, true);
		// A GameObject parameter is given as a path and resolved by Find, so the [n] index works
		// here too.
		if (typeof(GameObject).IsAssignableFrom(type)) return Find(text);
		throw new HostError("cannot read a " + type.Name + " from " + text);
	}

	private void Type(string path, string text)
	{
		// The text is assigned first and onEndEdit then fires with the same string, so listeners
		// see the field and the event agree.
		InputField field = Find(path).GetComponent<InputField>();
		if (field == null) throw new HostError("no input field: " + path);
		field.text = text;
		Guard("type " + path, () => field.onEndEdit.Invoke(text));
	}

	private void Key(string name, int frames)
	{
		// The key stays down for the given number of frames and is released afterwards; "key Space
		// 3" means down, three frames, then up.
		KeyCode key = Input.KeyFromName(name);
		Engine.KeyDown(key);
		Engine.Frames(frames);
		Engine.KeyUp(key);
	}

	private void Mouse(string action, float x, float y)
	{
		Vector3 world = new Vector3(x, y, 0);
		if (action == "down") Engine.MouseDown(world);
		else if (action == "move") Engine.MouseMove(world);
		else if (action == "up") Engine.MouseUp(world);
		else throw new HostError("mouse down|move|up X Y");
		// One frame runs after each mouse action, so the game handles the event before the next
		// command arrives.
		Engine.Frame();
	}
}
