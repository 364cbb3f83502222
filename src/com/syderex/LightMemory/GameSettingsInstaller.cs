/*
 * Asset-based installer that binds the three settings objects edited on this asset. It also binds
 * a factory that creates UISmallLevelItemView components from new instances of the small level
 * item prefab.
 */
using UnityEngine;
using Zenject;
namespace com.syderex.LightMemory{
	[CreateAssetMenu(fileName = "GameSettingsInstaller", menuName = "Installers/GameSettingsInstaller")]
	public class GameSettingsInstaller : ScriptableObjectInstaller<GameSettingsInstaller>
	{
		public MenuUISettings menuUISettings;

		public GameUISettings gameUISettings;

		public GameSettings gameSettings;
		
		public override void InstallBindings() {
			Container.BindInstance (menuUISettings);
			Container.BindInstance (gameUISettings);
			Container.BindInstance (gameSettings);
			Container.BindFactory<UISmallLevelItemView, UISmallLevelItemView.Factory> ()
				.FromComponentInNewPrefab (menuUISettings.smallLevelItemPrefab);
		}

	}
}
