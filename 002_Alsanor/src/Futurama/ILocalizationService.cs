/*
 * Localisation lookup: it sets the language by ISO code, returns texts by key with optional extra
 * values, checks whether a key exists, and adds or removes named contexts.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface ILocalizationService
	{
		string currentLanguage { get; }
		Dictionary<string, string> map { get; }
		void SetLanguage(string languageIsoCode, bool loadData = true);
		string GetText(string key, params object[] values);
		bool HasKey(string key);
		void AddContext (string contextId, LocalizationContext context);
		void RemoveContext (string contextID);
	}
}
