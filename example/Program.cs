// The host: builds the level or the menu and plays it from standard input. Each line is a key pressed for one frame,
// optionally followed by the seconds to play after it, or just seconds to play; '#' starts a comment.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main(string[] args)
    {
        string which = args.Length == 1 ? args[0] : null;
        Scene scene = which == "level" ? new LevelScene() : which == "menu" ? new MenuScene() : null;
        if (scene == null)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- level|menu < input");
            return 2;
        }
        string line, opened = null, loaded = null;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                scene.Play(seconds);
            else
                scene.Press(words[0], words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0);
            if (Application.openedURL != opened)
                Console.WriteLine("Opened " + (opened = Application.openedURL));
            if (SceneManager.loadedScene != loaded)
                Console.WriteLine("Loaded scene " + (loaded = SceneManager.loadedScene));
            if (Application.quitRequested)
            {
                Console.WriteLine("Quit");
                return 0;
            }
            Console.WriteLine(scene.Status());
        }
        return 0;
    }
}
