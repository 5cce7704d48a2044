/*
 * Hosts the results, pause and game-over panels on one canvas and routes their buttons back to a
 * gameplay controller. Each show path activates the canvas, hides every sub-panel, then opens one.
 * Each exit button hides everything and then calls the controller. SetGameplayController must run
 * before the game-over, continue or exit paths, since they use the stored controller.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class AEGUICanvas : MonoBehaviour {

    #region MEMBERS
    [SerializeField]
    private AEResultsPanel resultsPanel;
    [SerializeField]
    private AEPausePanel pausePanel;
    [SerializeField]
	private AEGameOverPanel gameOverPanel;
    [SerializeField]
    private GameObject nextBtn;

    private AEGameplayController gameplayController;
    private int gameScore;
    #endregion

    /// <summary>
    /// Starts hidden with all panels closed, so nothing appears until a show method is called.
    /// </summary>
    private void Start () {
        HideAllSubPanels();
        Hide();
    }

    private void Update() {
    }

    public void SetGameplayController(AEGameplayController gpc) {
        gameplayController = gpc;
        resultsPanel.SetGameplayController(gpc);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Show() {
        gameObject.SetActive(true);
        // Closing the settings view on every Show means a reopened canvas never starts inside
        // settings.
        pausePanel.HideSettingsPanel();
    }

    public void ShowResultsPanel(int gems, int defEnemies, int score) {
        SetNextBtnActive(true);
        Show();
        HideAllSubPanels();
        resultsPanel.Show(resultsPanel.RunStatsAnimation);
        resultsPanel.UpdateInfo(gems, defEnemies, score);
        // The score is kept so the share button can put it in its text later.
        gameScore = score;
        AESoundManager.Instance.PlayResultsScreenSound();
    }

    public void SetNextBtnActive(bool active) {
        nextBtn.SetActive(active);
    }

    public void ShowGameOverPanel() {
        Show();
        HideAllSubPanels();

        int numPlayed = gameplayController.NumPlayedGames;
        AEAdsManager adsManager = AEService.SharedInstance.AdsManager;
        gameOverPanel.Show(null);
        // The continue button appears only when the ads manager reports a rewarded ad for the
        // current count of played games.
        gameOverPanel.SetContinueBtnActive(adsManager.IsRewardedAvailable(numPlayed));
    }

    private void HideAllSubPanels() {
        resultsPanel.Hide();
        pausePanel.Hide();
        gameOverPanel.Hide();
    }

    #region BUTTONS_CALLBACKS
    public void OnPlayAgainBtnClick() {
        HideAllSubPanels();
        Hide();
		gameplayController.ResetGame();
    }

    public void OnNextLevelBtnClick() {
        HideAllSubPanels();
        Hide();
		gameplayController.PlayNextLevel();
    }

	public void OnMainMenuBtnClick() {
		HideAllSubPanels();
        Hide();
		gameplayController.GoMainMenu();
	}

    public void OnSettingsBtnClick() {
        pausePanel.ShowSettingsPanel();
    }

    public void OnShareResultsBtnClick() {
        // The localized share text is formatted with the score as its argument, and the share URL
        // is then appended after a space.
        string text = string.Format(AELocalizationManager.SharedInstance.GetLocalizedValue("share_text", false), gameScore);
        text = text + " " + AEConfig.shareURL;    
        // On Android the image is loaded first by a coroutine and shared from the returned file
        // path; other platforms pass the image reference directly.
        if (Application.platform == RuntimePlatform.Android) {
            StartCoroutine(AEUtilities.SharedInstance.LoadImage(AEConfig.shareImg, (filePath) => {
                AEUtilities.SharedInstance.NativeShare(AEConfig.shareTitle, text, filePath);
            }));
        } else {
            AEUtilities.SharedInstance.RunNativeShare(AEConfig.shareTitle,  text, AEConfig.shareImg);
        }
    }

    public void OnContinueBtnClick() {
        AEService.SharedInstance.AdsManager.ShowRewardedAd((finished) => {
            Debug.Log("rewarded finished : " + finished);
            // Only a finished ad resurrects the game; otherwise the game-over panel stays open.
            if (finished) {
                HideAllSubPanels();
                Hide();
                gameplayController.ResurrectGame();
            }
        });
    }
	#endregion BUTTONS_CALLBACKS

	public void OnPause(Action onAnimationFinish = null) {
		Show();
		HideAllSubPanels();
        pausePanel.Show(onAnimationFinish);
	}

	public void OnResumeBtnClick() {
        HideAllSubPanels();
        Hide();
		gameplayController.OnResume();
	}
}
