// Stand-in for UnityEngine (Unity 4 engine): Input, fed with touches by the host (StandIn.SetTouches); the mouse follows the first touch.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static Vector2[] requested = new Vector2[0];
		static Touch[] current = new Touch[0];
		static Vector3 mouse;

		internal static void Update()
		{
			List<Touch> next = new List<Touch>();
			for (int i = 0; i < requested.Length; i++)
			{
				Touch t = new Touch { fingerId = i, position = requested[i], phase = TouchPhase.Began };
				if (i < current.Length && current[i].phase != TouchPhase.Ended)
					t.phase = current[i].position == requested[i] ? TouchPhase.Stationary : TouchPhase.Moved;
				next.Add(t);
			}
			for (int i = requested.Length; i < current.Length; i++)
				if (current[i].phase != TouchPhase.Ended) next.Add(new Touch { fingerId = i, position = current[i].position, phase = TouchPhase.Ended });
			current = next.ToArray();
			if (current.Length > 0) mouse = current[0].position;
		}

		internal static void Reset() { requested = new Vector2[0]; current = new Touch[0]; mouse = Vector3.zero; }

		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && current.Length > 0 && current[0].phase != TouchPhase.Ended; }
		/// <summary>
		/// Always zero here, unlike Unity, which reports the device accelerometer.
		/// </summary>
		public static Vector3 acceleration { get { return Vector3.zero; } }
		/// <summary>
		/// Always false here for every key, unlike Unity, which reports a key pressed this frame.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return false; }
	}
}
