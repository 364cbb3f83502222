/*
 * Each test starts a fresh game on level 1-1 and watches one scripted object there, or on the
 * menu, over time. The game is driven through the GameWorld commands (touch, leave, wait, key,
 * click). Results are read from objects found by path: active flags, transforms, renderer and
 * collider settings, and the sound lines in the returned log. Waits fall a little before or after
 * each expected change, so a frame of rounding does not decide the result. A few tests call
 * Engine.Reset and start again, to see what happens before the constructor's first second in the
 * level or on the menu.
 */
using System.Reflection;
using com.syderex.LightMemory;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace LightMemory.Tests
{
	/// <summary>
	/// The level's light switches, lightning, platforms and shooters (G11 to G13), and the other
	/// scripts placed in the scenes (O1 to O6).
	/// </summary>
	public class LevelObjectsTests : GameWorld
	{
		/// <summary>
		/// xUnit makes a new instance for every test, so each test begins here with its own game,
		/// one second into level 1-1 and with btnClose already clicked.
		/// </summary>
		public LevelObjectsTests()
		{
			StartGame();
			OpenLevel();
			Run("click btnClose");
		}

		/// <summary>
		/// Counts the global light as on only when the GlobalAmbientLight object is active itself;
		/// its parents' state is not looked at.
		/// </summary>
		static bool Lit { get { return Find("GlobalAmbientLight").activeSelf; } }

		[Fact]
		public void TheGlobalLightButtonLightsWhileSomethingStandsOnIt()
		{
			// The touch alone gives the sound, the light and the trigger's "on" animation. Leaving
			// the trigger turns the light off again, with no timer between.
			Assert.Contains("[sound] sound_button", Run("touch globalLightButton/triggerArea"));
			Assert.True(Lit);
			Assert.Equal("on", Get<Animation>("globalLightButton/triggerArea").lastPlayed);
			Run("leave globalLightButton/triggerArea");
			Assert.False(Lit);
		}

		[Fact]
		public void TheBlinkButtonTogglesEachSecondForTenSeconds()
		{
			// The light is on at the first touch. It is off 1.05 s later and on again after one
			// more second. With the later 8.2 s wait, 1.05 + 1 + 8.2 = 10.25 s have passed since
			// the first touch, beyond the ten seconds. The last 2 s wait checks that the light
			// does not come back.
			Run("touch blinkLightButton/triggerArea");
			Assert.True(Lit);
			Run("wait 1.05");
			Assert.False(Lit);
			Run("wait 1");
			Assert.True(Lit);
			Run("touch blinkLightButton/triggerArea", "wait 8.2");
			Assert.False(Lit);
			Run("wait 2");
			Assert.False(Lit);
		}

		[Fact]
		public void TheTimeCounterButtonLightsForItsTimeWithTheRingCountingDown()
		{
			// At 2.5 s the ring is about half full (0.45 to 0.52), which fits a count of about 5
			// s. At 2.5 + 2.6 = 5.1 s the light is off and the hudCounter object is gone, so Find
			// throws.
			Run("touch timeCounterButton/triggerArea", "wait 2.5");
			Assert.True(Lit);
			Assert.InRange(Get<UnityEngine.UI.Image>("hudCounter/imgCounter").fillAmount, 0.45f, 0.52f);
			Run("wait 2.6");
			Assert.False(Lit);
			Assert.Throws<System.ArgumentException>(() => Find("hudCounter"));
		}

		[Fact]
		public void TheLampButtonLightsItsOwnLampWhilePressed()
		{
			// The lamp starts inactive and is placed at x 24 while the button is held. Leaving the
			// button turns off only the lamp; the global light stays off the whole time.
			Assert.False(Find("lamp").activeSelf);
			Run("touch lampButton/triggerArea");
			Assert.True(Find("lamp").activeSelf);
			Assert.Equal(new Vector3(24, 0, 0), Find("lamp").transform.position);
			Run("leave lampButton/triggerArea");
			Assert.False(Find("lamp").activeSelf);
			Assert.False(Lit);
		}

		[Fact]
		public void TheLeverLampFollowsOneSecondLater()
		{
			// The lamp lags the lever by a second: it is still off at 0.9 s and on at 1.1 s. The
			// second touch turns it off, checked again 1.1 s later.
			Assert.Contains("[sound] sound_handle", Run("touch lever/triggerAreaObj", "wait 0.9"));
			Assert.False(Find("leverLamp").activeSelf);
			Run("wait 0.2");
			Assert.True(Find("leverLamp").activeSelf);
			Run("touch lever/triggerAreaObj", "wait 1.1");
			Assert.False(Find("leverLamp").activeSelf);
		}

		[Fact]
		public void TheGlobalBlinkAndTheSpotLightAlternate()
		{
			// Counted from the test's start, the spot light is on by 1.2 s and off by 3.2 s. The
			// global light is still off at 28.7 s, on at 29.7 s and off again at 31.7 s.
			Assert.False(Find("spotLightBlink/spotLightObj").activeSelf);
			Run("wait 1.2");
			Assert.True(Find("spotLightBlink/spotLightObj").activeSelf);
			Run("wait 2");
			Assert.False(Find("spotLightBlink/spotLightObj").activeSelf);
			Run("wait 25.5");
			Assert.False(Lit);
			Run("wait 1");
			Assert.True(Lit);
			Run("wait 2");
			Assert.False(Lit);
		}

		[Fact]
		public void TheLightningLineIsDrawnToItsTargetBlinksAndMoves()
		{
			// The 40 points run from the object's own position (point 0) to its target child
			// (point 39), each end within 0.2. The middle point, index 20, moves within 0.2 s.
			var renderer = Get<LineRenderer>("lightningLine");
			Assert.Equal(40, renderer.positionCount);
			Vector3 start = Find("lightningLine").transform.position;
			Assert.True(Vector3.Distance(renderer.GetPosition(0), start) < 0.2f);
			Assert.True(Vector3.Distance(renderer.GetPosition(39), Find("lightningLine/target").transform.position) < 0.2f);
			Vector3 drawn = renderer.GetPosition(20);
			Run("wait 0.2");
			Assert.NotEqual(drawn, renderer.GetPosition(20));
			// The collider is 4 long on x and centred at x 2, half its length, so it starts at the
			// line's origin.
			Assert.Equal(new Vector3(4, 0.4f, 1), Get<BoxCollider>("lightningLine").size);
			Assert.Equal(new Vector3(2, 0, 0), Get<BoxCollider>("lightningLine").center);

			// The line is visible at 0.2 + 2.5 = 2.7 s and hidden by 3.1 s. While hidden, its
			// collider does not answer a touch. Commands.Run is called directly here, because Run
			// fails any reply starting with "no contact". One second later the line shows again
			// with its sound, at a new position.
			Assert.True(renderer.enabled);
			Run("wait 2.5");
			Assert.True(renderer.enabled);
			Run("wait 0.4");
			Assert.False(renderer.enabled);
			Assert.Equal("no contact: lightningLine has no active collider", LightMemory.Example.Commands.Run("touch lightningLine"));
			Assert.Contains("[sound] sound_lightning", Run("wait 1"));
			Assert.True(renderer.enabled);
			Assert.NotEqual(start, Find("lightningLine").transform.position);
		}

		[Fact]
		public void TheLightningBlinkWaitsItsStartDelay()
		{
			// Engine.Reset drops the game the constructor opened, so the level is opened again and
			// looked at 0.5 s in rather than 1.1 s. The line is still hidden at 0.5 s and shown
			// with its sound by 1.1 s, so the start delay lies between those times.
			Engine.Reset();
			StartGame();
			Run("wait 3.1", "click btnStart", "click uiBigLevelItemView01/btnBigLevel", "click btnSmallLevel 1", "wait 0.5");
			Assert.False(Get<LineRenderer>("lightningLine").enabled);
			Assert.Contains("[sound] sound_lightning", Run("wait 0.6"));
			Assert.True(Get<LineRenderer>("lightningLine").enabled);
		}

		[Fact]
		public void PingPongMovingLightAndRotatingPlatformsMoveAndHoldWhilePaused()
		{
			// In 0.5 s both platforms move right and the rotating one turns 9 to 11 degrees, about
			// 20 a second. With isSceneObjPausing set, the ping-pong platform holds its x while
			// the moving light keeps going: the flag stops only some scripts.
			Transform pingPong = Find("pingPongPlatform/platformObj").transform;
			Transform light = Find("movingLight/platformObj").transform;
			float x = pingPong.position.x, lightX = light.position.x;
			float angle = Find("rotatingPlatform").transform.eulerAngles.z;
			Run("wait 0.5");
			Assert.True(pingPong.position.x > x && light.position.x > lightX);
			Assert.InRange(Find("rotatingPlatform").transform.eulerAngles.z - angle, 9f, 11f);
			Game.isSceneObjPausing = true;
			x = pingPong.position.x;
			Run("wait 0.5");
			Assert.Equal(x, pingPong.position.x);
			Assert.True(light.position.x > lightX);
		}

		[Fact]
		public void TheForwardPlatformGoesHidesAndComesBack()
		{
			// The platform starts beyond x 40.4. It is hidden at 8.9 s and back at 11 s, near its
			// start between x 40 and 40.5.
			GameObject platform = Find("forwardPlatform/platformObj");
			Assert.True(platform.transform.position.x > 40.4f);
			Run("wait 8.9");
			Assert.False(platform.activeSelf);
			Run("wait 2.1");
			Assert.True(platform.activeSelf);
			Assert.InRange(platform.transform.position.x, 40f, 40.5f);
		}

		[Fact]
		public void TheTimedPlatformShowsForItsLiveTimeThenHides()
		{
			// At 2.5 s the sprite is hidden while the collider is still a trigger. A second later
			// the collider is no longer a trigger.
			GameObject platform = Find("timedPlatform/platformObj");
			Assert.True(platform.GetComponent<SpriteRenderer>().enabled);
			Run("wait 2.5");
			Assert.False(platform.GetComponent<SpriteRenderer>().enabled);
			Assert.True(platform.GetComponent<BoxCollider>().isTrigger);
			Run("wait 1");
			Assert.False(platform.GetComponent<BoxCollider>().isTrigger);
		}

		[Fact]
		public void TheHitDisappearPlatformBlinksThenGoes()
		{
			// After the touch, the sprite is off at 0.5 s and on at 1 s, a blink. By 2.1 s the
			// whole hitDisappearPlatform object is gone, so Find throws.
			var renderer = Get<SpriteRenderer>("hitDisappearPlatform/objRenderer");
			Run("touch hitDisappearPlatform/platformTrigger", "wait 0.5");
			Assert.False(renderer.enabled);
			Run("wait 0.5");
			Assert.True(renderer.enabled);
			Run("wait 1.1");
			Assert.Throws<System.ArgumentException>(() => Find("hitDisappearPlatform"));
		}

		[Fact]
		public void TheCannonAndTheEmitterFireWhatTravelsAndVanishes()
		{
			// Both projectiles move 2.9 to 3.1 units in the first second, about 3 a second. At 5 s
			// the cannon sound is logged and two live objects carry ObjCannonProj. The emitted
			// platform is destroyed by 5.2 s and the fireball by 10.2 s. A destroyed Unity object
			// compares equal to null, which is what the null checks rely on.
			Transform fireball = Find("fireball").transform;
			Transform platform = Find("emittedPlatform").transform;
			float x = fireball.position.x, platformX = platform.position.x;
			Run("wait 1");
			Assert.InRange(fireball.position.x - x, 2.9f, 3.1f);
			Assert.InRange(platform.position.x - platformX, 2.9f, 3.1f);
			Assert.Contains("[sound] sound_canon", Run("wait 4"));
			Assert.Equal(2, System.Linq.Enumerable.Count(Engine.LiveObjects(), g => g.GetComponent<ObjCannonProj>() != null));
			Run("wait 0.2");
			Assert.True(platform == null);
			Run("wait 5");
			Assert.True(fireball == null);
		}

		[Fact]
		public void TheRewardedVideoButtonIsLabelledAndGetsNoReward()
		{
			// Restarts without opening a level, so the menu's rewarded-video button is present. A
			// click logs a reward result of False.
			Engine.Reset();
			StartGame();
			Assert.Equal("Show Rewarded Video", Get<UnityEngine.UI.Text>("btnShowRewardedVideo/Text").text);
			Assert.Contains("rewarded video success ? ===> False", Run("click btnShowRewardedVideo"));
		}

		[Fact]
		public void TheColorChangerRecoloursItsMeshEachFrame()
		{
			// Mesh.colors returns a copy, so the colours are read again after 0.1 s. The test
			// expects four vertex colours, with the first one's green changed.
			Mesh mesh = Get<MeshFilter>("colorChanger").mesh;
			Color before = mesh.colors[0];
			Run("wait 0.1");
			Assert.Equal(4, mesh.colors.Length);
			Assert.NotEqual(before.g, mesh.colors[0].g);
		}

		[Fact]
		public void TheVertexColorCyclerGreysOneCharacterEveryTenthOfASecond()
		{
			// The test writes white into the same colours array the script changes. After 0.1 s at
			// most four vertices, one character's worth, are greyed. After 1.3 s every visible
			// character's vertices are grey, with r equal to b and 100 ≤ r < 255, and the rest
			// stay white. The index i / 4 maps each vertex to its character, four vertices per
			// character.
			TMP_TextInfo info = Get<TMP_Text>("txtTitle").textInfo;
			Color32[] colors = info.meshInfo[0].colors32;
			for (int i = 0; i < colors.Length; i++) colors[i] = new Color32(255, 255, 255, 255);
			Run("wait 0.1");
			Assert.InRange(System.Linq.Enumerable.Count(colors, c => c.r < 255), 0, 4);
			Run("wait 1.2");
			for (int i = 0; i < colors.Length; i++)
			{
				bool visible = info.characterInfo[i / 4].isVisible;
				Assert.True(visible ? colors[i].r >= 100 && colors[i].r < 255 && colors[i].r == colors[i].b : colors[i].r == 255);
			}
		}

		[Fact]
		public void TheOldControllerMovesJumpsWhenGroundedAndDiesOnSpikes()
		{
			// W gives an upward velocity. A and D set the x velocity to -50 and 50, and A flips
			// the x scale to -1. Touching the spikes logs Dead and reloads the Game scene within
			// 0.1 s.
			var body = Get<Rigidbody2D>("oldPlayer");
			Run("key W 0.05");
			Assert.True(body.velocity.y > 0f);
			Run("key A 0.1");
			Assert.Equal(-50f, body.velocity.x);
			Assert.Equal(-1f, Find("oldPlayer").transform.localScale.x);
			Run("key D 0.1");
			Assert.Equal(50f, body.velocity.x);
			string log = Run("touch spikes oldPlayer", "wait 0.1");
			Assert.Contains("Dead", log);
			Assert.Contains("[scene] Game loaded", log);
		}

		[Fact]
		public void TheCircleTimeCounterFollowsItsObjectAndEmptiesThenGoes()
		{
			// The counter is made by hand from the button's own prefab. Init is given a point 2 up
			// and 2 s. After 0.5 s the fill is about 1 - 0.5 / 2 = 0.75, and by 2.1 s the counter
			// is destroyed.
			GameObject prefab = Get<ObjButtonGlobalAmbientLightTimeCounter>("timeCounterButton").hudCounterPrefab;
			var hud = Object.Instantiate(prefab).GetComponent<UIHUD_CircleTimeCounter>();
			hud.Init(new Vector3(0, 2, 0), 2);
			Assert.Equal(new Vector2(0, -216), hud.hudRectTransform.anchoredPosition);
			Run("wait 0.5");
			Assert.InRange(hud.imgCounter.fillAmount, 0.74f, 0.76f);
			Run("wait 1.6");
			Assert.True(hud == null);
		}

		[Fact]
		public void TheTouchPadsArePressedFromEnterOrDownUntilExitOrUp()
		{
			foreach (string name in new[] { "touchPadLeft", "touchPadRight" })
			{
				// The pressed flag is private, so it is read by reflection from the first
				// MonoBehaviour on each pad. Enter and Down set it; Exit and Up clear it.
				object script = Find(name).GetComponents<MonoBehaviour>()[0];
				FieldInfo pressed = script.GetType().GetField("mIsPressed", BindingFlags.NonPublic | BindingFlags.Instance);
				var data = new PointerEventData();
				((IPointerEnterHandler)script).OnPointerEnter(data);
				Assert.True((bool)pressed.GetValue(script));
				((IPointerExitHandler)script).OnPointerExit(data);
				Assert.False((bool)pressed.GetValue(script));
				((IPointerDownHandler)script).OnPointerDown(data);
				Assert.True((bool)pressed.GetValue(script));
				((IPointerUpHandler)script).OnPointerUp(data);
				Assert.False((bool)pressed.GetValue(script));
			}
		}
	}
}
