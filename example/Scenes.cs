// The scenes the game scripts load by name, built in code: objects by the names, tags and layers the
// scripts look up, plain inspector values, and named placeholders for the art.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        LayerMask.Names.Clear();
        LayerMask.Names["Default"] = 0;
        LayerMask.Names["Player"] = 8;
        LayerMask.Names["TrueBubble"] = 9;
        LayerMask.Names["Bubbles"] = 10;
        LayerMask.Names["PickupBubble"] = 12;
        Physics2D.IgnoreLayerCollision(8, 10);
        Host.Scenes["Logo"] = Logo;
        Host.Scenes["startScreen"] = StartScreen;
        Host.Scenes["LoadingScreenScene"] = LoadingScreen;
        Host.Scenes["CreditsScene"] = Credits;
    }

    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static GameObject Ui(string name, float y = 0, string tag = "Untagged")
    {
        var g = Make(name, 0, 0, tag);
        g.AddComponent<RectTransform>().localPosition = new Vector3(0, y, 0);
        return g;
    }

    static Text Label(string name, string text)
    {
        var label = Ui(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Button(string name, string tag, Action click, bool interactable = true)
    {
        var g = Ui(name, 0, tag);
        g.AddComponent<Image>().sprite = new Sprite("button");
        var button = g.AddComponent<Button>();
        button.onClick = click;
        button.interactable = interactable;
        return g;
    }

    /// <summary>The event system comes first, so that its Update runs before the scripts'.</summary>
    static EventSystem Events() => Make("EventSystem").AddComponent<EventSystem>();

    static GameController Controller()
    {
        var prefab = Host.Prefab("Data_Variables");
        var data = prefab.AddComponent<DateStorage_Script>();
        data.scoreTier1 = new[] { 5, 10, 15 };
        data.scoreTier2 = new[] { 10, 20, 30 };
        var controller = Make("GameController").AddComponent<GameController>();
        controller.dataVariablesPrefab = prefab;
        return controller;
    }

    static GameObject Picture(string name, string sprite, float x, float y, float alpha = 1)
    {
        var g = Make(name, x, y);
        var renderer = g.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(sprite);
        renderer.color = new Color(1, 1, 1, alpha);
        return g;
    }

    static void Logo()
    {
        var logo = Make("Logo").AddComponent<LogoBehavior>();
        logo.mainMenu = "startScreen";
        logo.mirerelLogo = Picture("Mirerel Logo", "mirerel logo", 0, 0, 0);
        logo.teamLogo = Picture("Team Logo", "team logo", 0, 0, 0);
    }

    static void StartScreen()
    {
        var events = Events();
        var game = Controller();
        Ui("Canvas - Main menu");
        events.firstSelectedGameObject = Button("Button - Play", "MainMenuButtons", () => game.switchMenu(1));
        Button("Button - Credits", "MainMenuButtons", () => game.load(3));
        Button("Button - Quit", "MainMenuButtons", () => game.load(100));
        Ui("Canvas - Level selection", 2000);
        Button("Button -tutorial", "LevelSelectButtons", () => game.load(0), false);
        Button("Button - Level 1", "LevelSelectButtons", () => game.load(1), false);
        Button("Button - Level 2", "LevelSelectButtons", () => game.load(2), false);
        Button("Button - Back", "LevelSelectButtons", () => game.switchMenu(2), false);
        Make("LoadingSceneObject").AddComponent<LoadingScene>();
    }

    static void LoadingScreen()
    {
        Label("LoadingText", "");
    }

    static void Credits()
    {
        var events = Events();
        var game = Controller();
        Label("Credits", "A 2D platformer bubble shooter");
        events.firstSelectedGameObject = Button("Button - Back", "Untagged", () => game.load(10));
    }
}
