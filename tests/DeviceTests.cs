/*
 * Tests the sound game, fed a generated WAV tone through the mic command, and photo mode, whose
 * saved JPEG is read back from Player.CameraFolder with StbImageSharp. SoundGame starts the sound
 * game at marker 3 and then loads the tone. PhotoMode sets a culture whose date separator is a dot
 * before starting, because FirstPhoto rebuilds the expected file name by splitting the current
 * date text on dots.
 */
using System;
using System.Globalization;
using System.IO;
using NAudio.Wave;
using StbImageSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeviceTests
{
    /// <summary>A WAV file of a 1 kHz tone at that amplitude (0: silence).</summary>
    static string Sound(float amplitude)
    {
        string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "mic.wav");
        // 16 s of mono 44.1 kHz float samples, 705,600 in all; sample i is
        // amplitude·sin(2π·1000·i/44100), so one cycle spans 44.1 samples.
        using var writer = new WaveFileWriter(file, WaveFormat.CreateIeeeFloatWaveFormat(44100, 1));
        for (int i = 0; i < 44100 * 16; i++) writer.WriteSample(amplitude * (float)Math.Sin(2 * Math.PI * 1000 * i / 44100));
        return file;
    }

    static Game SoundGame(float amplitude)
    {
        var game = new Game();
        game.Track(3);
        game.Run("call Animation3 StartSoundGame", "wait 0.1", "mic " + Sound(amplitude));
        return game;
    }

    [Fact]
    public void J10_a_loud_sound_fills_the_meter_and_ends_the_sound_game()
    {
        using Game game = SoundGame(0.9f);
        game.Run("call _pnlSoundGame Record", "wait 0.08");
        Assert.InRange(game.Obj("Arrow").transform.localEulerAngles.z, 0, 45);
        Assert.Contains("Sound_Game_Ended", game.Run("wait 0.5"));
        Assert.Contains("SoundGameEnd", game.Animator(3).triggers);
        Assert.False(game.Get<Button>("Record_Button").interactable);
    }

    [Fact]
    public void Quiet_tries_get_a_retry_at_half_the_threshold_then_fail()
    {
        using Game game = SoundGame(0);
        Loud_O_Meter_Controller meter = game.Flow._soundGame;
        // After 15.1 s of silence Oh_Dear is up and Record can be pressed again.
        game.Run("call _pnlSoundGame Record", "wait 15.1");
        Assert.True(game.Shown("Oh_Dear"));
        Assert.True(game.Get<Button>("Record_Button").interactable);
        game.Run("call _pnlSoundGame Record");
        // The retry threshold is 5, half the 10 that a fresh start restores at the end.
        Assert.Equal(5, meter.Threshold);
        Assert.Contains("Sound_Game_Failed", game.Run("wait 15.1"));
        Assert.False(game.Shown("Oh_Dear"));
        game.Run("call Animation3 StartSoundGame", "call _pnlSoundGame Record");
        Assert.Equal(10, meter.Threshold);
    }

    [Fact]
    public void Skip_and_stop_leave_the_sound_game()
    {
        using (Game game = SoundGame(0))
        {
            // Skipping ends the game at once and shows _Reset; stopping returns to the scanner.
            Assert.Contains("Sound_Game_Ended", game.Run("call _pnlSoundGame Skip_Game"));
            Assert.False(game.Shown("_pnlSoundGame"));
            Assert.True(game.Shown("_Reset"));
        }
        using (Game game = SoundGame(0))
        {
            game.Run("call _pnlSoundGame Stop_Game");
            Assert.True(game.Shown("_scannerImg1") && game.Shown("_pnlProgress"));
        }
    }

    /// <summary>On a phone whose dates are written with dots.</summary>
    static Game PhotoMode()
    {
        var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        // Invariant dates are written month, day, year, then the time, so with dots the text
        // splits into month, day and a year running into the time; FirstPhoto keeps the first two.
        culture.DateTimeFormat.DateSeparator = ".";
        CultureInfo.CurrentCulture = culture;
        var game = new Game();
        game.Track(3);
        // AnimFinished 3 opens the free camera, then a screenshot is taken under a name.
        game.Run("call Animation3 AnimFinished 3", "call _CamUI onTakeScreenshot Ann", "wait 0.02");
        return game;
    }

    static string FirstPhoto()
    {
        string[] parts = DateTime.Now.ToString().Split('.');
        return Player.CameraFolder + "Ann_" + parts[0] + "_" + parts[1] + "_1.jpg";
    }

    [Fact]
    public void J11_a_photo_is_previewed_and_written_as_a_jpeg_to_the_camera_folder()
    {
        using Game game = PhotoMode();
        Assert.True(game.Shown("UIsocialLogin"));
        Assert.Equal(Screen.width, game.Get<Image>("imgScreenshot").sprite.texture.width);
        game.Run("call _CamUI Save_Fake_Image Ann");
        string file = FirstPhoto();
        ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file));
        // Deleted before the size check, so the file goes even when that check fails.
        File.Delete(file);
        Assert.Equal((Screen.width, Screen.height), (image.Width, image.Height));
        game.Run("wait 1");
        Assert.False(game.Shown("UIsocialLogin"));
        Assert.True(game.Shown("UIcamButton"));
    }

    [Fact]
    public void OnCancel_resets_and_a_failed_save_times_out_after_60_s()
    {
        using (Game game = PhotoMode())
        {
            game.Run("call _CamUI onCancel");
            Assert.False(game.Shown("UIsocialLogin"));
            Assert.True(game.Shown("UIcamButton") && game.Shown("UImain"));
        }
        using (Game game = PhotoMode())
        {
            // A folder holds the photo's name, so the save fails.
            Directory.CreateDirectory(FirstPhoto());
            // The login panel stays through 59 s of a failed save and closes by 60.1 s, bringing
            // back the camera button.
            game.Run("call _CamUI Save_Fake_Image Ann", "wait 59");
            Directory.Delete(FirstPhoto());
            Assert.True(game.Shown("UIsocialLogin"));
            game.Run("wait 1.1");
            Assert.False(game.Shown("UIsocialLogin"));
            Assert.True(game.Shown("UIcamButton"));
        }
    }
}
