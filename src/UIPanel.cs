/*
 * Base class for UI panels. It shows and hides the panel's GameObject, optionally with a DOTween
 * open animation. When animating, the panel stretches horizontally from zero width, an optional
 * background grid fades in, and each child under "Content" fades in its images and then its texts
 * with staggered delays. The callback passed to Show runs once when the animation ends, or right
 * away when there is no animation. While enabled, the panel routes exit-button events to the
 * overridable OnExitBtnClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPanel : MonoBehaviour {

	/// <summary>
	/// Tracks only Show and Hide; direct SetActive calls elsewhere do not update it.
	/// </summary>
	public bool IsActive {
		get {
			return isActive;
		}
	}

	[SerializeField]
	public bool shouldAnimate;

	[SerializeField]
	public float delayInc = 0.05f;

	private bool isActive = false;
	private Action onAnimationFinishCallback;
	/// <summary>
	/// Used as the fade length of each element and as the extra wait before the finish callback.
	/// </summary>
	private float elementAnimDur = 0.25f;

	void Start() {
	}

	protected virtual void OnEnable() {
		AEEventManager.StartListening (AEEventManager.evExitBtnClick, OnExitBtnClick);
	}

	protected virtual void OnDisable() {
		AEEventManager.StopListening(AEEventManager.evExitBtnClick, OnExitBtnClick);
	}

	public virtual void Show(Action onAnimationFinish = null) {
		onAnimationFinishCallback = onAnimationFinish;

		// On an already-visible panel, Show only replaces the stored callback.
		if (!this.gameObject.activeInHierarchy) {
			this.gameObject.SetActive(true);

			if (this.shouldAnimate && !isActive) {
				// A scale of 1 starts the X scale at 1 - 1 = 0 and tweens it to full width over
				// 0.25s.
				ScaleBackground(this.gameObject, 1, 0.25f);

				Transform backgroundTransform = transform.Find("Dialog_Background");
				GameObject background = backgroundTransform ? backgroundTransform.gameObject : null;

				if (background) {
					// If Dialog_Background exists, it must have a Grid child, or the Find result
					// is null and this line throws. The grid fades from 0 to its current alpha,
					// taking 0.30s after a 0.25s delay.
					GameObject grd = background.transform.Find("Grid").gameObject;
					Image img = grd.GetComponent<Image>();
					FadeInImage(img, img.color.a, 0.30f, 0.25f, Ease.OutQuint);
				}
	
				// Without a Content child, no finish callback is scheduled.
				ShowContent();

				AESoundManager.Instance.PlayOpenPanelSound ();
			} else {
				// We don't want animation, so we do end callback right away
				OnAnimFinish();
			}

			isActive = true;
		}
	}

	public virtual void Hide() {

		if (this.gameObject.activeInHierarchy) {
			this.gameObject.SetActive(false);

			isActive = false;
		}
	}

	// Used to scale background rectangle
	private void ScaleBackground(GameObject go, float scale, float duration) {
		go.transform.localScale = new Vector3(1 - scale, 1, 1);
		go.transform.DOScaleX(scale, duration).SetEase(Ease.OutQuint);
	}

	// Show to elements
	private void ShowContent() {
		Transform contentTransform = transform.Find("Content");
		GameObject content = contentTransform ? contentTransform.gameObject : null;

		if (content) {
			float totalTime = 0;

			foreach (Transform child in content.transform) {
				GameObject obj = child.gameObject;
				Image[] imgChld = obj.GetComponentsInChildren<Image>();
				Text[] textChld = obj.GetComponentsInChildren<Text>();

				float inc = 0.35f;
				// Fade in Images
				foreach (Image img in imgChld) {
					FadeInImage (img, 1f, elementAnimDur, inc, Ease.InOutFlash);
					inc += delayInc;
				}

				// Fade in text
				foreach (Text txt in textChld) {
					FadeInText (txt, 1f, elementAnimDur, inc, Ease.InOutFlash);
					inc += delayInc;
				}

				// Each child's delays restart at 0.35s. For example, with 2 images, 1 text and a
				// delayInc of 0.05, the delays are 0.35, 0.40 and 0.45 and inc ends at 0.50. The
				// callback then fires at the largest inc plus 0.25, which is 0.75s.
				totalTime = Mathf.Max (totalTime, inc);
			}

			// Call final after animation with a call back to FadeIn
			this.Invoke("OnAnimFinish", totalTime + elementAnimDur);
		}
	}

	// Hide to elements
	private void HideContent() {
		// Uses the same staggering as ShowContent but fades to 0 and schedules no callback.
		Transform contentTransform = transform.Find("Content");
		GameObject content = contentTransform ? contentTransform.gameObject : null;

		if (content) {

			foreach (Transform child in content.transform) {
				GameObject obj = child.gameObject;
				Image[] imgChld = obj.GetComponentsInChildren<Image>();

				float inc = 0.35f;
				// Fade out Images
				foreach (Image img in imgChld) {
					FadeInImage (img, 0f, elementAnimDur, inc, Ease.InOutFlash);
					inc += delayInc;
				}

				// Fade out text
				Text[] textChld = obj.GetComponentsInChildren<Text>();

				foreach (Text txt in textChld) {
					FadeInText (txt, 0, elementAnimDur, inc, Ease.InOutFlash);
					inc += delayInc;
				}
			}
		}
	}

	// Animate with "Fade"
	private void FadeInImage (Image img, float endValue, float duration, float delay, Ease ease) {
		// Images snap to alpha 0 before tweening, so the tween always starts from transparent.
		img.DOFade (0, 0);
		img.DOFade (endValue, duration).SetDelay(delay).SetEase(ease, 3f, -1f);
	}

	private void FadeInText (Text txt, float endValue, float duration, float delay, Ease ease) {
		// Texts snap to 1 - endValue first: fading in starts at 0, and fading out starts at 1.
		txt.DOFade (1-endValue, 0);
		txt.DOFade (endValue, duration).SetDelay(delay).SetEase(ease);
	}

	/// <summary>
	/// It is called by name through Invoke, so renaming it breaks the animated path without a
	/// compile error. It clears the callback after running it, so each Show fires it at most once.
	/// </summary>
	private void OnAnimFinish() {
		// Call function when current animation finishes
		if (onAnimationFinishCallback != null) {
			onAnimationFinishCallback();
		
			onAnimationFinishCallback = null; // Clear callback
		}
	}

	/// <summary>
	/// Empty hook that subclasses override; it runs on every exit event while the panel is enabled.
	/// </summary>
	protected virtual void OnExitBtnClick(object obj) {
	}

}
