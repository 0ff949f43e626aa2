using UnityEngine;

public class GunRotation : MonoBehaviour {

	public GameObject go;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Spins at 10 degrees per second around the local up axis, independent of frame rate.
		gameObject.transform.Rotate(Vector3.up * 10 * Time.deltaTime,Space.Self);
	}
}
