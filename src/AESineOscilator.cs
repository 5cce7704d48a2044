/*
 * Offsets the object from its starting local position along the axis weights by a sine of time.
 * delay shifts the phase in radians rather than postponing the motion.
 */
using UnityEngine;

public class AESineOscilator : MonoBehaviour {
	[SerializeField]
	public float amplitude = 1;
	[SerializeField]
	public float speed = 1;
	[SerializeField]
	private int[] axis = new int[]{0,0,0};
	[SerializeField]
	public float delay = 0;
	private Vector3 orgPos;
	// Use this for initialization
	void Start () {
		orgPos = gameObject.transform.localPosition;
	}

	// Update is called once per frame
	void Update () {
		float deltaPos = Mathf.Sin(Time.time * speed + delay) * amplitude;
		gameObject.transform.localPosition = new Vector3(orgPos.x + (axis[0] * deltaPos), orgPos.y+ (axis[1] * deltaPos), orgPos.z+ (axis[2] * deltaPos));
	}
}
