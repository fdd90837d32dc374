namespace com.cyvotro.twelve.Windows.Data.Helper
{
	/// <summary>
	/// Languages the user can choose for the application. The App stores the choice in its
	/// settings and shows System, German, English and French in its language box.
	/// </summary>
	public enum Languages
	{
		/// <summary>
		/// The installed UI language of Windows.
		/// </summary>
		System,

		/// <summary>
		/// German ("de").
		/// </summary>
		German,

		/// <summary>
		/// English ("en").
		/// </summary>
		English,

		/// <summary>
		/// French ("fr").
		/// </summary>
		French,

		/// <summary>
		/// The default language of the application, <see cref="LanguageHelper.DefaultLanguage"/>.
		/// </summary>
		Default
	}
}
