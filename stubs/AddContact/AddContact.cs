// Stand-in for the game's sign-up server, AddContact.php (not rebuilt). It listens on 127.0.0.1,
// takes a POST whose form field u_msg is first#last#email, and answers as WebController reads it:
// "1#text" when it adds the contact, "0#text" with the reason when it does not.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public static class AddContact
{
    public static int Main(string[] args)
    {
        string port = Environment.GetEnvironmentVariable("ADDCONTACT_PORT") is string p && p != "" ? p : "5080";
        Start(int.Parse(port));
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    /// <summary>Listens at http://127.0.0.1:port/fairies/AddContact.php until the listener is stopped.</summary>
    public static HttpListener Start(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/fairies/");
        listener.Start();
        Console.WriteLine("AddContact stand-in listening on http://127.0.0.1:" + port + "/fairies/AddContact.php");
        new Thread(() => Serve(listener)) { IsBackground = true }.Start();
        return listener;
    }

    static void Serve(HttpListener listener)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            byte[] reply = Encoding.UTF8.GetBytes(Answer(HttpUtility.ParseQueryString(body)["u_msg"] ?? ""));
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }

    /// <summary>A name needs two letters or more; an email needs an @ with a dot after it.</summary>
    public static string Answer(string message)
    {
        string[] field = (message + "##").Split('#');
        string first = field[0].Trim(), last = field[1].Trim(), email = field[2].Trim();
        int at = email.IndexOf('@');
        if (first.Length < 2) return "0#Your name is too short";
        if (last.Length < 2) return "0#Your last name is too short";
        if (at < 0 || email.IndexOf('.', at) < 0) return "0#Invalid Email";
        Console.WriteLine("Added contact: " + first + " " + last + " <" + email + ">");
        return "1#Thank you " + first + ", you are signed up";
    }
}
