/*
 * Pause menu that animates its items 0.01 s apart and opens an embedded settings panel, set up
 * here to show a background and to close itself.
 */
using UnityEngine;

public class AEPausePanel : UIPanel
{
	[SerializeField] private AESettingsPanel settingsPanel;

	void Start () 
	{
		shouldAnimate = true;
		delayInc = 0.01f;
		settingsPanel.shouldAnimate = false;
		settingsPanel.showBackground = true;
		settingsPanel.OnCloseBtnClickCallback = HideSettingsPanel;
	}

	public void ShowSettingsPanel()
	{
		settingsPanel.Show();
	}

	public void HideSettingsPanel()
	{
		settingsPanel.Hide();
	}
}
