// The start's scene, built in code as the engine would load it: every src/ script on its objects,
// each object named after the field that references it (or after its script), with every
// inspector reference set. Art, clips and sprites are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The parent is set before the active flag, so the new object takes its place in the hierarchy
    /// first.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Hidden objects start inactive. Their scripts' OnEnable waits until something activates them.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent = null) => Obj(name, parent, false);
    /// <summary>
    /// Each call makes a new object named name that carries the one component, and returns the
    /// component.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();
    /// <summary>
    /// An object carrying only a Renderer, in place of a mesh.
    /// </summary>
    static GameObject Model(string name, GameObject parent = null, bool active = true) => Add<Renderer>(name, parent, active).gameObject;
    /// <summary>
    /// Five seconds of silent mono audio: 44100 * 5 = 220500 samples, at 44100 Hz gives a length of
    /// 5.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 44100 * 5, 1, 44100, false);
    /// <summary>
    /// A 1x1 texture shown whole, with the pivot at its corner.
    /// </summary>
    static Sprite Blank() => Sprite.Create(new Texture2D(1, 1, TextureFormat.RGB24, false), new Rect(0, 0, 1, 1), Vector2.zero);

    static GameObject Prefab(GameObject go)
    {
        // Returns the same object, so one expression can both mark it and store it, as for the
        // bell and Chime.
        Engine.MakePrefab(go);
        return go;
    }

    public static void Build(string signUpAddress)
    {
        // The objects are made inside the callback given to Engine.Load, before Player.Start runs
        // the first frame.
        Engine.Load(() => Objects(signUpAddress));
    }

    static void Objects(string signUpAddress)
    {
        // Kept so metaio's AR_Camera can point at it further down.
        GameObject camera = Add<Camera>("AR_Camera").gameObject;
        Add<PersistentData>("PersistentData");
        Add<WebController>("WebController").scriptURL = signUpAddress;
        Add<PopupController>("PopupController");
        Add<CharController>("CharController");

        GameObject audioParent = Obj("Audio");
        AudioController audio = Add<AudioController>("AudioController", audioParent);
        // Every slot gets its own silent clip named by its index: Clip0 to Clip10, then Effect0 to
        // Effect4.
        audio._audioClips = new AudioClip[11];
        for (int i = 0; i < audio._audioClips.Length; i++) audio._audioClips[i] = Clip("Clip" + i);
        audio._audioEffects = new AudioClip[5];
        for (int i = 0; i < audio._audioEffects.Length; i++) audio._audioEffects[i] = Clip("Effect" + i);
        audio._tracker601 = Clip("_tracker601");
        audio._tracker602 = Clip("_tracker602");

        FlowController flow = Add<FlowController>("FlowController");
        // Fills the array FlowController already holds, one hidden object per slot, so its length
        // is set there.
        for (int i = 0; i < flow._pnlMarkers.Length; i++) flow._pnlMarkers[i] = Hidden("_pnlMarkers" + i);

        // Of the flow's panels, only the splash starts active.
        flow._pnlSplash = Obj("_pnlSplash");
        SplashController splash = flow._pnlSplash.AddComponent<SplashController>();
        splash._loadImg = Add<Image>("_loadImg", flow._pnlSplash);
        splash._jamImg = Add<Image>("_jamImg", flow._pnlSplash);

        flow._pnlWelcome = Hidden("_pnlWelcome");
        flow._pnlWelcome2 = Hidden("_pnlWelcome2");
        flow._pnlFinished = Hidden("_pnlFinished");
        flow._pnlTargeter = Hidden("_pnlTargeter");
        flow._pnlWellDone = Hidden("_pnlWellDone");
        flow._ForcedAqusition = Hidden("_ForcedAqusition");
        // Carries a Button yet starts inactive, like the hidden panels.
        flow._Reset = Add<Button>("_Reset", null, false).gameObject;
        flow._Green = Hidden("_Green");
        flow._IntroRestart = Hidden("_IntroRestart");
        flow._GryoError = Hidden("_GryoError");
        flow._pnlLogo = Hidden("_pnlLogo");
        flow._btnClaim = Hidden("_btnClaim");
        flow._Oriantation_Error = Hidden("_Oriantation_Error");
        flow._backgroundPlane = Model("_backgroundPlane", null, false);
        flow._scannerImg1 = Hidden("_scannerImg1");
        ScannerControl scanner = flow._scannerImg1.AddComponent<ScannerControl>();
        // Active itself, but inactive in the hierarchy until the hidden scanner is shown.
        scanner._outerImg = Obj("_outerImg", flow._scannerImg1);
        scanner._rotationRate = 90;
        flow._scannerImg2 = Hidden("_scannerImg2");
        flow.Cam_Point = Obj("Cam_Point").transform;
        flow.Cam_Point.position = new Vector3(3, 5, 4);

        flow._pnlProgress = Hidden("_pnlProgress");
        ProgressController progress = flow._pnlProgress.AddComponent<ProgressController>();
        // Both arrays are filled by index up to _counters.Length, so _counterSplats must be at
        // least that long.
        for (int i = 0; i < progress._counters.Length; i++)
        {
            progress._counters[i] = Add<Text>("_counters" + i, flow._pnlProgress);
            progress._counterSplats[i] = Hidden("_counterSplats" + i, flow._pnlProgress);
        }

        flow._pnlSignUp = Hidden("_pnlSignUp");
        // The same controller goes to flow.SignUp and, on the next line, to its own Singup field.
        SignUpController signUp = flow.SignUp = flow._pnlSignUp.AddComponent<SignUpController>();
        signUp.Singup = signUp;
        signUp.UIsignUp = Obj("UIsignUp", flow._pnlSignUp);
        signUp.UIprompt = Obj("UIprompt", flow._pnlSignUp);
        signUp.Server_Error = Hidden("Server_Error", flow._pnlSignUp);
        signUp.Field_Error = Hidden("Field_Error", flow._pnlSignUp);
        signUp.Signup_Nutton = Add<Button>("Signup_Nutton", flow._pnlSignUp).gameObject;
        signUp.Signup_Nutton2 = Add<Button>("Signup_Nutton2", flow._pnlSignUp).gameObject;
        // The loading circle starts inactive.
        signUp.Load_Circle = Add<LoadCircle>("Load_Circle", flow._pnlSignUp, false).gameObject;
        signUp.txtFirstName = Add<InputField>("txtFirstName", flow._pnlSignUp);
        signUp.txtLastName = Add<InputField>("txtLastName", flow._pnlSignUp);
        signUp.txtEmail = Add<InputField>("txtEmail", flow._pnlSignUp);
        signUp.Succes = Add<Image>("Succes", flow._pnlSignUp);
        flow.Register_Buttons = new[] { Obj("Register_Buttons0", flow._pnlSignUp), Obj("Register_Buttons1", flow._pnlSignUp) };
        flow.Delivery_Text = Obj("Delivery_Text", flow._pnlSignUp);

        flow._CamUI = Hidden("_CamUI");
        Social_Controller social = flow._CamUI.AddComponent<Social_Controller>();
        social.UIcamButton = Add<Button>("UIcamButton", flow._CamUI).gameObject;
        social.UImain = Obj("UImain", flow._CamUI);
        social.UILogo = Hidden("UILogo", flow._CamUI);
        social.UIsocialLogin = Hidden("UIsocialLogin", flow._CamUI);
        // imgScreenshot and btnDone sit under the hidden UIsocialLogin, so they stay out of the
        // hierarchy until it is shown.
        social.imgScreenshot = Add<Image>("imgScreenshot", social.UIsocialLogin);
        social.btnDone = Add<Button>("btnDone", social.UIsocialLogin).gameObject;
        social.Wait = Hidden("Wait", flow._CamUI);
        // A second object named Succes, after the sign-up one. Find by name gives the sign-up one.
        social.Succes = Add<Image>("Succes", flow._CamUI);
        social.Photo_Only = Hidden("Photo_Only", flow._CamUI);

        flow._pnlSoundGame = Hidden("_pnlSoundGame");
        Loud_O_Meter_Controller sound = flow._soundGame = flow._pnlSoundGame.AddComponent<Loud_O_Meter_Controller>();
        sound.SpellText = Obj("SpellText", flow._pnlSoundGame);
        sound.Arrow = Obj("Arrow", flow._pnlSoundGame).transform;
        sound.Oh_Dear = Hidden("Oh_Dear", flow._pnlSoundGame);
        // One Button serves both sound.Record_Button and flow.REcord_Button. Each Animation also
        // has a hidden child named Record_Button.
        sound.Record_Button = flow.REcord_Button = Add<Button>("Record_Button", flow._pnlSoundGame);
        // The Image goes on the same object as the Button.
        sound.Record_Button.gameObject.AddComponent<Image>();
        sound.Skip_Button = flow.Sound_Skip_Button = Add<Button>("Skip_Button", flow._pnlSoundGame);
        // The cast needs the Image's object to carry a RectTransform.
        sound.Record_Ring = (RectTransform)Add<Image>("Record_Ring", flow._pnlSoundGame, false).transform;
        sound.Record_Sprite = Blank();
        sound.Recording_Sprite = Blank();

        flow._pnlChimeGame = Hidden("_pnlChimeGame");
        BlueBell_Game_Controller chimeGame = flow._chimeGame = flow._pnlChimeGame.AddComponent<BlueBell_Game_Controller>();
        chimeGame.Bag_Image = Add<Image>("Bag_Image", flow._pnlChimeGame);
        chimeGame.Chime_Sound = Clip("Chime_Sound");
        // Adds five blank sprites to the list the controller already holds.
        for (int i = 0; i < 5; i++) chimeGame.Bag_Sprites.Add(Blank());
        GameObject bell = Obj("BlueBell_Models0");
        Chime_Script bellScript = bell.AddComponent<Chime_Script>();
        bellScript.Rend = bell.AddComponent<Renderer>();
        bellScript.PS = bell.AddComponent<ParticleSystem>();
        bellScript.Background = Add<SpriteRenderer>("Background", bell);
        bellScript.Front_End = Add<SpriteRenderer>("Front_End", bell);
        bellScript.Up_Speed = 20;
        bellScript.Fade_In_Time = 0.5f;
        bellScript.Survive_Time = 2;
        bellScript.Fade_Out_Time = 0.5f;
        // The bell gets all its parts and settings before it is marked and listed, so the list
        // holds a finished template.
        chimeGame.BlueBell_Models.Add(Prefab(bell));

        Gyro_Scene_Controller metaio = flow._metaio = Add<Gyro_Scene_Controller>("_metaio");
        metaio.AR_Camera = camera;
        metaio.Reset_Butto = Hidden("Reset_Butto");

        // One Chime template is shared by all eight animations.
        GameObject chime = Prefab(Model("Chime"));
        flow._animations = new GameObject[8];
        // Animations 0 to 7 each get an Animator, an AnimationEvents and their own children. Only
        // _chimeObject among them starts inactive.
        for (int n = 0; n < flow._animations.Length; n++)
        {
            GameObject anim = flow._animations[n] = Hidden("Animation" + n);
            anim.AddComponent<Animator>();
            AnimationEvents events = anim.AddComponent<AnimationEvents>();
            events._fairyIPad = Model("_fairyIPad", anim);
            events._chimeObject = Model("_chimeObject", anim, false);
            events.Blue_Bell = Model("Blue_Bell", anim);
            events.LoudMeter = Hidden("LoudMeter", anim);
            events.Record_Button = Hidden("Record_Button", anim);
            events.Speell = Hidden("Speell", anim);
            events.Sound_Skip_Button = Hidden("Sound_Skip_Button", anim);
            events.SoundGameDone = Hidden("SoundGameDone", anim);
            events.Chime = chime;
        }

        CleanTracker first = null;
        // Trackers 1 to 7 use _animations[n], so Animation0 has no tracker, and "track 3" shows
        // Tracker3 with Animation3. Trackers start hidden, so Initialize_Tracker.OnEnable does not
        // call metaio during the build.
        for (int n = 1; n <= 7; n++)
        {
            GameObject tracker = Hidden("Tracker" + n);
            Initialize_Tracker initialize = tracker.AddComponent<Initialize_Tracker>();
            initialize.cosID = n;
            initialize.Mesh = flow._animations[n].transform;
            initialize.Point = Obj("Point", tracker).transform;
            CleanTracker clean = tracker.AddComponent<CleanTracker>();
            // Keeps Tracker1's CleanTracker; the ?? leaves later ones out.
            first = first ?? clean;
        }
        // Test gets Tracker1's CleanTracker.
        Add<Test>("Test").Tracker = first;

        FlyInController flyIn = Add<FlyInController>("FlyInController");
        flyIn._cameraPoint = Obj("_cameraPoint");
        flyIn._cameraPoint.transform.position = new Vector3(0, 0, 100);
        flyIn._cameraLookPoint = Obj("_cameraLookPoint");
        flyIn._cameraLookPoint.transform.position = new Vector3(0, 0, 10);

        ChimeController chimes = Add<ChimeController>("ChimeController");
        chimes.chimes = new List<Chime>();
        GameObject chimeModel = Model("chimePrefab");
        chimes.chimePrefab = chimeModel.AddComponent<Chime>();
        chimes.chimePrefab.particles = Add<ParticleSystem>("particles", chimeModel);
        // Alpha 0 makes the template's material fully transparent white.
        chimeModel.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
        // Marked only after its particles and color are set up.
        Prefab(chimeModel);
    }
}
