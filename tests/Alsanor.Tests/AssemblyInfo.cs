using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Xunit;

// The game's contexts, the engine's frame loop and the working directory are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alsanor.Tests
{
	/// <summary>
	/// Every test run keeps the game's persistent data (credentials, entity tags, PlayerPrefs), the SBS server's data
	/// and the tests' temporary folders in a temporary folder of its own, removed when the run ends. The SBS server
	/// answers on a free loopback port, where SBS_BASE_URL points the game's client.
	/// </summary>
	internal static class TestRunFolder
	{
		[ModuleInitializer]
		internal static void Use()
		{
			string dir = Directory.CreateTempSubdirectory("alsanor-run").FullName;
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(dir, "persistent"));
			Environment.SetEnvironmentVariable("SBS_SERVER_DIR", Path.Combine(dir, "sbs-server"));
			// The tests' own temporary folders go there too.
			Environment.SetEnvironmentVariable("TMPDIR", dir);
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string baseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/sbs";
			probe.Stop();
			SbsServer.LocalSbsServer.Start(baseUrl + "/");
			Environment.SetEnvironmentVariable("SBS_BASE_URL", baseUrl);
			AppDomain.CurrentDomain.ProcessExit += (sender, args) =>
			{
				SbsServer.LocalSbsServer.Stop();
				try
				{
					Directory.Delete(dir, true);
				}
				catch (IOException)
				{
				}
			};
		}
	}
}
