// The start: plays Unity's part for the game. It registers the scenes (Scenes.cs), starts scene 0 and runs
// the engine loop. `dotnet run --project host -- <user> <seconds>` goes through the menu as the player
// would (types the name, logs in, loads the newest save or starts a new game, confirms the panel that
// holds the game), runs the game for the given game time, goes on until the game's autosave has written
// the save, and ends. Saves are kept under Application.persistentDataPath ($ATI_DATA_PATH).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: dotnet run --project host -- <user> <seconds>");
            return 2;
        }
        GameManager GM = StartGame(args[0]);
        if (GM == null)
            return 1;
        Play(GM, float.Parse(args[1], CultureInfo.InvariantCulture));
        bool saved = RunUntilAutosave(GM, 600f);
        Console.WriteLine(saved ? "Saved to " + SaveFolder(GM.player.username) : "No autosave was written");
        return saved && Engine.Exceptions.Count == 0 ? 0 : 1;
    }

    // From scene 0 to a running game: the menu is driven as the player would drive it.
    public static GameManager StartGame(string user)
    {
        Engine.Reset();
        Scenes.menu = null;
        Scenes.gameManager = null;
        Scenes.Register();
        SceneManager.LoadScene(Scenes.Preload);

        // the menu shows the saves once it has the time
        for (int i = 0; i < 600 && (Scenes.menu == null || Scenes.menu.gameEpochTime <= 0); i++)
            Engine.Step();
        Menu menu = Scenes.menu;
        if (menu == null)
            return null;
        menu.usernameInput.text = user;
        menu.Login();
        SaveGameBox[] saves = menu.saveLoadPage.saveBoxContainer.GetComponentsInChildren<SaveGameBox>();
        if (saves.Length > 0)
            saves[0].LoadSavedGame();
        else
            menu.StartNewGame();

        for (int i = 0; i < 600 && (Scenes.gameManager == null || !Scenes.gameManager.gameHasBeenLoaded); i++)
            Engine.Step();
        GameManager GM = Scenes.gameManager;
        if (GM == null || !GM.gameHasBeenLoaded)
            return null;
        if (DataStorage.Save != null)
            GM.CloseOfflineProgress();
        ClosePlotBox(GM);
        return GM;
    }

    // Runs the game for the given game time; the player closes each story box that pauses it.
    public static void Play(GameManager GM, float seconds)
    {
        for (float t = 0; t < seconds && !Engine.HasQuit; t += 1f)
        {
            Engine.Run(Math.Min(1f, seconds - t));
            ClosePlotBox(GM);
        }
    }

    // Goes on until the game's own autosave has written a save file (at most maxSeconds of game time).
    public static bool RunUntilAutosave(GameManager GM, float maxSeconds)
    {
        string folder = SaveFolder(GM.player.username);
        DateTime before = LastSaveTime(folder);
        for (float t = 0; t < maxSeconds && !Engine.HasQuit; t += 1f)
        {
            Play(GM, 1f);
            if (LastSaveTime(folder) > before)
                return true;
        }
        return false;
    }

    public static string SaveFolder(string user)
    {
        return Path.Combine(Application.persistentDataPath, user);
    }

    static DateTime LastSaveTime(string folder)
    {
        if (!Directory.Exists(folder))
            return DateTime.MinValue;
        return Directory.GetFiles(folder, "ATI_save_*.sav").Select(File.GetLastWriteTimeUtc).DefaultIfEmpty(DateTime.MinValue).Max();
    }

    // The newest story box, if the game waits on it: its close button.
    static void ClosePlotBox(GameManager GM)
    {
        if (!GM.plotBoxOpen)
            return;
        PlotPanel[] boxes = GM.mainCanvas.GetComponentsInChildren<PlotPanel>();
        if (boxes.Length > 0)
            boxes[boxes.Length - 1].CloseBox();
    }
}
