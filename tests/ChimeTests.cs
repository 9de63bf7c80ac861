/*
 * Tests the chime game, the popup, the fly-in plane, the floating chimes and the spinners, each on
 * a fresh Game driven by scripted commands and checked through named objects, sprites, animator
 * speed and the log. ChimeGame gives both chime-game tests the same start: marker 3 placed, a
 * claim pending and the game one second in. Chimes counts live Chime_Script objects, which must
 * fall to zero when the game ends.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChimeTests
{
    static Game ChimeGame()
    {
        var game = new Game();
        game.Track(3);
        // Set before the game starts; the first test then expects _btnClaim to show once the game
        // ends.
        PersistentData.getData._Ready_To_Claim = true;
        game.Run("call Animation3 StartChimeGame", "wait 1");
        return game;
    }

    static int Chimes() => Object.FindObjectsOfType(typeof(Chime_Script)).Length;

    [Fact]
    public void J9_eight_taps_fill_the_bag_and_end_the_chime_game()
    {
        using Game game = ChimeGame();
        BlueBell_Game_Controller chimeGame = game.Flow._chimeGame;
        Image bag = game.Get<Image>("Bag_Image");
        Assert.True(Chimes() > 0);
        // With Destroy_At_End cleared and a Pool parent of its own, this chime must outlive every
        // tap, while Pool is found deactivated after each one.
        var pooled = Object.FindObjectOfType<Chime_Script>();
        pooled.Destroy_At_End = false;
        pooled.transform.parent = new GameObject("Pool").transform;
        // During the game Animation3 is frozen at speed 0 with its renderers hidden; both come
        // back after the last tap.
        Assert.Equal(0, game.Animator(3).speed);
        Assert.All(game.Obj("Animation3").GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
        // Bag sprite index after taps 1 to 7 is the tap count halved and rounded down, so tap 1
        // gives 0 and taps 2 and 3 give 1; the eighth tap ends the game.
        int[] expected = { 0, 1, 1, 2, 2, 3, 3 };
        foreach (int sprite in expected)
        {
            game.Run("tap BlueBell", "wait 0.3");
            Assert.Same(chimeGame.Bag_Sprites[sprite], bag.sprite);
            Assert.True(pooled && !game.Obj("Pool").activeSelf);
        }
        Assert.Contains("CHIME GAME ENDED", game.Run("tap BlueBell", "wait 0.02"));
        Assert.Equal(0, Chimes());
        Assert.False(game.Shown("_pnlChimeGame"));
        Assert.True(game.Shown("_btnClaim"));
        Assert.Equal(1, game.Animator(3).speed);
        Assert.All(game.Obj("Animation3").GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));
        Assert.Equal(new Vector3(120, -30, 160), game.Obj("Animation3").transform.position);
    }

    [Fact]
    public void Cancel_or_tracking_again_ends_the_chime_game()
    {
        using (Game game = ChimeGame())
        {
            // Cancelling must leave no chimes and return to the scanner; tracking again in the
            // second game also unfreezes Animation3.
            game.Run("call FlowController CancelChimeGame", "wait 0.5");
            Assert.Equal(0, Chimes());
            Assert.True(game.Shown("_scannerImg1"));
        }
        using (Game game = ChimeGame())
        {
            game.Run("call FlowController Start_AR2", "wait 0.5");
            Assert.Equal(0, Chimes());
            Assert.Equal(1, game.Animator(3).speed);
        }
    }

    [Fact]
    public void J13_a_popup_drifts_up_and_is_destroyed_when_its_lifetime_runs_out()
    {
        using var game = new Game();
        // After 10 s the popup is still up near y = 1; by 20.1 s it must be gone from the scene.
        game.Run("call PopupController ShowMessage Hello", "wait 10");
        GameObject box = game.Obj("Popup Box");
        Assert.True(box.activeSelf);
        Assert.InRange(box.transform.position.y, 0.9f, 1.1f);
        game.Run("wait 10.1");
        Assert.DoesNotContain(Engine.Objects, g => g.name == "Popup Box");
    }

    [Fact]
    public void J14_fly_in_approaches_hovers_and_exits()
    {
        using var game = new Game();
        game.Run("call FlyInController SetCurrent _backgroundPlane");
        Transform plane = game.Obj("_backgroundPlane").transform;
        // The start lies 585.8 from (0, 0, 100), that is sqrt(100² + 175² + 550²); after 2 s the
        // plane must be 100 units closer, compared to the nearest unit.
        Assert.Equal(new Vector3(100, 175, -450), plane.position);
        game.Run("wait 2");
        Assert.Equal(585.8 - 100, Vector3.Distance(plane.position, new Vector3(0, 0, 100)), 0);
        // By 14 s the plane faces the origin near y = 0 and hovers: no 0.02 s frame may move it
        // 0.1 or more.
        game.Run("wait 12");
        Vector3 toCamera = (Vector3.zero - plane.position).normalized;
        Assert.True(Vector3.Distance(plane.forward, toCamera) < 0.05f);
        Assert.InRange(plane.position.y, -2.5f, 2.5f);
        for (int frame = 0; frame < 100; frame++)
        {
            Vector3 last = plane.position;
            game.Run("wait 0.02");
            Assert.True(Vector3.Distance(last, plane.position) < 0.1f);
        }
        game.Run("call FlyInController StartExit", "wait 10");
        Assert.True(Vector3.Distance(new Vector3(-100, 150, 200), plane.position) < 1);
        // After Engine.Reset, SetCurrent through the static Instance must still work on a new
        // object without logging an error.
        Engine.Reset();
        FlyInController.Instance.SetCurrent(new GameObject("Loose"));
        Assert.DoesNotContain("Error", game.Run("wait 0.02"));
    }

    [Fact]
    public void J15_chimes_spawn_in_the_band_and_respawn_unless_collected()
    {
        using var game = new Game();
        // One frame spawns 20 chimes, each with |z| from 100 to 250 and y from -150 to 0.1.
        game.Run("wait 0.02");
        Chime[] chimes = Engine.Objects.Select(g => g.GetComponent<Chime>()).Where(c => c != null).ToArray();
        Assert.Equal(20, chimes.Length);
        foreach (Chime c in chimes)
        {
            Vector3 p = c.transform.position;
            Assert.InRange(System.Math.Abs(p.z), 100, 250);
            Assert.InRange(p.y, -150, 0.1f);
        }
        float x = chimes[0].transform.position.x;
        // A second on, chime 0 is visible, has drifted less than 10 in x and faces away from the
        // origin.
        game.Run("wait 1");
        Assert.True(chimes[0].GetComponent<Renderer>().material.color.a > 0);
        Assert.InRange(chimes[0].transform.position.x - x, -10, 10);
        Assert.True(Vector3.Distance(chimes[0].transform.position.normalized, chimes[0].transform.forward) < 0.01f);
        Chime collected = chimes[0], respawning = chimes[1];
        // Both are put at y = 500, far above a maxHeight of -1000, with a fast fade; within 2 s
        // only the unpressed one must come back below y = 10.
        foreach (Chime c in new[] { collected, respawning })
        {
            c.maxHeight = -1000;
            c.fadeSpeed = 100;
            c.transform.position = new Vector3(0, 500, 0);
        }
        collected.OnPressed();
        game.Run("wait 2");
        Assert.True(collected.transform.position.y > 500);
        Assert.True(respawning.transform.position.y < 10);
    }

    [Fact]
    public void J16_spinner_scanner_and_character_move()
    {
        using var game = new Game();
        game.Obj("Load_Circle").SetActive(true);
        // Half a second after StartTrail the scanner ring's local z angle must be 45 degrees, to
        // one decimal.
        game.Run("wait 5", "call FlowController StartTrail", "wait 0.5");
        Assert.Equal(45, game.Obj("_outerImg").transform.localEulerAngles.z, 1);
        game.Obj("Load_Circle").SetActive(true);
        game.Obj("_pnlSignUp").SetActive(true);
        game.Run("wait 0.5");
        Assert.Equal(50, game.Obj("Load_Circle").transform.localEulerAngles.z, 1);
        Assert.Equal(5 * Mathf.Sin(Time.time), game.Obj("CharController").transform.position.x, 2);
    }
}
