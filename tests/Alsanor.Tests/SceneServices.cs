using System;
using System.IO;

namespace Alsanor.Tests
{
	/// <summary>
	/// A Services object for the game's services, as the scene holds them, and a temporary folder as their secure
	/// storage path; the object, the folder and the former path go back when the test ends.
	/// </summary>
	public abstract class SceneServices : IDisposable
	{
		protected readonly string _dir = Directory.CreateTempSubdirectory("alsanor").FullName;
		protected readonly UnityEngine.GameObject _services = new UnityEngine.GameObject("Services");
		private readonly string _storagePath = Utils.StoragePaths.SecureStoragePath;

		public virtual void Dispose()
		{
			UnityEngine.Object.Destroy(_services);
			UnityEngine.PlayerLoop.RunFrame(1f / 60f);
			Utils.StoragePaths.SecureStoragePath = _storagePath;
			// The SBS client's worker threads may still be writing there.
			try
			{
				Directory.Delete(_dir, true);
			}
			catch (IOException)
			{
			}
		}
	}
}
