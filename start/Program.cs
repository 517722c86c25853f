// The host's entry: builds the scene, then reads typed commands and prints the screen after each one.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads the command line, boots the scene, then loops: each non-blank input line is echoed, run,
/// and followed by a fresh screen dump, until "quit" or end of input.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        string cohort = "";
        string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Arena");
        // Flags are read in pairs: a recognised flag consumes the next argument as its value, an
        // unrecognised word is skipped alone, and a flag in the last position without a value is
        // ignored.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--cohort") cohort = args[++i];
            else if (args[i] == "--data") dataDir = args[++i];
        }
        // The data folder is created before Boot so the path handed to the engine exists; creating
        // it again when present does nothing.
        Directory.CreateDirectory(dataDir);

        SceneBuilder.Boot(dataDir, cohort);
        Console.Out.Write(SceneBuilder.Screen());

        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            // A null separator splits on any whitespace and empty entries are dropped, so a blank
            // or all-space line gives no words and is skipped without echo or screen.
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.Out.WriteLine("> " + line.Trim());
            string command = words[0].ToLowerInvariant();
            // "quit" leaves the loop before Run, so no screen is printed for it; OnApplicationQuit
            // is still broadcast below.
            if (command == "quit") break;
            // Run returns false for an unknown command or bad arguments; the help line is printed
            // and the screen still follows.
            if (!Run(command, words))
                Console.Out.WriteLine("? commands: tap NAME, stick X Y, wait S, pause, resume, quit");
            Console.Out.Write(SceneBuilder.Screen());
            Console.Out.Flush();
        }

        SceneBuilder.Quit();
        return 0;
    }

    static bool Run(string command, string[] words)
    {
        switch (command)
        {
            case "tap":
                if (words.Length < 2) return false;
                // The name is rejoined with single spaces, so "tap  No   Thanks" looks for a
                // button named "No Thanks".
                string name = string.Join(" ", words, 1, words.Length - 1);
                if (!SceneBuilder.Tap(name)) Console.Out.WriteLine("(no active button named " + name + ")");
                return true;
            case "stick":
                if (words.Length < 3 || !Number(words[1], out float x) || !Number(words[2], out float y)) return false;
                // Values are clamped into the stick's range, e.g. "stick 2 -0.5" holds (1, -0.5).
                SceneBuilder.Stick(Mathf.Clamp(x, -1f, 1f), Mathf.Clamp(y, -1f, 1f));
                return true;
            case "wait":
                // A negative time is rejected; zero is accepted and still runs one frame.
                if (words.Length < 2 || !Number(words[1], out float s) || s < 0) return false;
                SceneBuilder.Wait(s);
                return true;
            case "pause": SceneBuilder.Pause(); return true;
            case "resume": SceneBuilder.Resume(); return true;
            default: return false;
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse on any machine locale, while "0,5" fails.
    /// </summary>
    static bool Number(string text, out float value) =>
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
}
