namespace Forestry
{
	/// <summary>
	/// Settings of the running game and the names of its fixed scenes.
	/// </summary>
	public static class GlobalSettings
	{
		public static bool autoplay = false;

		public const string loader_level_name = "Loader";
		public const string main_menu_level_name = "MainMenu";
		public const string map_level_name = "Map";
		/// <summary>
		/// Loaded additively into every level: the in-game GUI.
		/// </summary>
		public const string appitive_game_level_name = "GameAdditive";
	}
}
