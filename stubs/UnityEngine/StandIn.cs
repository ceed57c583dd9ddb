// Stand-in for UnityEngine (Unity 4 engine): the host-facing side of the engine (run frames, build scenes, feed touches and settings).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class StandIn
	{
		public static Action<int, string> SceneBuilder;
		public static string[] SceneNames = { "0_CI", "1_Title", "2_MainMenu", "3_Play", "4_Race", "SendGCM" };
		public static float FixedStep = 1f / 30f;
		public static string PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "unity-standin", "PlayerPrefs.txt");
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool QuitRequested;
		public static int Frame;
		public static readonly List<string> OpenedURLs = new List<string>();
		public static readonly List<string> PlayedAudio = new List<string>();

		public static void Reset()
		{
			Engine.Clear();
			Resources.Clear();
			Input.Reset();
			Time.Reset();
			PlayerPrefs.Unload();
			GUI.pressed.Clear();
			GUI.typed.Clear();
			OpenedURLs.Clear();
			PlayedAudio.Clear();
			QuitRequested = false;
			Frame = 0;
		}

		public static void LoadScene(int index) { Engine.pendingLevel = -1; Engine.LoadLevelNow(index); }

		public static void Step() { Engine.Step(); }
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FixedStep - 1e-4)); }
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			int frames = (int)Math.Ceiling(maxSeconds / FixedStep - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				if (condition()) return true;
				Step();
			}
			return condition();
		}

		public static void SetTouches(params Vector2[] positions) { Input.requested = (Vector2[])positions.Clone(); }
		public static void ClearTouches() { Input.requested = new Vector2[0]; }
		public static void SetScreen(int width, int height) { Screen.widthValue = width; Screen.heightValue = height; }

		public static void Pause(bool paused)
		{
			Engine.Broadcast("OnApplicationPause", paused);
			Engine.Broadcast("OnApplicationFocus", !paused);
		}

		public static T AddWired<T>(GameObject go) where T : Component { return (T)AddWired(go, typeof(T)); }
		public static Component AddWired(GameObject go, Type type) { return Engine.AddComponent(go, type, true); }
		public static void Wire(Component component) { Wiring.Wire(component, 0); }

		public static void PressGuiButton(string text) { GUI.pressed.Add(text); }
		public static void TypeGuiText(string label, string text) { GUI.typed[label] = text; }
		public static IReadOnlyList<string> GuiTexts { get { return GUI.drawn; } }
	}
}
