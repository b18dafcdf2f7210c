// Stand-in for the Unity engine: Debug, Application, Input, Screen and SleepTimeout on a headless console player.
using System;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) {
			Console.Out.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message) {
			Console.Out.WriteLine("[error] " + (message == null ? "Null" : message.ToString()));
		}
	}

	public static class Application {
		// No browser here: the address is printed.
		public static void OpenURL(string url) {
			Console.Out.WriteLine("[OpenURL] " + url);
		}
	}

	// No pointer on a headless player: no button is ever down and the pointer stays at the origin.
	public static class Input {
		public static Vector3 mousePosition {
			get { return Vector3.zero; }
		}

		public static bool GetMouseButtonDown(int button) {
			return false;
		}
	}

	public static class Screen {
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
