// Drives the start as a player would: a fresh world with its own saved-values file, the device
// commands, and everything the start printed.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid():N}.txt");
    readonly StringWriter output = new StringWriter();

    /// <summary>news: the folder the news address is mapped onto, so that no test reaches the
    /// network.</summary>
    public Game(bool lite = false, string prefs = null, string news = null)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        // Without a news folder of its own, a game reads its news from one that is not there.
        Environment.SetEnvironmentVariable("WWW_MAP", "https://news.example=" + (news ?? Path.Combine(Path.GetTempPath(), "no-news-server")));
        if (prefs != null) File.WriteAllText(prefsFile, prefs.Replace(" = ", "\t").Replace("; ", "\n"));
        Engine.Out = output;
        Device.Start(lite);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(string commands)
    {
        int from = output.GetStringBuilder().Length;
        new Device().Run(new StringReader(commands.Replace("; ", "\n")));
        return output.ToString().Substring(from);
    }

    public string All => output.ToString();

    /// <summary>A returning player with sound and music on, who taps Play and waits for the level
    /// to finish loading.</summary>
    public static Game Level(string prefs = "", bool lite = false)
    {
        var game = new Game(lite, "string\tversion = 1.5.0; int\tplayed_before = 1; int\tsound_effects_on = 1; int\tmusic_on = 1" +
            (prefs == "" ? "" : "; " + prefs));
        game.Run("wait 1; tap PlayButton; wait 0.5");
        if (Engine.SceneName != "main_level") game.Run("tap Character1Button; wait 0.5");
        return game;
    }

    public static T Script<T>(string objectName) where T : class => GameObject.Find(objectName).GetComponent(typeof(T)) as T;

    public static _playerControl_Script Player => GameObject.FindWithTag("Player")?.GetComponent<_playerControl_Script>();
    public static _levelControl_Script LevelControl => Script<_levelControl_Script>("__LevelControl");

    /// <summary>Every announcement read so far by Listen, in order, each once.</summary>
    public readonly System.Collections.Generic.List<string> Announced = new System.Collections.Generic.List<string>();

    /// <summary>Reads the announcements on screen now, as a player watching each frame would.</summary>
    public void Listen()
    {
        foreach (var text in Engine.ActiveObjects().Where(g => g.name == "Announcement(Clone)").Select(g => g.GetComponent<GUIText>().text))
            if (!Announced.Contains(text)) Announced.Add(text);
    }

    /// <summary>The replacement news server's folder in the checkout.</summary>
    public static string NewsServer
    {
        get
        {
            var dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs", "news"))) dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "stubs", "news");
        }
    }

    public void Dispose()
    {
        Engine.Out = Console.Out;
        Environment.SetEnvironmentVariable("WWW_MAP", null);
        File.Delete(prefsFile);
    }
}
