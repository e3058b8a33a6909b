/*
 * Replaces a file by writing to the path plus a temporary extension, deleting the old file, and
 * then moving the temporary file into place; for example, "a.json" is written as "a.json.tmp".
 */
using System;
using System.IO;

namespace Alsanor.Tracking.Tools
{
	public static class File
	{
		public static void SafeWriteAllText(string path, string data, string tmpExtension = ".tmp")
		{
			var tmpFilePath = path + tmpExtension;

			// A leftover temporary file from an earlier attempt is removed before writing.
			SafeDelete(tmpFilePath);

			try 
			{
				System.IO.File.WriteAllText(tmpFilePath, data);
				SafeDelete(path);
				System.IO.File.Move(tmpFilePath, path);
			} 
			catch (Exception e)
			{
				// Any failure removes the temporary file and rethrows; if the failure comes after
				// the old file was deleted, no file is left at the path.
				SafeDelete(tmpFilePath);
				throw e;
			}
		}

		public static void SafeDelete(string path)
		{
			if (System.IO.File.Exists(path))
			{
				System.IO.File.Delete(path);
			}
		}
	}
}
