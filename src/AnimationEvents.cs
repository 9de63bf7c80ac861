/*
 * Event hooks for an animated character: they move it between its starting position and Pos_to_BE,
 * show and hide scene objects, start audio through AudioController and hand control to
 * FlowController. Awake records the starting position, Place_In_Pos moves the character away from
 * it, and OnDisable and AnimFinished put it back. Speed_Exit and AnimFinished share the Speed_UP
 * coroutine handle, so a finished animation stops any speed ramp and returns the Animator to
 * normal speed.
 */
using System.Collections;
using UnityEngine;

public class AnimationEvents : MonoBehaviour
{
	public GameObject _fairyIPad;
	public GameObject _chimeObject;
	public GameObject Blue_Bell;
	public GameObject LoudMeter;
	public GameObject Record_Button;
	public GameObject Speell;
	public GameObject Sound_Skip_Button;
	public GameObject SoundGameDone;
	/// <summary>
	/// Handle of the running speed ramp, kept so AnimFinished can stop it; null when none runs.
	/// </summary>
	IEnumerator Speed_UP;

	public Vector3 Pos_to_BE;
	private Vector3 Org_POs;
	public GameObject Chime;
	GameObject Temp;

	public void OnEnable()
	{
		if(Blue_Bell != null)
		{
			Blue_Bell.SetActive(true);
		}
	}
	
	public void OnDisable()
	{
		PLace_In_Org_Pos();	
	}

	public void Awake()
	{
		// This is taken before any Place_In_Pos call, so it is the position every reset returns
		// to.
		Org_POs = transform.position;
	}

	public void Place_In_Pos()
	{
		if(_fairyIPad != null)
		{
			_fairyIPad.SetActive(false);
		}
		
		transform.position = Pos_to_BE;
	}

	public void PLace_In_Org_Pos()
	{
		transform.position = Org_POs;
	}

	public void Speed_Exit()
	{
		Speed_UP = Speed_UP_Func();
		StartCoroutine(Speed_UP);
	}
	IEnumerator Speed_UP_Func()
	{
		float Elapsed_Time = 0;
		Animator ANim = GetComponent<Animator>();
		// Raises Animator speed from 1 to 7 over one second, setting it after each frame's wait
		// from the time already elapsed; for example, 0.5 s gives Lerp(1,7,0.5) = 4.
		while(Elapsed_Time < 1.0f)
		{
			Elapsed_Time += Time.deltaTime;
			yield return null;
			ANim.speed = Mathf.Lerp(1,7,Elapsed_Time/1.0f);
		}
	}
	public void Show_LoudMEter()
	{
		Sound_Skip_Button.SetActive(false);
		Record_Button.SetActive(false);
		LoudMeter.SetActive(true);
		SoundGameDone.SetActive(false);
	}
	public void Hide_Loudmeter()
	{
		LoudMeter.SetActive(false);
		Speell.SetActive(true);	
		FlowController.Instance._Reset.SetActive(true);
	}

	public void AnimFinished(int anim)
	{
		Debug.Log("Anim finished");
		transform.position = Org_POs;
		if(Speed_UP != null)
		{
			StopCoroutine(Speed_UP);
			Speed_UP = null;
		}
		GetComponent<Animator>().speed = 1;
		// The finished animation's number is passed on only after position and speed are reset.
		FlowController.Instance.EndTrackerScene(anim, true);
	}
	
	public void Intro_Anim_Finished()
	{
		FlowController.Instance._IntroRestart.SetActive(true);
		FlowController.Instance._Green.SetActive(true);
	}

	public void Enable_Photo_UI()
	{
		FlowController.Instance._CamUI.SetActive(true);
	}
	public void StartIntro()
	{
		_fairyIPad.SetActive(false);	
		AudioController.Instance.PlayClip(0);
	}
	
	public void Remove_BlueBell()
	{
		Blue_Bell.SetActive(false);
	}
	
	public void StartAudio(int tracker)
	{
		AudioController.Instance.PlayClip(tracker);
	}

	public void StartFX(int No)
	{
		AudioController.Instance.Play_FX(No);
	}

	public void StopAudio()
	{
		AudioController.Instance.StopAllClips();
	}
	
	public void GetOutIpad()
	{
		_fairyIPad.SetActive(true);
	}
	
	public void ShowChime()
	{
		// With a Chime prefab, a copy is placed at _chimeObject's pose and parented here, and
		// StartChimeGame destroys it; without one, _chimeObject itself is shown.
		if(Chime != null)
		{
			Temp = Instantiate(Chime,_chimeObject.transform.position,_chimeObject.transform.rotation);
			Temp.transform.parent = transform;
			Temp.transform.position = _chimeObject.transform.position;
		}
		else
		{
			_chimeObject.SetActive(true);
		}
	}

	public void StartChimeGame()
	{
			FlowController.Instance.StartChimeGame();
			if(Temp != null)
			{
				Destroy(Temp);
				Temp = null;
			}
	}

	public void StartSoundGame()
	{
		FlowController.Instance.StartSoundGame();
		Record_Button.SetActive(true);
		Sound_Skip_Button.SetActive(true);
		LoudMeter.SetActive(true);
		SoundGameDone.SetActive(true);
	}

	public void PauseSoundGameAudio()
	{
		AudioController.Instance.PauseClip();
	}

	public void Allow_Claim()
	{
		GetComponent<Animator>().speed = 1;
		// Only an unclaimed reward sets the ready flag and opens the sign-up form.
		if(!PersistentData.getData.Already_Claimed)
		{
			PersistentData.getData._Ready_To_Claim = true;
			FlowController.Instance.ShowSignUpForm(0);
		}
	}
}
