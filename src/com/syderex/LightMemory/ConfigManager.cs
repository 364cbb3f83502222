using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.syderex.LightMemory
{
	/// <summary>
	/// One chapter's or level's progress. A finished level is a key.
	/// </summary>
	public class LevelData
	{
		public bool isUnlocked;
		public bool isFinished;
		public int starCount;
	}

	/// <summary>
	/// The player's progress and settings, loaded from PlayerPrefs when made and saved there.
	/// Chapters are keyed "1".."8" and levels "b_s" (chapter b, level s from 1 to 10). At first only
	/// chapter 1 and level 1_1 are open.
	/// </summary>
	public class ConfigManager
	{
		public const int BIG_LEVEL_COUNT = 8;
		public const int SMALL_LEVEL_COUNT = 10;

		public float soundVolume = 1f;
		public float bgMusicVolume = 1f;
		public bool isRated;
		public Dictionary<string, LevelData> bigLevelData = new Dictionary<string, LevelData>();
		public Dictionary<string, LevelData> smallLevelData = new Dictionary<string, LevelData>();

		public ConfigManager()
		{
			for (int b = 1; b <= BIG_LEVEL_COUNT; b++) {
				bigLevelData[b.ToString()] = new LevelData();
				for (int s = 1; s <= SMALL_LEVEL_COUNT; s++) {
					smallLevelData[LevelKey(b, s)] = new LevelData();
				}
			}
			bigLevelData["1"].isUnlocked = true;
			smallLevelData[LevelKey(1, 1)].isUnlocked = true;

			LoadConfig();
		}

		private static string LevelKey(int big_level_num, int small_level_num)
		{
			return string.Format("{0}_{1}", big_level_num, small_level_num);
		}

		#region Progress

		/// <summary>
		/// Finishes the level, keeps its best stars and opens the next level of the chapter. With
		/// all ten keys of the chapter, the next chapter and its level 1 open too.
		/// </summary>
		public void FinishAndUnlockNextLevel(int big_level_num, int small_level_num, int star_count)
		{
			LevelData level = smallLevelData[LevelKey(big_level_num, small_level_num)];
			level.isFinished = true;
			level.starCount = Math.Max(level.starCount, star_count);

			if (small_level_num < SMALL_LEVEL_COUNT) {
				smallLevelData[LevelKey(big_level_num, small_level_num + 1)].isUnlocked = true;
			}
			if (big_level_num < BIG_LEVEL_COUNT && CalBigLevelKeyCount(big_level_num) == SMALL_LEVEL_COUNT) {
				UnlockBigLevel(big_level_num + 1);
			}
			SaveAllConfig();
		}

		public bool IsSmallLevelFinish(int big_level_num, int small_level_num)
		{
			return smallLevelData[LevelKey(big_level_num, small_level_num)].isFinished;
		}

		public int GetSmallLevelStarCount(int big_level_num, int small_level_num)
		{
			return smallLevelData[LevelKey(big_level_num, small_level_num)].starCount;
		}

		/// <summary>
		/// The keys of one chapter: its finished levels.
		/// </summary>
		public int CalBigLevelKeyCount(int big_level_num)
		{
			int keys = 0;
			for (int s = 1; s <= SMALL_LEVEL_COUNT; s++) {
				if (IsSmallLevelFinish(big_level_num, s)) {keys++;}
			}
			return keys;
		}

		public int GetAllFinishedLevelsCount()
		{
			return smallLevelData.Values.Count(level => level.isFinished);
		}

		public int GetAllStarCount()
		{
			return smallLevelData.Values.Sum(level => level.starCount);
		}

		/// <summary>
		/// The keys of the chapter before still missing to open this one.
		/// </summary>
		public int UnlockRequireKeysCount(int big_level_num)
		{
			if (big_level_num <= 1) {return 0;}
			return SMALL_LEVEL_COUNT - CalBigLevelKeyCount(big_level_num - 1);
		}

		public void UnlockPurchasedBigLevel(int big_level_num)
		{
			UnlockBigLevel(big_level_num);
			SaveAllConfig();
		}

		public void UnlockPurchasedAllLevels()
		{
			foreach (LevelData level in bigLevelData.Values.Concat(smallLevelData.Values)) {
				level.isUnlocked = true;
			}
			SaveAllConfig();
		}

		private void UnlockBigLevel(int big_level_num)
		{
			bigLevelData[big_level_num.ToString()].isUnlocked = true;
			smallLevelData[LevelKey(big_level_num, 1)].isUnlocked = true;
		}

		#endregion

		#region PlayerPrefs

		private void LoadConfig()
		{
			soundVolume = PlayerPrefs.GetFloat(EPlayerPrefEnum.SOUND_VOLUME.ToString(), 1f);
			bgMusicVolume = PlayerPrefs.GetFloat(EPlayerPrefEnum.BGMUSIC_VOLUME.ToString(), 1f);
			isRated = PlayerPrefs.GetInt(EPlayerPrefEnum.IS_RATED.ToString(), 0) == 1;
			DeserializeLevels(bigLevelData, PlayerPrefs.GetString(EPlayerPrefEnum.BIG_LEVEL_DATA.ToString(), ""));
			DeserializeLevels(smallLevelData, PlayerPrefs.GetString(EPlayerPrefEnum.SMALL_LEVEL_DATA.ToString(), ""));
		}

		public void SaveAndSerialize(EPlayerPrefEnum pref_key, float val)
		{
			PlayerPrefs.SetFloat(pref_key.ToString(), val);
			PlayerPrefs.Save();
		}

		public void SaveAllConfig()
		{
			PlayerPrefs.SetFloat(EPlayerPrefEnum.SOUND_VOLUME.ToString(), soundVolume);
			PlayerPrefs.SetFloat(EPlayerPrefEnum.BGMUSIC_VOLUME.ToString(), bgMusicVolume);
			PlayerPrefs.SetInt(EPlayerPrefEnum.IS_RATED.ToString(), isRated ? 1 : 0);
			PlayerPrefs.SetString(EPlayerPrefEnum.BIG_LEVEL_DATA.ToString(), SerializeLevels(bigLevelData));
			PlayerPrefs.SetString(EPlayerPrefEnum.SMALL_LEVEL_DATA.ToString(), SerializeLevels(smallLevelData));
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Each level is written as "key:unlocked,finished,stars", the levels joined by ';'.
		/// </summary>
		private static string SerializeLevels(Dictionary<string, LevelData> levels)
		{
			return string.Join(";", levels.Select(pair => string.Format("{0}:{1},{2},{3}",
				pair.Key, pair.Value.isUnlocked ? 1 : 0, pair.Value.isFinished ? 1 : 0, pair.Value.starCount)).ToArray());
		}

		private static void DeserializeLevels(Dictionary<string, LevelData> levels, string saved)
		{
			foreach (string item in saved.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries)) {
				string[] keyAndValues = item.Split(':');
				LevelData level;
				if (keyAndValues.Length != 2 || !levels.TryGetValue(keyAndValues[0], out level)) {continue;}
				string[] values = keyAndValues[1].Split(',');
				if (values.Length != 3) {continue;}
				level.isUnlocked = values[0] == "1";
				level.isFinished = values[1] == "1";
				int.TryParse(values[2], out level.starCount);
			}
		}

		#endregion
	}
}
