/*
 * Button for one planetary system. UpdateProgressUI works out whether the system is locked,
 * current or done, and tints the state image to match. It also writes passed and total level
 * counts into an optional progress text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetarySystemBtn : MonoBehaviour 
{
	[SerializeField] public enum PSystemType {SOLAR, PSR, UPSILON};
	public enum PSBtnState {UNDEFINED, AVAILABLE, UNAVAILABLE, PASSED};

	[SerializeField] private PSystemType pSystemType;
	[SerializeField] private GameObject oProgress;
	[SerializeField] private Image stateImg;

	private Text tProgress;
	private PSBtnState curBtnState;

	void Start () 
	{
		if(oProgress != null)
		{
			tProgress = oProgress.GetComponent<Text>();
		}
	}
	
	void Update () {
		
	}

	public void UpdateProgressUI()
	{		
		UpdateBtnState();
		UpdateBtnColor();

		AELevel[] levels = AEDataController.SharedInstance.Levels;
		AEPassedLevel[] pLevels = AEDataController.SharedInstance.Player.passedLevels;
		int psIndex = (int) pSystemType;
		// Levels are matched by the enum's integer value (SOLAR 0, PSR 1, UPSILON 2), and null
		// passed entries are skipped; 3 passed out of 10 reads "3/10".
		int levelsCount = System.Array.FindAll(levels, s => s.pSystem.Equals(psIndex)).Length;
		int pLevelsCount = System.Array.FindAll(pLevels, s => s != null && s.pSystem.Equals(psIndex)).Length;
		if(tProgress != null) tProgress.text = pLevelsCount + "/" + levelsCount;
	}

	private void UpdateBtnState()
	{
		AEDataController dataController = AEDataController.SharedInstance;

		if(!dataController.IsPlanetarySystemAvailable((int) pSystemType))
		{
			curBtnState = PSBtnState.UNAVAILABLE;
			return;
		}
		
		// A current-level index past the last level yields null, which makes every available
		// system PASSED; otherwise only the system holding the current level is AVAILABLE.
		AELevel curLevel = dataController.Player.curLevel < dataController.Levels.Length ? dataController.Levels[dataController.Player.curLevel] : null;
		curBtnState = (curLevel != null && curLevel.pSystem == (int)pSystemType) ? PSBtnState.AVAILABLE : PSBtnState.PASSED;

	
	}

	private void UpdateBtnColor()
	{
		Color c = AEConfig.lvlBtnUnavailableColor;
		switch(curBtnState)
		{
			case PSBtnState.UNDEFINED :
				c = AEConfig.lvlBtnUnavailableColor;
				break;
			case PSBtnState.AVAILABLE :
				c = AEConfig.lvlBtnAvailableColor;
				break;
			case PSBtnState.UNAVAILABLE :
				c = AEConfig.lvlBtnUnavailableColor;
				break;
			case PSBtnState.PASSED :
				c = AEConfig.lvlBtnPassedColor;
				break;
		}
		stateImg.color = c;
	}

	public PSystemType CurPSystemType 
	{
		get 
		{
			return pSystemType;
		}
	}

	public PSBtnState CurPSBtnState 
	{
		get 
		{
			return curBtnState;
		}
	}
}
