using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Instantiated and used in the same frame, so nothing here waits for Start.
/// </summary>
public class AEInputCanvas : MonoBehaviour
{
    [SerializeField] private Button secWeaponBtn;
    [SerializeField] private GameObject tutorialView;
    // Time the second-weapon button takes to empty once fired.
    [SerializeField] private float secWeaponAnimDur = 5f;

    private AEGameplayController gameplayController;
    private float secWeaponTimeLeft;

    void Update()
    {
        if (secWeaponTimeLeft > 0f)
        {
            secWeaponTimeLeft = Mathf.Max(0f, secWeaponTimeLeft - Time.deltaTime);
            SetSecWeaponFill(secWeaponTimeLeft / secWeaponAnimDur);
        }
    }

    public void SetGameplayController(AEGameplayController gpc)
    {
        gameplayController = gpc;
    }

    /* tutorial */
    public void ShowTutorial()
    {
        tutorialView.SetActive(true);
    }

    public void HideTutorial()
    {
        tutorialView.SetActive(false);
    }

    /* second weapon */
    public void ResetSecWeaponBtn()
    {
        secWeaponTimeLeft = 0f;
        SetSecWeaponFill(1f);
        secWeaponBtn.interactable = true;
    }

    // The weapon fires once a life: the button stays disabled while its image empties.
    public void RunSecWeaponBtnAnimation()
    {
        secWeaponBtn.interactable = false;

        if (secWeaponAnimDur > 0f)
        {
            secWeaponTimeLeft = secWeaponAnimDur;
            SetSecWeaponFill(1f);
        }
        else
        {
            SetSecWeaponFill(0f);
        }
    }

    private void SetSecWeaponFill(float amount)
    {
        secWeaponBtn.GetComponent<Image>().fillAmount = amount;
    }

    /* buttons callbacks */
    public void OnPauseBtnClick()
    {
        gameplayController.OnPauseBtnClick();
    }

    public void OnSecWeaponBtnClick()
    {
        if (gameplayController.IsPaused)
        {
            return;
        }

        gameplayController.Player.TryFireSecondWeapon();
    }

    public void OnTutorialBtnClick()
    {
        if (gameplayController.TutorialController != null)
        {
            gameplayController.TutorialController.OnTutorialDismissed();
        }
    }
}
