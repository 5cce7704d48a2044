/*
 * Planetary-system screen whose close button and exit path both go back through the hangar
 * controller set by SetHangarController.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetarySystemPanel : UIPanel
{
	private AEHangarController hangarController;
	
	void Start () 
	{
		shouldAnimate = true;
		delayInc = 0.01f;
	}

	public void SetHangarController(AEHangarController hc)
	{
		hangarController = hc;
	}
	
	public void OnCloseBtnClick()
	{
		hangarController.OnBackBtnClick();
	}

	protected override void OnExitBtnClick(object obj)
	{
		base.OnExitBtnClick(obj);
		OnCloseBtnClick();
	}
}
