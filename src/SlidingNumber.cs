using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts its text from the number shown to the one set, over AEConfig.shipSpecsNumbersAnimDur.
/// SetNumber may come before Start, so the text is looked up when needed.
/// </summary>
[RequireComponent(typeof(Text))]
public class SlidingNumber : MonoBehaviour
{
    private Text numberTxt;

    private int fromNumber;
    private int toNumber;
    private float elapsed;
    private bool isSliding;

    void Update()
    {
        if (!isSliding)
        {
            return;
        }

        elapsed += Time.deltaTime;

        float duration = AEConfig.shipSpecsNumbersAnimDur;
        if (duration <= 0f || elapsed >= duration)
        {
            isSliding = false;
            SetText(toNumber);
        }
        else
        {
            SetText(Mathf.RoundToInt(Mathf.Lerp(fromNumber, toNumber, elapsed / duration)));
        }
    }

    public void SetNumber(int number)
    {
        int shown;
        fromNumber = int.TryParse(NumberText.text, out shown) ? shown : 0;
        toNumber = number;
        elapsed = 0f;
        isSliding = true;
    }

    private void SetText(int number)
    {
        NumberText.text = number.ToString();
    }

    private Text NumberText
    {
        get
        {
            if (numberTxt == null)
            {
                numberTxt = GetComponent<Text>();
            }
            return numberTxt;
        }
    }
}
