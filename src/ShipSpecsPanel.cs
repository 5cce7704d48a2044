/*
 * Fills a home-screen panel with the selected ship's name, life and damage and with the player's
 * name, gems and score. Start looks up every widget by tag once, so UpdateShipInfo and
 * UpdatePlayerInfo need Start to have run first. While enabled, the panel listens for player-info
 * change events and shows any string payload as the new player name. Its OnEnable and OnDisable
 * overrides replace the base class's exit-button subscription with this one.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShipSpecsPanel : UIPanel {

	// Specifications
	private Text shipName;
	private SlidingNumber shipLife;
	private SlidingNumber shipDamage;
	/// <summary>
	/// Only this container is animated; the name text itself is not rescaled.
	/// </summary>
	private GameObject shipNameContainer;

	// Player info
	private Text playerName;
	private SlidingNumber playerGems;
	private SlidingNumber playerScore;

	private AEHangarController hangarController;

	void Start() {
		// Specifications
		shipName = GameObject.FindGameObjectWithTag("UI/Home/ShipSpecs/ShipName").GetComponent<Text>();
		shipLife = GameObject.FindGameObjectWithTag("UI/Home/ShipSpecs/ShipLife").GetComponent<SlidingNumber>();
		shipDamage = GameObject.FindGameObjectWithTag("UI/Home/ShipSpecs/ShipDam").GetComponent<SlidingNumber>();
		// USED FOR ANIMATION
		shipNameContainer = transform.Find("ShipInfo").gameObject.transform.Find("NameCnt").gameObject;

		// Player Info
		playerName = GameObject.FindGameObjectWithTag("UI/Home/ShipSpecs/PlayerName").GetComponent<Text>();
		playerGems = GameObject.FindGameObjectWithTag("UI/Home/ShipSpecs/PlayerGems").GetComponent<SlidingNumber>();
		playerScore = GameObject.FindGameObjectWithTag("UI/Home/ShipSpecs/PlayerScore").GetComponent<SlidingNumber>();
	}

	protected override void OnEnable() {
		AEEventManager.StartListening(AEEventManager.evPlayerInfoChanged, OnPlayerInfoChanged);
	}

	protected override void OnDisable() {
		AEEventManager.StopListening(AEEventManager.evPlayerInfoChanged, OnPlayerInfoChanged);
	}

	/// <summary>
	/// Payloads that are not strings are ignored.
	/// </summary>
	public void OnPlayerInfoChanged(object obj) {
		if (obj is string) {
			SetPlayerNameText((string)obj);
		}
	}

	public void SetHangarController (AEHangarController hc) {
		this.hangarController = hc;
	}

	public override void Hide () {
		base.Hide ();
	}
		

	public void UpdateShipInfo (AEShip shipProp) {
		shipName.text = shipProp.name;

		// The shown values are the raw stats times the config multipliers; for example, life 10
		// with a multiplier of 5 is shown as 50.
		shipLife.SetNumber(shipProp.life*AEConfig.lifeMultiplier);
		shipDamage.SetNumber(shipProp.damage*AEConfig.damageMultiplier);
		// USED FOR ANIMATION
		shipNameContainer.transform.localScale = new Vector3(0.1f, 1, 1);
		shipNameContainer.transform.DOScaleX(1, AEConfig.shipSpecsNumbersAnimDur);
	}
		
	/// <summary>
	/// Gems and score go to the sliding-number widgets, and the name goes through the same
	/// upper-casing as event updates.
	/// </summary>
	public void UpdatePlayerInfo (AEPlayer playerInfo) {
		SetPlayerNameText(playerInfo.name);
		playerGems.SetNumber(playerInfo.gems);
		playerScore.SetNumber(playerInfo.totalScore);
	}

	private void SetPlayerNameText(string playerNameTxt) {
		// A null name throws a NullReferenceException at ToUpper.
		playerName.text = playerNameTxt.ToUpper();
	}
}
