/*
 * Runs the shop screen: three buttons open the hangar's purchase dialog for a fixed product id,
 * one button restores earlier purchases, and exit events close the topmost layer. Every handler
 * goes through hangarController, so SetHangarController must be called before any button is used.
 * Start turns on the base panel's open animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : UIPanel {

	private AEHangarController hangarController;

	[SerializeField]
	private AEErrorPanel errorPanel;

	void Start() {
		shouldAnimate = true;
	}
		
	public void SetHangarController (AEHangarController hc) {
		this.hangarController = hc;
	}

	public void OnCloseBtnClick() {
		hangarController.OnBackBtnClick();
	}

	public void OnBuyGemsBtnClick() {
		ShowPurchaseDialog("gemspack");
	}

	public void OnBuyDoublerBtnClick() {
		ShowPurchaseDialog("doubler");
	}

	public void OnBuyAdRemovalBtnClick() {
		ShowPurchaseDialog("adremoval");
	}

	public void OnRestorePurchasesBtnClick() {
		hangarController.ShowLoadingWindow();

		// The loading window stays up until the callback runs, and the callback hides it on both
		// success and failure. The error panel also shows the localized success message.
		AEService.SharedInstance.IAPManager.RestorePurchases((bool success, string error) => {
			
			// Show outcome
			if (!success) {
				errorPanel.ShowError(error);
			} else {
				errorPanel.ShowError(AELocalizationManager.SharedInstance.GetLocalizedValue("rest_ok", true));
			}
			hangarController.HideLoadingWindow();
		});
	}
		
	private void ShowPurchaseDialog(string purchaseId) {
		AEIAPManager iapManager = AEService.SharedInstance.IAPManager;
		// The dialog is filled with the purchase looked up by id, then shown without a finish
		// callback.
		hangarController.PurchaseDialog.UpdateDialog (iapManager.GetPurchase(purchaseId), -1, true);
		hangarController.PurchaseDialog.Show(null);
	}

	protected override void OnExitBtnClick(object obj) {
		base.OnExitBtnClick(obj);

		// When the purchase dialog is open, the shop leaves the exit press to it. Otherwise a
		// visible error panel is dismissed first, and only a second press closes the shop.
		bool isPurchaseDialogActive = hangarController.PurchaseDialog.isActiveAndEnabled;

		if (errorPanel.isActiveAndEnabled && !isPurchaseDialogActive) {
			errorPanel.OnErrorDismissedClick();
		} else if (!isPurchaseDialogActive) {
			OnCloseBtnClick();
		}
	}
}
