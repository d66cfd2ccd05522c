// The start: builds the game's scene and runs the commands given as arguments, printing after each
// one line of what a player would see.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        GameScene scene = GameScene.Build();
        foreach (string command in args)
            Console.WriteLine(command + ": " + Run(scene, command));
    }

    static string Run(GameScene scene, string command)
    {
        string[] part = command.Split(':');
        switch (part[0])
        {
            case "up": GameScene.Press(KeyCode.UpArrow); break;
            case "down": GameScene.Press(KeyCode.DownArrow); break;
            case "left": GameScene.Press(KeyCode.LeftArrow); break;
            case "right": GameScene.Press(KeyCode.RightArrow); break;
            case "wait" when part.Length == 2 && float.TryParse(part[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                GameScene.Wait(seconds);
                break;
            case "pref" when part.Length == 3:
                if (int.TryParse(part[2], out int number)) PlayerPrefs.SetInt(part[1], number);
                else PlayerPrefs.SetString(part[1], part[2]);
                break;
            case "enter" when part.Length == 3:
            case "exit" when part.Length == 3:
            {
                GameObject obj = GameObject.Find(part[1]);
                if (obj == null) return "unknown object " + part[1];
                GameObject other = GameScene.Thing(part[2], obj.transform.position);
                if (other == null) return "unknown object " + part[2];
                if (part[0] == "enter") GameScene.Enter(obj, other);
                else GameScene.Exit(obj, other);
                break;
            }
            case "click" when part.Length >= 3:
            {
                GameObject obj = GameObject.Find(part[1]);
                if (obj == null) return "unknown object " + part[1];
                if (!scene.Click(obj, part[2], part.Length > 3 ? part[3] : null)) return "button off | " + State(scene);
                break;
            }
            case "show" when part.Length == 2:
            {
                GameObject obj = Engine.Objects.FirstOrDefault(o => o.name == part[1]);
                if (obj == null) return "unknown object " + part[1];
                Transform t = obj.transform;
                return $"{obj.name} at {t.position} turned {t.eulerAngles} scale {t.localScale} {(obj.activeSelf ? "active" : "inactive")}";
            }
            default: return "unknown command " + command;
        }
        return State(scene);
    }

    static string Text(string name) => GameObject.Find(name)?.GetComponent<TextMeshProUGUI>().text;

    static string State(GameScene scene)
    {
        var move = scene.player.GetComponent<movement>();
        string line = $"player {scene.player.transform.position} | score {Text("ScoreText")} | coins {Text("CoinText")} | TotalCoins {PlayerPrefs.GetInt("TotalCoins")}" +
            $" | followers {move.followerCount} | {(GameObject.Find("KillScreen") != null ? "KILL SCREEN" : move.isAlive ? "alive" : "not moving")}";
        if (scene.gui.GetComponent<guiManager>().isScrollOnScreen)
            line += $" | shop coins {Text("coinText")} | {Text("productNameText")} | {Text("buyText")} | {Text("productDescrText")?.Replace("\n", " ")}" +
                $" | buy {(GameObject.Find("BuyButton").GetComponent<Button>().interactable ? "on" : "off")}";
        return line;
    }
}
