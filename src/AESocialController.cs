/*
 * Lazy singleton over Unity's Social API. The first SharedInstance access builds it, and building
 * it starts authenticating the local user. On success the user name is passed to AEDataController.
 * ReportScore posts to one fixed leaderboard and only logs the outcome.
 */
using UnityEngine;

/// <summary>
/// Lazy singleton. Creating it starts the sign-in; IsReady turns true once the sign-in has
/// answered, whether it succeeded or not.
/// </summary>
public class AESocialController
{
    private static AESocialController sharedInstance = null;

    private const string leaderboardId = "leaderboard_total_score";

    private bool isReady = false;

    public static AESocialController SharedInstance
    {
        get
        {
            if (sharedInstance == null)
            {
                sharedInstance = new AESocialController();
            }
            return sharedInstance;
        }
    }

    public AESocialController()
    {
        // Sign-in starts once per instance. Callers poll IsReady rather than waiting for a
        // callback.
        SignIn();
    }

    private void SignIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("sign in : " + success);

            if (success)
            {
                AEDataController.SharedInstance.UpdateUserInfo(Social.localUser.userName);
            }

            isReady = true;
        });
    }

    public void ReportScore(int score)
    {
        Social.ReportScore(score, leaderboardId, (bool success) =>
        {
            Debug.Log("score " + score + " reported : " + success);
        });
    }

    public bool IsReady
    {
        get { return isReady; }
    }
}
