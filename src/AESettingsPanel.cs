/*
 * Settings panel that toggles music and sound through AEDataController and tints each state image
 * with the enabled or disabled colour from AEConfig. Both the close button and the exit path end
 * in OnCloseBtnClickCallback, which the owner supplies; if none is set, closing does nothing here.
 */
using UnityEngine;
using UnityEngine.UI;

public class AESettingsPanel : UIPanel
{
	public System.Action OnCloseBtnClickCallback;
	public bool showBackground;

	[SerializeField] private Image musicStateImage;
	[SerializeField] private Image soundStateImage;

	[SerializeField] private GameObject blackBackground;
	void Start () 
	{
		shouldAnimate = false;
		// showBackground is read only here, so the owner has to set it before this Start runs.
		blackBackground.SetActive(showBackground);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Refreshing on every enable keeps the icons in step with changes made while the panel was
		// hidden.
		SetMusicPanelColorEnabled(AEDataController.SharedInstance.MusicEnabled);
		SetSoundPanelColorEnabled(AEDataController.SharedInstance.SoundEnabled);
	}

	public void OnCloseBtnClick()
	{
		if(OnCloseBtnClickCallback != null) OnCloseBtnClickCallback();
	}

	public void ToggleMusic()
	{
		AEDataController.SharedInstance.SetMusicEnabled(!AEDataController.SharedInstance.MusicEnabled);
		SetMusicPanelColorEnabled(AEDataController.SharedInstance.MusicEnabled);
	}

	public void ToggleSound()
	{
		AEDataController.SharedInstance.SetSoundEnabled(!AEDataController.SharedInstance.SoundEnabled);
		SetSoundPanelColorEnabled(AEDataController.SharedInstance.SoundEnabled);
	}

	private void SetMusicPanelColorEnabled(bool mode)
	{
		musicStateImage.color = mode ? AEConfig.settingsEnabledColor : AEConfig.settingsDisabledColor; 
	}	

	private void SetSoundPanelColorEnabled(bool mode)
	{
		soundStateImage.color = mode ? AEConfig.settingsEnabledColor : AEConfig.settingsDisabledColor; 
	}

	protected override void OnExitBtnClick(object obj)
	{
		base.OnExitBtnClick(obj);
		OnCloseBtnClick();
	}

	public void RateGameBtnClick()
	{
		AERateManager.SharedInstance.RateGame();
	}
}
