using System.Globalization;

namespace com.cyvotro.twelve.Windows.Data.Helper
{
	/// <summary>
	/// Converts between <see cref="Languages"/> and cultures.
	/// </summary>
	public static class LanguageHelper
	{
		/// <summary>
		/// The language used when no other is chosen, and the fallback of every translation.
		/// </summary>
		public const Languages DefaultLanguage = Languages.English;

		/// <summary>
		/// Gets the culture of a language: the installed UI culture for System, the neutral
		/// cultures "de", "en" and "fr" for German, English and French, and the culture of
		/// <see cref="DefaultLanguage"/> for Default.
		/// </summary>
		/// <param name="language">The language.</param>
		/// <returns>A new, writable culture (InstalledUICulture itself for System).</returns>
		public static CultureInfo GetCultureInfo(Languages language)
		{
			switch (language)
			{
				case Languages.German:
					return new CultureInfo("de");
				case Languages.English:
					return new CultureInfo("en");
				case Languages.French:
					return new CultureInfo("fr");
				case Languages.Default:
					return GetCultureInfo(DefaultLanguage);
				default:
					return CultureInfo.InstalledUICulture;
			}
		}

		/// <summary>
		/// Gets the language of a culture by its two-letter code. Cultures of other languages, and
		/// null, give System.
		/// </summary>
		/// <param name="culture">The culture, for example the current UI culture.</param>
		public static Languages GetLanguage(CultureInfo culture)
		{
			switch (culture?.TwoLetterISOLanguageName.ToLowerInvariant())
			{
				case "de":
					return Languages.German;
				case "en":
					return Languages.English;
				case "fr":
					return Languages.French;
				default:
					return Languages.System;
			}
		}
	}
}
