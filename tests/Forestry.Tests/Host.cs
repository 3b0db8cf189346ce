using System.IO;
using System.Reflection;
using Forestry;
using Telravo.Soomla;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Forestry.Tests
{
	/// <summary>
	/// Each test starts from an empty world with its own save folder.
	/// </summary>
	public abstract class HostTest : System.IDisposable
	{
		protected HostTest()
		{
			EngineHost.Reset();
			EngineHost.echo = System.Environment.GetEnvironmentVariable("FORESTRY_ECHO") == "1";
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "forestry-tests", Path.GetRandomFileName());
			Application.platform = RuntimePlatform.Android;
			GlobalSettings.autoplay = false;
			System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
			UnityEngine.Purchasing.StoreStandIn.Reset();
			ForgetStorageCache();
		}

		/// <summary>
		/// No script message may throw where a test does not say it should.
		/// </summary>
		public void Dispose()
		{
			Assert.True(EngineHost.exceptions.Count == 0, string.Join("\n", EngineHost.exceptions));
		}

		/// <summary>
		/// StorageManager caches every key for the process; a restart starts without it.
		/// </summary>
		protected static void ForgetStorageCache()
		{
			typeof(StorageManager).GetProperty("dataHas", BindingFlags.Static | BindingFlags.Public)
				.SetValue(null, new System.Collections.Generic.Dictionary<string, string>());
		}

		/// <summary>
		/// The game closed and opened again: nothing in memory, the saves on disk.
		/// </summary>
		protected static void Restart()
		{
			string saves = Application.persistentDataPath;
			EngineHost.Reset();
			Application.persistentDataPath = saves;
			ForgetStorageCache();
		}
	}
}
