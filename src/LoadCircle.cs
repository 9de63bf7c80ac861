/*
 * Spins the object about its z axis at 100 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class LoadCircle : MonoBehaviour
{
	void Update ()
    {
		transform.Rotate (0, 0, 100 * Time.deltaTime);
	}
}
