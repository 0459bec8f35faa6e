// Stand-in for UnityEngine.Application, Screen, SleepTimeout, QualitySettings, Input, KeyCode,
// SystemLanguage, NetworkReachability and Debug (Unity engine): answers as a phone on a local
// network would; the host reads what the game asked for (OpenURL, Quit).
using System;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage { English, Japanese, Korean, ChineseSimplified, ChineseTraditional }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Engine.DataDir);
				return Engine.DataDir;
			}
		}

		public static SystemLanguage systemLanguage { get { return Engine.Language; } }

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url)
		{
			Engine.OpenedUrls.Add(url);
			Console.WriteLine("OpenURL " + url);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
			Console.WriteLine("Application.Quit");
		}
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public static class Input
	{
		/// True during the frame after the host pressed the key (Engine.PressKey).
		public static bool GetKeyDown(KeyCode key) { return Engine.KeyDown(key); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return Engine.DebugBuild; } }

		static bool Verbose { get { return Environment.GetEnvironmentVariable("GAME_LOG") == "1"; } }

		public static void Log(object message) { if( Verbose ) Console.Error.WriteLine(message); }

		public static void LogWarning(object message) { if( Verbose ) Console.Error.WriteLine("Warning: " + message); }

		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}
}
