// Runs the game: points it at the server stand-in (GAME_SERVER_ADDRESS, or one started here on 127.0.0.1),
// starts it and runs the frame loop until Ctrl+C (or --seconds N), then quits as the engine would.
using System;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        GameServer.Server server = null;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(GameHost.ServerSetting)))
        {
            server = new GameServer.Server();
            server.Start();
            Environment.SetEnvironmentVariable(GameHost.ServerSetting, server.Address);
        }
        Console.WriteLine("Game server: " + Environment.GetEnvironmentVariable(GameHost.ServerSetting));
        var stop = new CancellationTokenSource();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Cancel(); };
        int seconds = Array.IndexOf(args, "--seconds");
        if (seconds >= 0) stop.CancelAfter(TimeSpan.FromSeconds(double.Parse(args[seconds + 1])));
        GameHost.ColdStart();
        EngineLoop.RunRealtime(stop.Token);
        EngineLoop.Quit();
        for (int i = 0; i < 200 && WWW.Pending; i++) { Thread.Sleep(10); EngineLoop.Step(0.01f); }
        server?.Dispose();
    }
}
