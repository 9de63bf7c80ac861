/*
 * Runs the shout-into-the-microphone game: Record starts a looping capture into a clip and plays
 * it back after Playback_Timer, and Update measures each frame's spectrum to push a meter arrow.
 * Progress rises on loud frames and decays over time; reaching 1 ends the game through OnEnd. If
 * playback ends before that, the try is used up, and after the second failed try OnFail is called.
 * Skip_Game and Stop_Game reset the same state and notify FlowController, and OnDisable returns
 * the UI to its starting look.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Loud_O_Meter_Controller : MonoBehaviour
{
	AudioSource goAudioSource;
	public GameObject SpellText;
	
	public Transform Arrow;
	public GameObject Oh_Dear;
	/// <summary>
	/// Buffer for 256 spectrum bins; Unity requires a power-of-two length here.
	/// </summary>
	float[] spectrum = new float[256]; 
	public Button Record_Button;
	public Button Skip_Button;
	public float Cool_Down_Rate = 0.1f;
	public float Add_Rot  = 0.1f;
	public float Threshold = 10;
	float First_Threshold;
	bool Recording = false;
	//Actual Mic code
    private bool micConnected = false;
    private int minFreq;
    private int maxFreq;
	public delegate void GameEnd();
	public GameEnd OnEnd;
	public GameEnd OnFail; 
	int Try_Time = 0;
	List<List<Vector3>> All_Of_The_Data = new List<List<Vector3>>();
    // Start is called before the first frame update
    void Start()
    {
		goAudioSource = gameObject.AddComponent<AudioSource>();
		goAudioSource.volume = 0.001f;
		Try_Time = 0;
		First_Threshold = Threshold;
        //check if micro is connected
        micConnected = true;
        //get mic max frequency
        Microphone.GetDeviceCaps(null, out minFreq, out maxFreq);
        // The first listed device is taken only for logging, since every capture call passes null
        // for the default device.
        Device_Name = Microphone.devices[0];
        Debug.Log(Device_Name);

        //if max freequncy == 0 freequancy = 44100
        if (minFreq == 0 && maxFreq == 0)
        {
            maxFreq = 44100;
        }
        Test_Scale = Record_Ring.localScale;
        // Sin_Val runs from π/3 to 2π/3, where the sine goes 0.87, 1, 0.87, so the ring pulses
        // between about 87% and 100% of its scale.
        Sin_Val = Mathf.PI*(1.0f/3.0f);
    }

	public void OnDisable()
	{
        
		SpellText.SetActive(true);
		Record_Button.interactable = true;
		Skip_Button.interactable = true;
		// Resetting here means that re-enabling starts with the arrow at rest and both buttons
		// usable.
		Arrow.localEulerAngles = new Vector3(0,0,50);
		
		Progress = 0;

		
		Started = false;
	}
    public RectTransform Record_Ring;
    Vector3 Test_Scale;
    public Sprite Record_Sprite;
    public Sprite Recording_Sprite;

    public float Sin_Val;
    public float Biggest;
    public float Progress;
    public bool Started;
    string Device_Name;
    void Update()
    {
		if(Started)
		{
			// Progress falls at Cool_Down_Rate per second and is clamped at 0; the arrow maps 0 to
			// 50 degrees and 1 to -48 degrees.
			Progress -= Cool_Down_Rate*Time.deltaTime;

			if(Progress < 0)
			{
				Progress = 0;
			}
			Arrow.localEulerAngles = new Vector3(0,0,Mathf.Lerp(50,-48,Progress));
			if(goAudioSource.isPlaying)
			{
				if(!Recording)
				{
					Record_Ring.gameObject.SetActive(true);
					Recording = true;
					Record_Button.GetComponent<Image>().sprite = Recording_Sprite;
				}
				

				// Sin_Val advances one radian per second and wraps back to π/3 once it passes
				// 2π/3.
				if((Sin_Val += Time.deltaTime) > Mathf.PI*(2.0f/3.0f))
				{
					Sin_Val = Mathf.PI*(1.0f/3.0f);
				}
				Record_Ring.localScale = Test_Scale*Mathf.Sin(Sin_Val);

				goAudioSource.GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris);

				float Lowest = spectrum[0]*100000;
				float Hiest = Lowest;
				float Middest = Lowest;

				Biggest = 0;
				// Lowest and Hiest are running extremes, so Biggest ends as the largest bin minus
				// the smallest, both scaled by 100000.
				for (int i = 1; i < spectrum.Length; i++)
				{
					Middest = spectrum[i]*100000;
					if(Middest < Lowest)
					{
						Lowest = Middest;
					}

					if(Middest > Hiest)
					{
						Hiest = Middest;
					}

					float Different = Hiest-Lowest;
					if(Different > Biggest)
					{
						Biggest = Different;
					}
				}
				if(Biggest > Threshold)
				{
					
					// This is added once per loud frame and is not scaled by time: with Add_Rot
					// 0.1 and no decay, ten loud frames fill the meter.
					Progress += Add_Rot;
					if(Progress >= 1.0f)
					{
						Started = false;
						Recording = false;
						Progress = 0;
                        Try_Time = 0;
						Oh_Dear.SetActive(false);
						Record_Ring.gameObject.SetActive(false);
						Record_Button.GetComponent<Image>().sprite = Record_Sprite;

						if(OnEnd != null)
						{
							OnEnd();
						}
                        
						SpellText.SetActive(false);
						Record_Button.interactable = false;
						Skip_Button.interactable = false;
						Skip_Button.gameObject.SetActive(false);
						
						goAudioSource.Stop();
						Microphone.End(null);
						Debug.LogWarning("Clean up here");
						
						
					}
				}
			}
			else if(Recording)
			{
				// Playback has stopped without filling the meter, so this try is over.
				Recording = false;
				Record_Button.GetComponent<Image>().sprite = Record_Sprite;
				Record_Ring.gameObject.SetActive(false);

				// Try_Time counts Record calls since the last reset, so this branch is reached on
				// the second failed try.
				if(Try_Time >= 2)//Retrys
				{//Game Finshed
					if(OnFail != null)//Fail
					{
						OnFail();
					}					

					Progress = 0;
					Try_Time = 0;
					
					Record_Ring.gameObject.SetActive(false);
					Arrow.localEulerAngles = new Vector3(0,0,50);
                    
						Debug.LogWarning("Clean up here");
						
						SpellText.SetActive(false);
						Oh_Dear.SetActive(false);
						Record_Button.interactable = false;
						Skip_Button.interactable = false;
						Skip_Button.gameObject.SetActive(false);
						
						goAudioSource.Stop();

						Oh_Dear.SetActive(false);
						Record_Ring.gameObject.SetActive(false);
						Microphone.End(null);
					
				}
				else
				{//Try again
					
					SpellText.SetActive(false);

					Oh_Dear.SetActive(true);

					Record_Button.interactable = true;
				}
			}
		}
    }
	
	IEnumerator Wait_and_Do(float wait_time, System.Action action)
    {
        yield return new WaitForSeconds(wait_time);
        action();
    }
	
	public void Skip_Game()
	{
		Oh_Dear.SetActive(false);
		Record_Ring.gameObject.SetActive(false);
		SpellText.SetActive(true);
		Record_Button.interactable = false;
		goAudioSource.Stop();
		Recording = false;
		Progress = 0;
		Record_Ring.gameObject.SetActive(false);
		Arrow.localEulerAngles = new Vector3(0,0,50);
		Started = false;
		Record_Button.GetComponent<Image>().sprite = Record_Sprite;
		Try_Time = 0;
		Microphone.End(null);
		// This is the same reset as Stop_Game, but it is reported to FlowController as a skip.
		FlowController.Instance.Sound_Game_Skip();
	}
	
	public void Stop_Game()
	{
		Oh_Dear.SetActive(false);
		SpellText.SetActive(true);
		Record_Button.interactable = false;
		goAudioSource.Stop();
		Progress = 0;
        Recording = false;
		Record_Button.GetComponent<Image>().sprite = Record_Sprite;
		Record_Ring.gameObject.SetActive(false);
		Arrow.localEulerAngles = new Vector3(0,0,50);
		Started = false;
		Try_Time = 0;
		Microphone.End(null);
		FlowController.Instance.Sound_Game_Canceled();
	}

	public float Playback_Timer;

	public void Record()
	{
		SpellText.SetActive(true);
		Oh_Dear.SetActive(false);
		Started = true;
		Mathf.Clamp(Try_Time+=1,1,2);
		// The first try's threshold is divided by the try count, so the second try is easier and
		// the next game starts again from the first.
		Threshold = First_Threshold / Try_Time;
		Record_Button.interactable = false;
		// Starts a 15-second looping recording from the default device at maxFreq; the source
		// plays it only after Playback_Timer seconds, through Wait_and_Do.
		goAudioSource.clip = Microphone.Start(null, true, 15, maxFreq);
		
		StartCoroutine(Wait_and_Do(Playback_Timer,()=>{
			goAudioSource.Play();
		}));
	}
}
