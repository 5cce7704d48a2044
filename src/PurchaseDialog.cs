/*
 * Purchase dialog for the hangar. UpdateDialog fills the title, description, price, currency icon
 * and a preview video for one purchase. OnBuyBtnClick sends it to the IAP manager as a ship, gems
 * pack or doubler purchase. While a purchase runs, isPurchasing is set and a loading window shows.
 * ExitPurchaseProcess ends both, whether it is called from a result callback, a 40 s timeout or
 * the dialog being disabled. Failures play an error sound and open the embedded error panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using UnityEngine.Video;
using Stores;

public class PurchaseDialog : UIPanel
{
	[SerializeField] private Text title;
	[SerializeField] private VideoPlayer video;
	[SerializeField] private Text description;
	[SerializeField] private Image coinType;
	[SerializeField] private Text price;
	[SerializeField] private AEErrorPanel errorPanel;

	private AEHangarController hangarController;
	private AEPurchase curPurchase;
	private bool isPurchasing;
	/// <summary>
	/// -1 means no ship is selected; any other value makes the buy button purchase that ship
	/// whatever curPurchase.id is.
	/// </summary>
	private int curSelectedShipId = -1;
	/// <summary>
	/// Chooses where closing returns to: the shop when true, otherwise back through the hangar.
	/// </summary>
	private bool comingFromStore = true;
	
	
	void Start () 
	{
		shouldAnimate = true;
	}

	public void SetHangarController(AEHangarController hc)
	{
		hangarController = hc;
	}
	
	public void OnCloseBtnClick()
	{	
		video.Stop();
		Hide();
		if(comingFromStore)
		{
			hangarController.ShowShopPanel();
		}
		else
		{
			hangarController.OnBackBtnClick();
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Leaving the dialog ends any purchase in progress and hides the loading window.
		ExitPurchaseProcess();
	}

	public void OnBuyBtnClick()
	{
		hangarController.ShowLoadingWindow();
		// Timeout: if no callback arrives within 40 s, the purchase state is cleared anyway;
		// ExitPurchaseProcess cancels this call when a result comes first.
		Invoke("ExitPurchaseProcess", 40f);
		isPurchasing = true;
		var iapManager = AEService.SharedInstance.IAPManager;
		if(curSelectedShipId != -1)
		{
			iapManager.BuyShip(curSelectedShipId, (bool succeeded, string error) => 
			{
				Debug.Log("succeeded : " + succeeded);
				Debug.Log("error : " + error);
				if(succeeded)
				{
					hangarController.UpdatePlayerInfoPanel();	
					hangarController.RunBuyShipEffect(curSelectedShipId);
					Hide();			
				}
				else 
				{
					ShowError(error);
				}
				ExitPurchaseProcess();
				hangarController.HideLoadingWindow();
			});
		}
		else if(curPurchase.id.Equals("gemspack"))
		{
			iapManager.BuyGems((bool succeeded, string error) => 
			{
				Debug.Log("succeeded : " + succeeded);
				Debug.Log("error : " + error);
				if(succeeded)
				{
					hangarController.UpdatePlayerInfoPanel();
					OnCloseBtnClick();
				}
				else 
				{
					ShowError(error);
				}
				ExitPurchaseProcess();
			});
		}
		else if(curPurchase.id.Equals("doubler"))
		{
			iapManager.BuyDoubler((bool succeeded, string error) => 
			{
				Debug.Log("succeeded : " + succeeded);
				Debug.Log("error : " + error);
				if(succeeded)
				{
					OnCloseBtnClick();
				}
				else 
				{
					ShowError(error);
				}
				ExitPurchaseProcess();
			});
		}
	}

	private void ShowError(string error)
	{
		AESoundManager.Instance.PlayErrorSound();
		errorPanel.ShowError(error);
	}

	public void ExitPurchaseProcess()
	{
		Debug.Log("ExitPurchaseProcess");
		if(isPurchasing)
		{
			CancelInvoke("ExitPurchaseProcess");
		}
		isPurchasing = false;
		hangarController.HideLoadingWindow();
	}

	public void UpdateDialog(AEPurchase purchase, int selectedShipId = -1, bool cfs = true)
	{	
		comingFromStore = cfs;
		title.text = purchase.title;
		description.text = purchase.description;
		// Gem purchases show the numeric price, others the lPrice string as given.
		price.text = purchase.usingGems ? purchase.price.ToString() : purchase.lPrice;
	
		PlayVideo(purchase.video);

		var spriteAtlas = ResourcesManager.SharedInstance.GetSpriteAtlas(ResourcesManager.SpriteAtlasId.HangarUI);

		coinType.sprite = purchase.usingGems ? spriteAtlas.GetSprite("common_gemIcon") : spriteAtlas.GetSprite("purchase_moneyIcon");
		curPurchase = purchase;
		curSelectedShipId = selectedShipId;
	}

	public override void Show(System.Action onAnimationFinish = null)
	{
		base.Show(onAnimationFinish);
		errorPanel.HideError();
	}

	public void PlayVideo(string videoName)
	{
		// Videos are loaded from StreamingAssets/Purchases/<videoName>.mp4 and played at once.
		string url = Application.streamingAssetsPath + "/Purchases/" + videoName + ".mp4";
		video.url = url;
        video.Play();
	}

	protected override void OnExitBtnClick(object obj)
	{
		base.OnExitBtnClick(obj);
		Debug.Log("errorPanel.isActiveAndEnabled " + errorPanel.isActiveAndEnabled);
		// The exit path dismisses an open error first, so one exit closes the error and a second
		// closes the dialog.
		if(errorPanel.isActiveAndEnabled)
		{
			errorPanel.OnErrorDismissedClick();
		}
		else
		{
			OnCloseBtnClick();
		}
	}
}
