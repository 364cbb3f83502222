// Plays the engine's part for the game: makes the project context as the container would and
// builds the scenes in code, as the editor's scene files would hold them.
using System;
using System.Reflection;
using com.syderex.LightMemory;
using com.syderex.LightMemory.UI;
using com.syderex.utils;
using Light2D;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace LightMemory.Example
{
	/// <summary>
	/// Builds the game's scenes in code. Start registers the resources and one builder per scene
	/// name with Engine, fills the settings, switches on the project context and loads the menu.
	/// Each builder runs when Engine loads its scene; BuildLevel is registered under a null name.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// The name BuildGameUI is registered under at 242.
		/// </summary>
		public const string UI_SCENE_NAME = "_GameLevelUI";

		/// <summary>
		/// Set only by Start. BuildLevel reads its cannon projectile prefab, so Start must run
		/// before any level is built.
		/// </summary>
		static GameSettingsInstaller sSettings;

		/// <summary>The project context, the scene builders, then the menu scene.</summary>
		public static void Start()
		{
			// Resources and scene builders are registered before the project context is made and
			// before the menu is loaded at 267. Each builder ignores the scene name it is passed.
			Engine.RegisterResource("SoundManager", SoundManagerPrefab().gameObject);
			Engine.RegisterResource("_KMDontDestroy", Engine.CreatePrefab("_KMDontDestroy"));
			Engine.RegisterScene(GlobalManager.MENU_SCENE_NAME, name => BuildMenu());
			Engine.RegisterScene(UI_SCENE_NAME, name => BuildGameUI());
			Engine.RegisterScene(null, name => BuildLevel());

			sSettings = ScriptableObject.CreateInstance<GameSettingsInstaller>();
			// Sprites gives the star sprites the names imgStar0 to imgStar3 and the titles
			// imgLevelTitle0 to imgLevelTitle8.
			sSettings.menuUISettings = new MenuUISettings {
				smallLevelItemPrefab = Prefab<UISmallLevelItemView>("UISmallLevelItem").gameObject,
				imgStarSprites = Sprites("imgStar", 4),
				imgLevelTitles = Sprites("imgLevelTitle", 9)
			};
			sSettings.gameUISettings = new GameUISettings { imgKeySprite = new Sprite { name = "imgKey" }, imgStarSprites = Sprites("imgStar", 4) };
			sSettings.gameSettings = new GameSettings {
				cannonProjPrefab = Prefab<ObjCannonProj>("fireball", p => {
					p.gameObject.AddComponent<ObjFireBall>();
					p.gameObject.AddComponent<BoxCollider>().isTrigger = true;
				}).gameObject,
				globalAmbientLightPrefab = Prefab<GlobalAmbientLight>("GlobalAmbientLight", p => p.gameObject.AddComponent<LightSprite>()).gameObject
			};

			// The context stays inactive while the settings and GlobalInstaller are listed on it.
			// It is switched on at 265 only once both installers are in place.
			var context = new GameObject("ProjectContext");
			context.SetActive(false);
			var project = context.AddComponent<ProjectContext>();
			project.scriptableObjectInstallers.Add(sSettings);
			project.monoInstallers.Add(context.AddComponent<GlobalInstaller>());
			context.SetActive(true);

			// One frame runs after the load, so the menu scene is built before Main reads the
			// first command.
			SceneManager.LoadScene(GlobalManager.MENU_SCENE_NAME);
			Engine.Frame();
		}

		#region Helper

		/// <summary>
		/// A new object named name under parent with the script T. Each public component or
		/// GameObject field of T that preset leaves empty gets a new child of its type, named after
		/// the field, filled the same way.
		/// </summary>
		public static T Make<T>(string name, Transform parent = null, Action<T> preset = null) where T : Component
		{
			// The object is made with a RectTransform. Make<Transform> and Make<RectTransform>
			// therefore hand back that RectTransform, through 288.
			var go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent, false);
			return Add(go, preset);
		}

		/// <summary>The script T added to an object, with its empty fields filled as Make fills them.</summary>
		public static T Add<T>(GameObject go, Action<T> preset = null) where T : Component
		{
			// Every object already has a Transform, so Transform types are fetched, not added.
			T c = typeof(Transform).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : go.AddComponent<T>();
			if (preset != null) preset(c);
			// Only public instance fields of T are filled. Fields declared in Unity's own assembly
			// are skipped, and so are fields the preset or the new component already set. For
			// example, an empty UIMenuGlobalView.menuUIParentObj gets a child object named
			// menuUIParentObj.
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (f.DeclaringType.Assembly == typeof(GameObject).Assembly || f.GetValue(c) as UnityEngine.Object != null) continue;
				if (f.FieldType == typeof(GameObject)) {
					f.SetValue(c, Make<Transform>(f.Name, go.transform).gameObject);
				} else if (typeof(Component).IsAssignableFrom(f.FieldType)) {
					// The field's type is only known at run time, so Make is called through
					// reflection. This recurses, and each new child has its own empty fields
					// filled in turn.
					MethodInfo make = typeof(Scenes).GetMethod("Make").MakeGenericMethod(f.FieldType);
					f.SetValue(c, make.Invoke(null, new object[] { f.Name, go.transform, null }));
				}
			}
			return c;
		}

		/// <summary>A prefab: made as Make makes objects, outside every scene.</summary>
		public static T Prefab<T>(string name, Action<T> preset = null) where T : Component
		{
			// Engine makes the root outside every scene, and Prefab gives it the RectTransform
			// that Make would. UIHUD_CircleTimeCounter's preset at 505 relies on this when it
			// casts its transform.
			GameObject root = Engine.CreatePrefab(name);
			root.AddComponent<RectTransform>();
			return Add(root, preset);
		}

		static Sprite[] Sprites(string name, int count)
		{
			var sprites = new Sprite[count];
			for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + i };
			return sprites;
		}

		/// <summary>A window or dialog, hidden, that KMUIWindow shows by its name.</summary>
		static void Window(Component view, string name, Transform parent)
		{
			// The name is the key KMUIWindow.Add stores it under. The view is left inactive, so it
			// appears only when Show activates it.
			view.name = name;
			view.transform.SetParent(parent, false);
			view.gameObject.AddComponent<CanvasGroup>();
			view.gameObject.SetActive(false);
		}

		/// <summary>Made first in each scene, so that it installs and injects before the rest wakes.</summary>
		static SceneContext NewContext()
		{
			return new GameObject("SceneContext").AddComponent<SceneContext>();
		}

		/// <summary>
		/// The installer sits on the context's own object and is listed in its monoInstallers.
		/// </summary>
		static T Installer<T>(SceneContext context) where T : MonoInstaller
		{
			var installer = context.gameObject.AddComponent<T>();
			context.monoInstallers.Add(installer);
			return installer;
		}

		#endregion

		#region Prefabs

		static SoundManager SoundManagerPrefab()
		{
			// Both AudioSources are set in the preset. Otherwise Add would fill these component
			// fields with new empty children.
			return Prefab<SoundManager>("SoundManager", s => {
				s.soundFXSource = s.gameObject.AddComponent<AudioSource>();
				s.bgAudioSource = s.gameObject.AddComponent<AudioSource>();
			});
		}

		static GameObject LampPrefab(string name)
		{
			GameObject lamp = Engine.CreatePrefab(name);
			lamp.AddComponent<LightSprite>();
			return lamp;
		}

		#endregion

		#region Menu

		/// <summary>
		/// NewContext comes first, so the context exists before the canvas and views are made.
		/// </summary>
		static void BuildMenu()
		{
			SceneContext context = NewContext();
			var menuInstaller = Installer<MenuInstaller>(context);
			var dialogInstaller = Installer<KMUIDialogInstaller>(context);
			var canvas = Make<Canvas>("Canvas");

			var view = Make<UIMenuGlobalView>("UIMenuGlobalView", canvas.transform);
			// Every menu window is moved under the menuUIParentObj child that Make filled in, and
			// is renamed there.
			Transform windows = view.menuUIParentObj;
			Window(view.menu00EarPhoneSuggestionView, "00_UseEarPhoneSuggestion", windows);
			Window(view.menuMainView, "01_MenuMain", windows);
			Window(view.menuBigLevelView, "02_MenuBigLevel", windows);
			Window(view.menuSmallLevelView, "03_MenuSmallLevel", windows);
			Window(view.menuIAPStoreView, "07_IAPStore", windows);
			Window(view.menuAboutUsView, "08_AboutUs", windows);
			Window(view.menuSettingsView, "09_MenuSettings", windows);
			menuInstaller.globalView = view;

			// One dialog prefab is shared by the menu installer and the dialog installer.
			GameObject dialog = Prefab<KMUIDialog>("KMUIDialog").gameObject;
			menuInstaller.dialogPrefab = dialog;
			dialogInstaller.dialogPrefab = dialog;
			dialogInstaller.dialogParentTrans = Make<RectTransform>("Dialog_Root", canvas.transform);

			// The button gets a child Text as its label.
			var rewarded = Make<Button>("btnShowRewardedVideo", canvas.transform);
			Make<Text>("Text", rewarded.transform);
			rewarded.gameObject.AddComponent<ButtonShowRewardedVideo>();
		}

		#endregion

		#region Game UI

		/// <summary>Passes pointer down and up on a button to methods, as the editor's event triggers do.</summary>
		public class PointerTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
		{
			/// <summary>
			/// The handlers call down and up with no null check. Trigger at 403 sets both together.
			/// </summary>
			public Action down;
			public Action up;
			public void OnPointerDown(PointerEventData eventData) { down(); }
			public void OnPointerUp(PointerEventData eventData) { up(); }
		}

		static void Trigger(Button button, Action down, Action up)
		{
			var trigger = button.gameObject.AddComponent<PointerTrigger>();
			trigger.down = down;
			trigger.up = up;
		}

		static void BuildGameUI()
		{
			var installer = Installer<GameLevelUIInstaller>(NewContext());
			var canvas = Make<Canvas>("Canvas");

			var view = Make<UIGameGlobalView>("UIGameGlobalView", canvas.transform);
			Transform dialogs = view.dialogUIParentObj;
			Window(view.uiGameDlgPauseView, "01_GameUI_GamePause", dialogs);
			Window(view.uiGameDlgWinView, "02_GameUI_GameSucceed", dialogs);
			Window(view.uiGameDlgFailView, "03_GameUI_GameFailed", dialogs);
			Window(view.uiGameDlgRateView, "03_GameUI_RateUs", dialogs);
			Window(view.uiGameDlgAllLevelsCompletedView, "04_GameUI_AllLevelsCompleted", dialogs);
			Window(view.uiGameDlgTutorialView, "05_GameUI_HowToPlay", dialogs);
			Window(view.uiGameDlgLightUpTipView, "05_2_GameUI_TipsLightUp", dialogs);
			installer.globalView = view;

			UIGamePadView pad = view.uiGamePadView;
			var touchPad = Add<UITouchPadController>(pad.gameObject);
			// Program's press command calls OnPointerDown and then OnPointerUp on the button's
			// components. Pressing btnMoveLeft therefore reaches OnTouchPadLeftDown, holds for the
			// given seconds, then reaches OnTouchPadLeftUp.
			Trigger(pad.btnMoveLeft, touchPad.OnTouchPadLeftDown, touchPad.OnTouchPadLeftUp);
			Trigger(pad.btnMoveRight, touchPad.OnTouchPadRightDown, touchPad.OnTouchPadRightUp);
			Trigger(pad.btnJump, touchPad.OnTouchPadJumpDown, touchPad.OnTouchPadJumpUp);

			// The text is set in the preset, before Add fills any empty fields.
			var title = Make<TMP_Text>("txtTitle", canvas.transform, t => t.text = "Light Memory");
			Add<UITextVertexColorCycler>(title.gameObject);
			Make<UITouchPadLeft>("touchPadLeft", canvas.transform);
			Make<UITouchPadRight>("touchPadRight", canvas.transform);
		}

		#endregion

		#region Level

		/// <summary>
		/// Every placed object is a root, at (x, y, 0). Children made by Make keep their local
		/// positions, so they move with it.
		/// </summary>
		static T Place<T>(string name, float x, float y, Action<T> preset = null) where T : Component
		{
			T c = Make<T>(name, null, preset);
			c.transform.position = new Vector3(x, y, 0);
			return c;
		}

		/// <summary>
		/// A trigger BoxCollider makes the object Touchable for Program's touch and leave commands.
		/// </summary>
		static void Trigger(Component c)
		{
			c.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		}

		/// <summary>A button's trigger area, with the animation the button plays on it.</summary>
		static void PressArea(Component triggerArea)
		{
			triggerArea.gameObject.AddComponent<Animation>();
		}

		static void BuildLevel()
		{
			Installer<GameLevelInstaller>(NewContext());

			var camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.transform.position = new Vector3(0, 3, -10);

			// Program's Find("Player") matches only the names Player and Player(Clone). This
			// object is the default for touch, leave and land, and upperPlayer is skipped even
			// though it carries the same tag.
			Place<Controller2D>("Player", 0, 0, p => {
				p.tag = "Player";
				p.gameObject.AddComponent<CharacterController>();
			});
			Place<CharacterController>("upperPlayer", 2, 5, c => c.tag = "Player");

			// Each pickup, goal and hazard gets a trigger collider, so touch can reach it.
			Trigger(Place<ObjStar>("star", 3, 1));
			Trigger(Place<ObjKey>("key", 6, 1));
			Trigger(Place<ObjDestination>("destination", 9, 0));
			Trigger(Place<ObjSpine>("spine", -3, 0));
			Trigger(Place<ObjThunderBall>("thunderBall", -6, 2));
			// The projectile comes from the settings built in Start. projectileStartPos is a child
			// filled by Add and placed one unit to the right.
			Place<ObjCannon>("cannon", 12, 1, c => c.objCannonProjPrefab = sSettings.gameSettings.cannonProjPrefab)
				.projectileStartPos.localPosition = new Vector3(1, 0, 0);
			Place<ObjPlatformerEmitter>("platformEmitter", -12, 4, e => e.objPlatformmerProjPrefab = Prefab<ObjPlatformmerProj>("emittedPlatform").gameObject);

			// The LineRenderer, trigger collider and sound are added in the preset, before Add's
			// filling. The target child is then set 4 units right and 1 up, relative to the line.
			var line = Place<LightningLine>("lightningLine", -9, 3, l => {
				l.gameObject.AddComponent<LineRenderer>();
				l.gameObject.AddComponent<BoxCollider>().isTrigger = true;
				l.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "sound_lightning" };
			});
			line.target.transform.localPosition = new Vector3(4, 1, 0);
			// Blink and ping-pong sit on the same object. They are given 3 s on, 1 s off and a 1 s
			// start delay, and a 2 s trip over 2 units up.
			Add<ObjLightningLineOnOffBlink>(line.gameObject, b => {
				b.controlObjs = line.gameObject;
				b.timeOfLightOn = 3;
				b.timeOfLightOff = 1;
				b.timeOfStartDelay = 1;
			});
			Add<ObjLightningLinePingPong>(line.gameObject, p => {
				p.lightningObj = line.gameObject;
				p.moveOffset = new Vector3(0, 2, 0);
				p.oneTripTime = 2;
			});

			PressArea(Place<ObjButtonGlobalAmbientLight>("globalLightButton", 15, 0).triggerArea);
			PressArea(Place<ObjButtonGlobalAmbientLightBlink>("blinkLightButton", 18, 0).triggerArea);
			// The HUD prefab points at its own RectTransform and a Canvas on the same object.
			GameObject hud = Prefab<UIHUD_CircleTimeCounter>("hudCounter", h => {
				h.hudRectTransform = (RectTransform)h.transform;
				h.curCanvas = h.gameObject.AddComponent<Canvas>();
			}).gameObject;
			PressArea(Place<ObjButtonGlobalAmbientLightTimeCounter>("timeCounterButton", 21, 0, b => b.hudCounterPrefab = hud).triggerArea);
			PressArea(Place<ObjButtonUserAmbientLight>("lampButton", 24, 0, b => b.lightPrefab = LampPrefab("lamp")).triggerArea);
			// The lever's trigger area gets both the press animation and a trigger collider, so
			// touch can reach it.
			var lever = Place<ObjHandlerUserLight>("lever", 27, 0, h => h.lightPrefab = LampPrefab("leverLamp"));
			PressArea(lever.triggerAreaObj.transform);
			Trigger(lever.triggerAreaObj.transform);

			// Off for its first 30 s, so that the light buttons can be tried first.
			Place<ObjGlobalAmbientLightBlink>("globalLightBlink", 30, 5, b => b.timeOfLightOff = 30);
			Place<ObjSpotLightBlink>("spotLightBlink", 33, 5);
			Place<ObjLightMovingPingPong>("movingLight", 36, 5, m => {
				m.moveOffset = new Vector3(4, 0, 0);
				m.oneTripTime = 2;
			});

			// Only the moving platform child is tagged MovingPlatform and given a collider; the
			// root that Place makes gets neither.
			var pingPong = Place<ObjPlatformerPingPong>("pingPongPlatform", 0, -1, p => {
				p.moveOffset = new Vector3(3, 0, 0);
				p.oneTripTime = 2;
			});
			pingPong.platformObj.tag = "MovingPlatform";
			pingPong.platformObj.AddComponent<BoxCollider>();
			// targetPos is the filled child, set 5 units to the right of the platform.
			Place<ObjPlatformerForward>("forwardPlatform", 40, 2).targetPos.transform.localPosition = new Vector3(5, 0, 0);
			Place<ObjPlatformerTime>("timedPlatform", 46, 2, t => {
				t.liveTime = 3;
				t.hiddenTime = 1;
				t.timeOfStartDelay = 0.5f;
			}).platformObj.AddComponent<SpriteRenderer>().gameObject.AddComponent<BoxCollider>();
			Trigger(Place<ObjPlatformerHitDisappear>("hitDisappearPlatform", 50, 2).platformTrigger.transform);
			Place<ObjRotateSample>("rotatingPlatform", 54, 2);

			// The mesh has four vertices, all at the origin.
			Place<ColorChanger>("colorChanger", 58, 3, c => c.gameObject.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[4] });

			var old = Place<PlayerController_Old>("oldPlayer", -30, 0, p => {
				p.gameObject.AddComponent<Rigidbody2D>();
				p.gameObject.AddComponent<Collider2D>();
				p.radiuss = 0.3f;
				p.jumpVector = new Vector2(0, 300);
				// The mask 1 << 8 is 256, the single bit for layer 8. It matches oldGround's
				// layer, set at 548.
				p.groundLayer = 1 << 8;
			});
			// The grounder sits half a unit below the old player, the height oldGround is placed
			// at, at -0.5.
			old.grounder.localPosition = new Vector3(0, -0.5f, 0);
			var ground = new GameObject("oldGround");
			ground.layer = 8;
			ground.AddComponent<Collider2D>();
			ground.transform.position = new Vector3(-30, -0.5f, 0);
			// Tagged Spikes and placed 3 units to the left of the old player.
			var spikes = new GameObject("spikes");
			spikes.tag = "Spikes";
			spikes.AddComponent<Collider2D>();
			spikes.transform.position = new Vector3(-33, 0, 0);
		}

		#endregion
	}
}
