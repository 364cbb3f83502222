/*
 * Binds the menu scene's global view and each of its sub-views as instances, so each one can be
 * injected on its own. It then binds MenuUIController and MenuIAPController as single instances
 * that are reachable through their interfaces.
 */
using UnityEngine;
using Zenject;
using com.syderex.Helper;

namespace com.syderex.LightMemory
{
    public class MenuInstaller : MonoInstaller
    {
        public UIMenuGlobalView globalView;
        public GameObject dialogPrefab;

        public override void InstallBindings()
        {
            // globalView must be assigned in the inspector, because every following binding reads
            // a sub-view from it.
            Container.BindInstance(globalView);
            Container.BindInstance(globalView.menu00EarPhoneSuggestionView);
            Container.BindInstance(globalView.menuMainView);
            Container.BindInstance(globalView.menuBigLevelView);
            Container.BindInstance(globalView.menuSmallLevelView);
            Container.BindInstance(globalView.menuIAPStoreView);
            Container.BindInstance(globalView.menuAboutUsView);
            Container.BindInstance(globalView.menuSettingsView);

			Container.BindInterfacesTo<MenuUIController>().AsSingle();

            Container.BindInterfacesTo<MenuIAPController>().AsSingle();
        }
    }
}
