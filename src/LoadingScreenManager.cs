/*
 * Shows a loading scene between levels. A caller stores the target build index in a static field
 * and opens the loading scene, whose instance then fades in, waits once for the game services,
 * loads the target asynchronously while filling the progress bar, and fades out before handing
 * over. Static fields carry this state across scene loads, so the wait for the services starts
 * only on the first loading screen of a run. In Single mode the new scene is held back from
 * activating until the fade-out ends; in Additive mode the loading scene unloads itself instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingScreenManager : MonoBehaviour
{
	[Header("Loading Visuals")]
	public Text loadingText;
	public Image progressBar;
	public Image fadeOverlay;

	[Header("Loading Settings")]
	public LoadSceneMode loadSceneMode;
	public ThreadPriority loadThreadPriority;

	[Header("Other")]
	public AudioListener audioListener;

	[Header("Timing Settings")]
	public float waitOnLoadEnd = 0.25f;
	public float fadeDuration = 0.25f;
	private readonly float secondsWaitToLoad = 1f;

	private AsyncOperation operation;
	private Scene currentScene;
	/// <summary>
	/// Static, so it survives scene changes; cleared in the first Start, so InitGameResources runs
	/// once per application run.
	/// </summary>
	private static bool isFirstTime = true;
	private static bool gameResourcesReady = false;

	/// <summary>
	/// -1 means no target, and Start then returns early, for example when the loading scene opens
	/// without LoadScene being called.
	/// </summary>
	public static int sceneToLoad = -1;      
	private static int loadingSceneIndex = 1; 

	public static void LoadScene(int levelNum)
	{
		// Raised for the switch into the loading scene; StartOperation later replaces it with
		// loadThreadPriority for the target load.
		Application.backgroundLoadingPriority = ThreadPriority.High;
		sceneToLoad = levelNum;
		SceneManager.LoadScene(loadingSceneIndex);
	}

	void Start()
	{
		if (sceneToLoad < 0)
			return;

		fadeOverlay.gameObject.SetActive(true);
		currentScene = SceneManager.GetActiveScene();
		AESoundManager.Instance.PlayLoaderMusic();
        
		if (isFirstTime)
		{
			Debug.Log("init game resources");
			StartCoroutine(InitGameResources());
			isFirstTime = false;
		}
        
		ShowLoadingVisuals();
		Invoke("FadeIn", 0.5f);
		// Loading starts one second after the fade-in begins, or later while the game services
		// are not ready yet.
		Invoke("InitLoading", 0.5f + secondsWaitToLoad);
	}
    
	private void InitLoading()
	{
		StartCoroutine(LoadAsync(sceneToLoad));
	}
    
	IEnumerator InitGameResources()
	{
		AEService.SharedInstance.Initialize();

		// Polls once per frame until all four services report ready; setting gameResourcesReady
		// then lets LoadAsync continue.
		while (
			!AELocalizationManager.SharedInstance.IsReady
			|| !ResourcesManager.SharedInstance.IsReady
			|| !AEDataController.SharedInstance.IsReady
			|| !AESocialController.SharedInstance.IsReady
		)
		{
			yield return null;
		}

		gameResourcesReady = true;
	}

	private IEnumerator LoadAsync(int levelNum)
	{
		yield return null;

		// On the first run the next scene waits until the game services are ready.
		while (!gameResourcesReady)
		{
			yield return null;
		}

		StartOperation(levelNum);

		float lastProgress = 0f;
        
		while (!DoneLoading())
		{
			if (!Mathf.Approximately(operation.progress, lastProgress))
			{
				progressBar.fillAmount = operation.progress;
				lastProgress = operation.progress;
			}

			yield return null;
		}

		if (loadSceneMode == LoadSceneMode.Additive)
		{
			audioListener.enabled = false;
		}

		ShowCompletionVisuals();
		yield return new WaitForSeconds(waitOnLoadEnd);
		FadeOut();
		yield return new WaitForSeconds(fadeDuration);

		if (loadSceneMode == LoadSceneMode.Additive)
		{
			SceneManager.UnloadSceneAsync(currentScene.name);
		}
		else
		{
			// Released only after the fade-out, so the new scene appears behind a fully opaque
			// overlay.
			operation.allowSceneActivation = true;
		}
	}

	private void StartOperation(int levelNum)
	{
		Application.backgroundLoadingPriority = loadThreadPriority;
        
		operation = SceneManager.LoadSceneAsync(levelNum, loadSceneMode);

		if (loadSceneMode == LoadSceneMode.Single)
		{
			// While activation is held, Unity stops progress at 0.9, which is why DoneLoading
			// treats 0.9 as finished in Single mode.
			operation.allowSceneActivation = false;
		}
	}

	private bool DoneLoading()
	{
		return (loadSceneMode == LoadSceneMode.Additive && operation.isDone) 
		       || (loadSceneMode == LoadSceneMode.Single && operation.progress >= 0.9f);
	}
	
	private void FadeIn()
	{
		fadeOverlay.CrossFadeAlpha(0, fadeDuration, true);
	}
    
	private void FadeOut()
	{
		fadeOverlay.CrossFadeAlpha(1, fadeDuration, true);
	} 
	
	private void ShowLoadingVisuals() {
		progressBar.fillAmount = 0f;
		loadingText.text = AELocalizationManager.SharedInstance.GetLocalizedValue("ld_loading", true);
	}

	private void ShowCompletionVisuals() {
		progressBar.fillAmount = 1f;
		loadingText.text = AELocalizationManager.SharedInstance.GetLocalizedValue("ld_completed", true);
	}
}
