// The stand-in's own player, not a Unity API: the frame loop that calls the components' messages
// and resumes their coroutines, and what a person does with the phone (tap a button, press a key,
// read the top screen). The example and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Player
	{
		public const float frameTime = 1 / 30f;
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Action> later = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static int frameCount { get; private set; }

		internal static void Call(MonoBehaviour b, string message)
		{
			MethodInfo m;
			if (!messages.TryGetValue((b.GetType(), message), out m))
			{
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[(b.GetType(), message)] = m;
			}
			// Like Unity, a Start that returns IEnumerator runs as a coroutine.
			if (m != null) Guard(() => { if (m.Invoke(b, null) is IEnumerator routine) Start(b, routine); });
		}

		// Like Unity, an exception in a callback is logged and the frame goes on.
		static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogError((e is TargetInvocationException ? e.InnerException : e).ToString()); }
		}

		// A service's answer arrives on the next frame.
		internal static void Later(Action action) { later.Add(action); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more = false;
				Guard(() => more = top.MoveNext());
				if (!more) { c.stack.Pop(); continue; }
				if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitingFor = top.Current;
				c.yieldedFrame = frameCount;
				WaitForSeconds w = top.Current as WaitForSeconds;
				c.resumeAt = w != null ? Time.time + w.seconds : 0;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		static bool Ready(Coroutine c)
		{
			if (c.yieldedFrame >= frameCount) return false;
			if (c.waitingFor is AsyncOperation op) return op.isDone;
			if (c.waitingFor is Coroutine inner) return inner.done;
			return Time.time >= c.resumeAt - 0.0001f;
		}

		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = frameTime;
			Time.time += frameTime;
			List<Action> due = later.ToList();
			later.Clear();
			due.ForEach(Guard);
			List<MonoBehaviour> live = behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in live.Where(behaviours.Contains))
				Call(b, "Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!behaviours.Contains(c.owner)) coroutines.Remove(c);
				else if (Ready(c)) Step(c);
			}
			Input.down.Clear();
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 0.0001f; t += frameTime) Frame();
		}

		public static void PressKey(KeyCode key)
		{
			Input.down.Add(key);
			Frame();
		}

		// Destroys every object, as when the app is closed, so that a new game starts clean.
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
				Object.Destroy(go);
			coroutines.Clear();
			later.Clear();
			Input.down.Clear();
			Time.time = 0;
		}

		// The last active panel under the Canvas.
		public static GameObject TopScreen()
		{
			GameObject canvas = objects.FirstOrDefault(o => o.GetComponent<Canvas>() != null);
			return canvas == null ? null : canvas.transform.children.LastOrDefault(c => c.gameObject.activeSelf)?.gameObject;
		}

		static IEnumerable<Transform> Shown(Transform t)
		{
			return t.children.Where(c => c.gameObject.activeSelf).SelectMany(c => new[] { c }.Concat(Shown(c)));
		}

		public static List<Button> Buttons()
		{
			GameObject top = TopScreen();
			return top == null ? new List<Button>() : Shown(top.transform).Select(t => t.GetComponent<Button>()).Where(b => b != null).ToList();
		}

		public static string Label(Button button)
		{
			string texts = string.Join(" ", Shown(button.transform).Select(t => t.GetComponent<Text>()).Where(t => t != null).Select(t => t.text));
			return texts.Length > 0 ? texts : button.name;
		}

		// The texts of the top screen that are not a button's label.
		public static List<string> Texts()
		{
			GameObject top = TopScreen();
			if (top == null) return new List<string>();
			HashSet<Transform> labels = new HashSet<Transform>(Buttons().SelectMany(b => Shown(b.transform)));
			return Shown(top.transform).Where(t => !labels.Contains(t) && t.GetComponent<Text>() != null)
				.Select(t => t.GetComponent<Text>().text).ToList();
		}

		// A tap on a locked or hidden button does nothing; the frame runs either way.
		public static bool Tap(Button button)
		{
			bool tapped = button.interactable && button.gameObject.activeInHierarchy;
			if (tapped) Guard(button.onClick.Invoke);
			Frame();
			return tapped;
		}

		public static bool Tap(int number) { return Tap(Buttons()[number - 1]); }

		public static bool Tap(string label)
		{
			Button b = Buttons().FirstOrDefault(x => Label(x) == label || x.name == label);
			if (b == null) throw new InvalidOperationException("No button '" + label + "' on\n" + Describe());
			return Tap(b);
		}

		public static string Describe()
		{
			GameObject top = TopScreen();
			if (top == null) return "(nothing on screen)";
			StringBuilder s = new StringBuilder("== " + top.name + " ==\n");
			foreach (string t in Texts()) s.Append("  ").Append(t.Replace("\n", " ")).Append('\n');
			List<Button> buttons = Buttons();
			for (int i = 0; i < buttons.Count; i++)
				s.Append(" [").Append(i + 1).Append("] ").Append(Label(buttons[i]).Replace("\n", " "))
					.Append(buttons[i].interactable ? "" : " (locked)").Append('\n');
			return s.ToString();
		}
	}
}
