// Stands in for UnityEngine.Screen, QualitySettings, SystemInfo and Gizmos (a headless 1920x1080 device; gizmos draw nothing).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;
		/// <summary>
		/// A fixed 96 whatever the display; Unity reports the display's own dpi, and 0 where it
		/// cannot be read.
		/// </summary>
		public static float dpi => 96f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; } = -2;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class QualitySettings
	{
		public static string[] names => new[] { "Low", "Medium", "High" };

		static int _level;

		public static int GetQualityLevel() => _level;

		public static void SetQualityLevel(int index) => SetQualityLevel(index, true);

		/// <summary>
		/// applyExpensiveChanges is ignored and only the stored index changes; Unity applies the
		/// level's settings.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			_level = Mathf.Clamp(index, 0, names.Length - 1);
		}
	}

	public static class SystemInfo
	{
		static string _deviceId;

		/// <summary>A stable id for this machine: a hash of its machine id (or its host name when there is none).</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (_deviceId == null)
				{
					string seed = null;
					foreach (string path in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
					{
						try { if (File.Exists(path)) seed = File.ReadAllText(path).Trim(); } catch (IOException) { } catch (UnauthorizedAccessException) { }
						if (!string.IsNullOrEmpty(seed)) break;
					}
					if (string.IsNullOrEmpty(seed)) seed = Environment.MachineName;
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(seed));
					var sb = new StringBuilder();
					foreach (byte b in hash) sb.Append(b.ToString("x2"));
					_deviceId = sb.ToString();
				}
				return _deviceId;
			}
		}

		public static string deviceModel => "Headless";
		public static string deviceName => Environment.MachineName;
		public static string operatingSystem => Environment.OSVersion.ToString();
		/// <summary>
		/// A fixed 4096; Unity reports the machine's real memory in megabytes.
		/// </summary>
		public static int systemMemorySize => 4096;
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
