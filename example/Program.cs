// The start: plays the engine's part. Makes the project context, loads the menu, then reads one
// command a line from standard input and runs frames, passing on taps, keys and collisions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using com.syderex.Helper;
using com.syderex.utils;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LightMemory.Example
{
	public static class Program
	{
		public static void Main()
		{
			Scenes.Start();
			string line;
			while ((line = Console.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) {continue;}
				if (line == "quit") {break;}
				Console.WriteLine("> " + line);
				Console.WriteLine(Commands.Run(line));
			}
		}
	}

	public static class Commands
	{
		const string HELP = "commands: wait S | click NAME [N] | key KEY S | press NAME S | touch NAME [BY] | leave NAME [BY] | land NAME | show [NAME] | quit";

		/// <summary>Runs one command, at least one frame, and returns what it has to say.</summary>
		public static string Run(string line)
		{
			string[] words = line.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
			string arg = words.Length > 1 ? words[1] : null;
			try {
				switch (words[0]) {
				case "wait":
					Engine.RunSeconds(Seconds(arg));
					return "";
				case "click":
					return Click(arg, words.Length > 2 ? int.Parse(words[2]) : 1);
				case "key":
					var key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
					Input.SetKey(key, true);
					Engine.RunSeconds(Seconds(words[2]));
					Input.SetKey(key, false);
					return "";
				case "press":
					return Press(Find(arg), Seconds(words[2]));
				case "touch":
				case "leave":
					return Touch(Find(arg), words.Length > 2 ? Find(words[2]) : Find("Player"), words[0] == "touch");
				case "land":
					return Land(Find(arg));
				case "show":
					Engine.Frame();
					return arg == null ? Screen() : Describe(Find(arg));
				}
			} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException) {
				return "cannot: " + e.Message;
			}
			return HELP;
		}

		static float Seconds(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		#region Finding

		static bool NameIs(GameObject go, string name)
		{
			return go.name == name || go.name == name + "(Clone)";
		}

		/// <summary>The objects with a name, or at a path of names parent/child, active ones first.</summary>
		static List<GameObject> FindAll(string path)
		{
			string[] names = path.Split('/');
			IEnumerable<GameObject> found = Engine.LiveObjects().Where(g => NameIs(g, names[0]));
			foreach (string name in names.Skip(1)) {
				found = found.SelectMany(g => g.transform.Cast<Transform>().Select(t => t.gameObject).Where(c => NameIs(c, name))).ToList();
			}
			return found.OrderBy(g => g.activeInHierarchy ? 0 : 1).ToList();
		}

		public static GameObject Find(string path)
		{
			GameObject go = FindAll(path).FirstOrDefault();
			if (go == null) {throw new ArgumentException("no object " + path);}
			return go;
		}

		#endregion

		#region Input

		/// <summary>Taps the n-th active Button or Toggle named name, as a touch would.</summary>
		static string Click(string name, int n)
		{
			List<IPointerClickHandler> targets = FindAll(name).Where(g => g.activeInHierarchy)
				.SelectMany(g => g.GetComponents<IPointerClickHandler>()).ToList();
			if (targets.Count < n) {throw new ArgumentException("no active button " + name + " " + n);}
			targets[n - 1].OnPointerClick(new PointerEventData());
			Engine.Frame();
			return "";
		}

		/// <summary>A finger on the object: pointer down, mouse button 0 held for the time, pointer up.</summary>
		static string Press(GameObject go, float seconds)
		{
			foreach (var h in go.GetComponents<IPointerDownHandler>()) {h.OnPointerDown(new PointerEventData());}
			Input.SetMouseButton(0, true);
			Engine.RunSeconds(seconds);
			foreach (var h in go.GetComponents<IPointerUpHandler>()) {h.OnPointerUp(new PointerEventData());}
			Input.SetMouseButton(0, false);
			Engine.Frame();
			return "";
		}

		static bool Touchable(GameObject go)
		{
			return go.activeInHierarchy && (go.GetComponents<Collider>().Any(c => c.enabled) || go.GetComponents<Collider2D>().Any(c => c.enabled));
		}

		/// <summary>
		/// The messages the physics engine sends to both objects when they meet (enter, then stay)
		/// or part (exit); the 2D ones where a 2D collider takes part.
		/// </summary>
		static string Touch(GameObject target, GameObject by, bool meet)
		{
			if (!Touchable(target) || !Touchable(by)) {return "no contact: " + target.name + " has no active collider";}
			bool is2D = target.GetComponent<Collider2D>() != null;
			string suffix = is2D ? "2D" : "";
			object targetCollider = is2D ? (object)target.GetComponent<Collider2D>() : target.GetComponent<Collider>();
			object byCollider = is2D ? (object)by.GetComponent<Collider2D>() : by.GetComponent<Collider>();
			foreach (string message in meet ? new[] { "OnTriggerEnter", "OnTriggerStay" } : new[] { "OnTriggerExit" }) {
				target.SendMessage(message + suffix, byCollider, SendMessageOptions.DontRequireReceiver);
				by.SendMessage(message + suffix, targetCollider, SendMessageOptions.DontRequireReceiver);
			}
			Engine.Frame();
			return "";
		}

		/// <summary>The player's controller lands on the object from above at its next move.</summary>
		static string Land(GameObject target)
		{
			var player = Find("Player").GetComponent<CharacterController>();
			player.AddHit(new ControllerColliderHit {
				collider = target.GetComponent<Collider>(),
				moveDirection = new Vector3(0, -1, 0),
				normal = new Vector3(0, 1, 0)
			});
			Engine.Frame();
			return "";
		}

		#endregion

		#region Showing

		/// <summary>What a player would see: the open windows and dialogs, and each visible text.</summary>
		static string Screen()
		{
			var lines = new List<string>();
			lines.Add("windows: " + string.Join(", ", KMUIWindow.allWindows.Where(w => w.Value != null && w.Value.activeInHierarchy).Select(w => w.Key)));
			foreach (KMUIDialog dialog in Engine.LiveObjects().Select(g => g.GetComponent<KMUIDialog>()).Where(d => d != null && d.isActiveAndEnabled)) {
				lines.Add("dialog: " + dialog.txtMessage.text.Replace("\n", " "));
			}
			foreach (GameObject go in Engine.LiveObjects().Where(g => g.activeInHierarchy)) {
				var text = go.GetComponent<Text>();
				var tmp = go.GetComponent<TMP_Text>();
				string shown = text != null && text.enabled ? text.text : tmp != null && tmp.enabled ? tmp.text : null;
				if (!string.IsNullOrEmpty(shown)) {lines.Add("text " + (go.transform.parent == null ? "" : go.transform.parent.name + "/") + go.name + ": " + shown.Replace("\n", " "));}
			}
			return string.Join(Environment.NewLine, lines);
		}

		/// <summary>An object's state: active, position, its scripts' plain fields, its active children.</summary>
		static string Describe(GameObject go)
		{
			var lines = new List<string>();
			lines.Add(string.Format("{0}: {1}, position {2}, scale {3}, tag {4}", go.name, go.activeInHierarchy ? "active" : "inactive",
				go.transform.position, go.transform.localScale, go.tag));
			foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform))) {
				var fields = new List<string>();
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if (v != null && (v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Vector3 || v is Color)) {fields.Add(f.Name.Replace("<", "").Replace(">k__BackingField", "") + "=" + v);}
					}
				}
				bool disabled = c is Behaviour && !((Behaviour)c).enabled;
				lines.Add("  " + c.GetType().Name + (disabled ? " (disabled)" : "") + (fields.Count > 0 ? ": " + string.Join(" ", fields) : ""));
			}
			lines.Add("  children: " + string.Join(", ", go.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)));
			return string.Join(Environment.NewLine, lines);
		}

		#endregion
	}
}
