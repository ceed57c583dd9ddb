// Stand-in for UnityEngine (Unity 4 engine): Application, Time, Screen, Debug, SystemInfo, QualitySettings.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		static bool quitting;

		/// <summary>
		/// Always Android, whatever the host, while Unity reports the platform the player actually
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = -1;
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevel < 0 ? "" : StandIn.SceneNames[Engine.loadedLevel]; } }
		public static string dataPath { get { return Folder("Data"); } }
		public static string persistentDataPath { get { return Folder("Persistent"); } }

		static string Folder(string name)
		{
			string path = Path.Combine(Path.GetTempPath(), "unity-standin", name);
			Directory.CreateDirectory(path);
			return path;
		}

		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= StandIn.SceneNames.Length) { Debug.LogError("Level " + index + " couldn't be loaded: not in the build settings."); return; }
			Engine.pendingLevel = index;
		}

		public static void LoadLevel(string name) { LoadLevel(Array.IndexOf(StandIn.SceneNames, name)); }

		public static void OpenURL(string url) { StandIn.OpenedURLs.Add(url); }

		/// <summary>
		/// Broadcasts OnApplicationQuit and saves PlayerPrefs at once but never stops the loop,
		/// whereas Unity's Quit shuts the player down.
		/// </summary>
		public static void Quit()
		{
			StandIn.QuitRequested = true;
			if (quitting) return;
			quitting = true;
			Engine.Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
			quitting = false;
		}
	}

	public static class Time
	{
		static double now;
		static float scale = 1f;
		public static float time { get { return (float)now; } }
		/// <summary>
		/// A fixed step times timeScale, not the measured frame time that Unity gives.
		/// </summary>
		public static float deltaTime { get { return StandIn.FixedStep * scale; } }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
		internal static void Advance() { now += deltaTime; StandIn.Frame++; }
		internal static void Reset() { now = 0; scale = 1f; }
	}

	public static class Screen
	{
		internal static int widthValue = 1280, heightValue = 720;
		public static int width { get { return widthValue; } }
		public static int height { get { return heightValue; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		internal static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public static class QualitySettings
	{
		static int level;
		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}
}
