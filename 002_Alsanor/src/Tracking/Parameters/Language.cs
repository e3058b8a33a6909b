using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Alsanor.Tracking.Parameters
{
	public static class Language
	{
		/// <summary>
		/// ISO 639-1 code per Unity language name; Norwegian is "nb", the code the game's texts use.
		/// </summary>
		private static readonly Dictionary<string, string> ISO_CODES = Parse(
			"Afrikaans:af,Arabic:ar,Basque:eu,Belarusian:be,Bulgarian:bg,Catalan:ca,Chinese:zh,ChineseSimplified:zh,"
			+ "ChineseTraditional:zh,Czech:cs,Danish:da,Dutch:nl,English:en,Estonian:et,Faroese:fo,Finnish:fi,French:fr,"
			+ "German:de,Greek:el,Hebrew:he,Hungarian:hu,Icelandic:is,Indonesian:id,Italian:it,Japanese:ja,Korean:ko,"
			+ "Latvian:lv,Lithuanian:lt,Norwegian:nb,Polish:pl,Portuguese:pt,Romanian:ro,Russian:ru,SerboCroatian:sh,"
			+ "Slovak:sk,Slovenian:sl,Spanish:es,Swedish:sv,Thai:th,Turkish:tr,Ukrainian:uk,Vietnamese:vi");

		/// <summary>
		/// Two-letter code of the language, e.g. German gives "de"; an unknown language gives "".
		/// </summary>
		public static string SystemLanguageISOCode(SystemLanguage language)
		{
			string code;
			return ISO_CODES.TryGetValue(language.ToString(), out code) ? code : string.Empty;
		}

		/// <summary>
		/// Two-letter code of the language the process runs in, e.g. "de"; "en" when it runs
		/// without a culture.
		/// </summary>
		public static string SystemLanguageISOCode()
		{
			string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			return code == "iv" ? "en" : code == "no" ? "nb" : code;
		}

		private static Dictionary<string, string> Parse(string pairs)
		{
			var map = new Dictionary<string, string>();
			foreach (string pair in pairs.Split(','))
			{
				string[] parts = pair.Split(':');
				map[parts[0]] = parts[1];
			}
			return map;
		}
	}
}
