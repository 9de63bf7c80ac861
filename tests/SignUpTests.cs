/*
 * Tests the sign-up form against a local AddContact server, the server's own field checks, and how
 * WebController reads a reply as a code and a text. SignUp types the three fields and presses
 * register; WithServer starts AddContact on a free port, points a new Game at it and runs past the
 * splash.
 */
using System.Net;
using Xunit;

public class SignUpTests
{
    static void SignUp(Game game, int id, string email)
    {
        // Only the id and email vary; 0.1 s is left for the request to return.
        game.Run("call FlowController ShowSignUpForm " + id, "type txtFirstName Ann", "type txtLastName Lee",
            "type txtEmail " + email, "call _pnlSignUp RegisterClicked", "wait 0.1");
    }

    static Game WithServer(out HttpListener server)
    {
        int port = Game.FreePort();
        server = AddContact.Start(port);
        var game = new Game(null, "http://127.0.0.1:" + port + "/fairies/AddContact.php");
        game.Run("wait 5");
        return game;
    }

    [Fact]
    public void J3_a_sign_up_reaches_the_server_saves_the_claim_and_shows_well_done()
    {
        using Game game = WithServer(out HttpListener server);
        SignUp(game, 0, "ann@example.org");
        server.Stop();
        // Success sets Already_Claimed and shows the Succes image, and a second later the
        // well-done panel replaces the form.
        Assert.True(PersistentData.getData.Already_Claimed);
        Assert.True(game.Get<UnityEngine.UI.Image>("Succes").color.a > 0);
        game.Run("wait 1");
        Assert.True(game.Shown("_pnlWellDone"));
        Assert.False(game.Shown("_pnlSignUp"));
        game.Run("call FlowController ShowForcedAquosition");
        Assert.False(game.Shown("_ForcedAqusition"));
        Assert.True(game.Shown("Animation0"));
    }

    [Fact]
    public void Id_1_goes_on_to_the_intro_and_failures_show_their_error()
    {
        using (Game game = WithServer(out HttpListener server))
        {
            // Id 1 goes straight on to the intro instead of the well-done panel.
            SignUp(game, 1, "ann@example.org");
            game.Run("wait 1");
            server.Stop();
            Assert.True(game.Shown("Animation0") && game.Shown("_pnlWelcome2"));
            Assert.False(game.Shown("_pnlWellDone"));
        }
        using (Game game = WithServer(out HttpListener server))
        {
            // A malformed email shows the field error with the button still there; the next, valid
            // try meets the server already stopped, so the server error shows and the spinner is
            // hidden.
            SignUp(game, 0, "ann.example.org");
            server.Stop();
            Assert.True(game.Shown("Field_Error"));
            Assert.False(game.Shown("Server_Error"));
            Assert.True(game.Shown("Signup_Nutton"));
            Assert.False(PersistentData.getData.Already_Claimed);
            SignUp(game, 0, "ann@example.org");
            Assert.True(game.Shown("Server_Error"));
            Assert.False(game.Shown("Load_Circle"));
        }
    }

    [Fact]
    public void The_server_checks_names_and_email()
    {
        // Answer takes first name, last name and email joined by '#'; a one-letter first name, an
        // empty last name and an email without a dot in its domain are rejected.
        Assert.Equal("0#Your name is too short", AddContact.Answer("A#Lee#ann@example.org"));
        Assert.Equal("0#Your last name is too short", AddContact.Answer("Ann##ann@example.org"));
        Assert.Equal("0#Invalid Email", AddContact.Answer("Ann#Lee#ann@example"));
        Assert.StartsWith("1#", AddContact.Answer("Ann#Lee#ann@example.org"));
    }

    [Fact]
    public void On_Exit_and_onClose_leave_the_form()
    {
        using Game game = WithServer(out HttpListener server);
        SignUp(game, 0, "ann@example.org");
        server.Stop();
        // Closing after success keeps the well-done panel away and makes the Succes image
        // transparent; On_Exit returns to the targeter.
        game.Run("call _pnlSignUp onClose", "wait 1");
        Assert.False(game.Shown("_pnlWellDone"));
        Assert.Equal(0, game.Get<UnityEngine.UI.Image>("Succes").color.a);
        game.Run("call _pnlSignUp On_Exit");
        Assert.True(game.Shown("_pnlTargeter"));
    }

    [Theory]
    [InlineData("1#Welcome", "Welcome", true)]
    [InlineData("0#No room", "No room", false)]
    [InlineData("Maintenance", "Maintenance", false)]
    [InlineData("1", "CORRUPT MESSAGE ERROR: Index was outside the bounds of the array.", false)]
    public void J4_web_replies_are_read_as_code_and_text(string reply, string text, bool success)
    {
        // Both replies without '#' fail: "Maintenance" comes back whole, while a lone "1" gives
        // the corrupt-message text with the array-index error.
        string url = Game.Replying(reply, out HttpListener server);
        using var game = new Game(null, url);
        string got = null;
        bool? ok = null;
        // The callback gets the text and the success flag; the 0.1 s wait lets the reply arrive.
        WebController.Instance.SendMessage("Ann#Lee#ann@example.org", (msg, s) => { got = msg; ok = s; });
        game.Run("wait 0.1");
        server.Stop();
        Assert.Equal(text, got);
        Assert.Equal(success, ok);
    }
}
