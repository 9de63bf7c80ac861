/*
 * Drives one floating chime that rises with a sideways sway while fading in, and keeps moving
 * while fading out once it passes maxHeight or is pressed. An uncollected chime that has fully
 * faded respawns at a new random spot, so each instance loops until OnPressed. chimeController
 * must be assigned before Start, because ResetPosition reads its radii.
 */
using UnityEngine;
using UnityEngine.UI;

public class Chime : MonoBehaviour
{
	public ParticleSystem particles;
	public ChimeController chimeController;
	
	private Vector3 position;
	private float rotation;
	private bool alive;
	private  bool collected;
	
	public float orbitSize = 5f;
	public float orbitSpeed = 1f;
	public float riseSpeed = 1f;
	public float maxHeight = 150f;
	public float fadeSpeed = 1f;
	
	// Use this for initialization
	void Start ()
	{
		StartNew();
	}

	void StartNew()
	{
		alive = true;
		collected = false;
		
		ResetPosition();
		
		FadeIn();
	}
	
	void Update ()
	{
		if (alive == true)
		{			
			AliveUpdate();
		}
		else 
		{
			DeadUpdate();
		}
	}

	void AliveUpdate()
	{
		// Above maxHeight the chime switches to fading out, and only FadeOut's respawn brings it
		// back to the alive state.
		if (gameObject.transform.position.y < maxHeight)
		{
			Move();
			FadeIn();
		}
		else
		{
			alive = false;
		}
	}

	void DeadUpdate()
	{
		Move();
		FadeOut ();
	}

	void Move()
	{
		rotation += orbitSpeed * Time.deltaTime;
		
		Vector3 position = gameObject.transform.position;
		position.y += riseSpeed * Time.deltaTime;

		// The sine is the sway's speed along x, so x swings orbitSize / orbitSpeed to each side
		// of its middle.
		float x = (Mathf.Sin(rotation)) * orbitSize * Time.deltaTime;
		position.x += x;
		
		gameObject.transform.position = position;
		// Each frame the chime is turned so its forward points away from the main camera, using
		// the camera's up vector.
		gameObject.transform.rotation = Quaternion.LookRotation (gameObject.transform.position - Camera.main.transform.position, Camera.main.transform.up);
	}
	
	void FadeOut()
	{
		Color color = gameObject.GetComponent<Renderer>().material.color;
		color.a -= fadeSpeed / 100f * Time.deltaTime; // let's use a /100 since the slider is 0-1, but we really want 0-0.01
		gameObject.GetComponent<Renderer>().material.color = color;
		
		Color particleCol = particles.startColor;
		// Particles fade at half the mesh's alpha.
		particleCol.a = color.a / 2f;
		particles.startColor = particleCol;
		
		// A collected chime is never restarted.
		if (color.a <= 0 && collected == false)
		{
			StartNew ();		
		}
	}
	
	void FadeIn()
	{
		Color color = gameObject.GetComponent<Renderer>().material.color;
		if (color.a < 1f)
		{
			color.a += fadeSpeed / 100f * Time.deltaTime; // let's use a /100 since the slider is 0-1, but we really want 0-0.01
			gameObject.GetComponent<Renderer>().material.color = color;
			
			Color particleCol = particles.startColor;
			particleCol.a = color.a;
			particles.startColor = particleCol;
		}
	}
	
	public void OnPressed()
	{
		collected = true;
		alive = false;
	}
	
	public void ResetPosition()
	{
		float max = chimeController.spawnMaxRadius;
		float min = chimeController.spawnMinRadius;
		float x = Random.Range(min, max);
		float z = Random.Range(min, max);
		// y lies between -150 and 0, so a respawned chime starts at or below zero height.
		float y = Random.Range(0f, 150f) - 150f;
		
		if (RandomYes() == true)
		{
			x *= -1f;
		}
		
		if (RandomYes () == true)
		{
			z *= -1f;
		}
		
		gameObject.transform.position = new Vector3(x, y, z);
	}
	
	bool RandomYes()
	{
		// The integer Range excludes 9, so r runs from 0 to 8 and true comes up 4 times in 9.
		int r = Random.Range(0, 9);
		if (r >= 5)
		{
			return true;
		}
		return false;
	}
}
