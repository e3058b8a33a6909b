using System.IO;

namespace Alsanor.Foundation.IO
{
	/// <summary>
	/// Writes a file so that a crash at any point leaves either the old or the new content. The text
	/// goes to a ".tmp" file, which is renamed to ".new" once complete and then over the target; a
	/// ".new" file therefore always holds a complete write that has not reached the target yet.
	/// </summary>
	public static class AtomicFile
	{
		private const string TEMP_SUFFIX = ".tmp";
		private const string NEW_SUFFIX = ".new";

		public static void WriteAllTextAtomic(string path, string contents)
		{
			string tempPath = path + TEMP_SUFFIX;
			string newPath = path + NEW_SUFFIX;
			using (var stream = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
			using (var writer = new StreamWriter(stream))
			{
				writer.Write(contents);
				writer.Flush();
				stream.Flush(true);
			}
			File.Move(tempPath, newPath, true);
			File.Move(newPath, path, true);
		}

		/// <summary>
		/// Finishes a write that was interrupted after it was complete, drops one that was not, and
		/// tells whether the file exists afterwards.
		/// </summary>
		public static bool ExistsAndRecoverFromAtomicWrite(string path)
		{
			if (File.Exists(path + NEW_SUFFIX))
			{
				File.Move(path + NEW_SUFFIX, path, true);
			}
			if (File.Exists(path + TEMP_SUFFIX))
			{
				File.Delete(path + TEMP_SUFFIX);
			}
			return File.Exists(path);
		}
	}
}
