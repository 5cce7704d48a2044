using UnityEngine;

public class AERotator : MonoBehaviour {
	[SerializeField]
	private float rotationSpeed = 100.0f;

	[SerializeField]
	private int[] axis = new int[]{0,0,0};
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	private float deltaSpeed;
	void Update () {
		// Scaling by frame time gives rotationSpeed degrees per second, times each axis entry.
		deltaSpeed = rotationSpeed * Time.deltaTime;
        transform.Rotate(deltaSpeed * axis[0], deltaSpeed * axis[1], deltaSpeed * axis[2]);
	}
}
