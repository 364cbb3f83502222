/*
 * Plays levels end to end through the shared GameWorld commands and checks what the player sees
 * and what is kept. The checks cover log lines for sounds, scenes, ads, analytics and links, the
 * windows shown, the player's position and state, and ConfigManager's saved progress. StartGame's
 * callback writes progress before the game starts, which lets a test open later levels or reach
 * the light-up button. Waits sit just before and just after each expected change, so a window or
 * scene is pinned to a short span of time.
 */
using com.syderex.LightMemory;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace LightMemory.Tests
{
	/// <summary>
	/// The level's jobs: start, movement, star, key, destination, death, pause, the dialogs, the
	/// light-up button and the exchange (G1 to G10, G14).
	/// </summary>
	public class LevelTests : GameWorld
	{
		[Fact]
		public void LevelStartLoadsTheUIAndShowsTheTutorialOnTheFirstLevel()
		{
			// On 1-1 the only window shown is the tutorial, and btnCloseMaskBg closes it. The
			// light-up button, key notice and global light all start off.
			StartGame();
			string log = OpenLevel();
			Assert.Contains("[scene] _GameLevelUI loaded additively", log);
			Assert.Contains("[ads] init", log);
			Assert.Contains("[analytics] level start Level1-1", log);
			Assert.Equal("1-1", Get<Text>("txtLevelName").text);
			Assert.False(Find("btnLightUp").activeSelf);
			Assert.False(Find("imgKeyNotification").activeSelf);
			Assert.False(Find("GlobalAmbientLight").activeSelf);
			Assert.Equal(EGameState.Playing, Game.gameState);
			Assert.Equal(new[] { "05_GameUI_HowToPlay" }, ShownWindows());
			Run("click btnCloseMaskBg");
			Assert.Empty(ShownWindows());
		}

		[Fact]
		public void AFinishedLevelHasTheLightUpButtonAndOtherLevelsNoTutorial()
		{
			// With 1-1 and 1-2 both finished beforehand, 1-2 shows btnLightUp and no tutorial.
			StartGame(c => { c.FinishAndUnlockNextLevel(1, 1, 0); c.FinishAndUnlockNextLevel(1, 2, 0); });
			OpenLevel(1, 2);
			Run("wait 1");
			Assert.True(Find("btnLightUp").activeSelf);
			Assert.Empty(ShownWindows());
		}

		[Fact]
		public void KeysAndTheTouchPadWalkTurnAndJump()
		{
			StartGame();
			OpenLevel();
			// Walking right takes x past 1 and walking left brings it back. The model's x scale is
			// 2 facing right and -2 facing left. A 0.1 s jump rises above 0.5 and is back on y 0
			// and grounded within a second. The on-screen buttons, driven by press, do the same.
			Assert.Contains("[sound] sound_walk", Run("key D 1"));
			Assert.True(Player.transform.position.x > 1f);
			Assert.Equal(2f, Find("playerModel").transform.localScale.x);
			float x = Player.transform.position.x;
			Run("key A 1");
			Assert.True(Player.transform.position.x < x);
			Assert.Equal(-2f, Find("playerModel").transform.localScale.x);
			Assert.Contains("[sound] sound_jump", Run("key Space 0.1"));
			Assert.True(Player.transform.position.y > 0.5f);
			Run("wait 1");
			Assert.Equal(0f, Player.transform.position.y);
			Assert.True(Player.GetComponent<CharacterController>().isGrounded);

			x = Player.transform.position.x;
			Run("press btnMoveRight 1");
			Assert.True(Player.transform.position.x > x + 1f);
			Run("press btnJump 0.1");
			Assert.True(Player.transform.position.y > 0.5f);
		}

		[Fact]
		public void GravityDirectionBigBodyAndConveyorChangeTheMovement()
		{
			StartGame();
			OpenLevel();
			var controller = Player.GetComponent<Controller2D>();
			// After the direction change, D moves the player to below x 0. The big body sets jump
			// height 4; sampling y every 0.02 s for 0.8 s finds a top above 3.
			Game.ChangePlayerHorizontalDir(Player);
			Run("key D 0.5");
			Assert.True(Player.transform.position.x < 0f);

			Game.ChangePlayerToBigBody(Player);
			Assert.Equal(4f, controller.jump.height);
			float top = 0;
			Run("key Space 0.05");
			for (int i = 0; i < 40; i++) { Run("wait 0.02"); top = Mathf.Max(top, Player.transform.position.y); }
			Assert.True(top > 3f);

			// Inverted gravity flips the y scale to -1 and carries the player up to y 10 within
			// 1.5 s, where a jump goes down below 9.5. Turning gravity back clears
			// isInverseGravity but keeps the big body's jump height of 4.
			Game.ChangePlayerGravity(Player);
			Assert.Equal(-1f, Player.transform.localScale.y);
			Run("wait 0.5");
			Assert.True(Player.transform.position.y > 1f);
			Run("wait 1");
			Assert.Equal(10f, Player.transform.position.y);
			Run("key Space 0.1");
			Assert.True(Player.transform.position.y < 9.5f);
			Game.ChangePlayerGravity(Player);
			Assert.False(controller.movement.isInverseGravity);
			Assert.Equal(4f, controller.jump.height);

			// A MovingPlatform-tagged object is made for the test. After
			// SetConveyorBeltMovingDistance(false), landing on it moves the player 0.01 to the
			// left, compared to 3 decimals.
			var belt = new GameObject("ConveyorBelt");
			belt.tag = "MovingPlatform";
			belt.AddComponent<BoxCollider>();
			Run("wait 2");
			controller.SetConveyorBeltMovingDistance(false);
			float x = Player.transform.position.x;
			Run("land ConveyorBelt");
			Assert.Equal(x - 0.01f, Player.transform.position.x, 3);
		}

		[Fact]
		public void LandingOnAMovingPlatformCarriesThePlayer()
		{
			StartGame();
			OpenLevel();
			// Landing logs the platform hit. Over 0.5 s the player's x change matches the
			// platform's to 2 decimals. The platform moves more than 0.5, so the match cannot come
			// from both standing still.
			Assert.Contains("Hit moving platform", Run("land pingPongPlatform/platformObj"));
			Vector3 platform = Find("pingPongPlatform/platformObj").transform.position;
			Vector3 player = Player.transform.position;
			Run("wait 0.5");
			Vector3 moved = Find("pingPongPlatform/platformObj").transform.position - platform;
			Assert.True(Mathf.Abs(moved.x) > 0.5f);
			Assert.Equal(player.x + moved.x, Player.transform.position.x, 2);
		}

		[Fact]
		public void AStarCountsOnceAfterHalfASecondAndIsSavedWithTheWin()
		{
			StartGame();
			OpenLevel();
			// The star counts 0.5 s after the first touch: the second touch at 0.4 s does not add
			// one, the count is 1 at 0.6 s, and the star is gone by 0.8 s. The win then saves 1
			// star for 1-1.
			Assert.Contains("[sound] sound_getstar", Run("touch star"));
			Run("wait 0.4", "touch star");
			Assert.Equal(0, Game.curStarCount);
			Run("wait 0.2");
			Assert.Equal(1, Game.curStarCount);
			Run("wait 0.2");
			Assert.Throws<System.ArgumentException>(() => Find("star"));
			Win();
			Assert.Equal(1, Config.GetSmallLevelStarCount(1, 1));
		}

		[Fact]
		public void TheKeyShowsItsImageAndLightsTheDestination()
		{
			StartGame();
			OpenLevel();
			Assert.False(Find("destination/destFX").activeSelf);
			Assert.Contains("[sound] sound_getkey", Run("touch key"));
			Assert.True(Game.hasGetKey);
			// The key's image takes the imgKey sprite. Only destFX lights on the destination, not
			// destCompleteFX, and the key object is gone.
			Assert.Equal("imgKey", Get<Image>("imgKey").sprite.name);
			Assert.True(Find("destination/destFX").activeSelf && !Find("destination/destCompleteFX").activeSelf);
			Assert.Throws<System.ArgumentException>(() => Find("key"));
		}

		[Fact]
		public void WithoutTheKeyTheDestinationHintsAndWithItTheFirstLevelIsWon()
		{
			StartGame();
			OpenLevel();
			// Without the key, touching the destination shows imgKeyNotification only until the
			// player leaves. Winning 1-1 saves it as finished, unlocks entry 1_2 and lights the
			// level. At 3.6 s only the light-up tip shows; closing it brings the win window within
			// a second, with btnLightUp active.
			Run("click btnClose", "touch destination");
			Assert.True(Find("imgKeyNotification").activeSelf);
			Run("leave destination");
			Assert.False(Find("imgKeyNotification").activeSelf);
			string log = Win();
			Assert.Contains("[sound] sound_finishgate", log);
			Assert.Contains("[analytics] level completed Level1-1", log);
			Assert.True(Config.IsSmallLevelFinish(1, 1) && Config.smallLevelData["1_2"].isUnlocked);
			Assert.True(Find("GlobalAmbientLight").activeSelf);
			Run("wait 3.6");
			Assert.Equal(new[] { "05_2_GameUI_TipsLightUp" }, ShownWindows());
			Run("click btnClose", "wait 1");
			Assert.Equal(new[] { "02_GameUI_GameSucceed" }, ShownWindows());
			Assert.True(Find("btnLightUp").activeSelf);
		}

		[Fact]
		public void OtherLevelsShowTheWinDialogAndItsButtonsAfterAPause()
		{
			// On 1-2 no window shows at 5.4 s and the win window shows by 5.6 s. Its btnNextLevel
			// appears later, by 6.2 s.
			StartGame(c => c.FinishAndUnlockNextLevel(1, 1, 0));
			OpenLevel(1, 2);
			Win();
			Run("wait 5.4");
			Assert.Empty(ShownWindows());
			Run("wait 0.2");
			Assert.Equal(new[] { "02_GameUI_GameSucceed" }, ShownWindows());
			Assert.False(Find("02_GameUI_GameSucceed/btnNextLevel").activeSelf);
			Run("wait 0.6");
			Assert.True(Find("02_GameUI_GameSucceed/btnNextLevel").activeSelf);
		}

		[Theory]
		[InlineData("spine", "sound_deadpalus")]
		[InlineData("thunderBall", "sound_deadelectric")]
		[InlineData("fireball", "sound_deadcanon")]
		[InlineData("lightningLine", "sound_deadelectric")]
		public void EachHazardFailsTheLevel(string hazard, string sound)
		{
			// Each hazard logs its own death sound, then the fail sound and the level-failed line.
			// The interstitial ad is logged by 2.1 s, and the failed window appears between 2.1
			// and 2.3 s.
			StartGame();
			OpenLevel();
			string log = Run("touch " + hazard);
			Assert.Contains("[sound] " + sound, log);
			Assert.Contains("[sound] sound_failed", log);
			Assert.Contains("[analytics] level failed Level1-1", log);
			Assert.True(Game.isPlayerDead);
			Assert.Contains("[ads] interstitial", Run("wait 2.1"));
			Assert.DoesNotContain("03_GameUI_GameFailed", ShownWindows());
			Run("wait 0.2");
			Assert.Contains("03_GameUI_GameFailed", ShownWindows());
		}

		[Fact]
		public void AHazardAfterTheWinDoesNotFailTheLevel()
		{
			StartGame();
			OpenLevel();
			Win();
			// Touching the spine after the win, and waiting 3 s, logs no failure and leaves the
			// player alive.
			Assert.DoesNotContain("level failed", Run("touch spine", "wait 3"));
			Assert.False(Game.isPlayerDead);
		}

		[Fact]
		public void PauseStopsTimeAndResumesRestartsOrGoesToTheMenu()
		{
			StartGame();
			OpenLevel();
			// The star is touched just before pausing. With timeScale 0 its half second does not
			// pass, so the count is still 0 after a 1 s wait. It is 1 after resuming and 0.6 s
			// more. Refresh reloads Level1-1 with timeScale 1 and the count back to 0; Menu loads
			// the menu scene.
			Run("click btnClose", "touch star", "click btnPause");
			Assert.Equal(new[] { "01_GameUI_GamePause" }, ShownWindows());
			Assert.Equal(0f, Time.timeScale);
			Run("wait 1");
			Assert.Equal(0, Game.curStarCount);
			Run("click btnGoOnPlay", "wait 0.6");
			Assert.Equal(1f, Time.timeScale);
			Assert.Empty(ShownWindows());
			Assert.Equal(1, Game.curStarCount);
			Assert.Contains("[scene] Level1-1 loaded", Run("click btnPause", "click btnRefresh", "wait 0.1"));
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0, Game.curStarCount);
			Run("click btnPause", "click btnMenu", "wait 0.1");
			Assert.Equal(GlobalManager.MENU_SCENE_NAME, SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void NextLevelFollowsTheWinAndTheRateUsDialogComesAfterLevelFive()
		{
			// With 1-1 to 1-4 finished, winning 1-4 and choosing next loads 1-5. Winning 1-5 and
			// choosing next stays on 1-5 and shows only the rate-us window. Its OK opens rateURL
			// and its Later loads 1-6.
			StartGame(c => { for (int s = 1; s <= 4; s++) c.FinishAndUnlockNextLevel(1, s, 0); });
			OpenLevel(1, 4);
			Win();
			Assert.Contains("[scene] Level1-5 loaded", Run("wait 6.5", "click btnNextLevel"));
			Run("wait 1");
			Win();
			Run("wait 6.5", "click btnNextLevel");
			Assert.Equal("Level1-5", SceneManager.GetActiveScene().name);
			Assert.Equal(new[] { "03_GameUI_RateUs" }, ShownWindows());
			Assert.Contains("[url] " + KMGlobalVar.rateURL, Run("click btnOK"));
			Assert.Contains("[scene] Level1-6 loaded", Run("click btnLater"));
		}

		[Fact]
		public void TheLastLevelShowsTheAllLevelsDialog()
		{
			// Unlocking all levels lets 8-10 be opened. Its win plays the all-levels sound by 2.6
			// s and shows that window by 3.6 s, whose buttons open the more-games link and the
			// menu. btnMenu is given with the window's name to pick that window's button.
			StartGame(c => c.UnlockPurchasedAllLevels());
			OpenLevel(8, 10);
			Win();
			Assert.Contains("[sound] sound_alllevelcompleted", Run("wait 2.6"));
			Run("wait 1");
			Assert.Equal(new[] { "04_GameUI_AllLevelsCompleted" }, ShownWindows());
			Assert.Contains("[url] " + KMGlobalVar.more108kmGamesUrl, Run("click btnMoreGames"));
			Run("click 04_GameUI_AllLevelsCompleted/btnMenu", "wait 0.1");
			Assert.Equal(GlobalManager.MENU_SCENE_NAME, SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void TheLightUpButtonHoldsTheLightAgainstTheSwitches()
		{
			// With 1-1 finished, btnLightUp keeps the light on through the switch's touch and
			// leave. A second click turns the light off.
			StartGame(c => c.FinishAndUnlockNextLevel(1, 1, 0));
			OpenLevel();
			Run("click btnClose", "click btnLightUp");
			Assert.True(Find("GlobalAmbientLight").activeSelf);
			Run("touch globalLightButton/triggerArea", "leave globalLightButton/triggerArea");
			Assert.True(Find("GlobalAmbientLight").activeSelf);
			Run("click btnLightUp");
			Assert.False(Find("GlobalAmbientLight").activeSelf);
		}

		[Fact]
		public void ExchangeSwapsTheLowestAndHighestPlayersOnceASecond()
		{
			// X swaps the lowest and highest players. The player goes to (2, 5, 0) and upperPlayer
			// to the origin; play stops and upperPlayer stops detecting collisions. By 0.55 s play
			// and collisions are back. A second X then leaves upperPlayer at the origin. By 1.25 s
			// the touch pad's exchange works again, and the player takes upperPlayer's new place
			// at (0, 3, 0).
			StartGame();
			OpenLevel();
			GameObject upper = Find("upperPlayer");
			Run("click btnClose", "key X 0.05");
			Assert.Equal(new Vector3(2, 5, 0), Player.transform.position);
			Assert.Equal(new Vector3(0, 0, 0), upper.transform.position);
			Assert.False(Game.isPlaying);
			Assert.False(upper.GetComponent<CharacterController>().detectCollisions);
			Run("wait 0.5");
			Assert.True(Game.isPlaying);
			Assert.True(Player.GetComponent<CharacterController>().detectCollisions);
			Run("key X 0.2");
			Assert.Equal(new Vector3(0, 0, 0), upper.transform.position);
			Run("wait 0.5");
			upper.transform.position = new Vector3(0, 3, 0);
			Object.FindObjectOfType<UITouchPadController>().OnTouchPadExchangeDown();
			Run("wait 0.05");
			Assert.Equal(new Vector3(0, 3, 0), Player.transform.position);
		}
	}
}
