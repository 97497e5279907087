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
        // Clearing first means that a second call to Register leaves only these five names, and
        // the numbers must agree with the raw layer 8 that Level gives the player.
        LayerMask.Names.Clear();
        LayerMask.Names["Default"] = 0;
        LayerMask.Names["Player"] = 8;
        LayerMask.Names["TrueBubble"] = 9;
        LayerMask.Names["Bubbles"] = 10;
        LayerMask.Names["PickupBubble"] = 12;
        // Player (8) and Bubbles (10) never collide, so the player's own shots, which ShotPrefab
        // puts on Bubbles, pass through the player, while resting map bubbles on TrueBubble (9)
        // still block it.
        Physics2D.IgnoreLayerCollision(8, 10);
        // Each scene name maps to the method that builds it, so the keys must match the strings
        // the scripts load, such as the "startScreen" given to LogoBehavior.
        Host.Scenes["Logo"] = Logo;
        Host.Scenes["startScreen"] = StartScreen;
        Host.Scenes["LoadingScreenScene"] = LoadingScreen;
        Host.Scenes["CreditsScene"] = Credits;
        Host.Scenes["Win_Screen"] = WinScreen;
        Host.Scenes["GameOver_Screen"] = GameOverScreen;
        // All three level names build the same layout from Level.
        foreach (var level in new[] { "TestingTutorialPlatform", "MainLevel", "MainLevel2" }) Host.Scenes[level] = Level;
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
        // UI objects are placed by the RectTransform's local y. The menus here are hidden by
        // parking their canvas at 1000 or 2000, and the tests see a menu shown by moving it to 0.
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
        // Each menu's buttons share one tag, and MenuTests see a menu switch enable or disable the
        // whole group at once.
        button.onClick = click;
        button.interactable = interactable;
        return g;
    }

    /// <summary>The event system comes first, so that its Update runs before the scripts'.</summary>
    static EventSystem Events() => Make("EventSystem").AddComponent<EventSystem>();

    static GameController Controller()
    {
        // Each scene builds a new prefab and controller, yet MenuTests find a single
        // Data_Variables object that keeps the same data across loads. Each tier array holds three
        // rising score thresholds.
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
        // Both logos sit at the origin and start at alpha 0, and only their alpha varies.
        // MenuTests see the first logo fade in and out before the second one does, and then
        // startScreen loads.
        logo.mirerelLogo = Picture("Mirerel Logo", "mirerel logo", 0, 0, 0);
        logo.teamLogo = Picture("Team Logo", "team logo", 0, 0, 0);
    }

    static void StartScreen()
    {
        var events = Events();
        var game = Controller();
        Ui("Canvas - Main menu");
        // Play starts selected for the keyboard. switchMenu(1) opens level selection and
        // switchMenu(2), on Back, returns. The load codes these scenes use are 0 to 2 for the
        // levels, 3 for credits, 10 for the main menu and 100 for quit.
        events.firstSelectedGameObject = Button("Button - Play", "MainMenuButtons", () => game.switchMenu(1));
        Button("Button - Credits", "MainMenuButtons", () => game.load(3));
        Button("Button - Quit", "MainMenuButtons", () => game.load(100));
        // Level selection waits at y 2000 with its buttons non-interactable, so a level button
        // clicked before Play does nothing.
        Ui("Canvas - Level selection", 2000);
        Button("Button -tutorial", "LevelSelectButtons", () => game.load(0), false);
        Button("Button - Level 1", "LevelSelectButtons", () => game.load(1), false);
        Button("Button - Level 2", "LevelSelectButtons", () => game.load(2), false);
        Button("Button - Back", "LevelSelectButtons", () => game.switchMenu(2), false);
        // MenuTests see a level button lead first to LoadingScreenScene and only then to the
        // level.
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
        // Back is preselected so that the Return key alone goes back to startScreen.
        events.firstSelectedGameObject = Button("Button - Back", "Untagged", () => game.load(10));
    }

    static BoxCollider2D Box(GameObject g, float width, float height, bool trigger = false)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static Rigidbody2D Body(GameObject g, float gravityScale = 1, RigidbodyConstraints2D constraints = RigidbodyConstraints2D.None)
    {
        var body = g.AddComponent<Rigidbody2D>();
        body.gravityScale = gravityScale;
        body.constraints = constraints;
        return body;
    }

    static GameObject Solid(string name, float x, float y, float width, float height, string tag = "Ground")
    {
        var g = Make(name, x, y, tag);
        Box(g, width, height);
        return g;
    }

    static BubbleBehavior_Script Bubble(GameObject g, string code, bool shot)
    {
        // The code names the placeholder sprite: "Blue_Bubble" becomes "blue bubble", and "Green
        // Bubble", which already has a space, becomes "green bubble".
        g.AddComponent<SpriteRenderer>().sprite = new Sprite(code.ToLowerInvariant().Replace('_', ' '));
        // Shots fly freely with no gravity. Map bubbles have both position axes frozen, so even
        // one that is given gravity stays where it is placed.
        Body(g, 0, shot ? RigidbodyConstraints2D.None : RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY);
        Box(g, 1, 1);
        // The trigger is 0.1 larger than the solid box on each side. Map bubbles one unit apart,
        // like those at x 3, 4 and 5, therefore overlap by 0.2 in their triggers while their solid
        // boxes only touch.
        Box(g, 1.2f, 1.2f, true);
        g.AddComponent<AudioSource>();
        var bubble = g.AddComponent<BubbleBehavior_Script>();
        bubble.BubbleCode = code;
        bubble.IsPlayerShot = shot;
        bubble.BubbleSpeed = 10;
        bubble.max_Speed = 8;
        // Only shots remove themselves. LevelTests find a shot still present after about 240
        // frames and gone 20 frames later.
        bubble.destruction = shot;
        bubble.destructiondelay = 5;
        bubble.m_PopClip = new AudioClip("pop");
        bubble.m_BouncyClip = new AudioClip("bounce");
        return bubble;
    }

    static GameObject ShotPrefab(string name, string code)
    {
        var g = Host.Prefab(name);
        g.tag = "Bubbles";
        // Setting these on the prefab means every clone the player fires starts tagged Bubbles,
        // and LevelTests see a shot that sticks retagged TrueBubbles.
        g.layer = LayerMask.NameToLayer("Bubbles");
        Bubble(g, code, true);
        return g;
    }

    static GameObject MapBubble(string name, string code, float x, float y)
    {
        var g = Make(name, x, y, "TrueBubbles");
        g.layer = LayerMask.NameToLayer("TrueBubble");
        Bubble(g, code, false);
        return g;
    }

    /// <summary>The one plain layout of the three levels: ground from x -10 to 20 with its top at 0,
    /// a wall at each end, the player at the left, resting bubbles above and to the right.</summary>
    static void Level()
    {
        var events = Events();
        var game = Controller();
        Solid("Ground", 5, -1, 30, 2);
        // The wall's box covers x 20 to 21 and y -2 to 12, and LevelTests bounce a shot off its
        // face at x 20.
        Solid("Wall Right", 20.5f, 5, 1, 14, "Wall");

        // At y 0.5 the bottom of the 1-unit box rests on the ground's top at 0.
        var player = Make("Player", 0, 0.5f, "Player");
        player.layer = 8;
        player.AddComponent<SpriteRenderer>().sprite = new Sprite("player");
        Body(player);
        Box(player, 1, 1);
        player.AddComponent<AudioSource>();
        player.AddComponent<Animator>();
        var script = player.AddComponent<Player_Script>();
        script.speed = 50;
        script.decceleration = 1;
        // LevelTests check that walking caps the x velocity at max_Velocity, 5, and that releasing
        // the key on the ground leaves exactly decceleration, 1, in the direction of travel.
        script.max_Velocity = 5;
        script.max_JumpForce = 10;
        script.jumpPower = 400;
        script.bubble1_Prefab = ShotPrefab("Blue Bubble", "Blue_Bubble");
        script.bubble2_Prefab = ShotPrefab("Red Bubble", "Red_Bubble");
        // These codes must match the map bubbles' codes exactly, space and underscore included. A
        // green shot fired at the blue row sticks without popping anything.
        script.bubble3_Prefab = ShotPrefab("Green Bubble", "Green Bubble");
        script.m_JumpClip = new AudioClip("jump");
        script.m_DoubleJumpClip = new AudioClip("double jump");
        script.m_MovementClip = new AudioClip("steps");
        player.AddComponent<AnimationController_Universial>();
        player.AddComponent<LineRenderer>();
        player.AddComponent<LineRender_Script>();

        var camera = Make("Main Camera", 0, 0, "MainCamera");
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<CameraLogic_Script>();
        // The camera starts at z 0. LevelTests find it at z -10 after one frame, and trailing the
        // player by 0.9 to 5 units when the player runs right.
        follow.Following_Object = player;
        follow.cameraMovementXLimit = 4;
        follow.cameraMovementYLimit = 3;
        follow.cameraSafeOffset = 1;
        follow.cameraTrasitionSpeed = 0.3f;
        follow.cameraSpeed = 5;

        MapBubble("(Map)Blue Bubble (1)", "Blue_Bubble", 3, 4);
        MapBubble("(Map)Blue Bubble (2)", "Blue_Bubble", 4, 4);
        MapBubble("(Map)Blue Bubble (3)", "Blue_Bubble", 5, 4);
        MapBubble("(Map)Green Bubble (1)", "Green Bubble", 4, 5);
        // The two red bubbles go to the door switch in LevelObjects and hang above the scale
        // trigger, which spans x 14.5 to 16.5.
        var red1 = MapBubble("(Map)Red Bubble (1)", "Red_Bubble", 15, 6);
        var red2 = MapBubble("(Map)Red Bubble (2)", "Red_Bubble", 16, 6);
        // Gravity 1 does not move this bubble while its position is frozen. LevelTests move it
        // next to the blue row so that it joins a chain late.
        MapBubble("(Map)Blue Bubble (124)", "Blue_Bubble", 15, 7).GetComponent<Rigidbody2D>().gravityScale = 1;
        MapBubble("(Map)Green Bubble (2)", "Green Bubble", 16, 7);
        LevelObjects(game, player, script, red1, red2);

        var hud = Ui("Canvas - HUD").AddComponent<HUDInteraction_Script>();
        hud.playerSlot = player;
        hud.slot1 = Ui("Bubble Slot 1");
        hud.slot2 = Ui("Bubble Slot 2");
        hud.slot3 = Ui("Bubble Slot 3");
        hud.slot4 = Ui("Bubble Slot 4");
        hud.slot5 = Ui("Bubble Slot 5");
        hud.savedBubbleSlot = Ui("Saved Bubble Slot");
        // Every slot needs an Image, because the HUD shows the sprites of the queued and saved
        // bubbles in them.
        foreach (var slot in new[] { hud.slot1, hud.slot2, hud.slot3, hud.slot4, hud.slot5, hud.savedBubbleSlot }) slot.AddComponent<Image>();
        hud.getBubbleCountText = Label("Bubble Count Text", "").gameObject;
        hud.getScoreText = Label("Score Text", "").gameObject;

        // The pause and help canvases wait at y 1000. Escape brings the pause menu to 0, and Help
        // brings the help menu there.
        Ui("Canvas - PauseMenu", 1000);
        Button("Button - Resume", "PauseMenuMainButtons", () => game.PauseFunction());
        Button("Button - Help", "PauseMenuMainButtons", () => hud.SwitchMenu_HUD(1));
        Button("Button - Main Menu", "PauseMenuMainButtons", () => game.load(10));
        Ui("Canvas - HelpMenu", 1000);
        Label("Help Text", "a d walk, w jump, mouse0 shoot, q e save, arrows look, escape pause");
        Button("Button - Help Back", "HelpMenuButtonsa", () => hud.SwitchMenu_HUD(0));
    }

    /// <summary>One of each level object, left of the player (hint, jelly, timed ledge, fan, crate, the
    /// pit past the ground's edge) and right of it (platform, the scale under the red bubbles, the door
    /// that popping the red bubbles opens, the goal).</summary>
    static void LevelObjects(GameController game, GameObject player, Player_Script script, GameObject red1, GameObject red2)
    {
        // Triggers the player walks through sit on the layer that the ground and aim rays skip.
        int passable = LayerMask.NameToLayer("PickupBubble");
        var hint = Make("Tutorial Trigger", -1.5f, 1);
        hint.layer = passable;
        hint.AddComponent<SpriteRenderer>().sprite = new Sprite("tutorial marker");
        Box(hint, 1, 2, true);
        var tutorial = hint.AddComponent<Tutorial_Script>();
        tutorial.tutorialSlot = Host.Prefab("Tutorial Hint");
        tutorial.tutorialSlot.AddComponent<SpriteRenderer>();
        tutorial.tutorialSprite = new Sprite("hint: a and d walk");
        tutorial.spawnPoint = new Vector3(-1.5f, 3, 0);
        tutorial.duration = 1;

        var jellyObject = Picture("Jelly", "jelly", -3, 0.5f);
        jellyObject.layer = passable;
        Box(jellyObject, 1, 1, true);
        var jelly = jellyObject.AddComponent<JellyUpBehavior_Script>();
        jelly.addScore = 10;
        jelly.enableRotation = true;
        jelly.rotationSpeed = 100;
        jelly.m_collectClip = new AudioClip("collect");

        var ledgeObject = Make("Timed Ledge", -4, 3);
        ledgeObject.AddComponent<SpriteRenderer>();
        Box(ledgeObject, 3, 0.5f);
        var ledge = ledgeObject.AddComponent<TimedLedge_Behavior>();
        // The ledge watches for the blue shot prefab, the same object that Player_Script fires as
        // bubble1.
        ledge.triggerObject = script.bubble1_Prefab;
        ledge.startTime = 3;
        ledge.time = 3;
        ledge.extendedTime = 4;
        ledge.whiteLight = new Sprite("white light");
        ledge.redLight = new Sprite("red light");
        ledge.BlueLight = new Sprite("blue light");
        ledge.GreenLight = new Sprite("green light");

        var fanObject = Picture("Fan", "fan", -7, 2);
        // The fan's 2 by 4 trigger centred at (-7, 2) spans y 0 to 4, from the ground up.
        Box(fanObject, 2, 4, true);
        fanObject.AddComponent<AudioSource>();
        var fan = fanObject.AddComponent<FanBehavior>();
        fan.player_GameObject = player;
        fan.player_Detection = true;
        fan.Y_Force = 0.5f;
        fan.m_Blow = new AudioClip("blow");

        var crate = Picture("Crate", "crate", -9, 8);
        Body(crate);
        Box(crate, 1, 1);
        crate.AddComponent<AudioSource>();
        crate.AddComponent<DropSound>().m_Thud = new AudioClip("thud");

        var pit = Make("Death Pit", -20, -5);
        // Centre -20 and width 20 put the pit at x -30 to -10, out from the ground's left edge,
        // with y -6 to -4, below the ground's top.
        Box(pit, 20, 2, true);
        pit.AddComponent<AudioSource>();
        var death = pit.AddComponent<DeathPit_Behaviour>();
        death.m_DeathClip = new AudioClip("death");
        death.velocityCheck = player.GetComponent<Rigidbody2D>();
        death.VelocityYmax = -2;

        var platformObject = Picture("Moving Platform", "platform", 9, 2.5f);
        // The body is kinematic, so gravity does not pull the platform down, and PlatformBehavior
        // gets limits of 7 and 12 on x.
        Body(platformObject).isKinematic = true;
        Box(platformObject, 3, 0.5f);
        var platform = platformObject.AddComponent<PlatformBehavior>();
        platform.Horizontal_Movement = true;
        platform.speedX = 2;
        platform.West_Limit = 7;
        platform.east_Limit = 12;

        var scale = Make("Weighed Ball", 15.5f, 0.5f);
        scale.layer = passable;
        Box(scale, 2, 1, true);
        var pan = Picture("Scale Opposite Pan", "pan", 17.5f, 4);
        Body(pan).isKinematic = true;
        Box(pan, 1, 0.5f);
        scale.AddComponent<WeighedBall>().opposite = pan.GetComponent<Rigidbody2D>();

        var door = Picture("Door", "door", 18.5f, 1.5f);
        // The door's box spans x 18.25 to 18.75 and y 0 to 3, in front of the goal at 19.5, and an
        // aim line fired level from the player ends on its left face.
        Box(door, 0.5f, 3);
        var activation = Make("Door Switch").AddComponent<Activation_Script>();
        activation.activationArray = new[] { red1, red2 };
        activation.objecToActive = door;

        var goal = Picture("Goal", "goal", 19.5f, 1);
        goal.layer = passable;
        Box(goal, 1, 2, true);
        goal.AddComponent<WinLogic_Script>().getPlayer = player;
    }

    static void WinScreen() => EndScreen("GetScoreText", "", "Button - Next", game => game.WinScreenSelection());
    static void GameOverScreen() => EndScreen("Game Over Text", "Game over", "Button - Retry", game => game.RetrySelection());

    static void EndScreen(string label, string text, string choice, Action<GameController> choose)
    {
        var events = Events();
        var game = Controller();
        Label(label, text);
        events.firstSelectedGameObject = Button(choice, "Untagged", () => choose(game));
        Button("Button - Main Menu", "Untagged", () => game.load(10));
    }
}
