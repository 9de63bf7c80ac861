/*
 * Captures the screen into a texture and preview sprite, then saves it as a JPEG in the device
 * camera folder. onTakeScreenshot hides the main UI, shows the logo and photo-only overlay, and
 * starts waitForFrame, which reads the finished frame and opens the share panel. Save_Fake_Image
 * writes the last capture under a 60-second Timout that calls Cancel, then starts Fade_In, which
 * closes the panel. onCancel stops both coroutines and restores the main UI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SocialPlatforms;
using System;

public class Social_Controller : MonoBehaviour
{
    public GameObject UImain;
    public GameObject UIsocialLogin;
    public GameObject UIcamButton;
    public GameObject UILogo;
    public GameObject btnDone;
    public Image imgScreenshot;
    private Texture2D screenTexture;
    public GameObject Wait;
    public Image Succes;


    private IEnumerator FadE_In_Var;
    private IEnumerator Timout_Var;
    string imageName;

    public GameObject Photo_Only;
	int Pic_No;

     /// <summary>
     /// If Save_Fake_Image doesn't stop this within 60 seconds, Cancel hides the panel and
     /// re-enables the done and camera buttons.
     /// </summary>
     IEnumerator Timout()
    {
        yield return new WaitForSeconds(60);
        Cancel();
    }


    void Cancel()
    {
        if (FadE_In_Var != null)
            StopCoroutine(FadE_In_Var);
        Color A = Succes.color;
        A.a = 0.0f;
        Succes.color = A;
        UIsocialLogin.SetActive(false);
        btnDone.GetComponent<Button>().interactable = true;
        UIcamButton.SetActive(true);
    }

    IEnumerator Fade_In()
    {
        Wait.SetActive(false);
        float Elapsed_Time = 0;
        Color A = Succes.color;
        A.a = 0;
        // Alpha is taken from the time before this frame's delta is added, so it climbs from 0
        // over half a second, holds 0.25 s, then is cleared.
        while (Elapsed_Time < 0.5)
        {
            yield return null;
            A.a = Mathf.Lerp(0, 1, Elapsed_Time / 0.5f);
            Succes.color = A;
            Elapsed_Time += Time.deltaTime;
        }
        Elapsed_Time = 0;

        yield return new WaitForSeconds(0.25f);
       
        A.a = 0;
        Succes.color = A;
        UIsocialLogin.SetActive(false);
        btnDone.GetComponent<Button>().interactable = true;
        UIcamButton.SetActive(true);
    }

    public void onTakeScreenshot(string imgName)
    {
        UILogo.SetActive(true);
        UImain.SetActive(false);
        
        Photo_Only.SetActive(true);
        btnDone.SetActive(false);
        imageName = imgName;
        StartCoroutine(waitForFrame());
    }

    public void Save_Fake_Image(string Save_As)
    {
        Timout_Var = Timout();

        StartCoroutine(Timout_Var);
        // Pic_No goes up on every save and is part of the file name, so saves in one run don't
        // reuse a name.
        Pic_No++;
        Wait.SetActive(true);
		string[] DateSet;
		byte[] bytes;
		FileStream fs;
		BinaryWriter writer;
		// Uses the first two parts of the local date text, split at the device culture's date
		// separator, in that culture's order.
		DateSet =  DateTime.Now.ToString ().Split (System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator[0]);

		// The name has the form <Save_As>_<part0>_<part1>_<Pic_No>.jpg.
		Save_As = Save_As +"_"+DateSet[0]+"_"+DateSet[1]+"_" +Pic_No.ToString()+ ".jpg";
		// screenTexture is set only by waitForFrame, so a capture must have finished before
		// saving.
		bytes = screenTexture.EncodeToJPG ();

		if (!Directory.Exists("/storage/emulated/0/DCIM/Camera"))
		{
			Directory.CreateDirectory("/storage/emulated/0/DCIM/Camera");
		}

		fs = File.Open("/storage/emulated/0/DCIM/Camera/" + Save_As, FileMode.Create);

		if (fs==null) {
			Cancel ();
			Debug.Log ("Failed1");
		}
		writer = new BinaryWriter(fs);
		if (writer == null) {
			Debug.Log ("Failed2");
			Cancel ();
		}
		writer.Write(bytes);
		fs.Close ();



		// With the write done, the timeout is stopped so Cancel won't run 60 seconds later on top
		// of the fade.
		if (Timout_Var != null)
			StopCoroutine (Timout_Var);
        FadE_In_Var = Fade_In();
        StartCoroutine(FadE_In_Var);
    }

    void uploadScreenToFB()
    {
        Wait.SetActive(true);
    }

    void uploadScreenToTwitter()
    {
        Wait.SetActive(true);
    }

    public IEnumerator waitForFrame()
    {
        // Waiting for the end of the frame lets ReadPixels copy the frame as rendered, with the
        // logo shown and the main UI hidden.
        yield return new WaitForEndOfFrame();

        Debug.Log("Capturing Screenshot...");
        // The last capture's texture and sprite are released before the new ones are made.
        if (screenTexture != null)
        {
            Destroy(imgScreenshot.sprite);
            Destroy(screenTexture);
        }
        // Full-screen RGB24 without mipmaps; the sprite's Vector2.zero pivot is its bottom-left
        // corner.
        screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();
        Sprite newSprite = Sprite.Create(screenTexture, new Rect(0, 0, screenTexture.width, screenTexture.height), Vector2.zero);
        imgScreenshot.sprite = newSprite;
        UIcamButton.SetActive(false);
        UILogo.SetActive(false);
        UIsocialLogin.SetActive(true);
        UImain.SetActive(true);
        Photo_Only.SetActive(false);
        btnDone.SetActive(true);

    }

    public void onCancel()
    {
		Wait.SetActive (false);
        Succes.color = new Color(1.0f, 1.0f, 1.0f,0.0f);
        if (FadE_In_Var != null)
            StopCoroutine(FadE_In_Var);
        if (Timout_Var != null)
            StopCoroutine(Timout_Var);
        FadE_In_Var = null;

        UIcamButton.SetActive(true);
        FlowController.Instance._Reset.GetComponent<Button>().interactable = true;
        UIsocialLogin.SetActive(false);
        UImain.SetActive(true);
    }
}
