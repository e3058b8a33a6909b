using System;
using System.IO;
using System.Threading;

namespace Alsanor.Futurama.Network
{
	/// <summary>
	/// File reads and writes that try again when the file is briefly held by someone else: an
	/// IOException is retried up to MAX_ATTEMPTS times, RETRY_DELAY_MS apart, and then thrown.
	/// </summary>
	public static class RetryIO
	{
		private const int MAX_ATTEMPTS = 3;
		private const int RETRY_DELAY_MS = 50;

		public static bool Exists(string path)
		{
			return File.Exists(path);
		}

		public static string ReadAllText(string path)
		{
			return Retry(() => File.ReadAllText(path));
		}

		public static void WriteAllText(string path, string contents)
		{
			Retry(() =>
			{
				File.WriteAllText(path, contents);
				return true;
			});
		}

		private static T Retry<T>(Func<T> operation)
		{
			for (int attempt = 1; ; attempt++)
			{
				try
				{
					return operation();
				}
				catch (IOException e)
				{
					if (attempt >= MAX_ATTEMPTS || e is FileNotFoundException || e is DirectoryNotFoundException)
					{
						throw;
					}
					Thread.Sleep(RETRY_DELAY_MS);
				}
			}
		}
	}
}
