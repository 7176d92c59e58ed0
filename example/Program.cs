using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: builds the world, reads typed commands and prints, with the game time, each change
/// a player would see or hear.
/// </summary>
public class Game
{
	readonly TextWriter output, errors;
	Dictionary<string, string> seen = new Dictionary<string, string>();
	bool loaded;

	public static void Main()
	{
		Game game = new Game(Console.Out, Console.Error);
		string line;
		while ((line = Console.ReadLine()) != null && game.Run(line)) {
		}
	}

	public Game(TextWriter output, TextWriter errors = null)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		this.output = output;
		this.errors = errors ?? output;
		Engine.Reset(20161);
		Engine.logged += line => {
			(line.StartsWith("Exception") ? this.errors : output).WriteLine(Stamp() + line);
			loaded |= line.StartsWith("scene ");
		};
		World.Register();
		Engine.Load(0);
	}

	static string Stamp() => "[" + Time.time.ToString("F2") + "] ";

	/// <summary>Runs one typed command; false once the game has quit.</summary>
	public bool Run(string line)
	{
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return true;
		try {
			float value = words.Length > 2 ? float.Parse(words[2]) : 1;
			switch (words[0]) {
				case "wait":
					for (int i = (int)Math.Round(float.Parse(words[1]) / 0.02f); i > 0 && !Engine.quitRequested; i--)
						Frame();
					break;
				case "press":
					Input.Hold(words[1], value);
					Frame();
					Input.Release(words[1]);
					break;
				case "hold":
					Input.Hold(words[1], value);
					break;
				case "release":
					Input.Release(words[1]);
					break;
				case "click":
					Click(words[1]);
					break;
				case "show":
					Show();
					break;
				default:
					output.WriteLine("commands: wait S, press NAME [V], hold NAME [V], release NAME, click METHOD, show, # comment");
					break;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			output.WriteLine("bad command: " + line);
		}
		if (Engine.quitRequested)
			output.WriteLine(Stamp() + "quit");
		return !Engine.quitRequested;
	}

	/// <summary>Runs a frame; a frame that loads a scene is reported after the next one, once the
	/// new scene's Start has run, as a player would first see it.</summary>
	void Frame()
	{
		loaded = false;
		Engine.Step();
		if (!loaded)
			Report();
	}

	/// <summary>A press on a UI button: the public method of the first active behaviour that has it.</summary>
	void Click(string method)
	{
		if (!Object.FindObjectsOfType<EventSystem>().Any(e => e.enabled)) {
			output.WriteLine("no menu is taking input");
			return;
		}
		foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled)) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
			if (m != null) {
				m.Invoke(b, null);
				return;
			}
		}
		output.WriteLine("no button does " + method);
	}

	/// <summary>Prints each entity whose state or HP changed and each text or image shown, changed
	/// or hidden since the last frame, by the name a player knows it by. Blinking (enabled) is left
	/// to show.</summary>
	void Report()
	{
		Dictionary<string, string> now = new Dictionary<string, string>();
		foreach (BaseEntity e in Object.FindObjectsOfType<BaseEntity>())
			now[Label(e)] = e.currentState + ", HP " + e.HP;
		foreach (Text t in Object.FindObjectsOfType<Text>().Where(t => Visible(t) && t.text != string.Empty))
			now[Label(t)] = "\"" + t.text.Replace("\n", " ") + "\"";
		foreach (Image i in Object.FindObjectsOfType<Image>().Where(i => Visible(i) && i.name != "BeatBox"))
			now[Label(i)] = "shown" + (i.sprite != null ? " " + i.sprite.name : string.Empty);
		foreach (string gone in seen.Keys.Where(k => !now.ContainsKey(k)))
			output.WriteLine(Stamp() + gone + ": hidden");
		foreach (var change in now.Where(n => !seen.TryGetValue(n.Key, out string was) || was != n.Value))
			output.WriteLine(Stamp() + change.Key + ": " + change.Value);
		seen = now;
	}

	/// <summary>A fade that has all but ended counts as hidden.</summary>
	static bool Visible(Graphic g) => g.alpha >= 0.01f;

	static string Label(Object o)
	{
		Transform t = ((Component)o).transform, root = t;
		while (root.parent != null)
			root = root.parent;
		return root == t ? t.name : root.name + "/" + t.name;
	}

	void Show()
	{
		output.WriteLine("scene " + World.Scenes[Application.loadedLevel] + " at " + Time.time.ToString("F2") + (Time.timeScale == 0 ? " (paused)" : string.Empty));
		Conductor c = Object.FindObjectOfType<Conductor>();
		if (c != null)
			output.WriteLine($"beat {c.getExactBeat()} ({c.getCurrentBeat():F2}), bar {c.getCurrentBar()}, beat in bar {c.getBeatInBar()}, bar start {c.isBarStart()}, "
				+ $"in window {c.isInWindow()}, new beat {c.isNewBeat()}, new window {c.isNewWindow()}, offset {c.getBeatOffset()}, song position {c.getSongPosition():F2}");
		foreach (BaseEntity e in Object.FindObjectsOfType<BaseEntity>())
			output.WriteLine($"{e.name}: {e.currentState}, HP {e.HP}, at {e.transform.position}, facing {(e.Direction() > 0 ? "right" : "left")}");
		foreach (Text t in Object.FindObjectsOfType<Text>().Where(t => Visible(t) && t.text != string.Empty))
			output.WriteLine($"text {Label(t)}: \"{t.text.Replace("\n", " ")}\"" + (t.enabled ? string.Empty : " (blinked off)"));
		foreach (Image i in Object.FindObjectsOfType<Image>().Where(Visible))
			output.WriteLine($"image {Label(i)}{(i.sprite != null ? " " + i.sprite.name : string.Empty)}, alpha {i.alpha:F2}" + (i.enabled ? string.Empty : " (blinked off)"));
		foreach (SpriteRenderer r in Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.isVisible && r.GetComponent<BaseEntity>() == null))
			output.WriteLine($"sprite {Label(r)} at {r.transform.position}, order {r.sortingOrder}");
		Camera cam = Object.FindObjectOfType<Camera>();
		if (cam != null)
			output.WriteLine("camera at " + cam.transform.position);
	}
}
