using UnityEngine;

/// <summary>
/// Its buttons are wired to AEGUICanvas's handlers (OnContinueBtnClick, OnPlayAgainBtnClick,
/// OnMainMenuBtnClick).
/// </summary>
public class AEGameOverPanel : UIPanel
{
	[SerializeField] private GameObject continueBtn;

	// Awake, as in AEResultsPanel, so the first Show already animates.
	void Awake()
	{
		shouldAnimate = true;
	}

	public void SetContinueBtnActive(bool active)
	{
		continueBtn.SetActive(active);
	}
}
