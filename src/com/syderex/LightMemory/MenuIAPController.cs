/*
 * Connects the menu's store buttons to the Prime31 IAP calls and applies purchase results to the
 * game. Initialize sets up the IAP plugin and requests product data once, guarded by a static
 * flag, but binds buttons on every instance. A purchase or restore first shows a connecting
 * dialog. The IAP callback then either unlocks levels through ConfigManager or removes ads, and
 * shows a dialog. Confirming a success dialog returns to the menu's big-level screen; a failed
 * purchase shows a failure dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Prime31;
using com.syderex.utils;

			
namespace com.syderex.LightMemory
{
	public class MenuIAPController : Zenject.IInitializable {

		[Zenject.InjectAttribute]
		private ConfigManager mConfigManager;
		[Zenject.InjectAttribute]
		private SoundManager im_SoundManager;
		[Zenject.InjectAttribute]
		private KMUIDialog.Factory mDialogFactory;
		
		private UIMenuIAPStoreView mUIMenuIAPStoreView;

		private KMUIDialog mObjConnectingDlg;

		/// <summary>
		/// Static, so it outlives scene reloads and new controller instances: IAP.init and the
		/// product request run once per process.
		/// </summary>
		private static bool isInit = false;
		private const string STR_REQUIRE_STAR_PROMOTE = "<color=red>{0}</color> stars required. \nDo you want to pay <color=red>0.99$</color> to unlock this level?";
		private const string STR_RESTORE_IAP_SUCC = "Restored Purchased IAPs.";
		private const string STR_PURCHASE_SUCC_UNLOCK = "Purchase succeed. \n<color=red> All Levels</color> were unlocked.";
		private const string STR_PURCHASE_SUCC_REMOVEAD = "Purchase succeed. \nAll ADs removed.";
		private const string STR_PURCHASE_FAILED = "Purchase Failed. \n";
		private const string STR_PURCHASE_CANCELLED = "Purchase Cancelled. \n";
		private const string STR_PURCHASE_CONNECTING = "Connecting ...";
		/// <summary>
		/// Set to the product being bought just before the purchase call starts.
		/// </summary>
		private string currentIAPProduct;

		public MenuIAPController(
			UIMenuIAPStoreView _menu_iap_store_view
		) {
			mUIMenuIAPStoreView = _menu_iap_store_view;
		}

		public void Initialize(){
			if(!isInit){
				isInit = true;
				IAP.init("YOUR_STORE_PUBLIC_KEY");
				GetAllProductsData();
			}
			// The buttons belong to this scene's view, so they are bound on every Initialize even
			// when IAP setup is skipped.
			InitIAPUIEvents();
		}

		private void GetAllProductsData(){
			// The same two identifiers go into both arrays; the callback only logs the received
			// list and stores nothing.
			string[] productIdentifiers = new string[]{"iap.syderex.lightmemory.unlockalllevels", "iap.syderex.lightmemory.removeads"};
			string[] consumableIdentifiers = new string[]{"iap.syderex.lightmemory.unlockalllevels", "iap.syderex.lightmemory.removeads"};
			IAP.requestProductData(consumableIdentifiers, productIdentifiers, productList =>
			{
				Debug.Log("Product list received.");
				Utils.logObject(productList);
			});
		}
		
		
		private void InitIAPUIEvents(){
			AddUIButtonListener(mUIMenuIAPStoreView.btnIAPRestore, ()=>{ DoRestoreIAP(); });
			AddUIButtonListener(mUIMenuIAPStoreView.btnRemoveAds, ()=>{ BtnRemoveADs(); });
			AddUIButtonListener(mUIMenuIAPStoreView.btnIAPUnlockAllLevels, ()=>{ BtnBuyIAPUnlockAllLevels(); });
		}
		
		/// <summary>
		/// Unlike GameUIController's version, this does not force the button active.
		/// </summary>
		private void AddUIButtonListener(Button btn, UnityAction call){
			btn.onClick.AddListener(()=>{im_SoundManager.PlaySound(ESoundFX.sound_click, false);});
			btn.onClick.AddListener(call);
		}

		private void BtnBuyIAPUnlockAllLevels(){
			DoBuyIAP("iap.syderex.lightmemory.unlockalllevels");
		}

		private void BtnRemoveADs(){
			DoBuyIAP("iap.syderex.lightmemory.removeads");			
		}


		private void DoBuyIAP(string productIdentifier){
			// The connecting dialog opens first; PurchaseSucceed closes it. Outside mobile,
			// PurchaseSucceed runs at once and execution still continues to the report and
			// purchase call below.
			ShowConnectingiTunesPanel();
			if(! KMGlobalVar.isMobile){			
				PurchaseSucceed(productIdentifier);
			}
			
			// Reported values: 1.99 for both products, quantity 1 for unlocking levels and 0 for
			// ad removal; an unknown identifier reports 0 and 0.
			double price = 0;
			double quantity = 0;
			switch(productIdentifier){
			case "iap.syderex.lightmemory.unlockalllevels":
				price = 1.99f;
				quantity = 1;
				break;
			case "iap.syderex.lightmemory.removeads":
				price = 1.99f;
				quantity = 0;
				break;
			}
			
			KM3rdSDKManager.Instance.GAChargeRequest(productIdentifier, price, quantity);
			this.currentIAPProduct = productIdentifier;
			IAP.purchaseConsumableProduct(productIdentifier, (didSucceed, error) => {
				Debug.Log("purchasing product " + productIdentifier + " result: " + didSucceed);
				
				if(!didSucceed){
					
					Debug.Log("purchase error: " + error);
					PurchaseFailed();
				}
				
				if(didSucceed){
					
					PurchaseSucceed(productIdentifier);
				}
				
			});
		}


		private void DoRestoreIAP(){
			ShowConnectingiTunesPanel();
			IAP.restoreCompletedTransactions(productId =>{
				Debug.Log("restored purchased product: " + productId);
				// Restoring the unlock product opens big level 2 through UnlockPurchasedBigLevel,
				// whereas a fresh purchase calls UnlockPurchasedAllLevels.
				int unlockBigLevelIndex = 2;
				switch(productId){
				case "iap.syderex.lightmemory.unlockalllevels":
					mConfigManager.UnlockPurchasedBigLevel(unlockBigLevelIndex);
					break;
				case "iap.syderex.lightmemory.removeads":
					PlayerPrefs.SetInt("KM_IS_REMOVE_ADS", 1);
					break;
				}
				// Any restored identifier, known or not, still gets the sound, the config save and
				// the success dialog.
				im_SoundManager.PlaySound(ESoundFX.sound_purchasesuccess, false);
				mConfigManager.SaveAllConfig();
				mDialogFactory.Create(EKMDialogType.OK, STR_RESTORE_IAP_SUCC, PurchaseSuccCallback);
			});
			// Logged as soon as the restore request is issued, before any product callback.
			Debug.Log("==================  Restore OK......");
		}



		private void checkIsPurchased(string prodID){


		}

		/// <summary>
		/// An unrecognised identifier still gets the report, the sound and the closed connecting
		/// dialog, but no success dialog.
		/// </summary>
		private void PurchaseSucceed(string productIdentifier){

			KM3rdSDKManager.Instance.GAChargeSuccess();
			im_SoundManager.PlaySound(ESoundFX.sound_purchasesuccess, false);

			// Null until ShowConnectingiTunesPanel first runs.
			if(mObjConnectingDlg != null){ mObjConnectingDlg.CloseDialog(); }
			
			switch(productIdentifier){
			case "iap.syderex.lightmemory.unlockalllevels":
				mConfigManager.UnlockPurchasedAllLevels();
				string iap_succ_str = STR_PURCHASE_SUCC_UNLOCK;
				mDialogFactory.Create(EKMDialogType.OK, iap_succ_str, PurchaseSuccCallback);
				break;
			case "iap.syderex.lightmemory.removeads":
				KMADManager.Instance.RemoveAD();
				mDialogFactory.Create(EKMDialogType.OK, STR_PURCHASE_SUCC_REMOVEAD, PurchaseSuccCallback);
				break;
			}
		}

		/// <summary>
		/// Confirming a success dialog sets the current big level to
		/// GlobalManager.purchasedBigLevelNum and reloads the menu at its big-level screen.
		/// </summary>
		private void PurchaseSuccCallback() {
			GlobalManager.curBigLevelNum = GlobalManager.purchasedBigLevelNum;
			GlobalManager.GotoMenuScene(EBackToMenuType.BackToBigLevel);
		}
		private void PurchaseFailed(){
			mDialogFactory.Create(EKMDialogType.OK, STR_PURCHASE_FAILED, null);
		}

		private void PurchaseCancelled(){
			mDialogFactory.Create(EKMDialogType.OK, STR_PURCHASE_CANCELLED, null);
		}

		private void ShowIAPMainPanel(){

		}

		private void ShowConnectingiTunesPanel(){
			// Keeps the dialog so PurchaseSucceed can close it; a later call replaces the
			// reference.
			mObjConnectingDlg =	mDialogFactory.Create(EKMDialogType.OK, STR_PURCHASE_CONNECTING, null);
		}
	}
}
