/*
 * Runs when a gameplay scene's container installs. It records the active scene's name in
 * GlobalManager and loads the shared level UI scene additively on top. It then instantiates the
 * configured ambient light prefab through the container, so the prefab gets injection.
 */
using UnityEngine;
using Zenject;
using com.syderex.Helper;

namespace com.syderex.LightMemory{
	public class GameLevelInstaller : MonoInstaller<GameLevelInstaller>
	{
		[Inject] private GameManager im_GameManager;
		[Inject] private GameSettings im_GameSettings;
		[Inject] private DiContainer im_Container;

		public override void InstallBindings()
		{

			CheckAndLoadSceneUI ();

			im_Container.InstantiatePrefab (im_GameSettings.globalAmbientLightPrefab);
		}

		private void CheckAndLoadSceneUI(){
			var curLevelName = UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name;
			GlobalManager.curLevelName = curLevelName;

			Debug.Log ("Current Level is:  " + curLevelName);

			UnityEngine.SceneManagement.SceneManager.LoadScene ("_GameLevelUI", UnityEngine.SceneManagement.LoadSceneMode.Additive);

			GlobalManager.isLoadedLevelUI = true;

		}
	}
}
