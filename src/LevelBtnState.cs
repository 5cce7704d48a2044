/*
 * Colours a level-select button by its level's state, using AEConfig colours for the normal tint,
 * and swaps in a locked sprite when the level is unavailable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelBtnState : MonoBehaviour 
{
	public enum LevelState {UNDEFINED, AVAILABLE, UNAVAILABLE, PASSED};

	[SerializeField] private int level;

	private LevelState curLevelState;

	private Button levelBtn;

	// Use this for initialization
	void Start () 
	{
		levelBtn = gameObject.GetComponent<Button>();
	}

	public void SetLevelState(LevelState state)
	{
		// Repeated states are ignored, and because the field starts as UNDEFINED, setting
		// UNDEFINED first never recolours. levelBtn is fetched in Start, so a change of state must
		// come after Start has run.
		if(curLevelState != state)
		{
			curLevelState = state;
			UpdateBtnColor();
		}
	}

	public LevelState GetCurrentState()
	{
		return curLevelState;
	}
	
	private void UpdateBtnColor()
	{
		Color c = AEConfig.lvlBtnUnavailableColor;
		switch(curLevelState)
		{
			case LevelState.UNDEFINED :
				c = AEConfig.lvlBtnUnavailableColor;
				break;
			case LevelState.AVAILABLE :
				c = AEConfig.lvlBtnAvailableColor;
				break;
			case LevelState.UNAVAILABLE :
				c = AEConfig.lvlBtnUnavailableColor;
				UpdateBtnImage();
				break;
			case LevelState.PASSED :
				c = AEConfig.lvlBtnPassedColor;
				break;
		}
		ColorBlock cb = levelBtn.colors;
		cb.normalColor = c;
		levelBtn.colors = cb;
	}

	private void UpdateBtnImage()
	{
		Image img = GetComponent<Image>();

		// Both sprites come from the HangarUI atlas; this method is reached only from the
		// UNAVAILABLE case.
		var spriteAtlas = ResourcesManager.SharedInstance.GetSpriteAtlas(ResourcesManager.SpriteAtlasId.HangarUI);

		img.sprite = (curLevelState == LevelState.UNAVAILABLE) ? spriteAtlas.GetSprite("planetSelect_lockedStar") : spriteAtlas.GetSprite("planetSelect_planetIcon");
	}

	public int Level 
	{
		get 
		{
			return level;
		}
	}
}
