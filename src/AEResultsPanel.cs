/*
 * Runs the end-of-level results screen. UpdateInfo fills three rows (gems, defeated enemies and
 * score) and collapses them. RunStatsAnimation then scales the rows open one after another. When
 * the player owns the gems doubler, it also drops in a doubler badge that shakes the camera and
 * replaces the gems figure with the doubled total. SetGameplayController must be called before
 * that animation completes, since its completion uses the controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using DG.Tweening;

public class AEResultRow
{
	public GameObject background;
	public Text text;
	public int id;

	public AEResultRow(int uid, GameObject bckg, Text txt)
	{
		id = uid;
		background = bckg;
		text = txt;
	}

	public void Show(float duration, float delay)
	{
		Debug.Log("Show row " + id);
		background.transform.DOScale(new Vector3(1f, 1f, 1f), duration).SetDelay(delay);
		text.transform.DOScale(new Vector3(1f, 1f, 1f), duration).SetDelay(delay + 0.1f);
	}

	public void Hide()
	{
		Debug.Log("Deactivate row " + id);
		// Collapsing only the x scale to 0 lets Show grow each row horizontally back to 1.
		background.transform.localScale = new Vector3(0f, 1f, 1f);
		text.transform.localScale = new Vector3(0f, 1f, 1f);	
	}

	
}

public class AEResultsPanel : UIPanel
{
	[SerializeField] private GameObject gemsBckg;
	[SerializeField] private GameObject defBckg;
	[SerializeField] private GameObject scoreBckg;

	[SerializeField] private Text gemsTxt;
	[SerializeField] private Text defEnTxt;
	[SerializeField] private Text scoreTxt;

	[SerializeField] private Image doublerImg;

	/// <summary>
	/// Read once in Awake, so a later change to the player's flag is not seen by this instance.
	/// </summary>
	private bool playerHasDoubler;
	private int totalGems;
	private AEGameplayController gameplayController;
	private List<AEResultRow> rows;
	
	void Awake () 
	{	
		shouldAnimate = true;
		doublerImg.gameObject.SetActive(false);
		playerHasDoubler = AEDataController.SharedInstance.Player.gemsDoubler;
		rows = new List<AEResultRow>();
		rows.Add(new AEResultRow(0, gemsBckg, gemsTxt));
		rows.Add(new AEResultRow(1, defBckg, defEnTxt));
		rows.Add(new AEResultRow(2, scoreBckg, scoreTxt));
	}

	public void SetGameplayController(AEGameplayController gpc)
	{
		gameplayController = gpc;
	}

	public void UpdateInfo(int gems, int defEnemies, int score)
	{
		HideRows();
		gemsTxt.color = Color.white;

		// Stored for the doubler animation; the text still shows the raw count first, so 15 gems
		// shows 15 and later 30.
		totalGems = playerHasDoubler ? gems * 2 : gems;

		gemsTxt.text = gems.ToString();
		defEnTxt.text = defEnemies.ToString();
		scoreTxt.text = score.ToString();
	}

	private void HideRows()
	{
		for(int i=0; i < rows.Count; i++)
		{
			rows[i].Hide();
		}
	}

	public void RunStatsAnimation()
	{	
		// With three rows each reveal takes 1/3 s, and the rows start 0, 0.2 and 0.4 s in, so they
		// overlap.
		float rowDuration = 1f/rows.Count;
		Debug.Log("rowDuration");
		for(int i=0; i < rows.Count; i++)
		{
			rows[i].Show(rowDuration, 0.2f*i);
		}

		if(playerHasDoubler)
		{
			ShowDoublerAnimation(1f, () => 
			{
				AESoundManager.Instance.PlayResultsDoublerSound();
				RunGemsTxtAnimation();
			});
		}
	}

	private void ShowDoublerAnimation(float delay, System.Action callback)
	{
		doublerImg.gameObject.SetActive(true);
		doublerImg.color = new Color(doublerImg.color.r, doublerImg.color.g, doublerImg.color.b, 0f);
		doublerImg.transform.localScale = new Vector3(10f, 10f, 1f);
		// The badge starts invisible at 10x scale. After 0.5 s plus the given delay (1.5 s when
		// called from RunStatsAnimation), it fades in while shrinking to normal size over 0.3 s.
		float duration = 0.5f + delay;
		doublerImg.DOFade(1f, 0.3f).SetDelay(duration).SetEase(Ease.InExpo);
		doublerImg.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetDelay(duration).SetEase(Ease.InExpo)
		.OnComplete(() => 
			{
				gameplayController.ShakeCamera(1.5f, 0.1f);
				callback();
			}
		);
	}

	private void RunGemsTxtAnimation()
	{
		gemsTxt.text = totalGems.ToString();
		gemsTxt.DOColor(new Color(255f/255f, 178f/255f, 0f/255f), 0.25f);
	}
}
