// Stand-in for UnityEngine (Unity 4 engine): immediate-mode GUI (OnGUI). Nothing is drawn; the host presses buttons by their text
// (StandIn.PressGuiButton), types into the text area that follows a label (StandIn.TypeGuiText) and reads what the last frame drew (StandIn.GuiTexts).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		internal static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		internal static readonly List<string> drawn = new List<string>();
		static string lastLabel = "";

		public static Color color = Color.white;

		internal static void NewFrame() { drawn.Clear(); lastLabel = ""; }

		public static void Label(Rect position, string text) { lastLabel = text ?? ""; }

		public static string TextArea(Rect position, string text)
		{
			if (typed.TryGetValue(lastLabel, out string value)) { typed.Remove(lastLabel); text = value; }
			drawn.Add((lastLabel.Length > 0 ? lastLabel + ": " : "") + text);
			lastLabel = "";
			return text;
		}

		public static bool Button(Rect position, string text) { drawn.Add("[" + text + "]"); return pressed.Remove(text ?? ""); }
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
}
