// The start: the host's commands (taps, typing, touches, sliders, time, the app paused, what is on screen) and its reports of scene loads, message boxes as they open, and the pages and robot voice texts the game hands to the device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Tracks per-list how much has been printed and which boxes are already open. Both tables persist
/// across commands and are cleared only by Attach.
/// </summary>
public static class HostCommands
{
	/// <summary>
	/// Message boxes already reported open. ReportOpened drops any box that has closed, so a box
	/// that closes and opens again is reported again.
	/// </summary>
	static readonly HashSet<MonoBehaviour> shown = new HashSet<MonoBehaviour>();
	/// <summary>
	/// For each list the game hands to the device, this holds how many of its entries were printed.
	/// List&lt;string&gt; does not override Equals, so each list object has its own count.
	/// </summary>
	static readonly Dictionary<List<string>, int> reported = new Dictionary<List<string>, int>();

	// Scene loads are printed to the output as they happen ("== scene 2_MainMenu ==").
	public static void Attach(TextWriter output)
	{
		// Both tables are emptied, so a new Attach reports every open box and every handed entry
		// anew.
		shown.Clear();
		reported.Clear();
		// Every scene load runs through this delegate, which prints the marker line before the
		// scene is built. Anything the build itself writes therefore follows the marker.
		StandIn.SceneBuilder = delegate(int index, string name)
		{
			output.WriteLine("== scene " + name + " ==");
			Scenes.Build(index, name);
		};
	}

	// One command line; false once the host is to stop (quit, or the game called Application.Quit).
	// An exception thrown by the game's handler is logged, as Unity does, and the player goes on.
	public static bool Execute(string line, TextWriter output)
	{
		int result;
		try
		{
			result = Run(line, output);
		}
		catch(Exception e)
		{
			Console.Error.WriteLine("Exception: " + e);
			result = 1;
		}
		// Maps the run result to a frame. -1 stops with no frame. 0 continues, because wait has
		// already run its frames. 1 runs one Frame and returns its answer. A thrown command counts
		// as 1, so its frame still runs.
		return result < 0 ? false : result > 0 ? Frame(output) : true;
	}

	// -1: stop; 0: done (frames already run); 1: one frame to run
	static int Run(string line, TextWriter output)
	{
		// Splitting on spaces and tabs while dropping empty entries turns "click   BtnOk" into two
		// words.
		string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
			return 0;
		GameObject go;
		switch(words[0])
		{
		case "click":
			// When the name is missing, or FindActive has printed its error, break still leads to
			// the frame at the end of Run.
			if(words.Length < 2 || (go = FindActive(words[1], output)) == null)
				break;
			// "click Name" taps the object. "click Name Method N" sends Method with an int
			// argument. "click Name Method" sends Method with no argument.
			if(words.Length == 2)
			{
				AutoSpriteControlBase control = go.GetComponent<AutoSpriteControlBase>();
				if(control == null || !control.Tap())
					output.WriteLine("error: " + words[1] + " takes no tap");
			}
			else if(words.Length > 3)
				go.SendMessage(words[2], int.Parse(words[3]));
			else
				go.SendMessage(words[2]);
			break;
		case "type":
			if(words.Length < 2 || (go = FindActive(words[1], output)) == null)
				break;
			UITextField field = go.GetComponent<UITextField>();
			if(field == null)
				output.WriteLine("error: " + words[1] + " is no text field");
			else
				field.Text = words.Length > 2 ? line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries)[2] : string.Empty;
			break;
		case "slide":
			if(words.Length < 3 || (go = FindActive(words[1], output)) == null)
				break;
			UISlider slider = go.GetComponent<UISlider>();
			if(slider == null)
			{
				output.WriteLine("error: " + words[1] + " is no slider");
				break;
			}
			// The setter clamps to 0..1 and runs the change delegates only when the value changed.
			// The DRAG event then reaches the input delegates through OnInput.
			slider.Value = Number(words[2]);
			POINTER_INFO drag = new POINTER_INFO();
			drag.evt = POINTER_INFO.INPUT_EVENT.DRAG;
			slider.OnInput(drag);
			if(Camera.main != null)
				output.WriteLine("camera field of view: " + Camera.main.fieldOfView.ToString(CultureInfo.InvariantCulture));
			break;
		case "gui":
			// On the trimmed line, Substring(3) drops "gui". The trimmed rest, inner spaces kept,
			// is passed as the button text.
			StandIn.PressGuiButton(line.Trim().Substring(3).Trim());
			break;
		case "guitype":
			// parts[1] names the field and parts[2] is the text with its spaces. When the text is
			// missing, an empty string is typed.
			string[] parts = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
			if(parts.Length > 1)
				StandIn.TypeGuiText(parts[1], parts.Length > 2 ? parts[2] : string.Empty);
			break;
		case "touch":
			// Both coordinates are needed. A missing one throws, and Execute logs the exception
			// and still runs a frame.
			StandIn.SetTouches(new Vector2(Number(words[1]), Number(words[2])));
			break;
		case "release":
			StandIn.ClearTouches();
			break;
		case "wait":
			// Seconds are turned into frames by rounding seconds / FixedStep, with at least 1
			// frame. If FixedStep is 0.02, "wait 0.5" runs 25 frames and "wait 0" runs 1.
			int frames = Math.Max(1, (int)Math.Round(Number(words[1]) / StandIn.FixedStep));
			for(int i = 0; i < frames; i++)
				if(!Frame(output))
					return -1;
			// Returning 0 keeps Execute from adding one more frame.
			return 0;
		case "show":
			// With no name, or with a name FindActive cannot find (it prints the error and gives
			// null), every label on screen is listed.
			Show(words.Length > 1 ? FindActive(words[1], output) : null, output);
			break;
		case "pause":
		case "resume":
			StandIn.Pause(words[0] == "pause");
			break;
		case "prefs":
			// Saving first makes the file hold the current prefs before it is printed.
			PlayerPrefs.Save();
			if(File.Exists(StandIn.PlayerPrefsPath))
				output.WriteLine(File.ReadAllText(StandIn.PlayerPrefsPath).TrimEnd());
			break;
		case "quit":
			return -1;
		default:
			output.WriteLine("error: unknown command " + words[0]);
			break;
		}
		// Every other command, unknown ones and errors included, is followed by one frame.
		return 1;
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// One frame, then what it opened; false once the game asked to quit.
	public static bool Frame(TextWriter output)
	{
		// The order is: step, report what opened, then check for quit. So what the quitting frame
		// opened is still printed before "== quit ==".
		StandIn.Step();
		ReportOpened(output);
		if(StandIn.QuitRequested)
		{
			output.WriteLine("== quit ==");
			return false;
		}
		return true;
	}

	static bool IsBox(MonoBehaviour mb)
	{
		string type = mb.GetType().Name;
		// Boxes are recognised only by their type name.
		return type.StartsWith("MessageBox") || type.StartsWith("Popup") || type == "Mng_Tutorial";
	}

	static List<MonoBehaviour> OpenBoxes()
	{
		List<MonoBehaviour> boxes = new List<MonoBehaviour>();
		foreach(MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
			if(IsBox(mb))
				boxes.Add(mb);
		return boxes;
	}

	static void ReportOpened(TextWriter output)
	{
		ReportNew(StandIn.OpenedURLs, "open url: ", output);
		EtcPlugInManager device = UnityEngine.Object.FindObjectOfType(typeof(EtcPlugInManager)) as EtcPlugInManager;
		if(device != null)
		{
			ReportNew(device.OpenedUrls, "open url: ", output);
			ReportNew(device.SpokenTexts, "voice: ", output);
		}
		List<MonoBehaviour> open = OpenBoxes();
		// Boxes that closed are forgotten. shown.Add is true only for boxes not reported yet, so
		// each opening is printed once.
		shown.RemoveWhere(mb => !open.Contains(mb));
		foreach(MonoBehaviour mb in open)
			if(shown.Add(mb))
				output.WriteLine("[" + mb.GetType().Name + "] " + Texts(mb.gameObject));
	}

	// what the game handed to the device since the last report, each once
	static void ReportNew(List<string> handed, string prefix, TextWriter output)
	{
		int count;
		// A list never seen before leaves count at 0, so all its entries are printed.
		reported.TryGetValue(handed, out count);
		for(; count < handed.Count; count++)
			output.WriteLine(prefix + handed[count]);
		reported[handed] = count;
	}

	static string Texts(GameObject root)
	{
		StringBuilder sb = new StringBuilder();
		foreach(SpriteText label in root.GetComponentsInChildren<SpriteText>())
		{
			if(label.IsHidden() || string.IsNullOrEmpty(label.Text))
				continue;
			if(sb.Length > 0)
				sb.Append(" | ");
			// Newlines become spaces so each box stays on one output line.
			sb.Append(label.Text.Replace("\n", " "));
		}
		return sb.ToString();
	}

	static void Show(GameObject under, TextWriter output)
	{
		foreach(SpriteText label in UnityEngine.Object.FindObjectsOfType(typeof(SpriteText)))
		{
			if(label.IsHidden() || string.IsNullOrEmpty(label.Text))
				continue;
			Transform t = label.transform;
			Transform up = t;
			// Walks up the parents until it reaches `under`. With no `under`, the loop does not
			// run.
			while(under != null && up != null && up != under.transform)
				up = up.parent;
			if(under != null && up == null)
				continue;
			// Labels created by AutoSpriteControlBase.spriteText are named "spriteText", so the
			// owning control's name is printed in their place.
			string name = t.name == "spriteText" && t.parent != null ? t.parent.name : t.name;
			output.WriteLine(name + ": " + label.Text.Replace("\n", " "));
		}
		// GUI texts are listed only for the whole screen. Their newlines become " | ".
		if(under == null)
			foreach(string text in StandIn.GuiTexts)
				output.WriteLine("gui " + text.Replace("\n", " | "));
		foreach(MonoBehaviour mb in OpenBoxes())
			output.WriteLine("open: " + mb.name + " [" + mb.GetType().Name + "] " + Texts(mb.gameObject));
	}

	// An active object by name ("Name(Clone)" answers to "Name") or by the end of its path ("Parent/Child").
	public static GameObject FindActive(string name, TextWriter output)
	{
		// Only active objects are searched, and the first match in the order Unity returns wins.
		foreach(GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			string path = go.name;
			for(Transform t = go.transform.parent; t != null; t = t.parent)
				path = t.name.Replace("(Clone)", string.Empty) + "/" + path;
			// The leading slash makes "/" + name match whole names only: "Ok" does not match
			// "/Panel/BtnOk".
			path = "/" + path;
			if(go.name == name || go.name == name + "(Clone)" || path.EndsWith("/" + name) || path.EndsWith("/" + name + "(Clone)"))
				return go;
		}
		output.WriteLine("error: no active object " + name);
		return null;
	}
}
