using UnityEngine;

public class LoadingRotate : MonoBehaviour {
	
	private Transform tr;
	// Use this for initialization
	void Start () {
		tr = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Spins clockwise about z at 40 degrees per second, whatever the frame rate.
		tr.Rotate(0,0,-40.0f * Time.deltaTime);
	}
}
