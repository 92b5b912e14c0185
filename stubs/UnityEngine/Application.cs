// Stand-in for UnityEngine.Application, RuntimePlatform and NetworkReachability (a player running headless).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	/// <summary>
	/// The running player: platform and network as the machine has them; OpenURL and Quit are recorded and logged;
	/// scene loads run the builders registered with EngineHost.RegisterScene.
	/// </summary>
	public static class Application
	{
		#region Recorded calls
		/// <summary>The URLs OpenURL was called with, in order.</summary>
		public static readonly List<string> openedURLs = new List<string>();

		/// <summary>Whether Quit was called.</summary>
		public static bool quitRequested;

		/// <summary>What internetReachability reports instead of the machine's network (set by EngineHost.SetInternetReachability).</summary>
		internal static NetworkReachability? reachability;
		#endregion

		#region Properties
		/// <summary>Always true: the player is running.</summary>
		public static bool isPlaying { get { return true; } }

		/// <summary>Always false: there is no editor.</summary>
		public static bool isEditor { get { return false; } }

		/// <summary>The player platform of the machine's operating system.</summary>
		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows())
					return RuntimePlatform.WindowsPlayer;
				if (OperatingSystem.IsMacOS())
					return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		/// <summary>LocalAreaNetwork when the machine has a network interface up, else NotReachable.</summary>
		public static NetworkReachability internetReachability
		{
			get
			{
				if (reachability.HasValue)
					return reachability.Value;
				return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			}
		}
		#endregion

		#region Methods
		/// <summary>Records and logs the URL (nothing is opened).</summary>
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		/// <summary>Records and logs the request and saves PlayerPrefs; the host decides whether to stop.</summary>
		public static void Quit()
		{
			quitRequested = true;
			Debug.Log("Application.Quit");
			PlayerPrefs.SaveIfLoaded();
		}

		/// <summary>Writes a blank file under the name (there is no picture to take).</summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			File.WriteAllBytes(filename, new byte[0]);
			Debug.Log("Application.CaptureScreenshot: " + Path.GetFullPath(filename));
		}

		/// <summary>Replaces the loaded scenes with the registered scene, built at the start of the next frame.</summary>
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return EngineHost.LoadScene(levelName, false);
		}

		/// <summary>Adds the registered scene, built at the start of the next frame.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			return EngineHost.LoadScene(levelName, true);
		}
		#endregion

		#region Engine
		internal static void Reset()
		{
			openedURLs.Clear();
			quitRequested = false;
			reachability = null;
		}
		#endregion
	}

	/// <summary>
	/// Platforms a player runs on.
	/// </summary>
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		PS4 = 25
	}

	/// <summary>
	/// How the internet can be reached.
	/// </summary>
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}
}
