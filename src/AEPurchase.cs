/*
 * Builds a purchase entry whose title and description are looked up once, at construction, under
 * the keys "pur_" + id and "pur_d_" + id, so a later language change does not update them.
 */
using UnityEngine;

public class AEPurchase
{
	public string id;
	public string title;
	public string video;
	public string description;

	public bool usingGems;

	public float price;
	/// <summary>
	/// The display price string is stored as given; it is not derived from the numeric price.
	/// </summary>
	public string lPrice;

	public AEPurchase(string pId, string pVideo, bool pUsingGems, float pPrice, string plPrice) {
		id = pId;
		title = AELocalizationManager.SharedInstance.GetLocalizedValue("pur_" + pId, true);
		video = pVideo;
		description = AELocalizationManager.SharedInstance.GetLocalizedValue("pur_d_" + pId, true);

		usingGems = pUsingGems;

		price = pPrice;
		lPrice = plPrice;
	}
}
