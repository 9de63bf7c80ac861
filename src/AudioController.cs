/*
 * Singleton that plays numbered narration clips on one AudioSource and numbered sound effects on a
 * second, quieter one. Instance returns the scene's controller, or builds one on a new object
 * under a new parent. Awake then creates both sources, so playback calls need Awake to have run.
 */
using UnityEngine;
 
public class AudioController : MonoBehaviour 
{
    protected AudioController ()
    {
        //empty constructor...
    }

    public static AudioController Instance
    {
        get
        {
            if (instance == null) 
            {

                instance = FindObjectOfType<AudioController>();
                if(instance == null)
                {
                    GameObject go = new GameObject("AudioController");
                    // Awake adds the effects source to the parent, so the new object gets one.
                    go.transform.parent = new GameObject("Audio").transform;
                    instance = go.AddComponent<AudioController>();
                }

            }
            return instance;
        }
    }
    static AudioController instance;
    public AudioClip[] _audioClips = new AudioClip [9];
   

    public AudioClip[] _audioEffects = new AudioClip [5];
   
    private int _clipPlaying;
    public AudioSource _audioSource;
    public AudioSource _FXSource;

    public AudioClip _tracker601;
    public AudioClip _tracker602;
    
    public void Awake()
    {   
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.playOnAwake = false;
        _audioSource.loop = false;
        // The effects source goes on the parent object, so an AudioController placed in a scene
        // needs a parent transform.
        _FXSource = transform.parent.gameObject.AddComponent<AudioSource>();
        _FXSource.playOnAwake = false;
        _FXSource.loop = false;
        _FXSource.volume = 0.08f;
    }

    public void Play_FX(int FXNumber)
    {
        Debug.Log("Play fx");
        // Only one effect plays at a time, because a new one cuts off the last.
        _FXSource.Stop();
        _FXSource.clip = _audioEffects[FXNumber];
        _FXSource.Play();
    }

    public void PlayClip(int clipNumber)
    {
        // A request for 7 is served from slot 10 of _audioClips.
        if(clipNumber == 7)
        {
            clipNumber = 10;
        }
        _audioSource.Stop();
        Debug.Log(clipNumber + " out of " + _audioClips.Length);
        _audioSource.clip = _audioClips[clipNumber];
       
       _clipPlaying = clipNumber;
        _audioSource.Play ();
    }


    /// <summary>
    /// StopAllClips halts both sources, while PauseClip and ResumeClip below act only on the
    /// narration source.
    /// </summary>
    public void StopAllClips()
    {
        Debug.Log("StopAllClips");
        AudioSource _source = this._audioSource.GetComponent<AudioSource>();
        _FXSource.Stop();
        _source.Stop();
    }

    public void PauseClip()
    {
        AudioSource _source = this._audioSource.GetComponent<AudioSource>();
        _source.Pause();
    }

    public void ResumeClip()
    {
        AudioSource _source = this._audioSource.GetComponent<AudioSource>();
        _source.UnPause();
    }

}
