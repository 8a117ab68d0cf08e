// The start: registers the game's two scenes and hands over to the stand-in player loop,
// which reads typed lines (see README) from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        EngineHost.Run(Console.In);
    }
}
