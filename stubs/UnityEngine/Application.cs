// Stand-in of the Unity engine: Application (platform, language from LANG, scenes by name, URLs, screenshots), SystemInfo, Screen and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxEditor }

	public enum SystemLanguage
	{
		Chinese, English, French, German, Indonesian, Italian, Japanese, Korean, Portuguese, Spanish, Thai, Unknown
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }
		public static bool isEditor { get { return true; } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				switch (lang.Length >= 2 ? lang.Substring(0, 2).ToLowerInvariant() : "")
				{
					case "en": return SystemLanguage.English;
					case "zh": return SystemLanguage.Chinese;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "id": case "in": return SystemLanguage.Indonesian;
					case "it": return SystemLanguage.Italian;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "pt": return SystemLanguage.Portuguese;
					case "es": return SystemLanguage.Spanish;
					case "th": return SystemLanguage.Thai;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void LoadLevel(string name) { EngineHost.LoadLevel(name, null); }

		/// The scene is built at the start of the next frame; the operation is done from then on.
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			EngineHost.LoadLevel(name, op);
			return op;
		}

		public static void OpenURL(string url) { Console.Out.WriteLine("Application.OpenURL: " + url); }
		public static void Quit() { Console.Out.WriteLine("Application.Quit"); }

		/// Writes a blank one-pixel PNG where the screenshot would go.
		public static void CaptureScreenshot(string filename, int superSize = 0)
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNgYGAAAAAEAAH2FzhVAAAAAElFTkSuQmCC"));
		}
	}

	public static class SystemInfo
	{
		/// Made from the machine's name, so it stays the same on this machine.
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	/// Assets asked for by path: a blank one named after the path (a material from a Materials folder, a silent clip of 1 s from
	/// Sounds/ or of 120 s from Music/), the same one each time.
	public static class Resources
	{
		internal static Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			if (!_loaded.TryGetValue(path, out asset))
			{
				asset = path.Contains("Materials/") ? new Material()
					: path.StartsWith("Sounds/") ? new AudioClip { length = 1f }
					: path.StartsWith("Music/") ? new AudioClip { length = 120f } : new Object();
				asset.name = path.Substring(path.LastIndexOf('/') + 1);
				_loaded[path] = asset;
			}
			return asset;
		}
	}
}
