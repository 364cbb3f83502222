using System;
using System.Linq;
using com.syderex.Helper;
using com.syderex.LightMemory;
using LightMemory.Example;
using UnityEngine;
using Xunit;
using Zenject;

namespace LightMemory.Tests
{
	/// <summary>
	/// The game as the start joins it: the example's project context and scenes, driven by its
	/// commands. A script's exception fails the test.
	/// </summary>
	public class GameWorld : TestWorld
	{
		/// <summary>Starts the game, after the given progress has been saved.</summary>
		protected void StartGame(Action<ConfigManager> progress = null)
		{
			if (progress != null) progress(new ConfigManager());
			PlayerPrefs.Reload();
			Scenes.Start();
		}

		/// <summary>Runs the commands; returns the log they wrote.</summary>
		protected string Run(params string[] commands)
		{
			foreach (string command in commands)
			{
				string said = Commands.Run(command);
				Assert.False(said.StartsWith("cannot") || said.StartsWith("no contact"), command + ": " + said);
				Console.WriteLine(said);
			}
			return TakeLog();
		}

		/// <summary>From the menu's start to the level, one second in.</summary>
		protected string OpenLevel(int big = 1, int small = 1)
		{
			return Run("wait 3.1", "click btnStart", "click uiBigLevelItemView0" + big + "/btnBigLevel", "click btnSmallLevel " + small, "wait 1.1");
		}

		protected string Win()
		{
			return Run("touch key", "touch destination");
		}

		protected static GameObject Find(string path) { return Commands.Find(path); }
		protected static T Get<T>(string path) { return Find(path).GetComponent<T>(); }
		protected static bool Shown(string window) { return KMUIWindow.allWindows[window].activeSelf; }
		protected static string[] ShownWindows() { return KMUIWindow.allWindows.Where(w => w.Value != null && w.Value.activeSelf).Select(w => w.Key).ToArray(); }
		protected static GameManager Game { get { return ProjectContext.Instance.Container.Resolve<GameManager>(); } }
		protected static ConfigManager Config { get { return ProjectContext.Instance.Container.Resolve<ConfigManager>(); } }
		protected static GameObject Player { get { return Find("Player"); } }

		public override void Dispose()
		{
			Exception thrown = Engine.lastException;
			base.Dispose();
			Assert.Null(thrown);
		}
	}
}
