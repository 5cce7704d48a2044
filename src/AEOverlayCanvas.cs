/*
 * Shows damage warnings over the game. Every ShowWarning activates the overlay and flashes the
 * glass images, and when life is below AEConfig.minLifeRedWarning it also starts a looping red
 * pulse. The two on-flags keep a running effect from restarting. The overlay deactivates itself
 * when the glass flash ends, unless the red pulse is still on; in that case only
 * DeactivateContainers or Reset turns it off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using DG.Tweening;
using Firebase.Analytics;

public class AEOverlayCanvas : MonoBehaviour
{
	[SerializeField] private GameObject redWarningCtn;
	[SerializeField] private GameObject glassCtn;

	[SerializeField] List<Image> redWarningImgs;
	[SerializeField] List<Image> glassImgs;

	private bool redWarningOn;
	private bool glassWarningOn;

	void Start()
	{
		
	}

	public void Reset()
	{
		DeactivateContainers();
	}

	public void DeactivateContainers()
	{
		gameObject.SetActive(false);
		redWarningCtn.SetActive(false);
		glassCtn.SetActive(false);
		redWarningOn = false;
		glassWarningOn = false;
	}

	public void ShowWarning(int life)
	{
		gameObject.SetActive(true);
		RunGlassAnimation();
		if(life < AEConfig.minLifeRedWarning)
		{
			RunWarningAnimation();
		}
	}

	private void RunWarningAnimation()
	{
		if(redWarningOn) return;
		redWarningCtn.SetActive(true);
		redWarningOn = true;
		foreach(Image img in redWarningImgs)
		{
			// DeactivateContainers does not stop tweens, so any left from an earlier run are
			// killed here; each image then pulses alpha from 0 to 1 over 0.5 s, back and forth
			// forever.
			img.DOKill();
			SetImageAlpha(img, 0f);
			img.DOFade(1f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		}
	}

	private void RunGlassAnimation()
	{
		if(glassWarningOn) return;
		glassCtn.SetActive(true);
		glassWarningOn = true;
		for(int i=0; i < glassImgs.Count; i++)
		{
			SetImageAlpha(glassImgs[i], 0f);

			Sequence s = DOTween.Sequence();
			s.Append(glassImgs[i].DOFade(1f, 0.2f).SetDelay(Random.Range(0f, 0.2f)).SetEase(Ease.OutExpo));
			s.Append(glassImgs[i].DOFade(0f, 0.2f).SetEase(Ease.InQuad));
		}
		// The longest flash is a 0.2 s random delay plus a 0.2 s fade in plus a 0.2 s fade out,
		// which is 0.6 s, so the container is hidden just as the last image finishes.
		Invoke("DeactivateGlassCnt", 0.6f);
	}

	private void SetImageAlpha(Image img, float alpha)
	{
		img.color = new Color(img.color.r, img.color.g, img.color.b, alpha);
	}

	private void DeactivateGlassCnt()
	{
		glassCtn.SetActive(false);
		glassWarningOn = false;
		if(!glassWarningOn && !redWarningOn)
		{
			DeactivateContainers();
		}
	}
}
