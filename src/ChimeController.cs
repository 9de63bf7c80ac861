using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Creates maxChimes chimes once at start.
/// </summary>
public class ChimeController : MonoBehaviour
{
	public List<Chime> chimes;
	public Chime chimePrefab;
	public float spawnMaxRadius = 250f;
	public float spawnMinRadius = 100f;
	public int maxChimes = 20;
	
	// Use this for initialization
	void Start ()
	{
		for(int i = 0; i < maxChimes; i++)
		{
			// Each Chime reads its spawn radii from chimeController.
			Chime chime = Instantiate(chimePrefab);
			chime.chimeController = this;
			chimes.Add(chime);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
