/*
 * Animates a decorative grid of dots across its RectTransform. Start clones the child named
 * GridParticle ten times along the width and five times along the height, then hides the template.
 * Each clone slides back and forth across the whole area in its assigned direction. Each also
 * pulses its alpha, at its own random scale, with random timings. The tweens loop forever and are
 * never stopped here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using DG.Tweening;

public class GridEffect : MonoBehaviour 
{
	#region parts

	/// <summary>
	/// Pairs a cloned dot with the axis and starting side it travels from.
	/// </summary>
	private struct GridParticle
	{
		public enum DirectionType { TOPTOBOTTOM, BOTTOMTOTOP, LEFTTORIGHT, RIGHTTOLEFT};
		public GameObject particle;
		public DirectionType direction;
	}

	#endregion

	/// <summary>
	/// Each Vector2 holds a (min, max) range for Random.Range: slide time in seconds, scale, target
	/// alpha and fade time.
	/// </summary>
	private readonly Vector2 DURATION_INTERVAL = new Vector2(1f, 5f);
	private readonly Vector2 SCALE_INTERVAL = new Vector2(0.5f, 1f);
	private readonly Vector2 FADE_INTERVAL = new Vector2(0.1f, 0.7f);
	private readonly Vector2 FADE_DUR_INTERVAL = new Vector2(1f, 3f);

	private GameObject gParticle;
	private List<GridParticle> gParticles;
	private Vector2 gridSize;
	private RectTransform parentRT;

	private const int HOR_PARTICLES = 10;
	private const int VER_PARTICLES = 5;


	void Start () 
	{
		parentRT = gameObject.GetComponent<RectTransform>();
		gridSize = parentRT.sizeDelta;
		gParticle = gameObject.transform.Find("GridParticle").gameObject;
		gParticles = new List<GridParticle>();
		CreateParticles();
		AnimateParticles();
		// Clones are separate objects, so deactivating the template afterwards does not affect
		// them.
		gParticle.SetActive(false);
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	private void CreateParticles()
	{
		for(int i=0; i < HOR_PARTICLES; i++)
		{
			GameObject p = Instantiate(gParticle, gParticle.transform.position, gParticle.transform.rotation, gParticle.transform.parent);
			// Dots are spaced by the width over 9 gaps, truncated to an int. A width of 900 puts
			// them at x = 0, 100, … 900, while 1000 gives a step of 111 and a last dot at 999.
			// Even dots start on the bottom edge and odd ones on the top.
			p.GetComponent<RectTransform>().anchoredPosition = new Vector3(i * (int)(gridSize.x/(HOR_PARTICLES-1)), (i % 2 == 0) ? 0f : gridSize.y, 1f);
			GridParticle gp;
			gp.particle = p;
			gp.direction = (i % 2 == 0) ? GridParticle.DirectionType.BOTTOMTOTOP : GridParticle.DirectionType.TOPTOBOTTOM;
			gParticles.Add(gp);
		}

		for(int i=0; i < VER_PARTICLES; i++)
		{
			GameObject p = Instantiate(gParticle, gParticle.transform.position, gParticle.transform.rotation, gParticle.transform.parent);
			// Same scheme vertically with 4 gaps: a height of 500 gives y = 0, 125, … 500, with
			// even dots starting on the left edge and odd ones on the right.
			p.GetComponent<RectTransform>().anchoredPosition = new Vector3((i % 2 == 0) ? 0f : gridSize.x, i * (int)(gridSize.y/(VER_PARTICLES-1)), 1f);
			GridParticle gp;
			gp.particle = p;
			gp.direction = (i % 2 == 0) ? GridParticle.DirectionType.LEFTTORIGHT : GridParticle.DirectionType.RIGHTTOLEFT;
			gParticles.Add(gp);
		}
	}

	private void AnimateParticles()
	{

		foreach(GridParticle gp in gParticles)
		{	
			Vector2 initPos = gp.particle.GetComponent<RectTransform>().anchoredPosition;
			float duration = Random.Range(DURATION_INTERVAL.x, DURATION_INTERVAL.y);
			float randScale = Random.Range(SCALE_INTERVAL.x, SCALE_INTERVAL.y);
			switch(gp.direction)
			{
				case GridParticle.DirectionType.BOTTOMTOTOP :
					// The yoyo loop sends the dot to the opposite edge and back, forever, taking
					// the random duration each way.
					gp.particle.GetComponent<RectTransform>().DOAnchorPos(new Vector2(initPos.x, gridSize.y), duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
					break;
				case GridParticle.DirectionType.TOPTOBOTTOM :
					gp.particle.GetComponent<RectTransform>().DOAnchorPos(new Vector2(initPos.x, 0f), duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
					break;
				case GridParticle.DirectionType.LEFTTORIGHT :
					gp.particle.GetComponent<RectTransform>().DOAnchorPos(new Vector2(gridSize.x, initPos.y), duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
					break;
				case GridParticle.DirectionType.RIGHTTOLEFT :
					gp.particle.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0f, initPos.y), duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
					break;

			}
			
			float durFade = Random.Range(FADE_DUR_INTERVAL.x, FADE_DUR_INTERVAL.y);
			float randFade = Random.Range(FADE_INTERVAL.x, FADE_INTERVAL.y);
			Image image = gp.particle.GetComponent<Image>();
			image.transform.localScale = new Vector3(randScale, randScale, 1f);
			image.DOFade(randFade, durFade).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		}		
	}	
}
