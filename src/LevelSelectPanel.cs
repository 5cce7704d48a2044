/*
 * Level-select screen that forwards the back button, the exit path and each chosen level number to
 * the hangar controller, which SetHangarController must provide first.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectPanel : UIPanel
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
		hangarController.OnLevelSelectBackBtnClick();
	}

	public void OnLevelBtnClick(int level)
	{
		Debug.Log("selected level : " + level); 
		hangarController.LevelSelected(level);
	}

	protected override void OnExitBtnClick(object obj)
	{
		base.OnExitBtnClick(obj);
		OnCloseBtnClick();
	}
}
