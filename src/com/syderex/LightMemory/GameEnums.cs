namespace com.syderex.LightMemory
{
	/// <summary>
	/// A level is Initializing until GameManager.InitCurLevel sets it Playing.
	/// </summary>
	public enum EGameState
	{
		Initializing,
		Playing
	}

	/// <summary>
	/// Sound effects; each name is also the clip's file name under Resources/_Audios/SoundFx.
	/// </summary>
	public enum ESoundFX
	{
		sound_alllevelcompleted,
		sound_button,
		sound_canon,
		sound_click,
		sound_deadelectric,
		sound_deadpalus,
		sound_failed,
		sound_finishgate,
		sound_getkey,
		sound_getstar,
		sound_handle,
		sound_jump,
		sound_levelunlock,
		sound_pushobject,
		sound_succeed,
		sound_timeback,
		sound_timechange,
		sound_timeslowdown,
		sound_timespeedup,
		sound_timestop,
		sound_walk,
		sound_getmagic,
		sound_changeposition,
		sound_electricball,
		sound_deadcanon,
		sound_pause,
		sound_purchasesuccess,
		sound_starwin_01,
		sound_starwin_02,
		sound_starwin_03
	}

	/// <summary>
	/// Background tracks; each name is also the clip's file name under Resources/_Audios/BgMusic.
	/// </summary>
	public enum ESoundBgMusic
	{
		music_Game1,
		music_Game2,
		music_Game3,
		music_Game4,
		music_Game5
	}

	/// <summary>
	/// Which window the menu opens on. None, the start value, opens the main menu.
	/// </summary>
	public enum EBackToMenuType
	{
		None,
		BackToSmallLevel,
		BackToBigLevel
	}

	/// <summary>
	/// The PlayerPrefs keys ConfigManager saves under.
	/// </summary>
	public enum EPlayerPrefEnum
	{
		SOUND_VOLUME,
		BGMUSIC_VOLUME,
		IS_RATED,
		BIG_LEVEL_DATA,
		SMALL_LEVEL_DATA
	}
}
