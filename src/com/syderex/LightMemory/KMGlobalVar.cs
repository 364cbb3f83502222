namespace com.syderex.LightMemory
{
	/// <summary>
	/// Fixed values for the whole game. The addresses are placeholders: Application.OpenURL only
	/// writes them to the log here.
	/// </summary>
	public static class KMGlobalVar
	{
		public const string rateURL = "https://example.com/lightmemory/rate";
		public const string more108kmGamesUrl = "https://example.com/more-games";

		/// <summary>
		/// The game runs as on a phone, where purchases go through the store.
		/// </summary>
		public const bool isMobile = true;
	}
}
