using System;
using System.IO;
using Alsanor.Foundation.IO;
using Alsanor.Foundation.Json;
using Alsanor.Futurama;

namespace Alsanor.Utils
{
	/// <summary>
	/// An object kept as JSON in one file. Load reads it back (a missing or unreadable file gives a
	/// new T), Write saves it atomically and Reset starts over from a new T. All three may be called
	/// from any thread.
	/// </summary>
	public class PersistentData<T> where T : class, new()
	{
		private readonly string _path;
		private readonly object _lock = new object();

		public T data { get; private set; }

		public PersistentData(string path)
		{
			_path = path;
			data = new T();
		}

		public void Load()
		{
			lock (_lock)
			{
				T loaded = null;
				try
				{
					if (AtomicFile.ExistsAndRecoverFromAtomicWrite(_path))
					{
						loaded = Decode(File.ReadAllText(_path));
					}
				}
				catch (Exception e)
				{
					Log.Warning("PERSISTENT DATA : COULD NOT READ " + _path, e.Message);
				}
				data = loaded ?? new T();
			}
		}

		public void Write()
		{
			lock (_lock)
			{
				try
				{
					string directory = Path.GetDirectoryName(_path);
					if (!string.IsNullOrEmpty(directory))
					{
						Directory.CreateDirectory(directory);
					}
					AtomicFile.WriteAllTextAtomic(_path, Encode(JSON.Serialize(data)));
				}
				catch (Exception e)
				{
					Log.Error("PERSISTENT DATA : COULD NOT WRITE " + _path, e.Message);
				}
			}
		}

		public void Reset()
		{
			lock (_lock)
			{
				data = new T();
			}
			Write();
		}

		/// <summary>
		/// The file content for the JSON of data; the JSON itself here.
		/// </summary>
		protected virtual string Encode(string json)
		{
			return json;
		}

		/// <summary>
		/// The data read from the file content, null when the content is not acceptable.
		/// </summary>
		protected virtual T Decode(string content)
		{
			return JSON.Deserialize<T>(content);
		}
	}
}
