/*
 * Replays a time-stamped input script against the fight scene. It loads the scene as scene 0, then
 * runs frames until the last line's time has passed or the game quits. Before each frame it
 * applies every line that has come due, and after every 50th frame it prints a status line.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// O host: carrega a cena da luta e a joga, quadro a quadro, a partir de um arquivo de entradas
public static class Program
{
    public static void Main(string[] args) => Play(File.ReadAllLines(args[0]));

    // Cada linha: "<segundos> Horizontal <-1|0|1>", "<segundos> Jump", "<segundos> Mouse0 <x> <y>" ou "<segundos> Escape"
    public static void Play(params string[] lines)
    {
        // The invariant culture makes "0.5" parse, and the status times print with a dot, whatever
        // the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string[][] inputs = lines.Select(line => line.Split(' ')).ToArray();
        // The end is the first word of the last line, so lines must be in time order. With an end
        // of 1, frames run while time ≤ 1, that is frames 0 to 50, leaving time at 1.02.
        float end = float.Parse(inputs[^1][0]);
        Engine.scenes.Clear();
        Engine.scenes.Add(FightScene.Build);
        Engine.Begin();
        int next = 0;
        while (!Engine.quit && Engine.time <= end)
        {
            for (; next < inputs.Length && float.Parse(inputs[next][0]) <= Engine.time; next++)
            {
                string[] words = inputs[next];
                if (words[1] == "Horizontal")
                {
                    Input.axes["Horizontal"] = float.Parse(words[2]);
                    continue;
                }
                // A press lasts one frame, because Engine.Frame clears the set. An axis value
                // stays until another Horizontal line changes it.
                Input.pressed.Add(words[1]);
                if (words[1] == "Mouse0")
                {
                    Input.mousePosition = new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0);
                }
            }
            Engine.Frame();
            if (Engine.frame % Engine.framesPerSecond == 0)
            {
                Screen();
            }
        }
    }

    // O que uma tela mostraria, uma vez por segundo
    private static void Screen()
    {
        GameObject player = Find("Player"), boss = Find("Boss");
        Camera camera = Camera.main;
        string bossText = boss == null ? "morto" : $"{At(boss)} {boss.GetComponent<SpriteRenderer>().sprite.name}";
        Console.WriteLine($"[{Engine.time:0.00}] tela: jogador {At(player)}, boss {bossText}, câmera {At(camera.gameObject)} tamanho {camera.orthographicSize:0.00}, balas {Engine.Components<Bullet>().Count}, summoners {Engine.Components<Summoner>().Count}");
    }

    public static GameObject Find(string tag) => Engine.objects.Find(o => o.CompareTag(tag));

    private static string At(GameObject o) => $"({o.transform.position.x:0.00}, {o.transform.position.y:0.00})";
}
