/*
 * Registers with the Zenject container a factory that builds KMUIDialog components by
 * instantiating dialogPrefab, and exposes dialogParentTrans for injection under the id
 * "Dialog_Root".
 */
using UnityEngine;
using Zenject;
using UnityEngine.UI;
using com.syderex.utils;

public class KMUIDialogInstaller : MonoInstaller<KMUIDialogInstaller>
{
	public GameObject dialogPrefab;
    public RectTransform dialogParentTrans;

    public override void InstallBindings()
	{
        Container.BindFactory<KMUIDialog, KMUIDialog.Factory>()
            .FromComponentInNewPrefab(dialogPrefab);
        
        Container.Bind<RectTransform>().WithId("Dialog_Root")
            .FromInstance(dialogParentTrans);
    }
}
