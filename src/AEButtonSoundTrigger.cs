/*
 * Adds a click-sound listener from AESoundManager to the Button on the same GameObject, choosing
 * the common or close sound by the serialized button type.
 */
using UnityEngine;
using UnityEngine.UI;

public class AEButtonSoundTrigger : MonoBehaviour
{
    public enum BtnType
    {
        BTN_COMMON,
        BTN_CLOSE
    }

    [SerializeField]
    private BtnType bType;
    
	void Start ()
    {
        // A Button component is required; the listener is added once, in Start.
        Button myButton = GetComponent<Button>();
        switch(bType) {
            case BtnType.BTN_COMMON:
                myButton.onClick.AddListener(AESoundManager.Instance.PlayCommonBtnSound);
                break;
            
            case BtnType.BTN_CLOSE:
                myButton.onClick.AddListener(AESoundManager.Instance.PlayCloseBtnSound);
                break;
        }
	}
}
