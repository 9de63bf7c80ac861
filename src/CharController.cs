using UnityEngine;

/// <summary>
/// Sways along X on a sine of amplitude orbitSize, always with Y and Z at zero.
/// </summary>
public class CharController : MonoBehaviour
{
    float rotation;
    public float orbitSize = 5f;
    public float orbitSpeed = 1f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		rotation += orbitSpeed * Time.deltaTime;
		float x = (Mathf.Sin(rotation)) * orbitSize;
		gameObject.transform.position = new Vector3(x,0,0);
    }
}
