/*
 * Walks through the splash, main menu, level selection, loading screen and credits using Play,
 * checking Host's scene name and quit flag, button interactability, the selected object and the
 * Data_Variables object that every controller scene shares. Each test starts again with Play.Start
 * or Play.ToMenu.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static float Alpha(string logo) => Play.Get<SpriteRenderer>(logo).color.a;
    static bool Interactable(string button) => Play.Get<Button>(button).interactable;
    static GameObject Selected => EventSystem.current.currentSelectedGameObject;

    [Fact]
    public void SplashFadesTheLogosInTurnThenLoadsTheMainMenu()
    {
        Play.Start();
        // After 210 frames the first logo is fully shown while the second is still at 0, so the
        // logos fade in turn.
        Play.Run("210");
        Assert.True(Alpha("Mirerel Logo") >= 1);
        Assert.Equal(0, Alpha("Team Logo"));
        Play.Run("250");
        Assert.True(Alpha("Mirerel Logo") <= 0);
        Play.Run("150");
        Assert.True(Alpha("Team Logo") >= 1);
        Play.Run("270");
        Assert.True(Alpha("Team Logo") <= 0);
        Assert.Equal("Logo", Host.SceneName);
        Play.Run("20");
        Assert.Equal("startScreen", Host.SceneName);
    }

    [Fact]
    public void AnyKeySkipsTheSplash()
    {
        Play.Start();
        // Any key during the splash loads startScreen at once.
        Play.Run("1 d");
        Assert.Equal("startScreen", Host.SceneName);
    }

    [Fact]
    public void PlayOpensTheLevelSelectionAndBackReturns()
    {
        Play.ToMenu();
        // Level buttons start non-interactable, so this click leaves the scene unchanged.
        Play.Run("click Button -tutorial");
        Assert.Equal("startScreen", Host.SceneName);
        Play.Run("click Button - Play");
        Assert.False(Interactable("Button - Play"));
        Assert.False(Interactable("Button - Quit"));
        Assert.True(Interactable("Button -tutorial"));
        Assert.True(Interactable("Button - Back"));
        Assert.Equal(0, Play.Get<RectTransform>("Canvas - Level selection").localPosition.y);
        Assert.Equal("Button -tutorial", Selected.name);
        // A mouse click over nothing keeps the keyboard selection.
        Play.Run("1", "1 mouse0");
        Assert.Equal("Button -tutorial", Selected.name);
        Play.Run("click Button - Back");
        Assert.True(Interactable("Button - Credits"));
        Assert.False(Interactable("Button - Level 2"));
        Assert.Equal(2000, Play.Get<RectTransform>("Canvas - Level selection").localPosition.y);
        Assert.Equal("Button - Play", Selected.name);
    }

    [Fact]
    public void ALevelLoadsThroughTheLoadingScreen()
    {
        Play.ToMenu();
        Play.Run("click Button - Play", "click Button - Level 1", "1");
        Assert.Equal("LoadingScreenScene", Host.SceneName);
        var texts = new List<string>();
        // Each distinct LoadingText value is collected, for at most 400 frames. The first value is
        // the initial empty text, hence texts[1] is "Loading..." and Skip(2) is used, and
        // Substring(10) drops the ten characters of "Loading..." to leave the percent, which must
        // never fall.
        for (int i = 0; i < 400 && Host.SceneName == "LoadingScreenScene"; i++)
        {
            var text = Play.Get<Text>("LoadingText").text;
            if (texts.LastOrDefault() != text) texts.Add(text);
            Play.Run("1");
        }
        Assert.Equal("MainLevel", Host.SceneName);
        Assert.Equal("Loading...", texts[1]);
        Assert.Equal("Loading...100%", texts.Last());
        var percents = texts.Skip(2).SkipLast(1).Select(t => int.Parse(t.Substring(10).TrimEnd('%'))).ToList();
        Assert.True(percents.Count > 3);
        Assert.Equal(percents.OrderBy(p => p), percents);
        Assert.True(Play.Data.gameStart);
    }

    [Fact]
    public void CreditsReturnToTheMainMenuAndQuitEnds()
    {
        Play.ToMenu();
        Play.Run("click Button - Credits", "12");
        Assert.Equal("CreditsScene", Host.SceneName);
        // Return presses the preselected Back button.
        Play.Run("1 return", "12");
        Assert.Equal("startScreen", Host.SceneName);
        Play.Run("click Button - Quit");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void DataVariablesIsMadeOnceKeptAndResetByLoad()
    {
        Play.ToMenu();
        var data = Play.Data;
        data.score = 7;
        data.bubbleCount = 3;
        Play.Run("click Button - Credits");
        // load clears score and bubbleCount at once, before the new scene arrives, and the same
        // data object survives the change.
        Assert.Equal(0, data.score);
        Assert.Equal(0, data.bubbleCount);
        Play.Run("12");
        Assert.Equal("CreditsScene", Host.SceneName);
        Assert.Same(data, Play.Data);
        Assert.Single(Object.FindObjectsOfType(typeof(GameObject)), g => g.name == "Data_Variables");
    }

    [Fact]
    public void AMistypedPointerCommandIsAnsweredWithTheUsage()
    {
        Play.Start();
        Play.Run("mouse abc 3");
        // A malformed pointer command prints the usage, which starts with "commands:".
        Assert.StartsWith("commands:", Play.Printed.Last());
    }

    [Fact]
    public void EscapeDoesNotPauseOutsideALevel()
    {
        Play.ToMenu();
        Play.Run("1 escape");
        // Escape on the main menu leaves the time scale at 1.
        Assert.Equal(1, Time.timeScale);
    }
}
