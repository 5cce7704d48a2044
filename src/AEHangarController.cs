/*
 * Runs the hangar scene. Start links each panel back to this controller, closes every panel and
 * the loading window, shows the saved ship, and starts music and the camera. The prev and next
 * buttons step curShipId around the ships list. ShowShip activates only that ship and saves it as
 * the selection only if it is owned. Play opens the planetary system panel for an owned ship and
 * the purchase dialog otherwise. A system leads to its level list, and a playable level is written
 * into AEGameConfiguration before the gameplay scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class AEHangarController : MonoBehaviour
{
	[Header("Panels")]
	[SerializeField] private ShipSpecsPanel shipSpecsPanel;
	[SerializeField] private ShopPanel shopPanel;
	[SerializeField] private PlanetarySystemPanel planetarySystemPanel;
	[SerializeField] private LevelSelectPanel levelSelectPanel;
	[SerializeField] private PurchaseDialog purchaseDialog;
	[SerializeField] private AESettingsPanel settingsPanel;
	[SerializeField] private GameObject loadingWindow;

	[Header("Ships")]
	[SerializeField] private AEParticleSystemController buyShipEffect;
	// Index in the list = ship id in Ships.json
	[SerializeField] private List<AEShipController> ships;
	[SerializeField] private AEHangarCamera hangarCamera;

	[Header("Planetary systems and levels")]
	[SerializeField] private List<PlanetarySystemBtn> planetarySystemBtns;
	[SerializeField] private List<LevelBtnState> levelBtns;

	/// <summary>
	/// The ship on display, which may be locked. SelectedShip follows it only when the player owns
	/// it, so the two can differ.
	/// </summary>
	private int curShipId;

	// Runs after the Start of every other hangar object, so the panels, buttons and ships are ready.
	void Start()
	{
		shipSpecsPanel.SetHangarController(this);
		shopPanel.SetHangarController(this);
		planetarySystemPanel.SetHangarController(this);
		levelSelectPanel.SetHangarController(this);
		purchaseDialog.SetHangarController(this);
		settingsPanel.OnCloseBtnClickCallback = OnBackBtnClick;

		// Closes every panel so the hangar opens with none of them up, whatever state they were
		// saved in.
		HideAllPanels();
		HideLoadingWindow();
		buyShipEffect.gameObject.SetActive(false);

		ShowShip(AEDataController.SharedInstance.SelectedShip);
		UpdatePlayerInfoPanel();

		AESoundManager.Instance.PlayHangarMusic();
		AESoundManager.Instance.StartHangarAmbientSounds();

		hangarCamera.StartCameraTraveling();
	}

	void Update()
	{
		// The phone's back button closes whatever panel is open.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// The key is only forwarded as an event; this controller closes nothing here itself.
			AEEventManager.TriggerEvent(AEEventManager.evExitBtnClick);
		}
	}

	/* ships */
	private void ShowShip(int shipId)
	{
		AEDataController dataController = AEDataController.SharedInstance;
		curShipId = shipId;

		for (int i = 0; i < ships.Count; i++)
		{
			ships[i].gameObject.SetActive(i == shipId);
		}

		// Ship data and ship objects use the same index, so the data list and the ships list must
		// follow the same order.
		AEShip shipData = dataController.Ships[shipId];
		bool owned = dataController.PlayerOwnsShip(shipId);

		AEShipController ship = ships[shipId];
		ship.CurShipState = AEShipController.ShipState.EXHIBITION;
		ship.SetShipProperties(shipData);
		// Locked ships are shown as holograms with their engines off.
		ship.SetShipAvailable(owned);

		shipSpecsPanel.UpdateShipInfo(shipData);

		// Browsing onto a locked ship leaves the last owned ship as the saved selection.
		if (owned)
		{
			dataController.SelectedShip = shipId;
		}
	}

	private void ShowShipPurchaseDialog(int shipId)
	{
		AEIAPManager iapManager = AEService.SharedInstance.IAPManager;
		// The ship id becomes a purchase id such as "ship1", so GetPurchase gives the dialog the
		// ship's gem price.
		purchaseDialog.UpdateDialog(iapManager.GetPurchase(AEIAPManager.GetShipPurchaseId(shipId)), shipId, false);
		purchaseDialog.Show(null);
	}

	public void RunBuyShipEffect(int shipId)
	{
		AESoundManager.Instance.PlayIAPShipSound();

		// Activating the effect starts its own timer, after which it switches itself off.
		buyShipEffect.gameObject.SetActive(true);
		buyShipEffect.PlayPSystems();

		// Showing the ship again now finds it owned, which turns it from a hologram into a real
		// ship and saves it as selected.
		ShowShip(shipId);
		UpdatePlayerInfoPanel();
	}

	public void UpdatePlayerInfoPanel()
	{
		shipSpecsPanel.UpdatePlayerInfo(AEDataController.SharedInstance.Player);
	}

	/* panels */
	private void HideAllPanels()
	{
		shopPanel.Hide();
		planetarySystemPanel.Hide();
		levelSelectPanel.Hide();
		purchaseDialog.Hide();
		settingsPanel.Hide();
	}

	public void ShowShopPanel()
	{
		shopPanel.Show(null);
	}

	private void ShowPlanetarySystemPanel()
	{
		planetarySystemPanel.Show(null);

		foreach (PlanetarySystemBtn psBtn in planetarySystemBtns)
		{
			// Refreshed each time the panel opens, so newly passed levels show up.
			psBtn.UpdateProgressUI();
		}
	}

	private void ShowLevelSelectPanel(int pSystem)
	{
		AEDataController dataController = AEDataController.SharedInstance;
		AEPlayer player = dataController.Player;

		foreach (LevelBtnState levelBtn in levelBtns)
		{
			int level = levelBtn.Level;
			// Each button's level is looked up in Levels to find its system. Buttons for other
			// systems are hidden and their state is left as is.
			bool inPSystem = System.Array.Find(dataController.Levels, s => s.id == level).pSystem == pSystem;

			levelBtn.gameObject.SetActive(inPSystem);

			if (inPSystem)
			{
				levelBtn.SetLevelState(GetLevelState(player, level));
			}
		}

		levelSelectPanel.Show(null);
	}

	private LevelBtnState.LevelState GetLevelState(AEPlayer player, int level)
	{
		// A level counts as passed when its entry exists and has a levelId other than -1.
		// Otherwise only player.curLevel is playable: with curLevel 3, level 3 is AVAILABLE and
		// level 4 is UNAVAILABLE.
		AEPassedLevel passedLevel = player.passedLevels[level];

		if (passedLevel != null && passedLevel.levelId != -1)
		{
			return LevelBtnState.LevelState.PASSED;
		}

		return level == player.curLevel ? LevelBtnState.LevelState.AVAILABLE : LevelBtnState.LevelState.UNAVAILABLE;
	}

	public void ShowLoadingWindow()
	{
		loadingWindow.SetActive(true);
	}

	public void HideLoadingWindow()
	{
		loadingWindow.SetActive(false);
	}

	public void LevelSelected(int level)
	{
		// Clicks on locked level buttons are ignored.
		LevelBtnState.LevelState state = levelBtns.Find(b => b.Level == level).GetCurrentState();
		if (state != LevelBtnState.LevelState.AVAILABLE && state != LevelBtnState.LevelState.PASSED)
		{
			return;
		}

		int selectedShip = AEDataController.SharedInstance.SelectedShip;

		// These static values carry the player's choice into the gameplay scene, so they are set
		// before it loads.
		AEGameConfiguration.Planet = level;
		AEGameConfiguration.SelectedShip = selectedShip;

		// The hangar ship goes on to the gameplay scene as the player.
		ships[selectedShip].AvoidDestroy();

		AESoundManager.Instance.StopHangarAmbientSounds();
		AEUtilities.SharedInstance.LoadGameplayScene(level);
	}

	/* buttons callbacks */
	public void OnPrevShipBtnClick()
	{
		// Adding ships.Count keeps the index non-negative: with 4 ships, id 0 gives (0 - 1 + 4) %
		// 4 = 3, the last ship.
		ShowShip((curShipId - 1 + ships.Count) % ships.Count);
	}

	public void OnNextShipBtnClick()
	{
		// Wraps from the last ship to the first: with 4 ships, id 3 gives 0.
		ShowShip((curShipId + 1) % ships.Count);
	}

	public void OnPlayBtnClick()
	{
		// Checks the ship on screen, not SelectedShip.
		if (AEDataController.SharedInstance.PlayerOwnsShip(curShipId))
		{
			ShowPlanetarySystemPanel();
		}
		else
		{
			ShowShipPurchaseDialog(curShipId);
		}
	}

	public void OnBuyBtnClick()
	{
		if (!AEDataController.SharedInstance.PlayerOwnsShip(curShipId))
		{
			ShowShipPurchaseDialog(curShipId);
		}
	}

	public void OnShopBtnClick()
	{
		ShowShopPanel();
	}

	public void OnSettingsBtnClick()
	{
		settingsPanel.Show(null);
	}

	public void OnPlanetarySystemBtnClick(int pSystem)
	{
		// Buttons are matched by their system type cast to int, so those enum values must equal
		// the pSystem numbers in Levels.
		PlanetarySystemBtn psBtn = planetarySystemBtns.Find(b => (int)b.CurPSystemType == pSystem);

		if (psBtn.CurPSBtnState == PlanetarySystemBtn.PSBtnState.UNAVAILABLE)
		{
			return;
		}

		// Saved before the level list opens, so the gameplay scene knows which system was chosen.
		AEGameConfiguration.PlanetarySystem = pSystem;

		planetarySystemPanel.Hide();
		ShowLevelSelectPanel(pSystem);
	}

	public void OnLevelSelectBackBtnClick()
	{
		levelSelectPanel.Hide();
		ShowPlanetarySystemPanel();
	}

	public void OnBackBtnClick()
	{
		// The settings panel's close button also ends here, through the callback set in Start.
		HideAllPanels();
	}

	/* getters */
	public PurchaseDialog PurchaseDialog
	{
		get
		{
			return purchaseDialog;
		}
	}
}
