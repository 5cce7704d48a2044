/*
 * A dismissable error popup: it starts hidden, ShowError sets the message and activates it, and
 * hiding or dismissing only deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AEErrorPanel : MonoBehaviour
{

	[SerializeField] private Text errorTxt;

	void Start()
	{
		HideError();
	}

	void Update () 
	{
		
	}

	public void ShowError(string error)
	{
		errorTxt.text = error;
		gameObject.SetActive(true);
	}

	public void HideError()
	{
		gameObject.SetActive(false);
	}

	public void OnErrorDismissedClick()
	{
		gameObject.SetActive(false);
	}

	
}
