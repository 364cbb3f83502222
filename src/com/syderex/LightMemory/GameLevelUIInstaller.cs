/*
 * Binds the level UI scene's views and controller into the scene container, then routes game
 * signals to that controller. Each dialog view is taken from the one UIGameGlobalView assigned in
 * the inspector and bound as an instance, so GameUIController can receive them by injection. The
 * controller is bound as a single instance along with its interfaces. Each signal binding calls a
 * method on that same instance when its signal fires.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using com.syderex.Helper;
using com.syderex.utils;
using DG.Tweening;

namespace com.syderex.LightMemory{
	public class GameLevelUIInstaller : MonoInstaller<GameLevelUIInstaller>
	{
		public UIGameGlobalView globalView;

		[Inject] private ZenjectSceneLoader mSceneLoader;

		public override void InstallBindings() {

			// globalView must be assigned in the inspector, because every binding below
			// dereferences it.
			Container.BindInstance (globalView);

			Container.BindInstance (globalView.uiGamePadView);
			Container.BindInstance (globalView.uiGameDlgWinView);
			Container.BindInstance (globalView.uiGameDlgPauseView);
			Container.BindInstance (globalView.uiGameDlgAllLevelsCompletedView);
			Container.BindInstance (globalView.uiGameDlgTutorialView);
			Container.BindInstance (globalView.uiGameDlgLightUpTipView);
			Container.BindInstance (globalView.uiGameDlgFailView);
			Container.BindInstance (globalView.uiGameDlgRateView);


			Container.BindInterfacesAndSelfTo<GameUIController> ().AsSingle ();

			InitGameSignals ();

			Debug.Log ("====== CurLevelName: " + GlobalManager.curLevelName);

			GlobalManager.isLoadedLevelUI = true;

		}

		private void InitGameSignals() {
			Container.BindSignal<SGN_UpdateGameKeyImage> ().To<GameUIController> (x => x.UpdateGameKeyImage).AsSingle ();
			// This signal carries a string argument, which is passed on to the notification
			// method.
			Container.BindSignal<string, SGN_ShowGameKeyNotification> ().To<GameUIController> ((x, s) => {
				x.ShowGameKeyNotification (s);
			}).AsSingle ();

			Container.BindSignal<SGN_GameLevelFailed> ().To<GameUIController> (x => x.ShowGMenuLevelFailed).AsSingle ();
			Container.BindSignal<SGN_GameLevelCompleted> ().To<GameUIController> (x => x.ShowGMenuLevelSucceed).AsSingle ();

			Container.BindSignal<SGN_GameLevelPause>().To<GameUIController>(x => x.ShowGMenuPause).AsSingle();

			Container.BindSignal<SGN_ShowTutorial> ().To<GameUIController> (x => x.ShowGMenuTutorial).AsSingle();

			Container.BindSignal<SGN_RateUs> ().To<GameUIController> (x => x.ShowGMenuRateUs).AsSingle ();

			Container.BindSignal<SGN_AllLevelsCompleted> ().To<GameUIController> (x => x.ShowGMenuAllLevelsCompleted).AsSingle ();
		}
	}
}
