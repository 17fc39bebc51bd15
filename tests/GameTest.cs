using System;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, as Unity's player is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts a new run: fresh PlayerPrefs in a file of its own, no objects, time 0.
    /// </summary>
    public abstract class GameTest
    {
        // The ad server stand-in, started once: the ad hosts the scripts name are reached through it.
        protected static readonly AdServer Ads = new AdServer(0);

        // What the program printed since the test began.
        protected readonly StringWriter Output = new StringWriter();

        protected GameTest()
        {
            Console.SetOut(Output);
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + Ads.Port);
            Ads.Log.Clear();
            Host.Reset();
            Example.Scenes.Register();
        }

        // Loads the scene and runs its first frame, as the program starts.
        protected static void Start(string scene)
        {
            Host.LoadScene(scene);
            Host.Step();
        }

        // Runs the lines as typed and returns what they printed.
        protected string Run(params string[] lines)
        {
            int from = Output.GetStringBuilder().Length;
            foreach (string line in lines) Example.Commands.Run(line);
            return Output.ToString().Substring(from);
        }

        protected static T Get<T>(string name)
        {
            return GameObject.Find(name).GetComponent<T>();
        }

        // A new run of the program on the same PlayerPrefs file.
        protected static void Restart()
        {
            PlayerPrefs.Save();
            Host.Reset();
        }
    }
}
