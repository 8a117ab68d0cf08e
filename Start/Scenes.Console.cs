// The typed line `console <command line>` runs a command of the game's debug console (LuviConsole).
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterConsole()
    {
        EngineHost.Commands["console"] = line => LuviConsole.Instance.RunCommand(line);
    }
}
