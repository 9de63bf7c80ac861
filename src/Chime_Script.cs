/*
 * Controls one tappable chime in the bluebell game: it fades its two sprites in, lives for
 * Survive_Time, fades them out and then removes itself, rising and facing the camera throughout.
 * OnEnable starts both fade-ins, and whichever finishes first starts the single Live_Func
 * coroutine. When either fade-out ends, Die stops every coroutine. A tap scores through
 * BlueBell_Game_Controller and ends the chime at once, and Destroy_At_End chooses between
 * destroying the object and hiding its parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Chime_Script : MonoBehaviour
{
    public bool Destroy_At_End = true;
    public float Up_Speed;

    public float Fade_In_Time;
    public float Fade_Out_Time;
    public float Survive_Time;

    public SpriteRenderer Background;
    private BlueBell_Game_Controller BBGC;
    public SpriteRenderer Front_End;
    private Color C;
    public ParticleSystem PS;
    /// <summary>
    /// Guards Live_Var so the two fade-ins start it only once.
    /// </summary>
    private bool Active;
    public Renderer Rend;
    private IEnumerator Live_Var;

    public void OnEnable()
    {
        if(Rend != null)
        {
            Rend.enabled = true;
        }
        Active = false;
         PS.enableEmission = true;
        // A BlueBell_Game_Controller must exist in the scene when the chime is enabled.
        BBGC = GameObject.FindObjectOfType<BlueBell_Game_Controller>().GetComponent<BlueBell_Game_Controller>();
        transform.LookAt(Camera.main.transform.position);
        C = Front_End.color;
        C.a = 0;
        Front_End.color = C;
        C = Background.color;
        C.a = 0;
        Background.color = C;
        Live_Var = Live_Func();
        // Each fade keeps its sprite's own colour; their alphas move together.
        StartCoroutine(FadE_In(Front_End));
        StartCoroutine(FadE_In(Background));
    }

    public void OnDisable()
    {
            PS.enableEmission = false;
        if(Destroy_At_End)
        {
            Destroy(gameObject);
        }
    }
    private void Awake()
    {

    }
    private void Start()
    {

    }
    private IEnumerator FadE_In(SpriteRenderer Mat)
    {
        Color C = Mat.color;
        C.a = 0;
        Mat.color = C;
        float Elapsed_Time = 0;
        
        while(Elapsed_Time < Fade_In_Time)
        {
            transform.LookAt(Camera.main.transform.position);
            Elapsed_Time += Time.deltaTime;
            // Both fade coroutines move the object, so while fading it rises at twice Up_Speed.
            transform.Translate(Vector3.up*Up_Speed*Time.deltaTime,Space.World);
            // For example, a Fade_In_Time of 0.5 with 0.25 s elapsed gives alpha 0.5.
            C.a = Mathf.Lerp(0,1,(Elapsed_Time/Fade_In_Time));
            Mat.color = C;
            yield return null;
        }
        if(!Active)
        {
            Active = true;
            StartCoroutine(Live_Var);
        }
    }
    private IEnumerator FadE_Out(SpriteRenderer Mat)
    {
        Color C = Mat.color;
        C.a = 1;
        Mat.color = C;
        float Elapsed_Time = 0;
        
        while(Elapsed_Time < Fade_Out_Time)
        {
            transform.LookAt(Camera.main.transform.position);
            transform.Translate(Vector3.up*Up_Speed*Time.deltaTime,Space.World);
            Elapsed_Time += Time.deltaTime;
            C.a = Mathf.Lerp(1,0,(Elapsed_Time/Fade_Out_Time));
            Mat.color = C;
            yield return null;
        }
        // The first fade-out to finish calls Die, which also stops the other one.
        Die();
    }

    private void Die()
    {
        StopAllCoroutines();
        if(Destroy_At_End)
        {
            Destroy(gameObject);
        }
        else
        {
            // Without destroying, the parent object is hidden instead, so the chime must have a
            // parent.
            transform.parent.gameObject.SetActive(false);
        }
    }

    private IEnumerator Live_Func()
    {
        float Life_Counter = 0.0f;

        while(Life_Counter < Survive_Time)
        {
            transform.LookAt(Camera.main.transform.position);
            transform.Translate(Vector3.up*Up_Speed*Time.deltaTime,Space.World);
            Life_Counter += Time.deltaTime;
            yield return null;
        }
        StartCoroutine(FadE_Out(Front_End));
        StartCoroutine(FadE_Out(Background));
    }

    public void OnMouseDown()
    {
        // Stops the fades before scoring, then Die removes or hides it as at the end of its life.
        StopAllCoroutines();
        BBGC._Add_Points();
        Die();
    }
}
