using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AELocalizedText : MonoBehaviour
{
    public string key;
    public bool upper = true;

    // Start is called before the first frame update
    void Start()
    {
        Text text = GetComponent<Text>();
        text.text = AELocalizationManager.SharedInstance.GetLocalizedValue(key, upper);
    }
}
