// Stand-in for UnityEngine (Unity 4 engine): immediate-mode GUI (OnGUI). Nothing is drawn; the host presses buttons by their text
// (StandIn.PressGuiButton) and types into the text area that follows a label (StandIn.TypeGuiText).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		internal static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		static string lastLabel = "";

		public static Color color = Color.white;

		public static void Label(Rect position, string text) { lastLabel = text ?? ""; }

		public static string TextArea(Rect position, string text)
		{
			if (!typed.TryGetValue(lastLabel, out string value)) return text;
			typed.Remove(lastLabel);
			return value;
		}

		public static bool Button(Rect position, string text) { return pressed.Remove(text ?? ""); }
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
}
