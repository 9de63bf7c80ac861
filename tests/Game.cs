/*
 * Starts the player in a fresh scene for each test and keeps what it writes to the console. The
 * constructor resets the static engine and saved data, clears the microphone file, forces
 * landscape, picks or reuses a save folder, redirects Console.Out and only then starts the Player;
 * Dispose puts the console back. Run returns just the text logged during its own commands.
 * Parallel tests are off because all of this state is static.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The player's scene, started as the player starts it, in a save folder of its own; what it logs is kept.</summary>
public sealed class Game : IDisposable
{
    static readonly TextWriter stdout = Console.Out;
    readonly StringWriter log = new StringWriter();
    public readonly string SaveFolder;

    public Game(string saveFolder = null, string signUpAddress = "http://127.0.0.1:9/fairies/AddContact.php")
    {
        Engine.Reset();
        PersistentData.resetData();
        Microphone.file = null;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        SaveFolder = saveFolder ?? Directory.CreateTempSubdirectory().FullName;
        // Redirected before Player.Start so startup output, such as the unreadable-save warning,
        // lands in the log.
        Console.SetOut(log);
        Player.Start(SaveFolder, signUpAddress);
    }

    /// <summary>Runs the commands and returns what they logged.</summary>
    public string Run(params string[] commands)
    {
        // Log length before the commands, so only their output is returned.
        int from = log.GetStringBuilder().Length;
        foreach (string command in commands) Player.Run(command);
        return log.ToString().Substring(from);
    }

    /// <summary>
    /// First throws InvalidOperationException when no object has that name.
    /// </summary>
    public GameObject Obj(string name) => Engine.Objects.First(g => g.name == name);
    public T Get<T>(string name) => Obj(name).GetComponent<T>();
    public bool Shown(string name) => Obj(name).activeInHierarchy;
    public FlowController Flow => Get<FlowController>("FlowController");
    public Animator Animator(int n) => Get<Animator>("Animation" + n);
    public string Log => log.ToString();

    /// <summary>Past the splash, the marker seen and placed.</summary>
    public void Track(int marker) => Run("wait 5", "call FlowController StartTrail", "track " + marker, "wait 3.1");

    public void Dispose() => Console.SetOut(stdout);

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // Port 0 lets the system choose a free port, which is released again for the caller.
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>A server on 127.0.0.1 that answers every request with reply; its address.</summary>
    public static string Replying(string reply, out HttpListener listener)
    {
        string url = "http://127.0.0.1:" + FreePort() + "/";
        var server = listener = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        new Thread(() =>
        {
            try
            {
                // Answers every request with the reply in UTF-8; stopping the listener makes
                // GetContext throw, ending the loop, and the background thread never keeps the
                // process alive.
                while (true)
                {
                    HttpListenerContext c = server.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes(reply);
                    c.Response.OutputStream.Write(body, 0, body.Length);
                    c.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        return url;
    }
}
