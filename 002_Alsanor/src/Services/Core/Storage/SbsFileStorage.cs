using System.IO;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Storage
{
	/// <summary>
	/// Keeps each entry in the file named by it: the format version on the first line, the contents
	/// after it. Writes go through a temporary file, so a crash leaves the old file whole.
	/// </summary>
	public class SbsFileStorage : ISbsStorage
	{
		public SbsRichData Load(string name)
		{
			if (!File.Exists(name))
			{
				return null;
			}
			string text = File.ReadAllText(name);
			int lineEnd = text.IndexOf('\n');
			int formatVersion;
			if (lineEnd < 0 || !int.TryParse(text.Substring(0, lineEnd), out formatVersion))
			{
				return null;
			}
			return new SbsRichData(text.Substring(lineEnd + 1), formatVersion);
		}

		public void Save(string name, string contents, int format_version)
		{
			string directory = Path.GetDirectoryName(Path.GetFullPath(name));
			Directory.CreateDirectory(directory);
			string temporary = name + ".tmp";
			File.WriteAllText(temporary, format_version + "\n" + contents);
			File.Move(temporary, name, true);
		}

		public void Save(string name, SbsRichData data)
		{
			Save(name, data.Data, data.FormatVersion);
		}

		public void Delete(string name)
		{
			if (File.Exists(name))
			{
				File.Delete(name);
			}
		}

		public bool Exists(string name)
		{
			return File.Exists(name);
		}
	}
}
