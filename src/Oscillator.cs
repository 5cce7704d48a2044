/*
 * Bobs an object up and down above its starting local position on a sine wave, keeping x and z
 * fixed.
 */
using UnityEngine;

public class Oscillator : MonoBehaviour {
	private Vector3 initPos;
	private const float tau = Mathf.PI * 2;

	[Header ("Rising options")]
	[SerializeField] private float risingPeriod = 2f;
	[SerializeField] private float risingFactor = 1f;

	// Use this for initialization
	void Start ()
	{
		initPos = transform.localPosition;
		risingPeriod *= Random.Range (0.5f, 1.5f);
	}

	void Update() {
		float cycles = Time.time / risingPeriod;
		float sine = Mathf.Sin(cycles * tau);
		// Maps the sine from -1..1 to 0..1, so the object rises between 0 and risingFactor above
		// its start.
		float offset = (sine / 2f + 0.5f) * risingFactor;
		Vector3 offsetVect = new Vector3(
			                     initPos.x,
			                     initPos.y + offset,
			                     initPos.z
		                     );
		transform.localPosition = offsetVect;
	}
}
