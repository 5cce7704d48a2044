/// <summary>
/// First game only: the tutorial view stays up until the player dismisses it, then the game
/// starts.
/// </summary>
public class AETutorialController
{
    private AEInputCanvas inputCanvas;
    private AEGameplayController gameplayController;

    private bool isRunning;

    public AETutorialController(AEInputCanvas inputCnv, AEGameplayController gpc)
    {
        inputCanvas = inputCnv;
        gameplayController = gpc;

        // Hidden during the camera traveling, shown by StartTutorial.
        inputCanvas.HideTutorial();
    }

    public void StartTutorial()
    {
        isRunning = true;
        inputCanvas.ShowTutorial();
    }

    public void OnTutorialDismissed()
    {
        // Only the first dismissal of a running tutorial ends it.
        if (!isRunning)
        {
            return;
        }

        isRunning = false;
        inputCanvas.HideTutorial();
        gameplayController.OnTutorialEnded();
    }
}
