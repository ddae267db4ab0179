using System;
using System.Collections.Generic;
using System.IO;
using SYSAZA.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh scene of the example with its own save folder, through the example's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected string folder = Path.Combine(Path.GetTempPath(), "knife-" + Guid.NewGuid());
    protected Host host;

    protected GameTest()
    {
        host = new Host(folder);
    }

    protected Scene scene { get { return host.scene; } }

    /// <summary>Runs the commands; returns all they printed.</summary>
    protected string Play(params string[] commands)
    {
        string log = "";
        foreach (string command in commands)
            log += host.Run(command);
        return log;
    }

    protected static string[] Throws(int count, string last = "circle")
    {
        List<string> commands = new List<string>();
        for (int i = 0; i < count; i++)
        {
            commands.Add("tap");
            commands.Add("hit " + (i == count - 1 ? last : "circle"));
        }
        return commands.ToArray();
    }

    /// <summary>The named level comes first in the run.</summary>
    protected void LevelFirst(string name)
    {
        foreach (DataLevel level in scene.knifeControl.listLevels.ToArray())
        {
            if (level.name == name)
            {
                scene.knifeControl.listLevels.Remove(level);
                scene.knifeControl.listLevels.Insert(0, level);
            }
        }
    }

    /// <summary>Plays on to stage 4 with key H, the stage window's delay cut short.</summary>
    protected string ToStageFour()
    {
        foreach (WindowControl window in scene.coreMainMenu.listPrefabWindow)
        {
            if (window is NextLevelUI nextLevel)
                nextLevel.timeDelay = 0.2f;
        }
        return Play("click Play", "key H", "wait 0.5", "key H", "wait 0.5", "key H", "wait 0.5");
    }

    public void Dispose()
    {
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
    }
}
