/*
 * Named storage that loads, checks, deletes, and saves either raw text with a format version or
 * rich data.
 */
namespace Alsanor.Services.Core.Storage
{
	public interface ISbsStorage
	{
		Alsanor.Services.Core.Data.SbsRichData Load(string name);
		
		void Save(string name, string contents, int format_version);
		
		void Save(string name, Alsanor.Services.Core.Data.SbsRichData data);
		
		void Delete(string name);
		bool Exists(string name);
	}

}
