// Plays the engine's part for the game's start: builds the boot object (App with its
// SoundManager), runs frames until App has opened its first scene, and prints what App did.
// Its argument is the folder for saved data; run twice on one folder for a returning player.
using System;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;

if (args.Length > 0)
{
    Application.persistentDataPath = args[0];
}

Engine.Build(() =>
{
    var boot = new GameObject("App");
    var sound = boot.AddComponent<SoundManager>();
    boot.AddComponent<App>();
    foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
    {
        var source = new GameObject(field.Name).AddComponent<AudioSource>();
        source.transform.parent = boot.transform;
        field.SetValue(sound, source);
    }
});

while (SceneManager.GetActiveScene().name == "")
{
    Engine.Frame();
}

Console.WriteLine("Saved data: " + Application.persistentDataPath);
Console.WriteLine("Opened scene: " + SceneManager.GetActiveScene().name);
foreach (var set in SaveLoadManager.LevelSets)
{
    Console.WriteLine($"Level set {set.Number} {set.Theme}: {(set.IsUnlocked ? "unlocked" : "locked")}, levels {string.Join(" ", set.Levels.Select(l => l.Number + (l.IsUnlocked ? " open" : " locked")))}");
}
var tutorial = SaveLoadManager.TutorialLevelSet;
Console.WriteLine($"Tutorial: {tutorial.Levels.Count} level(s), words {string.Join(" ", tutorial.Levels.SelectMany(l => l.Words).Select(w => w.Correct))}");
var player = PlayerManager.PlayerInstance;
Console.WriteLine($"Player: {player.Hints} hints, play count {player.PlayCount}, sound {(player.IsSoundOn ? "on" : "off")}");
