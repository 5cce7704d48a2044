using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the object tagged "UI/Gameplay/InfoCanvas/Panel". It is instantiated and updated in
/// the same frame, so it only uses its serialized texts.
/// </summary>
public class AEInfoCanvas : MonoBehaviour
{
    [SerializeField] private Text lifeTxt;
    [SerializeField] private Text gemsTxt;
    [SerializeField] private Text scoreTxt;

    public void UpdateAll(int lifePercent, int gems, int score)
    {
        UpdateLife(lifePercent);
        UpdateGems(gems);
        UpdateScore(score);
    }

    // e.g. 80 shows "80%"
    public void UpdateLife(int percent)
    {
        lifeTxt.text = percent + "%";
    }

    public void UpdateGems(int gems)
    {
        gemsTxt.text = gems.ToString();
    }

    public void UpdateScore(int score)
    {
        scoreTxt.text = score.ToString();
    }
}
