/*
 * Holds fixed localization tables keyed by short language codes: the supported languages, the code
 * each one uses in crowdinCodeForLanguage, the culture name used for currency formatting, a
 * culture per currency code, and each language's display name.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama 
{
    public static class LocalizationConstant
    {

        public const string LOCALIZATION_FILES_PATH = "Localization/";

        public const string DEFAULT_LANG = "en";
        /// <summary>
        /// Holds 13 codes, and each one has an entry in both dictionaries below and a case in
        /// KeyToFullName, so adding a language means adding it in all four places.
        /// </summary>
        public static readonly List<string> SUPPORTED_LANGUAGES = new List<string>(){
			DEFAULT_LANG,
			// LANGUAGES ENABLED IN PROD
			"es", "da", "de", "fr",
			"it", "nl", "nb",
			"pl", "pt", "sv", "tr",
			"ru",
		};

		public const string LOCALIZATION_KEYS = "keys";
		/// <summary>
		/// Most codes map to themselves; only "es", "pt" and "sv" gain a region, e.g. "pt" becomes
		/// "pt-BR".
		/// </summary>
		public static Dictionary<string, string> crowdinCodeForLanguage = new Dictionary<string, string>(){
			{DEFAULT_LANG, DEFAULT_LANG},
			{"es", "es-ES"},
			{"da", "da"},
			{"de", "de"},
			{"fr", "fr"},
			{"it", "it"},
			{"nl", "nl"},
			{"nb", "nb"},
			{"pl", "pl"},
			{"pt", "pt-BR"},
			{"sv", "sv-SE"},
			{"tr", "tr"},
			{"ru", "ru"},
		};

		/// used to country mapping for currency format
		public static Dictionary<string, string> cultureNameForLanguage = new Dictionary<string, string>(){
			{DEFAULT_LANG, "en-US"},
			{"es", "es-ES"},
			{"da", "da-DK"},
			{"de", "de-DE"},
			{"fr", "fr-FR"},
			{"it", "it-IT"},
			{"nl", "nl-NL"},
			{"nb", "nb-NO"},
			{"pl", "pl-PL"},
			{"pt", "pt-BR"},
			{"sv", "sv-SE"},
			{"tr", "tr-TR"},
			{"ru", "ru-RU"},
		};

		/// <summary>
		/// Keyed by currency code; currencies not listed have no entry, and EUR is formatted with
		/// the German culture "de-DE".
		/// </summary>
		public static Dictionary<string,string> cultureNameForCurrency = new Dictionary<string, string>(){
			{"USD", "en-US"},
			{"GBP", "en-GB"},
			{"EUR", "de-DE"},
			{"CAD", "en-CA"},
			{"AUD", "en-AU"},
			{"RUB", "ru-RU"},
			{"CHF", "de-CH"},
			{"SEK", "sv-SE"},
			{"NOK", "no"},
			{"DKK", "da-DK"},
		};

		/// <summary>
		/// Returns the language's own name for its code; any code not matched is returned
		/// unchanged, e.g. "ja" gives "ja", and the LOCALIZATION_KEYS value "keys" gets a label
		/// even though it is not in SUPPORTED_LANGUAGES.
		/// </summary>
		public static string KeyToFullName(string key) {
            switch (key)
            {
                case "da":
                    return "Dansk";
                case "de":
                    return "Deutsch";
                case DEFAULT_LANG:
                    return "English";
                case "es":
                    return "Español";
                case "fr":
                    return "Français";
                case "it":
                    return "Italiano";
                case "nl":
                    return "Nederlands";
                case "nb":
                    return "Norsk";
                case "pl":
                    return "Polski";
                case "pt":
                    return "Português";
                case "sv":
                    return "Svenska";
                case "tr":
                    return "Türkçe";
                case "ru":
                    return "Pусский";
                case "keys":
                    return "Localisation keys";
            }

            return key;
        }
    }
}
