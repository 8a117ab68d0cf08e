// Stands in for the LuviKunG toolkit's in-game debug console (LuviConsole): named commands run from a typed line.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class LuviConsole : MonoBehaviour
{
    class Command
    {
        public string name, description;
        public int argCount;
        public Action<string[]> action;
    }

    static LuviConsole instance;
    readonly Dictionary<string, Command> commands = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);

    // Made on first use and kept across scene loads, like the toolkit's console prefab.
    public static LuviConsole Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("LuviConsole");
                instance = go.AddComponent<LuviConsole>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    public void AddCommand(string name, string description, string key, int argCount, Action<string[]> action)
    {
        commands[key] = new Command { name = name, description = description, argCount = argCount, action = action };
    }

    public void Log(string message, string color = null, bool bold = false, bool italic = false)
    {
        Debug.Log("[Console] " + message);
    }

    public static bool IsIntOrLong(string text)
    {
        return long.TryParse(text, out _);
    }

    // Runs one typed line: the first word is the command key, the rest its arguments ("..." keeps spaces).
    // The action gets the key at [0] and the arguments after it.
    public void RunCommand(string line)
    {
        var cmd = Split(line);
        if (cmd.Count == 0) return;
        Command c;
        if (!commands.TryGetValue(cmd[0], out c))
        {
            Log("Unknown command: " + cmd[0], "#FF0000");
            return;
        }
        if (cmd.Count - 1 != c.argCount)
        {
            Log(c.name + " takes " + c.argCount + " argument(s). " + c.description, "#FF0000");
            return;
        }
        Log("> " + line.Trim());
        c.action(cmd.ToArray());
    }

    static List<string> Split(string line)
    {
        var parts = new List<string>();
        var word = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char ch in line ?? string.Empty)
        {
            if (ch == '"') { quoted = !quoted; any = true; }
            else if (char.IsWhiteSpace(ch) && !quoted)
            {
                if (any) parts.Add(word.ToString());
                word.Clear(); any = false;
            }
            else { word.Append(ch); any = true; }
        }
        if (any) parts.Add(word.ToString());
        return parts;
    }
}
