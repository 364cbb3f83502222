/*
 * A project-wide Zenject installer that declares the game's signal types, spawns the
 * "_KMDontDestroy" resource prefab and binds single shared instances of ConfigManager,
 * SoundManager, AsyncProcessor and GameManager. After binding, it calls GlobalManager.Init.
 */
using Zenject;
using UnityEngine;
using System.Xml.Serialization;
using P31RestKit;

namespace com.syderex.LightMemory
{
	public class GlobalInstaller : MonoInstaller<GlobalInstaller>
	{
		[Inject]
		GameSettings im_GameSettings;

		public override void InstallBindings ()
		{
            // Zenject requires a signal to be declared before it is fired or subscribed to, so
            // these eight are declared here at the project level.
            Container.DeclareSignal<SGN_UpdateGameKeyImage>();
            Container.DeclareSignal<SGN_ShowGameKeyNotification>();
            Container.DeclareSignal<SGN_GameLevelCompleted>();
            Container.DeclareSignal<SGN_GameLevelFailed>();
            Container.DeclareSignal<SGN_GameLevelPause>();
            Container.DeclareSignal<SGN_ShowTutorial>();
            Container.DeclareSignal<SGN_RateUs>();
            Container.DeclareSignal<SGN_AllLevelsCompleted>();


            // Don't destroy on load
            GameObject goDontDestroyObj = Container.InstantiatePrefabResource("_KMDontDestroy");

            // for usage anywhere
			Container.BindInterfacesAndSelfTo<ConfigManager>().AsSingle();
			
            Container.Bind<SoundManager>().FromComponentInNewPrefabResource("SoundManager").AsSingle();

            // AsyncProcessor is a new component on its own GameObject, so coroutines started
            // through it, as ObjHandlerUserLight does, keep running even when the starting object
            // is disabled.
            Container.Bind<com.syderex.Helper.AsyncProcessor>().FromNewComponentOnNewGameObject().AsSingle();

			Container.BindInterfacesAndSelfTo<GameManager>().AsSingle();

			// Global Manager : Initial for top level access
			GlobalManager.Init();
		}
	}

}
