using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Instantiated and faded in the same frame, so it only uses its serialized overlay.
/// </summary>
public class AEFadeOverlayCanvas : MonoBehaviour
{
    [SerializeField] private Image overlay;

    // Opaque to clear, then the overlay is turned off so it does not block the input.
    public void FadeIn()
    {
        overlay.DOKill();
        overlay.gameObject.SetActive(true);
        SetOverlayAlpha(1f);
        overlay.DOFade(0f, AEConfig.gpFadeInDuration).SetEase(Ease.Linear).OnComplete(() =>
        {
            overlay.gameObject.SetActive(false);
        });
    }

    public void FadeOut(float duration)
    {
        overlay.DOKill();
        overlay.gameObject.SetActive(true);
        SetOverlayAlpha(0f);
        overlay.DOFade(1f, duration).SetEase(Ease.Linear);
    }

    private void SetOverlayAlpha(float alpha)
    {
        overlay.color = new Color(overlay.color.r, overlay.color.g, overlay.color.b, alpha);
    }
}
