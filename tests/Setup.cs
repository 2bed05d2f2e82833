// The test helpers every test file uses, one meaning a name (a test starts with GameHost.Setup, then drives the host with them):
//   Run(commands)   runs host commands in order, as a player types them; fails the test on an error the engine caught; returns what they printed.
//   Show(path)      what `show PATH` prints after "PATH: ", e.g. `active, text "Anna"` (it reaches hidden objects too; else "not found").
//   Shown(path)     the object at path is shown: `show` says "active" (active in the hierarchy).
//   Text(path)      the text of the UI Text at path.
//   Fill(path)      the fill amount of the UI Image at path.
//   Job(from, to, km, reward, hitched)  saves a taken CurtainSide job as JobList.GetJob leaves it, its trailer hitched or not.
global using static Helpers;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Helpers
{
    public static string Run(params string[] commands)
    {
        string output = string.Concat(commands.Select(GameHost.Run));
        Assert.DoesNotContain("error:", output);
        return output;
    }

    public static string Show(string path) { return Run("show " + path).Substring(path.Length + 2).TrimEnd(); }

    public static bool Shown(string path) { return Show(path).StartsWith("active"); }

    public static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

    public static float Fill(string path) { return GameObject.Find(path).GetComponent<Image>().fillAmount; }

    public static void Job(string from, string to, int km, float reward, bool hitched)
    {
        Prefs.Job.JobID = 1; Prefs.Job.Name = "CurtainSide"; Prefs.Job.From = from; Prefs.Job.To = to; Prefs.Job.Km = km; Prefs.Job.Reward = reward;
        Prefs.IsTrailerContacted = hitched;
    }
}
