/*
 * Moves the object back and forth along the axis weights around its starting local position, after
 * first waiting delay seconds. t runs from 0 to 1 at speed per second, then minimum and maximum
 * swap so the next sweep returns.
 */
using UnityEngine;

public class AELinearOscilator : MonoBehaviour {
	public float minimum =-1.0f;
	public float maximum =1.0f;
	public float speed   = 1.0f;
	public float[] axis = new float[]{0,0,0};
	public float delay;
	private float t;
	private float ct;
	private bool isInMotion;

	private Vector3 origPos;
	// Use this for initialization
	void Start () {
		origPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {

		float a = Mathf.Lerp(minimum,maximum,t);

		transform.localPosition = origPos + new Vector3(axis[0] * a, axis[1] * a, axis[2] * a);

		if(!isInMotion)
		{
			ct += Time.deltaTime;
			if(ct >= delay)
			{
				isInMotion = true;
			}
		}else{
			t += speed * Time.deltaTime;


			if (t > 1.0f)
			{
				float temp = maximum;
				maximum = minimum;
				minimum = temp;
				t = 0.0f;
			}
		}
			
	}
}
