/*
 * Runs one gameplay scene. Start builds and parents the UI canvases, finds the ship, camera and
 * bar, lays out a looping floor of path pieces, then plays a camera intro that ends either in the
 * tutorial or in the PLAYING state. Each unpaused frame scrolls the floor container, and once play
 * begins the entities container too, moving the front floor piece to the back as it passes. Death,
 * a level win, pause, resume, reset, resurrection and exit all go through this controller. It
 * hands itself to the ship, camera and two canvases so they can read its state and call back.
 */
#pragma warning disable
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Firebase.Analytics;

using System.Collections.Generic;
using TMPro;

public class AEGameplayController : MonoBehaviour {
    //Path & speed
    [HeaderAttribute("Base path")]
    [SerializeField] private GameObject baseContainer;
    [SerializeField] private GameObject entitiesContainer;
    [SerializeField] private GameObject basePathPF;
    private Vector3 baseContPosition = new Vector3();
    private Vector3 entitiesContPosition = new Vector3();
    
    [SerializeField] private float basePosY = -34.7f;
    
    [HeaderAttribute("Level Movement")]
    [SerializeField] private float speed = 20.0f;
    /// <summary>
    /// Distance moved this frame: speed times Time.smoothDeltaTime, e.g. 20 * 0.0167 ≈ 0.33 units
    /// at 60 fps.
    /// </summary>
    private float pathSpeedDelta; //Based on time for improved fps
    
    [HeaderAttribute("UI")]
    [SerializeField] private GameObject inputCanvasRef;
    [SerializeField] private GameObject infoCanvasRef;
    [SerializeField] private GameObject GUICanvasRef;
    [SerializeField] private GameObject overlayCanvasRef;
    [SerializeField] private GameObject fadeCanvasRef;
    
    //Others
    private AEShipController player;
    private AEEnemyBlockController enemyBlockController;
    
    private AECameraController mainCamera;
    private AEBarController barController;
    
    //Level
    private GameObject[] enemyWaves;
    private List<GameObject> pathBases;
    /// <summary>
    /// Four floor pieces, each 100 units long, cover 400 units and are recycled in turn.
    /// </summary>
    private const int numPathBases = 4;
    private const int baseSizeLength = 100;
    private const int minDistToSwapBases = 50;
    /// <summary>
    /// Index of the piece furthest ahead in +x; it cycles 0, 1, 2, 3, 0.
    /// </summary>
    private int nextBaseToSwap = 0;
    private float remainingDistanceToSwapBases = minDistToSwapBases;
    
    private bool isPaused = false;
    
    private int numPlayedGames = 0;
    
    //Canvas
    private AEGUICanvas guiCanvas;
    private AEInputCanvas inputCnv;
    private AEOverlayCanvas overlayCnv;
    private AEFadeOverlayCanvas fadeCnv;
    
    //Tutorial
    private AETutorialController tutorialController;
    
    //State
    public enum GameState { CAMERA_TRAVELING, PLAYING, DEAD, WIN, TUTORIAL}
    private GameState curGameState = GameState.CAMERA_TRAVELING;
    
    // Use this for initialization
	void Start() {
        //GUI
        CreateGUI();

	    // Needs an object tagged Player that has an AEShipController. The controller is handed
	    // over before InitForGameplay.
	    player = GameObject.FindGameObjectWithTag("Player").GetComponent<AEShipController>();
        player.SetGameplayController(this);
        player.InitForGameplay();
        ResetShip();

        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AECameraController>();

        barController = FindObjectOfType<AEBarController>();

        AEUtilities.SharedInstance.SetTargetFrameRate(60);
        AEUtilities.SharedInstance.SetPixelLightCount(0);

        //Base path
        CreateBasePath();

        //Camera
        mainCamera.SetGameplayController(this);

        //Camera traveling
        SetCurrentGameState(GameState.CAMERA_TRAVELING);

        // fadeCnv is only set by CreateGUI, so CreateGUI has to run before this line.
        fadeCnv.FadeIn();
        StartCameraTraveling();

        //Enemies
        enemyBlockController = new AEEnemyBlockController();
        // The waves are collected by tag once. ResetGame later rewinds these same waves.
        enemyBlockController.Initialize(GameObject.FindGameObjectsWithTag("EnemyWave"));

        //Tutorial
        if(!AEDataController.SharedInstance.HasSeenTutorial) {
            tutorialController = new AETutorialController(inputCnv, this);
            AEDataController.SharedInstance.HasSeenTutorial = true;
        }
        else {
            inputCnv.HideTutorial();
        }

        //Sounds
        AESoundManager.Instance.PlayGameplayTheme();
        AESoundManager.Instance.StartGameplayAmbientSounds();
    }

    private void StartCameraTraveling() {
        // The branch is chosen when the intro finishes, not when it starts.
        mainCamera.RunCameraInitTraveling(delegate {
            if(tutorialController != null) {
                StartTutorial();
            }
            else {
                StartGame();
            }
        });
    }
    
    void ResetShip() {
        player.ResetShip();
    }
    
	// Update is called once per frame
	void Update () {
        // isPaused stops the scroll at once. Time.timeScale only drops to 0 later, in the GUI
        // pause callback.
        if(!isPaused) {
            ProcessLevelMovement();
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            OnExitBtnClick();
        }
    }
    
    //GUI
    private void CreateGUI() {
        // Empty parent that groups every canvas created below.
        GameObject canvasCtn = new GameObject("canvasCtn");
        
        //Input canvas
        GameObject inputCnvGO = Instantiate(inputCanvasRef);
        inputCnv = inputCnvGO.GetComponent<AEInputCanvas>();
        inputCnv.SetGameplayController(this);
        
        //Info canvas
        GameObject infoCnvGO = Instantiate(infoCanvasRef);
        
        //Overlay canvas
        GameObject overlayCnvGO = Instantiate(overlayCanvasRef);
        overlayCnv = overlayCnvGO.GetComponent<AEOverlayCanvas>();
        
        //GUI canvas
        GameObject guiCnvGO = Instantiate(GUICanvasRef);
        guiCanvas = guiCnvGO.GetComponent<AEGUICanvas>();
        guiCanvas.SetGameplayController(this);

        //Fade canvas
        GameObject fadeCnvGO = Instantiate(fadeCanvasRef);
        fadeCnv = fadeCnvGO.GetComponent<AEFadeOverlayCanvas>();

        // Parenting waits until all five canvases exist.
        inputCnvGO.transform.parent = canvasCtn.transform;
        infoCnvGO.transform.parent = canvasCtn.transform;
        overlayCnv.transform.parent = canvasCtn.transform;
        guiCanvas.transform.parent = canvasCtn.transform;
        fadeCnv.transform.parent = canvasCtn.transform;
    }
    
    //Base path
    private void CreateBasePath() {
        pathBases = new List<GameObject>();

        for(int i = 0; i < numPathBases; i++) {
            GameObject basePath = Instantiate(basePathPF);
            basePath.transform.parent = baseContainer.transform;

            pathBases.Add(basePath);
        }

        ResetBasePathPos();
    }
    
    private void ResetBasePathPos() {
        for(int i = 0; i < pathBases.Count; i++) {
            // Pieces are laid back to back behind the origin at x = 0, -100, -200, -300. The
            // container moves toward +x, so they advance toward the front.
            pathBases[i].transform.position = new Vector3(i * -baseSizeLength, basePosY, 0);
        }
    }
    
    //Level movement
    private void ProcessLevelMovement() {
        // DEAD freezes the scroll. WIN keeps it running while the ship flies away.
        if(GetCurrentGameState() == GameState.DEAD) {
            return;
        }

        pathSpeedDelta = speed * Time.smoothDeltaTime;
        
        // Only x changes. The field vector is reused each frame.
        baseContPosition.Set(baseContainer.transform.position.x + pathSpeedDelta, baseContainer.transform.position.y, baseContainer.transform.position.z);
        baseContainer.transform.position = baseContPosition;
        
        // During the intro and the tutorial only the floor scrolls, so enemies and pickups stay
        // where they are.
        if(GetCurrentGameState() != GameState.CAMERA_TRAVELING && GetCurrentGameState() != GameState.TUTORIAL) {
            entitiesContPosition.Set(entitiesContainer.transform.position.x + pathSpeedDelta, entitiesContainer.transform.position.y, entitiesContainer.transform.position.z);
            entitiesContainer.transform.position = entitiesContPosition;
        }
        
        ProcessBasePath();
    }
    
    private void ProcessBasePath() {
            // Uses Time.deltaTime, whereas the container moves with Time.smoothDeltaTime.
            remainingDistanceToSwapBases -= speed * Time.deltaTime;

            // Trace: after the container moves 100, the pieces sit at 100, 0, -100, -200. Piece 0
            // reaches 100 and jumps to 100 - 400 = -300, just behind piece 3. Only one piece is
            // checked per frame.
            if (pathBases[nextBaseToSwap].transform.position.x >= baseSizeLength) {

                // Integer division: 100 / 2 = 50.
                remainingDistanceToSwapBases = baseSizeLength / 2;

                pathBases[nextBaseToSwap].transform.position = new Vector3(
                    pathBases[nextBaseToSwap].transform.position.x - (numPathBases * baseSizeLength), //put it back numPathBases times its size
                    pathBases[nextBaseToSwap].transform.position.y,
                    pathBases[nextBaseToSwap].transform.position.z);

                // Pre-increment, then wrap: from 3 it becomes 4 % 4 = 0.
                nextBaseToSwap = ++nextBaseToSwap % numPathBases;
            }
    }

    //Callback
    public void OnTranslationTouch(ref Vector3 touch) {
        // Touches are dropped while paused. y is passed by reference, so the bar controller can
        // change it.
        if(!isPaused) {
            barController.OnTranslationTouch(ref touch.y);
        }
    }
    
    public void OnEnemyKilled(AEEnemy enemy) {
        player.OnEnemyKilled(enemy);
    }
    
    public void OnPlayerDead() {
        Debug.Log("Player dead");
        
        // DEAD stops the floor scroll and makes Escape do nothing.
        SetCurrentGameState(GameState.DEAD);

        enemyBlockController.PauseAnimation();

        numPlayedGames++;
        FirebaseAnalytics.LogEvent("GameOver", "Level", AEGameConfiguration.Planet);

        // Invoke waits in scaled time, which gives a 1.5 s pause before the panel appears.
        Invoke("ShowGameOver", 1.5f);
    }
    
    public void OnWinLevel() {
        SetCurrentGameState(GameState.WIN);
        AESoundManager.Instance.PlayVictorySound();

        int curLevel = AEGameConfiguration.Planet;

        AEDataController db = AEDataController.SharedInstance;
        // The result is stored, the next level unlocked and the progress saved before the exit
        // animation starts.
        db.AddLocalResult(curLevel, player.GemsCount, player.Score);
        db.NextLevel(curLevel);
        db.SavePlayerProgress();

        FirebaseAnalytics.LogEvent("LevelWin", "Level", curLevel);
        
        //Report total score
        int totalScore = AEDataController.SharedInstance.Player.totalScore;
        AESocialController.SharedInstance.ReportScore(totalScore);
        
        //Player's way out
        player.GoAway(delegate {
            Debug.Log("player away");
            
            AESoundManager.Instance.StopEngineSound();
            
            guiCanvas.ShowResultsPanel(player.GemsCount, player.DefEnemies, player.Score);
            // Hides the Next button when no level follows curLevel.
            if(!AEUtilities.SharedInstance.NextLevelAvailable(curLevel)) {
                guiCanvas.SetNextBtnActive(false);
            }
            
            //Deactivate containers.
            overlayCnv.DeactivateContainers();
        });
    }

    private void ShowGameOver() {
        guiCanvas.ShowGameOverPanel();
        
        //Deactivate containers.
        overlayCnv.DeactivateContainers();
    }
    
    public void GoMainMenu() {
        // Resuming restores timeScale 1. Without that, the Invoke below, which runs in scaled
        // time, would never fire.
        if(isPaused) {
            OnResume();
        }
        
        Destroy(player.gameObject);

        AESoundManager.Instance.StopEngineSound();
        AESoundManager.Instance.StopGameplayAmbientSounds();

        // The hangar loads after a delay equal to the fade length, so the fade finishes first.
        fadeCnv.FadeOut(AEConfig.gpFadeOutDuration);

        Invoke("LoadHangarScene", AEConfig.gpFadeOutDuration);
    }

    private void LoadHangarScene() {
        AEUtilities.SharedInstance.LoadHangarScene();
    }
    
    //State
    public void SetCurrentGameState(GameState gs) {
        curGameState = gs;
    }
    
    public GameState GetCurrentGameState() {
        return curGameState;
    }

    //Camera
    public void ShakeCamera(float amount, float duration) {
        mainCamera.ShakeCamera(amount, duration);
    }
    
    //Buttons callback
    public void OnPauseBtnClick() {
        // Pausing is ignored during the tutorial and when already paused, so the side effects
        // below never run twice.
        if(curGameState == GameState.TUTORIAL || isPaused) {
            return;
        }

        isPaused = true;
        AESoundManager.Instance.OnGamePaused();
        
        //Animations
        enemyBlockController.PauseAnimation();
        // The camera is only paused if it is still in its intro travel.
        if(curGameState == GameState.CAMERA_TRAVELING) {
            mainCamera.PauseTraveling();
        }

        // Time stops only when the GUI calls back, after its own pause handling.
        guiCanvas.OnPause(delegate { Time.timeScale = 0;/*Game paused*/ });
    }
    
    public void OnResume() {
        // Mirrors the pause: restarts the intro travel if it was interrupted.
        if(curGameState == GameState.CAMERA_TRAVELING) {
            mainCamera.ResumeTraveling();
        }

        AESoundManager.Instance.OnGameResumed();
        
        // Time is restored before isPaused is cleared, so scrolling starts again on the next
        // Update.
        Time.timeScale = 1;
        
        isPaused = false;
        
        enemyBlockController.ResumeAnimation();
    }
    
    //Getters
    public bool IsPaused {
        get {
            return isPaused;
        }
    }
    
    public int NumPlayedGames {
        get {
            return numPlayedGames;
        }
    }
    
    public void ResetGame() {
        if(isPaused) {
            OnResume();
        }
        
        ResetShip();
        // Clears the count of deaths made by OnPlayerDead.
        numPlayedGames = 0;
        
        barController.Reset();
        
        //Reset base path
        baseContainer.transform.position = new Vector3(0, 0, 0);
        entitiesContainer.transform.position = new Vector3(0, 0, 0);
        nextBaseToSwap = 0;
        
        ResetBasePathPos();
        
        //Reset enemies
        enemyBlockController.ResetWaves();
        
        SetCurrentGameState(GameState.PLAYING);
        
        // Pooled objects flagged for it are moved back under the pool container.
        AEObjectPoolerController.sharedInstance.Reset();
        
        AESoundManager.Instance.PlayEngineSound(false);
    }

    public void ResurrectGame() {
        SetCurrentGameState(GameState.PLAYING);

        enemyBlockController.ResumeAnimation();
        // The state goes back to PLAYING first, so OnPauseBtnClick below pauses instead of
        // returning early. The player then resumes from the pause menu.
        player.Resurrect();

        OnPauseBtnClick();
    }

    public void PlayNextLevel() {
        // The planet index is stored before the scene loads, so the new scene reads the new level.
        int nextLevel = AEGameConfiguration.Planet;
        nextLevel++;
        AEGameConfiguration.Planet = nextLevel;

        AEUtilities.SharedInstance.LoadGameplayScene(nextLevel);
    }
    
    public float LevelSpeed {
        get {
            return speed; 
        }
    }
    
    public AEShipController Player { 
        get { 
            return player;
        }
    }
    
    //Tutorial
    public void StartTutorial() {
        SetCurrentGameState(GameState.TUTORIAL);
        tutorialController.StartTutorial();
    }
    
    public void OnTutorialEnded() {
        // After a 0.5 s delay the state becomes PLAYING, and the entities container starts moving.
        Invoke("StartGame", 0.5f);
    }
    
    private void StartGame() {
        SetCurrentGameState(GameState.PLAYING);
    }

    //Getter
    public AETutorialController TutorialController {
        get {
            return tutorialController;
        }
    }

    public AEInputCanvas InputCnv {
        get {
            return inputCnv;
        }
    }

    public AEOverlayCanvas OverlayCnv {
        get {
            return overlayCnv;
        }
    }
    
    //Callback
    private void OnExitBtnClick() {
        //Reject if the player can't exit the game
        if(GetCurrentGameState() == GameState.DEAD || GetCurrentGameState() == GameState.WIN) {
            return;
        }

        if(!isPaused) {
            OnPauseBtnClick();
        }
        else {
            // When already paused, Escape goes through the GUI's resume-button handler rather than
            // calling OnResume directly.
            guiCanvas.OnResumeBtnClick();
        }
    }
}
