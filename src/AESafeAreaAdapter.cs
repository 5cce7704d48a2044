/*
 * On start, insets the UI rect's left and right edges by half the safe area's x offset each,
 * keeping vertical offsets; x = 88 gives 44 per side.
 */
using UnityEngine;

public class AESafeAreaAdapter : MonoBehaviour {


	private RectTransform rectTransf;
	// Use this for initialization
	void Start () {
		rectTransf = transform.gameObject.GetComponent<RectTransform>();
		Adapt();
	}


	private void Adapt(){
		Rect safeArea = AEUtilities.SharedInstance.GetSafeArea();
		rectTransf.offsetMin = new Vector2(safeArea.x * 0.5f, rectTransf.offsetMin.y);
		rectTransf.offsetMax = new Vector2(-safeArea.x * 0.5f, rectTransf.offsetMax.y);
	}
}
