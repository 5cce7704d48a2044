/*
 * Sizes a vertical UI bar at start from the design resolution and AEConfig.barHeight. It then
 * moves an arrow sprite to touch heights that fall inside screen-pixel limits derived from the
 * same bar height. Reset centers the arrow between those limits.
 */
using UnityEngine;

public class AEBarController : MonoBehaviour
{
    [SerializeField]
    public GameObject arrowSprt;

    private RectTransform barSize = null;
    private Vector2 arrowLimits;

    void Start()
    {
        // In case we need to change the size of the panel depending on GOs and screen resolution
        Vector2 spriteSize = arrowSprt.transform.GetComponent<RectTransform>().sizeDelta;
        barSize = gameObject.transform.GetComponent<RectTransform>();
        // The height is the design height times barHeight, plus half the arrow sprite's height.
        barSize.sizeDelta = new Vector2(barSize.sizeDelta.x, AEUtilities.DesignResolution.y * AEConfig.barHeight + (spriteSize.y * 0.5f));
        // With Screen.height 1000 and barHeight 0.6, minSpriteY = (int)(1000 * 0.4 * 0.5) = 200,
        // giving limits 200 and 800.
        float minSpriteY = (int)(Screen.height * (1 - AEConfig.barHeight) * 0.5f);
        arrowLimits = new Vector2(minSpriteY, Screen.height - minSpriteY);
    }

    void Update () {
		
	}

    public void OnTranslationTouch(ref float posY)
    {
        // The bounds are strict: a touch exactly on a limit or outside it leaves the arrow where
        // it was. posY is taken by ref but never changed.
        if(posY > arrowLimits.x && posY < arrowLimits.y)
        {
            arrowSprt.transform.position = new Vector3(arrowSprt.transform.position.x, posY, arrowSprt.transform.position.z);
        }
    }

    public void Reset()
    {
        Vector2 spriteSize = arrowSprt.transform.GetComponent<RectTransform>().sizeDelta;
        // The arrow goes to the midpoint of the limits, e.g. 200 + (800 - 200) * 0.5 = 500.
        arrowSprt.transform.position = new Vector3(arrowSprt.transform.position.x,  arrowLimits.x + (arrowLimits.y - arrowLimits.x)* 0.5f, arrowSprt.transform.position.z);
    }
}
