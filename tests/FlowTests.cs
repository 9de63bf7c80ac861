/*
 * End-to-end tests of the main flow: splash, forced sign-up prompt, marker tracking and placement,
 * saved progress, animation events, audio, orientation and tracker callbacks. Each test starts a
 * fresh Game, steps it with wait, call, track and turn commands, and inspects named objects,
 * animator triggers, PersistentData and the log. Most open with "wait 5" to get past the splash,
 * which J1 shows giving way to the welcome panel between 3.3 s and 3.9 s.
 */
using System.IO;
using metaio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests
{
    [Fact]
    public void J1_splash_fades_in_then_out_and_shows_the_welcome_panel()
    {
        using var game = new Game();
        Image logo = game.Get<Image>("_loadImg");
        game.Run("wait 1.5");
        Assert.Equal(1, logo.color.a);
        // Still on the splash at 3.3 s.
        game.Run("wait 1.8");
        Assert.True(game.Shown("_pnlSplash"));
        Assert.False(game.Shown("_pnlWelcome"));
        game.Run("wait 0.6");
        Assert.False(game.Shown("_pnlSplash"));
        Assert.True(game.Shown("_pnlWelcome"));
    }

    [Fact]
    public void J2_intro_asks_for_the_sign_up_until_claimed_then_plays_animation_0()
    {
        using var game = new Game();
        // Unclaimed, the prompt shows; once Already_Claimed is set, the same call skips it and
        // starts the intro with only the StartAnim trigger.
        game.Run("wait 5", "call FlowController ShowForcedAquosition");
        Assert.True(game.Shown("_ForcedAqusition"));
        PersistentData.getData.Already_Claimed = true;
        game.Run("call FlowController ShowForcedAquosition");
        Assert.False(game.Shown("_ForcedAqusition"));
        Assert.True(game.Shown("Animation0") && game.Shown("_pnlWelcome2") && game.Shown("_backgroundPlane"));
        Assert.Equal(new[] { "StartAnim" }, game.Animator(0).triggers);
        game.Run("call Animation0 Intro_Anim_Finished");
        Assert.True(game.Shown("_IntroRestart") && game.Shown("_Green"));
    }

    [Fact]
    public void J5_a_seen_marker_places_its_animation_and_saves_progress()
    {
        using var game = new Game();
        game.Run("wait 5", "call FlowController StartTrail");
        Assert.Equal("Main_Tracker.xml", MetaioSDKUnity.trackingConfiguration);
        Assert.True(game.Shown("_pnlProgress") && game.Shown("_pnlLogo") && game.Shown("_scannerImg1") && game.Shown("_pnlTargeter"));
        game.Run("track 6");
        Assert.True(game.Shown("_scannerImg2"));
        // The animation is still hidden 2.9 s after marker 6 is seen and placed by 3.1 s, which is
        // the wait Track uses.
        game.Run("wait 2.9");
        Assert.False(game.Shown("Animation6"));
        game.Run("wait 0.2");
        GameObject anim = game.Obj("Animation6");
        Assert.True(anim.activeInHierarchy);
        Assert.Equal(game.Obj("Tracker6").transform, anim.transform.parent);
        Assert.Equal(new Vector3(120, -30, 160), anim.GetComponent<AnimationEvents>().Pos_to_BE);
        // (-0.6, 0, -0.8) is (-120, 0, -160) divided by 200: the level direction from Pos_to_BE
        // (120, -30, 160) back toward the origin.
        Assert.Equal(new Vector3(-0.6f, 0, -0.8f), anim.transform.forward);
        Assert.Equal(6, game.Animator(6).integers["AnimNumber"]);
        Assert.Contains("StartAnim", game.Animator(6).triggers);
        // Progress is indexed from zero, so marker 6 sets progress[5]; the flag is also written to
        // info1.dat in the save folder.
        Assert.True(PersistentData.getData.progress[5] && PersistentData.getData._Ready_To_Claim);
        Assert.Contains("<_Ready_To_Claim>true", File.ReadAllText(Path.Combine(game.SaveFolder, "info1.dat")));
        game.Run("call FlowController ShowTrackingUI");
        Assert.True(game.Shown("_btnClaim"));
    }

    [Fact]
    public void Tracker_results_follow_the_trail_rules()
    {
        using (var game = new Game())
        {
            // With the sign-up form open, seeing marker 2 logs "Wrong" and saves nothing.
            game.Run("wait 5", "call FlowController ShowSignUpForm 0", "track 2", "wait 3.1");
            Assert.Contains("Wrong", game.Log);
            Assert.False(PersistentData.getData.progress[1]);
        }
        using (var game = new Game())
        {
            game.Track(2);
            // Right after marker 2, marker 4 is not saved; after Start_AR2, marker 5 is.
            game.Run("track 4", "wait 3.1");
            Assert.False(PersistentData.getData.progress[3]);
            game.Run("call FlowController Start_AR2", "track 5", "wait 3.1");
            Assert.True(PersistentData.getData.progress[4]);
            // Calling Start_AR2 again 1 s after marker 1 is seen must drop it: 3.5 s later it is
            // neither saved nor shown.
            game.Run("call FlowController Start_AR2", "track 1", "wait 1", "call FlowController Start_AR2", "wait 2.5");
            Assert.False(PersistentData.getData.progress[0]);
            Assert.False(game.Shown("Animation1"));
        }
        using (var game = new Game())
        {
            // Marker 7 shows its animation yet saves no progress.
            game.Track(7);
            Assert.True(game.Shown("Animation7"));
            Assert.DoesNotContain(true, PersistentData.getData.progress);
        }
    }

    [Fact]
    public void EndTrackerScene_3_is_the_free_camera_and_the_others_return_to_the_scanner()
    {
        using var game = new Game();
        game.Track(3);
        // AnimFinished with 3 opens the free camera and hides the progress panel; EndTrackerScene
        // with 2 goes back to the scanner.
        game.Run("call Animation3 AnimFinished 3");
        Assert.True(game.Shown("_CamUI") && game.Shown("_Reset"));
        Assert.True(game.Get<Button>("UIcamButton").interactable);
        Assert.False(game.Shown("_pnlProgress"));
        game.Run("call FlowController EndTrackerScene 2");
        Assert.False(game.Shown("_CamUI"));
        Assert.True(game.Shown("_pnlProgress") && game.Shown("_scannerImg1"));
    }

    [Fact]
    public void J6_progress_is_saved_and_read_back_on_the_next_start()
    {
        string folder;
        using (var game = new Game())
        {
            folder = game.SaveFolder;
            game.Run("wait 5");
            // The counter splat with the same index shows at once and again after a restart on the
            // same folder.
            game.Flow.SaveProgress(4, true);
            Assert.True(game.Obj("_counterSplats4").activeSelf);
        }
        using (var game = new Game(folder))
        {
            Assert.True(PersistentData.getData.progress[4]);
            Assert.True(game.Obj("_counterSplats4").activeSelf);
            Assert.False(game.Obj("_counterSplats3").activeSelf);
            PersistentData.resetData();
            Assert.False(PersistentData.getData.progress[4]);
        }
    }

    [Fact]
    public void An_unreadable_save_file_gives_a_warning_and_defaults()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // A save file that is not XML logs a warning at startup and leaves every progress flag
        // false.
        File.WriteAllText(Path.Combine(folder, "info1.dat"), "not xml");
        using var game = new Game(folder);
        Assert.Contains("Warning: Save file could not be read...", game.Log);
        Assert.DoesNotContain(true, PersistentData.getData.progress);
    }

    [Fact]
    public void J7_animation_events_drive_the_story()
    {
        using var game = new Game();
        game.Track(3);
        GameObject anim = game.Obj("Animation3");
        AudioSource story = game.Get<AudioController>("AudioController")._audioSource;
        game.Run("call Animation3 Place_In_Pos");
        Assert.Equal(new Vector3(120, -30, 160), anim.transform.position);
        Assert.False(anim.GetComponent<AnimationEvents>()._fairyIPad.activeSelf);
        // Speed_Exit must bring the animator's speed to about 4 within 0.5 s.
        game.Run("call Animation3 PLace_In_Org_Pos", "call Animation3 Speed_Exit", "wait 0.5");
        Assert.InRange(game.Animator(3).speed, 3.5f, 4.5f);
        // Story index 7 plays the clip named Clip10; J8 shows the same mapping to _audioClips[10].
        game.Run("call Animation3 StartAudio 7");
        Assert.Equal("Clip10", story.clip.name);
        game.Run("call Animation3 PauseSoundGameAudio");
        Assert.False(story.isPlaying);
        game.Run("call Animation3 StopAudio", "call Animation3 ShowChime");
        Assert.Contains(anim.GetComponentsInChildren<Transform>(), t => t.name == "Chime(Clone)");
        game.Run("call Animation3 Show_LoudMEter", "call Animation3 Hide_Loudmeter", "call Animation3 Enable_Photo_UI", "call Animation3 Remove_BlueBell");
        Assert.True(game.Shown("_CamUI") && game.Shown("_Reset"));
        // AnimFinished 2 restores normal speed and returns to the scanner; Allow_Claim then opens
        // the sign-up panel.
        game.Run("call Animation3 AnimFinished 2");
        Assert.Equal(1, game.Animator(3).speed);
        Assert.True(game.Shown("_scannerImg1"));
        game.Run("call Animation3 Allow_Claim");
        Assert.True(game.Shown("_pnlSignUp") && game.Shown("Register_Buttons0") && game.Shown("Delivery_Text"));
    }

    [Fact]
    public void J8_audio_plays_story_clips_and_quieter_effects()
    {
        using var game = new Game();
        AudioController audio = game.Get<AudioController>("AudioController");
        game.Run("wait 5");
        audio.PlayClip(7);
        Assert.Same(audio._audioClips[10], audio._audioSource.clip);
        // Effects play on the Audio object's source, quieter than the story source.
        audio.Play_FX(2);
        Assert.Same(game.Obj("Audio"), audio._FXSource.gameObject);
        Assert.True(audio._FXSource.volume < audio._audioSource.volume);
        // After a 6 s pause the story clip still plays once resumed while the effect has finished;
        // 5.1 s later the clip has ended.
        audio.PauseClip();
        game.Run("wait 6");
        audio.ResumeClip();
        Assert.True(audio._audioSource.isPlaying);
        Assert.False(audio._FXSource.isPlaying);
        game.Run("wait 5.1");
        Assert.False(audio._audioSource.isPlaying);
        audio.PlayClip(1);
        audio.StopAllClips();
        Assert.False(audio._audioSource.isPlaying);
        // The Instance still holds its effects source after Engine.Reset.
        Engine.Reset();
        Assert.NotNull(AudioController.Instance._FXSource);
    }

    [Fact]
    public void J12_orientation_error_and_gyro_configuration()
    {
        using var game = new Game();
        game.Run("turn portrait", "wait 0.1");
        Assert.True(game.Shown("_Oriantation_Error"));
        game.Run("turn landscape", "wait 0.1");
        Assert.False(game.Shown("_Oriantation_Error"));
        // Without gyroscope support, Gyro_On is switched back off within 0.1 s and Orientation
        // clears the tracking configuration.
        game.Flow.Gyro_On = true;
        game.Run("wait 0.1");
        Assert.False(game.Flow.Gyro_On);
        game.Flow._metaio.Orientation();
        Assert.Equal("", MetaioSDKUnity.trackingConfiguration);
        // With support, Orientation loads "ORIENTATION"; the flag is set back to false before the
        // check, so it is cleared even if the check fails.
        SystemInfo.supportsGyroscope = true;
        game.Flow.Gyro_On = true;
        game.Run("wait 0.1");
        game.Flow._metaio.Orientation();
        SystemInfo.supportsGyroscope = false;
        Assert.Equal("ORIENTATION", MetaioSDKUnity.trackingConfiguration);
    }

    [Fact]
    public void J17_tracker_callbacks_run_when_the_tracker_is_shown_and_hidden()
    {
        using var game = new Game();
        // Seeing marker 1 logs its tracker's enable callback; switching to marker 2 logs the
        // disable callback.
        Assert.Contains("I Am enabled", game.Run("track 1"));
        Assert.Contains("I Am disabled", game.Run("track 2"));
    }
}
