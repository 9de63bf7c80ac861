using UnityEngine;

public class ScannerControl : MonoBehaviour {
    public float _rotationRate;
    public GameObject _outerImg;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Rotates about Z, scaled by frame time, so _rotationRate is in degrees per second.
        _outerImg.transform.Rotate(new Vector3(0, 0, 1), _rotationRate * Time.deltaTime);
    }
}
