// The start: builds scene 0 and reads commands from standard input, one a line, until its end:
//   wait S | hold S | press A|C|Space | click NAME [N] | pause | resume | screen
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Game.Boot();
        Engine.Step(); // the first frame runs as the scene opens, before any input
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "wait":
                    Game.Wait(Seconds(words));
                    break;
                case "hold":
                    Game.Hold(Seconds(words));
                    break;
                case "press":
                    if (words.Length > 1 && Enum.TryParse(words[1], true, out KeyCode key)) Game.Press(key);
                    else Console.WriteLine("press takes A, C or Space");
                    break;
                case "click":
                    if (words.Length > 2) Game.Click(words[1], int.Parse(words[2]));
                    else if (words.Length > 1) Game.Click(words[1]);
                    break;
                case "pause":
                    Game.Pause(true);
                    break;
                case "resume":
                    Game.Pause(false);
                    break;
                case "screen":
                    Console.Write(Game.Screen());
                    break;
                default:
                    Console.WriteLine("commands: wait S, hold S, press KEY, click NAME [N], pause, resume, screen");
                    break;
            }
        }
    }

    static float Seconds(string[] words)
    {
        return words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s) ? s : 1;
    }
}
