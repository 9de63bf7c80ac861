/*
 * Runs the bluebell catching game: once started, it keeps spawning random bluebell models around
 * itself at random intervals, and each tapped chime adds a point that fills the bag image.
 * Start_The_Game stores the end callback, creates the chime sound and begins the spawn chain.
 * Reaching the point limit fires the callback once, and Game_End_Func then stops spawning and
 * removes every Chime_Script object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BlueBell_Game_Controller : MonoBehaviour 
{
    private int Points;
    public Image Bag_Image;
    private AudioSource Chime_Source;
    public AudioClip Chime_Sound;

    public Vector2 Range = new Vector2(500,1000);
    public float Y_Offset = -1400;
    private float Next_Timer;
    public List<Sprite> Bag_Sprites = new List<Sprite>();
    public Vector2 Timer = new Vector2(0.05f,0.25f);
    public List<GameObject> BlueBell_Models = new List<GameObject>();
    private bool Game_End;
    public delegate void On_End();
    public On_End On_Game_Finished;
    public void Start_The_Game(On_End End_Callback)
    {
        On_Game_Finished = End_Callback;
        Chime_Source = gameObject.AddComponent<AudioSource>();
        Chime_Source.clip = Chime_Sound;
        Chime_Source.volume = 0.1f;
        Next_Timer = Random.Range(Timer.x,Timer.y);
        StartCoroutine(Create_Chime());
        Bag_Image.sprite = Bag_Sprites[0];
        Game_End = false;
        Points = 0;   
    }

    public void _Add_Points()
    {
        Chime_Source.Play();
        // There are two points per bag sprite, with the last sprite kept for the end. With four
        // sprites the limit is 6: points 1 to 5 show sprites 0,1,1,2,2 (integer division), and the
        // sixth point ends the game.
        if((Points += 1) < Bag_Sprites.Count*2 - 2)
        {
            Bag_Image.sprite = Bag_Sprites[(int)Mathf.Floor(Points/2)];
        }
        else if(!Game_End)
        {
            Bag_Image.sprite = Bag_Sprites[Bag_Sprites.Count-1];
            Game_End = true;
            if(On_Game_Finished != null)
            {
                On_Game_Finished();
            }
            Game_End_Func();
        }
    }
    public void Game_End_Func()
    {
        Bag_Image.sprite = Bag_Sprites[0];
        Points = 0;
        // Stopping coroutines breaks the Create_Chime chain, because each run starts the next one
        // through Chime_Created.
        StopAllCoroutines();
        Chime_Script[] all_chimes = FindObjectsOfType(typeof(Chime_Script)) as Chime_Script[];
        foreach(Chime_Script chime in all_chimes)
        {
            Destroy(chime.gameObject);
        }
        Destroy(Chime_Source);
    }
    private void Chime_Created()
    {
        StartCoroutine(Create_Chime());
    }
    private IEnumerator Create_Chime()
    {
        yield return new WaitForSeconds(Next_Timer);
        
        Next_Timer = Random.Range(Timer.x,Timer.y);
        float Angle = Random.Range(0.0f,360.0f) * Mathf.Deg2Rad;
        Vector2 Direction = new Vector2(Mathf.Cos(Angle),Mathf.Sin(Angle));
        // This picks a point on a horizontal circle of random radius between Range.x and Range.y
        // around the controller.
        Direction = Direction.normalized * Random.Range(Range.x,Range.y);
        Vector3 POsition = transform.position + new Vector3(Direction.x,0,Direction.y);
        // The rotation is taken before the Y_Offset drop, so the model faces back toward the
        // controller horizontally.
        Quaternion Rot = Quaternion.LookRotation(transform.position - POsition);
        POsition.y += Y_Offset;
        Instantiate(BlueBell_Models[Random.Range(0,BlueBell_Models.Count)],POsition,Rot);
        Chime_Created();
    }
}
