/*
 * Wraps Unity Ads rewarded video for gameplay code. The constructor initializes the ads service
 * with a platform-specific game id. ShowRewardedAd stores the caller's callback, shows the
 * "rewardedVideo" placement and logs analytics events, and HandleShowResult reports true only for
 * a fully watched ad. While the ad plays, the frame-rate target is saved and set to zero, and it
 * is restored before the callback runs. Only one callback is held, so a second ShowRewardedAd call
 * before the first result arrives replaces the first callback.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Firebase.Analytics;

public class AEAdsManager {

    /// <summary>
    /// Frame-rate target saved by PauseGame. The initial 60 is what ResumeGame applies if it runs
    /// without a preceding PauseGame, as happens when no ad is ready.
    /// </summary>
    private int curTargetFR = 60;

    /// //////////////////
    /// REWARDED 
    /// //////////////////
    public AEAdsManager()
    {
        string gameId = "YOUR_IOS_GAME_ID";

        // Only Android switches ids; every other platform keeps the first one.
        if (Application.platform == RuntimePlatform.Android) {
            gameId = "YOUR_ANDROID_GAME_ID";
        }

        // The false argument initializes the service without test mode.
        Advertisement.Initialize(gameId, false);
    }

    private System.Action<bool> rewardedCallback;
    public void ShowRewardedAd(System.Action<bool> callback)
    {

        rewardedCallback = callback;

        if (IsRewardedReady())
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
            FirebaseAnalytics.LogEvent("ShowRewarded");

            PauseGame();
        } else {
            // With no ad ready, the callback fires synchronously with false, so the caller gets an
            // answer immediately.
            OnRewardedAdFinished(false);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                FirebaseAnalytics.LogEvent("ShowRewardedFinished");
                OnRewardedAdFinished(true);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                FirebaseAnalytics.LogEvent("ShowRewardedSkipped");
                OnRewardedAdFinished(false);
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                FirebaseAnalytics.LogEvent("ShowRewardedFailed");
                OnRewardedAdFinished(false);
                break;
        }
    }

    private bool IsRewardedReady()
    {
        return Advertisement.IsReady("rewardedVideo");
    }

    public bool IsRewardedAvailable(int numGamesPlayed)
    {
        Debug.Log("IsRewardedReady : " + IsRewardedReady());
        Debug.Log("numGamesPlayed : " + numGamesPlayed);

        // Both conditions must hold: with maxGamesRewarded 3, numGamesPlayed 4 returns false even
        // when an ad is ready.
        return IsRewardedReady() && numGamesPlayed <= AEConfig.maxGamesRewarded;
    }

    private void OnRewardedAdFinished(bool finished)
    {
        ResumeGame();

        // The callback is cleared after use, so one show delivers at most one result to the
        // caller.
        if(rewardedCallback != null) {
            rewardedCallback(finished);
            rewardedCallback = null;
        }
    }

    private void PauseGame()
    {
        // The current target is saved before overwriting so ResumeGame can restore it.
        curTargetFR = Application.targetFrameRate;
        Application.targetFrameRate = 0;
    }

    private void ResumeGame()
    {
        Application.targetFrameRate = curTargetFR;
    }
}
