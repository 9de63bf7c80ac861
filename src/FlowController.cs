/*
 * Drives the app's screen flow by showing and hiding UI panels, switching the tracker between AR
 * and gyro modes, and playing the animation for each stage. Start wires the callbacks from
 * Gyro_Scene_Controller and the sound game, loads saved state, and takes the intro animator. When
 * the gyro stage finishes, OnMetaioDone uses the tracker's cosID to choose the animation, records
 * progress, places the model relative to Cam_Point and saves. Many entry points call HideAll and
 * then StopAll before enabling their own panels, and both index _animations with _currentAnim.
 * Progress and claim flags live in PersistentData and drive the progress panel and the claim
 * button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System.Collections.Generic;

using metaio;

/*
 * This controls flow of the app - not a singleton since it controls the juicer Trackers.
 */
public class FlowController : MonoBehaviour
{
    /// <summary>
    /// HideAll deactivates each non-null entry; nothing else here reads it.
    /// </summary>
    public GameObject[] _pnlMarkers = new GameObject[6];
    /// <summary>
    /// Indexed by _currentAnim; entry 0 is the intro animation whose Animator Start takes first.
    /// </summary>
    public GameObject[] _animations = new GameObject[7];

    public GameObject _pnlSplash;
    public GameObject _pnlWelcome;
    public GameObject _pnlWelcome2;
    public GameObject _pnlFinished;
    public GameObject _pnlProgress;
    public GameObject _pnlTargeter;
	public GameObject _pnlChimeGame;
	public GameObject _pnlWellDone;
	public GameObject _pnlSignUp;

    public GameObject _ForcedAqusition;

    public GameObject _Reset;
    public GameObject _Green;
    public GameObject _CamUI;
    public GameObject _IntroRestart;
    public GameObject _GryoError;

    public GameObject[] Register_Buttons;
    public GameObject Delivery_Text;

    public SignUpController SignUp;

    public GameObject _pnlSoundGame;
    public Button REcord_Button;
    public Button Sound_Skip_Button;

    public GameObject _pnlLogo;
    public GameObject _btnClaim;

    public GameObject _Oriantation_Error;


	public GameObject _backgroundPlane;
	public GameObject _scannerImg1;
	public GameObject _scannerImg2;

    // Current stage
    private int _currentAnim;
    /// <summary>
    /// Receives every animation trigger; starts as animation 0's Animator and is replaced by the
    /// tracked stage's Animator in OnMetaioDone.
    /// </summary>
    private Animator _mainAnimator;

    public Transform Cam_Point;

    public Gyro_Scene_Controller _metaio;
    public BlueBell_Game_Controller _chimeGame;
    public Loud_O_Meter_Controller _soundGame;

    private bool First_Time = true;

    /// <summary>
    /// Cached by Instance.
    /// </summary>
    private static FlowController instance;
    /// <summary>
    /// Set when AR tracking is started from a trail; HideAll only shows the claim button once this
    /// is true.
    /// </summary>
    private bool Tracking_Started = false;
    /// <summary>
    /// Read by Gyro_Scene_Controller.Orientation and OnMetaioDone; Update forces it back to false
    /// every frame on devices without a gyroscope.
    /// </summary>
    public bool Gyro_On = false;
    /// <summary>
    /// True between StartChimeGame and EndChimeGame, so StartTrail can end a chime game left
    /// running and restore the hidden model.
    /// </summary>
    private bool On_Chime_Game = false;

    protected FlowController()
    {
    }

    /// <summary>
    /// Returns the cached instance, else the first one in the scene, else a new GameObject with a
    /// fresh component that has none of the inspector references set.
    /// </summary>
    public static FlowController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<FlowController>();

                if (instance == null)
                {
                    GameObject container = new GameObject("FlowController");
                    instance = container.AddComponent<FlowController>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Clears every panel first so the sign-up controller's UI is the only one showing.
    /// </summary>
    public void OnSignup()
    {
        HideAll();
        SignUp.onShow();
    }


    /// <summary>
    /// Callbacks are assigned and saved state is loaded before UpdateProgress, which reads
    /// PersistentData.getData.
    /// </summary>
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;


        _soundGame.OnEnd = Sound_Game_Ended;
        _soundGame.OnFail = Sound_Game_Failed;

        _currentAnim = 0;

        // Load data
        PersistentData.loadState();
        _pnlSplash.GetComponent<SplashController>().SetDone();

        UpdateProgress();
        _metaio.On_AR_Start = OnMetaioStart;
        _metaio.On_Gyro = OnMetaioDone;

        // Gives StopAll and PlayAnimation an animator before any tracker stage has run.
        _mainAnimator = _animations[0].GetComponent<Animator>();
    }

    /// <summary>
    /// Runs every frame: the orientation error panel is shown in either portrait orientation and
    /// hidden otherwise.
    /// </summary>
    public void Update()
    {
        if (!SystemInfo.supportsGyroscope)
        {
            Gyro_On = false;
        }
        if ((Screen.orientation == ScreenOrientation.Portrait) || (Screen.orientation == ScreenOrientation.PortraitUpsideDown))
        {
            _Oriantation_Error.SetActive(true);
        }
        else
        {
            if(_Oriantation_Error.activeSelf)
            {
                _Oriantation_Error.SetActive(false);
            }
            
        }
    }

    /// <summary>
    /// Same as the tail of StartTrail; ShowTrackingUI performs the HideAll and StopAll itself.
    /// </summary>
    public void Start_AR2()
    {
        Tracking_Started = true;
        _metaio.AR();
        ShowTrackingUI();

        if (On_Chime_Game)
        {
            // This should never really happen, but just incase....
            _chimeGame.Game_End_Func();
            On_Chime_Game = false;
            // Ree-enable the model
            _mainAnimator.speed = 1;
            // Turns back on the renderers that StartChimeGame switched off.
            Renderer[] rendereds = _animations[_currentAnim].GetComponentsInChildren<Renderer>();
            foreach (Renderer children in rendereds)
            {
                children.enabled = true;
            }
        }
    }

    /*
     * Called when a stage is started by clicking a marker's image.
     * This basically disables all stage play stages, and then enables
     * the tracking image.
     */
    public void StartTrail2()
    {
        HideAll();
        StopAll(); // xsist - All Animations - since we are moving onto the next animation....

        ShowTrackingUI();

        // Actual trail...
        StartCoroutine(WaiT_ForAllDisabled());
    }
    /// <summary>
    /// Waits one second after StartTrail2 hides and stops everything before switching tracking back
    /// to AR.
    /// </summary>
    IEnumerator WaiT_ForAllDisabled()
    {
        yield return new WaitForSeconds(1);
        Start_AR2();
    }

    /*
     * Called when a stage is started by clicking a marker's image.
     * This basically disables all stage play stages, and then enables
     * the tracking image.
     */
    public void StartTrail()
    {
        HideAll();
        StopAll(); // xsist - All Animations - since we are moving onto the next animation....

        // Lets HideAll show the claim button from now on.
        Tracking_Started = true;
        _metaio.AR();
        ShowTrackingUI();

        if (On_Chime_Game)
        {
            // This should never really happen, but just incase....
            _chimeGame.Game_End_Func();
            On_Chime_Game = false;
            // Ree-enable the model
            _mainAnimator.speed = 1;
            // Turns back on the renderers that StartChimeGame switched off.
            Renderer[] rendereds = _animations[_currentAnim].GetComponentsInChildren<Renderer>();
            foreach (Renderer children in rendereds)
            {
                children.enabled = true;
            }
        }
    }

    /*
     *  Shows the game expanded ui
     */
    public void ShowTrackingUI()
    {
        // Resets panels and animation so the scanning UI starts from a clean state.
        HideAll();
        StopAll();

        //UPDATE progression
        UpdateProgress();

        _pnlProgress.SetActive(true);
        _pnlLogo.SetActive(true);
        // Scanner image 1 stays until OnMetaioStart swaps it for image 2.
        _scannerImg1.SetActive(true);
        _scannerImg2.SetActive(false);
        _pnlTargeter.SetActive(true);
    }

    /// <summary>
    /// Assigned as Gyro_Scene_Controller.On_Gyro, so it runs when the gyro delay ends. It is
    /// ignored while the sign-up panel is open.
    /// </summary>
    public void OnMetaioDone()
    {
        if (!_pnlSignUp.activeSelf)
        {
            _scannerImg2.SetActive(false);
            Debug.Log("Metaio done");
            _currentAnim = _metaio.Tracker.GetComponent<Initialize_Tracker>().cosID;

            // cosID 7 has no progress slot; other IDs map to progress[cosID - 1], so cosID 3 sets
            // progress[2].
            if (_currentAnim != 7)
            {
                PersistentData.getData.progress[_currentAnim - 1] = true;
            }
            _animations[_currentAnim].SetActive(true);
            // Stages 5 and 7 get their renderers turned on explicitly, since StartChimeGame may
            // have turned them off.
            if ((_currentAnim == 5) || (_currentAnim == 7))
            {
                Renderer[] rendereds = _animations[_currentAnim].GetComponentsInChildren<Renderer>();
                foreach (Renderer children in rendereds)
                {
                    children.enabled = true;
                }
            }
            // Without a gyro the camera goes back to the origin and is levelled, keeping only its
            // yaw.
            if (!Gyro_On)
            {
                Camera.main.transform.position = Vector3.zero;
                Camera.main.transform.eulerAngles = new Vector3(0, Camera.main.transform.eulerAngles.y, 0);
            }
            // Places the model 200 units out along the camera-to-Cam_Point direction at height
            // -30. Example: Cam_Point (0, 5, 50) and camera at the origin give difference (0, 0,
            // 50) and Pos (0, -30, 200).
            Vector3 Pos = Cam_Point.position;

            Pos.y = 0;
            Vector3 difference = Pos - Camera.main.transform.position;
            Pos = difference.normalized * 200;
            Pos.y = -30;

            // The target position goes to AnimationEvents, and the model is turned to face back
            // toward the camera.
            _animations[_currentAnim].GetComponent<AnimationEvents>().Pos_to_BE = Pos;
            _animations[_currentAnim].transform.forward = -difference;

            _pnlTargeter.SetActive(false);
           

            // Switches to this stage's animator and starts it with AnimNumber set to the stage ID.
            _mainAnimator = _animations[_currentAnim].GetComponent<Animator>();
            _mainAnimator.SetInteger("AnimNumber", _currentAnim);
            _mainAnimator.SetTrigger("StartAnim");
            _Reset.SetActive(true);
            UpdateProgress();
            // Reaching stage 6 makes the reward claimable.
            if(_currentAnim == 6){ // HARD CODED so...yeah...be careful
                PersistentData.getData._Ready_To_Claim = true;
            }
            // Saves after progress and the claim flag are updated.
            PersistentData.saveState();
        }
        else
        {
            Debug.Log("Wrong");
        }
    }

    /// <summary>
    /// Assigned as Gyro_Scene_Controller.On_AR_Start, so it runs when VR mode begins; it swaps to
    /// the second scanner image.
    /// </summary>
    public void OnMetaioStart()
    {
        Debug.Log("[Metaio Start]");
        _scannerImg1.SetActive(false);
		_scannerImg2.SetActive(true);

        Debug.Log("Tracker found, starting orientation...");
    }

    public void GoNext()
    {
        
    }

    /*
     * Starts the tracker scene
     */
    public void StartTrackerScene(int scene)
    {
        // HideAll and StopAll act on the previous stage, because _currentAnim is changed only
        // afterwards.
        HideAll();
        StopAll();
        _currentAnim = scene;
        // Only scenes 0 and 1 are handled; any other value falls back to the intro.
        switch (_currentAnim)
        {
            // Intro
            case 0:
                StartIntro();
                break;

            // Tracker 1
            case 1:
                StartTracker1();
                break;

            // Go to intro if we're lost
            default:
                StartIntro();
                break;
        }
    }

    /*
     * Called when the current scene finishes, and we're ready to
     * go back to the menu.
     */
    public void EndTrackerScene(int scene, bool goAR = false)
    {
        // Scene 3 leaves the free camera UI with the reset button; every other scene returns to
        // scanning and optionally switches tracking to AR.
        if(scene != 3)
        {
            ShowTrackingUI();
            if(goAR)
                _metaio.AR();
        }
        else
        {
            // Free cam!
            StopAll();
            HideAll();
            _Reset.SetActive(true);
            _CamUI.SetActive(true);
            _CamUI.GetComponentInChildren<Button>().interactable = true;
        }
    }

    /*
     * Called by the animator after the splash animation.
     */
    public void SplashFinished()
    {
        _pnlSplash.SetActive(false);

        // Go straight to intro
        StartTrackerScene(0);
    }

    /// <summary>
    /// Only shows the welcome panel; StartTrackerScene has already hidden the rest.
    /// </summary>
    public void StartIntro()
    {
        // Stop all audio clips...
        StopAll();

        _pnlWelcome.SetActive(true);
    }

    /// <summary>
    /// Users who have not yet claimed see the acquisition panel first; others go straight to the
    /// intro animation.
    /// </summary>
    public void ShowForcedAquosition()
    {
        if (!PersistentData.getData.Already_Claimed)
        {
            StopAll();

            _pnlWelcome.SetActive(false);
            _IntroRestart.SetActive(false);
            _ForcedAqusition.SetActive(true);
        }
        else
        {
            StartIntroAnim();
        }
    }

    public void StartIntroAnim()
    {

        StopAll();

        _ForcedAqusition.SetActive(false);

        _IntroRestart.SetActive(false);
        PlayAnimation(0);
        _pnlWelcome.SetActive(false);
		_backgroundPlane.SetActive(true);
        _pnlWelcome2.SetActive(true);
    }

    /// <summary>
    /// Activates the chosen object but sends AnimNumber and StartAnim to _mainAnimator, which is
    /// animation 0's Animator after Start and the last tracked stage's Animator after OnMetaioDone.
    /// </summary>
    public void PlayAnimation(int animID)
    {
        _animations[animID].SetActive(true);

        // Saftey
        if (_mainAnimator.isInitialized)
        {
            Debug.Log("Playing animation " + animID);
            _mainAnimator.SetInteger("AnimNumber", animID);
            _mainAnimator.SetTrigger("StartAnim");
        }
        else
            Debug.Log("Animatior failed on mesh " + animID);
    }

    /// <summary>
    /// Opens the sign-up form with id 0, the variant that also shows the delivery text.
    /// </summary>
    private void StartTracker1()
    {
        // Start Tracker 1 here...
        Instance.ShowSignUpForm(0);
    }


	// Go To The Mini Game 1
    public void StartChimeGame()
    {
        // Marks the game as running so StartTrail can end it.
        On_Chime_Game = true;
        Debug.Log("CHIME GAME STARTING");
        _pnlChimeGame.SetActive(true);
        _btnClaim.SetActive(false);

        // Yes, we do need to disabled renderers....the pivot needs to be there
        Renderer[] rendereds = _animations[_currentAnim].GetComponentsInChildren<Renderer>();
        foreach (Renderer children in rendereds)
        {
            children.enabled = false;
        }

        AudioController.Instance.PauseClip();
        // Freezes the model's animation and pauses its audio for the game; EndChimeGame is passed
        // in as the finish callback.
        _mainAnimator.speed = 0;
        _chimeGame.Start_The_Game(EndChimeGame);
       
    }

    public void EndChimeGame()
    {
        On_Chime_Game = false;
        
        // Same placement as OnMetaioDone, but the camera height is flattened too and the position
        // is set directly. Example: Cam_Point (30, 5, 40) and camera (0, 2, 0) give difference
        // (30, 0, 40) and Pos (120, -30, 160).
        Vector3 Pos = Cam_Point.position;

        Pos.y = 0;
        Vector3 camPos = Camera.main.transform.position;
        camPos.y = 0;
        Vector3 difference = Pos - camPos;
        Pos = difference.normalized * 200;
        Pos.y = -30;


        _animations[_currentAnim].transform.position = Pos;
        _animations[_currentAnim].transform.forward = -difference;

        
        Debug.Log("CHIME GAME ENDED");
        _pnlChimeGame.SetActive(false);
        Renderer[] rendereds = _animations[_currentAnim].GetComponentsInChildren<Renderer>();
        foreach (Renderer children in rendereds)
        {
            children.enabled = true;
        }
        _mainAnimator.speed = 1;

        // The claim button comes back only if the reward is ready and not yet claimed.
        if (!PersistentData.getData.Already_Claimed && PersistentData.getData._Ready_To_Claim)
        {
            _btnClaim.SetActive(true);

        }
        AudioController.Instance.ResumeClip();
    }

    public void CancelChimeGame()
    {
        // Ends the game and then restarts scanning through StartTrail.
        _chimeGame.Game_End_Func();
        HideAll();
        StopAll();
        StartTrail();
    }

    // Go To The Mini Game 2
    public void StartSoundGame()
    {
        // Passing false keeps the current animation visible behind the sound game panel.
        HideAll(false);
        _btnClaim.SetActive(false);
        _pnlProgress.SetActive(true);
        AudioController.Instance.PauseClip();

        _pnlSoundGame.SetActive(true);
        REcord_Button.interactable = true;
        Sound_Skip_Button.interactable = true;
    }

    /// <summary>
    /// Success and failure continue the same way; they differ only in the log.
    /// </summary>
    public void Sound_Game_Ended()
    {
        ContinueFromSoundGame();
        Debug.Log("Sound_Game_Ended");
    }

    public void Sound_Game_Failed()
    {
        ContinueFromSoundGame();
        Debug.Log("Sound_Game_Failed");
    }

    public void ContinueFromSoundGame()
    {
        // The SoundGameEnd trigger lets the paused animation continue, together with its audio.
        _mainAnimator.SetTrigger("SoundGameEnd");
        AudioController.Instance.ResumeClip();
    }

    public void Sound_Game_Canceled()
    {
        StartTrail();
    }

    /// <summary>
    /// Skipping closes the panel, shows the reset button and then continues as a success.
    /// </summary>
    public void Sound_Game_Skip()
    {
        _pnlSoundGame.SetActive(false);
        _Reset.SetActive(true);
        Sound_Game_Ended();
    }

    /*
     * Disables all panels
     */
    public void HideAll(bool hideAnimation = true)
    {
        Debug.Log("Hiding all");
        _pnlSplash.SetActive(false);
        _pnlWelcome.SetActive(false);
        _ForcedAqusition.SetActive(false); //  For Forced Aquisation To Save Progress
        _pnlWelcome2.SetActive(false);
        _pnlProgress.SetActive(false);
        _pnlChimeGame.SetActive(false);
		_backgroundPlane.SetActive(false);
        _pnlFinished.SetActive(false);
        _pnlTargeter.SetActive(false);
        _pnlSoundGame.SetActive(false);
        _pnlSignUp.SetActive(false);
		_pnlWellDone.SetActive(false);

        // Claim is shown only after tracking has started, the reward is ready and it is not yet
        // claimed.
        if (!PersistentData.getData.Already_Claimed && Tracking_Started && PersistentData.getData._Ready_To_Claim)
        {
            _btnClaim.SetActive(true);
            
        }
        else
        {
            _btnClaim.SetActive(false);
        }

        // The camera UI's button is made non-interactable before the panel is hidden.
        if (_CamUI.activeSelf)
        {
            _CamUI.GetComponentInChildren<Button>().interactable = false;
        }
        _CamUI.SetActive(false);
        _Reset.SetActive(false);

        // Hide the markers
        foreach (GameObject markerPanel in _pnlMarkers)
        {
            if (markerPanel != null)
                markerPanel.SetActive(false);
        }

        // Hide the current animation
        if (_animations[_currentAnim] != null && hideAnimation)
            _animations[_currentAnim].SetActive(false);
    }

    /// <summary>
    /// Sends the AllDone trigger and stops all audio. If the current animation slot is empty or
    /// there is no animator, it returns early and audio is not stopped either.
    /// </summary>
    public void StopAll()
    {
        // SAFTEY
        if (!_animations[_currentAnim])
        {
            Debug.Log("Wrong 1");
            return;
        }

        if (!_mainAnimator)
        {
            Debug.Log("Wrong 2");
            return;
        }

        Debug.Log("Stop All");
       

        if (_mainAnimator != null && _mainAnimator.isInitialized)
        {
            _mainAnimator.SetTrigger("AllDone");
        }
        AudioController.Instance.StopAllClips();
    }

    public void ShowWellDone()
    {
        HideAll();
        StopAll();

        _pnlWellDone.SetActive(true);

    }

	public void ShowSignUpForm(int id)
    {
        // Register_Buttons is indexed by id, so id must be 0 or 1. Both buttons are hidden first
        // and then only the chosen one is shown.
        HideAll();
        StopAll();

        Delivery_Text.SetActive(false);
        SignUp.id = id;
        Register_Buttons[0].SetActive(false);
        Register_Buttons[1].SetActive(false);
        // Hidden again, because HideAll may just have shown it.
        _btnClaim.SetActive(false);
        _pnlSignUp.SetActive(true);
        Register_Buttons[id].SetActive(true);
        if (id == 0)
        {
            Delivery_Text.SetActive(true);
        }

    }

    /// <summary>
    /// Pushes only the true entries to the progress panel, so this never clears a counter. It can
    /// show the claim button but never hides it.
    /// </summary>
    public void UpdateProgress()
    {
        bool[] prog = PersistentData.getData.progress;
        ProgressController c = _pnlProgress.GetComponent<ProgressController>();
        int at = 0;
        foreach (bool p in prog)
        {
            if (p)
            {
                c.SetCounter(at, p);
            }
            at++;
        }
        if (PersistentData.getData._Ready_To_Claim && !PersistentData.getData.Already_Claimed)
        {
            _btnClaim.SetActive(true);
            // Enable Claim
        }
    }

    /// <summary>
    /// stage is the zero-based progress index, unlike cosID in OnMetaioDone, which is offset by
    /// one.
    /// </summary>
    public void SaveProgress(int stage, bool isDone)
    {
        PersistentData.getData.progress[stage] = isDone;
        UpdateProgress();
        PersistentData.saveState();
    }
}
