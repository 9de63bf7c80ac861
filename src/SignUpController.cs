/*
 * Drives a sign-up form. RegisterClicked swaps the button for a loading circle and sends first
 * name, last name and email through WebController. On success, ResponseCallback marks the offer
 * claimed, saves, and fades in the success image before FlowController takes over according to id.
 * On failure it restores the button and shows a field or server error, depending on the reply
 * text. onShow and onClose reset the success image to transparent, and onClose also stops a
 * running fade through the stored enumerator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SignUpController : MonoBehaviour
{
    public GameObject Server_Error;
    public GameObject Field_Error;
	public GameObject UIsignUp;
    public GameObject UIprompt;
	public GameObject Signup_Nutton;
    public GameObject Signup_Nutton2;
	public GameObject Load_Circle;
	public InputField txtFirstName;
	public InputField txtLastName;
	public InputField txtEmail;
	public Image Succes;
    public int id;
	public SignUpController Singup;

	private IEnumerator FadE_In_Var;

	IEnumerator Fade_In()
	{
		float Elapsed_Time = 0;
		Color A = Succes.color;
		A.a = 0;
		// Alpha rises linearly over half a second, so 0.25 s elapsed gives 0.5; time is added
		// before Lerp, and Mathf.Lerp clamps a ratio past 1 on the last frame to full alpha.
		while (Elapsed_Time < 0.5) {
			yield return null;
			Elapsed_Time += Time.deltaTime;
			A.a = Mathf.Lerp (0, 1, Elapsed_Time / 0.5f);
			Succes.color = A;
		}
		Elapsed_Time = 0;

		yield return new WaitForSeconds (0.25f);
        

	    // After the fade and a quarter-second pause, both branches call HideAll(true) first; id 0
	    // then shows the well-done panel and any other id starts the intro animation.
	    if (id == 0)
        {
            FlowController.Instance.HideAll(true);
            FlowController.Instance._pnlWellDone.SetActive(true);
        }
        else
        {
            FlowController.Instance.HideAll(true);
            FlowController.Instance.StartIntroAnim();
        }
	}

	public void OnDisable()
	{
		Signup_Nutton.SetActive (true);
		Load_Circle.SetActive (false);
	}



    public void RegisterClicked()
    {
		Signup_Nutton.SetActive (false);
		Signup_Nutton.SetActive (false);
		Load_Circle.SetActive (true);
        AddUser(txtFirstName.text, txtLastName.text, txtEmail.text);
    }

    public void AddUser(string firstName, string lastName, string email)
    {
        // Fields are joined with '#', so a '#' typed into a field is dropped.
        string message = firstName.Replace("#", "") + "#" + lastName.Replace("#", "") + "#" + email.Replace("#", "");
        WebController.Instance.SendMessage(message, ResponseCallback);
    }

    void ResponseCallback(string msg, bool success)
    {
        if (success)
        {
            PersistentData.getData.Already_Claimed = true;
			PersistentData.saveState();
            Debug.Log("[Sign Up] Success: " + msg);
			FadE_In_Var = Fade_In ();
            Load_Circle.SetActive(false);
			StartCoroutine (FadE_In_Var);
            
        }
        else
        {
            Debug.LogError(msg);
			Signup_Nutton.SetActive (true);
			Load_Circle.SetActive (false);
            // Only these three exact reply texts count as field errors; any other text, such as
            // the corrupt- or unknown-message failures from WebController, shows the server error.
            if(msg == "Your name is too short" || msg == "Invalid Email" || msg == "Your last name is too short")
            {
                Field_Error.SetActive(true);
            }
            else
            {
                Server_Error.SetActive(true);
            }
        }
    }

	public void onClose()
	{		
		UIsignUp.SetActive (false);
		if (FadE_In_Var != null)
			StopCoroutine (FadE_In_Var);
		FadE_In_Var = null;
		Succes.color = new Color (1.0f,1.0f,1.0f,0.0f);
	}

	public void onShow()
	{
		Succes.color = new Color (1.0f,1.0f,1.0f,0.0f);
		UIsignUp.SetActive (true);
	}

    public void On_Exit()
    {
        if (id == 0)
        {
            FlowController.Instance.StartTrail();
        }
        else
        {
            FlowController.Instance.HideAll(true);
            FlowController.Instance.ShowForcedAquosition();
        }
    }
}
