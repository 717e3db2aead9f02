/*
 * Runs the app through Example.Host as a player would and returns everything written to the
 * console meanwhile. Start picks a data folder and boots the host. Run sends further commands to
 * the host that is already running. Capture swaps Console.Out for a StringWriter and puts it back
 * in a finally block, so a failing command still restores the console. Tests share this static
 * host, so parallel test runs are turned off for the assembly. PromoServer starts at most one
 * local python http.server and kills it when the test process exits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the host as a player would, on a fresh app with its own data folder.
/// </summary>
public static class Play
{
    /// <summary>
    /// Kept between calls: Start with fresh false reuses it, so saved state from the last run is
    /// loaded again.
    /// </summary>
    public static string DataPath;

    /// <summary>
    /// Starts the app anew (saved state kept unless fresh) and returns what the commands print.
    /// </summary>
    public static string Start(bool fresh = true, params string[] commands)
    {
        // A null path also gets a new folder, so a first Start with fresh false still has one.
        if (fresh || DataPath == null)
        {
            // Each fresh start gets its own folder under the temp directory, named by a GUID in
            // "N" form (32 hex digits, no hyphens).
            DataPath = Path.Combine(Path.GetTempPath(), "petgame-tests", Guid.NewGuid().ToString("N"));
        }
        // Resets the advertisement stub so every placement is ready and shows end Finished,
        // undoing any test's earlier changes.
        UnityEngine.Advertisements.Advertisement.NotReady.Clear();
        UnityEngine.Advertisements.Advertisement.Result = UnityEngine.Advertisements.ShowResult.Finished;
        return Capture(() => Host.Start(DataPath), commands);
    }

    public static string Run(params string[] commands)
    {
        return Capture(() => { }, commands);
    }

    static string Capture(Action first, string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // Host startup runs inside the capture, so its output is part of what Start returns.
            first();
            foreach (string command in commands)
            {
                Host.Execute(command);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static T Get<T>(string name) where T : class
    {
        return Host.Find(name).GetComponent<T>();
    }

    static Process server;

    /// <summary>
    /// Serves stubs/promo on 127.0.0.1:8000, as the README's promo server command does.
    /// </summary>
    public static void PromoServer()
    {
        // Does nothing if this process already started a server or if something else already
        // answers on port 8000.
        if (server != null || Listening())
        {
            return;
        }
        // Climbs four directories from the test build output to reach the stubs folder.
        string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/promo"));
        server = Process.Start(new ProcessStartInfo("python3", "-m http.server 8000 --bind 127.0.0.1 --directory " + root) { RedirectStandardError = true, RedirectStandardOutput = true });
        AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
        // Polls up to 100 times, 100 ms apart, which is about ten seconds. It returns even if the
        // server never answers.
        for (int i = 0; i < 100 && !Listening(); i++)
        {
            System.Threading.Thread.Sleep(100);
        }
    }

    static bool Listening()
    {
        try
        {
            // A successful connect counts as listening, and the client is disposed at once.
            using (TcpClient client = new TcpClient("127.0.0.1", 8000))
            {
                return true;
            }
        }
        catch (SocketException)
        {
            return false;
        }
    }
}
