using UnityEngine;
using UnityEngine.Playables;
using System;

/// <summary>
/// Plays the level-start traveling on a PlayableDirector and reports its end once.
/// SetGameplayController must be called before the director stops, because the stop handler reads
/// the game state.
/// </summary>
public class AECameraController : MonoBehaviour
{


    /* fields */
    private PlayableDirector pDirector;
    private AEGameplayController gameplayController;
    private AECameraShake cameraShake;

    /* callbacks */
    private Action OnTravelingEndCallback;


    /* life cycle */
    void Start()
    {
        pDirector = gameObject.GetComponent<PlayableDirector>();
        cameraShake = gameObject.GetComponent<AECameraShake>();

        // Fires on every stop, including stops that are not the end of the traveling. The state
        // check below filters those out.
        pDirector.stopped += OnPlayableDirectorStopped;
    }

    void Update()
    {

    }

    void OnPlayableDirectorStopped(PlayableDirector aDirector)
    {
        // Only a stop while in CAMERA_TRAVELING counts as the end of the start traveling.
        if (gameplayController.GetCurrentGameState() == AEGameplayController.GameState.CAMERA_TRAVELING)
        {
            OnCameraInitTravelingEnd();
        }
    }

    /* public */
    public void RunCameraInitTraveling(Action onTravelingEnd)
    {
        pDirector.Play();
        OnTravelingEndCallback = onTravelingEnd;
    }

    /* private */
    private void OnCameraInitTravelingEnd()
    {
        if (OnTravelingEndCallback != null)
        {
            OnTravelingEndCallback();
            // Cleared after the call so a later stop in CAMERA_TRAVELING does not run it again.
            OnTravelingEndCallback = null;
        }
    }

    /* setters and getters */
    public void SetGameplayController(AEGameplayController gpc)
    {
        gameplayController = gpc;
    }

    public void ShakeCamera(float amount, float duration)
    {
        cameraShake.ShakeCamera(amount, duration);
    }

    public void PauseTraveling()
    {
        pDirector.Pause();
    }

    public void ResumeTraveling()
    {
        pDirector.Resume();
    }




}
