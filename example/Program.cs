// The start: it does the engine's part. It builds the scenes in code, loads Menu, then reads
// standard input a line at a time: "KEYS [FRAMES]", key names joined by + (or - for none) held
// for FRAMES frames, or "click", the dead panel's restart button. After each line it prints what
// a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene("Menu");
World.Step();
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    if (words[0] == "click")
    {
        if (Scenes.DeadPanel && Scenes.DeadPanel.activeInHierarchy) Scenes.Ui.RestartCurrentScene();
        World.Step();
    }
    else
    {
        Input.Hold(words[0] == "-" ? new KeyCode[0] : words[0].Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray());
        World.Step(words.Length > 1 ? int.Parse(words[1]) : 1);
    }
    Console.WriteLine(Status());
}

static string Status()
{
    static string F(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
    var scene = SceneManager.GetActiveScene().name;
    var parts = new List<string> { scene };
    if (scene == "Lore_Start")
        parts.Add($"car x {F(Scenes.Car.transform.position.x)} move {F(Scenes.CarAnim.GetFloat("move"))}");
    if (scene == "Game Test")
    {
        var player = Scenes.Player;
        parts.Add($"player {(Vector2)player.transform.position} {player.State} hp {F(Scenes.Hp.value)}"
            + $" stamina {F(Scenes.Stamina.value)} alcohol {F(Scenes.Alcohol.value)} torch {F(Scenes.Torch.pointLightOuterRadius)}");
        foreach (var enemy in Scenes.Enemies)
            parts.Add(!enemy ? "enemy gone" : !enemy.gameObject.activeInHierarchy ? "enemy hidden"
                : $"enemy {(Vector2)enemy.transform.position} {enemy.State} hp {F(enemy.hp)}");
        if (Scenes.Hands.gameObject.activeInHierarchy) parts.Add($"hands {(Vector2)Scenes.Hands.transform.position}");
    }
    parts.Add("shown: " + string.Join(",", Scenes.Screens.Where(s => s.activeInHierarchy).Select(s => s.name)));
    parts.Add("playing: " + string.Join(",", Scenes.Sounds.Where(s => s.isPlaying).Select(s => s.clip.name)));
    return string.Join(" | ", parts);
}
