// The house, and the game intro and menus.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>
/// Checks the house and the menus around a game. House loads the House scene, builds a
/// HomeController through Home and places the spots and comida objects where the animation is
/// expected. Click stands for a mouse click on a named object by adding a SelectGame linked to the
/// house and sending OnMouseDown. The chosen game travels through PlayerPrefs: the house writes
/// actualGame, and PlayVideo, ChooseDiff, ClickDifficult and OrderType read it or write it and
/// gameDiff on the way into a game.
/// </summary>
public class HouseTests : World
{
    HomeController home;

    HomeController House()
    {
        SceneManager.LoadScene("House");
        home = Home();
        // Positions are set before Host.Settle so they are in place when the house places its
        // animation.
        home.spots.transform.position = new Vector3(40, 50, 0);
        home.comida.transform.position = new Vector3(10, 20, 0);
        Host.Settle();
        return home;
    }

    void Click(string name)
    {
        // The object's name is what decides the game, as the rows of EachGameOpensItsScene show.
        var go = Obj(name);
        go.AddComponent<SelectGame>().hc = home;
        go.SendMessage("OnMouseDown");
    }

    [Fact]
    public void TheHouseShowsTheRecordAndOpensTheUnlockedGames()
    {
        Child(u => { u.score = 7; u.shelf = true; u.paperbin = true; u.toys = true; u.haircolor_r = 0.5f; u.haircolor_g = 0.4f; u.haircolor_b = 0.3f; u.skincolor_r = 0.2f; u.skincolor_g = 0.2f; u.skincolor_b = 0.2f; });
        PlayerPrefs.SetString("gameCompleted", "memory");
        House();

        Assert.Equal("7", TextOf(home.score));
        // With shelf, paperbin and toys set, GetGame reports these four flags, and gameCompleted
        // memory gives index 1.
        Assert.Equal(new[] { true, true, false, true }, home.GetGame());
        Assert.Equal(1, home.GetIndex());
        Assert.Equal((0.5f, 0.4f, 0.3f), (home.hair.GetComponent<Image>().color.r, home.hair.GetComponent<Image>().color.g, home.hair.GetComponent<Image>().color.b));
        Assert.Equal(0.2f, home.avatar.GetComponent<Image>().color.r);
        Assert.False(home.black.activeSelf);
        Assert.True(home.anim.activeSelf);
        Assert.Equal(home.spots.transform.position, home.anim.transform.position);
        // The completed game's animation plays at the spots object, and gameCompleted is cleared
        // so it does not play again; after 1.6 seconds it is hidden.
        Assert.Equal("", PlayerPrefs.GetString("gameCompleted"));
        Host.Wait(1.6f);
        Assert.False(home.anim.activeSelf);

        Click("escoba");
        // Without broom the scene stays at House, yet actualGame is still set to Memory.
        Assert.Equal("House", Scene);
        Assert.Equal("Memory", PlayerPrefs.GetString("actualGame"));
        Click("herramientas");
        Assert.Equal("DifficultChoose", Scene);
        // herramientas opens the difficulty menu for the puzzle, with puzzleObject 1.
        Assert.Equal(1, PlayerPrefs.GetInt("puzzleObject"));
        Assert.Equal("Puzzle", PlayerPrefs.GetString("actualGame"));
    }

    [Fact]
    public void RedHairAndSkinWithAFullChannelAreShown()
    {
        Child(u => { u.hair = "pelo_2"; u.haircolor_r = 1; u.haircolor_g = 0; u.haircolor_b = 0; u.skincolor_g = 0.8f; u.skincolor_b = 0.6f; });
        House();
        // A hair colour of 1, 0, 0 shows as pure red.
        Assert.Equal(Color.red, home.hair.GetComponent<Image>().color);
        Assert.Equal(new Color(1, 0.8f, 0.6f, 1), home.avatar.GetComponent<Image>().color);
    }

    [Fact]
    public void AnUnknownChildGoesBackToMain()
    {
        PlayerPrefs.SetString("username", NewName("nadie"));
        House();
        // A username with no record sends the house back to Main.
        Assert.Equal("Main", Scene);
    }

    [Theory]
    [InlineData("puerta", 0, "DifficultChoose", "Shopping")]
    [InlineData("nevera", 1, "CookChoose", "")]
    [InlineData("gato", 5, "DifficultChoose", "Animals")]
    [InlineData("papelera", 6, "DifficultChoose", "SampleScene")]
    [InlineData("juguetes", 4, "OrderType", "")]
    [InlineData("avatar", 7, "Avatar", "")]
    [InlineData("escoba", 3, "DifficultChoose", "Memory")]
    public void EachGameOpensItsScene(string clicked, int button, string scene, string game)
    {
        Child(u => { u.paperbin = true; u.toys = true; u.broom = true; });
        House();
        Click(clicked);
        Assert.Equal((scene, game), (Scene, PlayerPrefs.GetString("actualGame")));

        // nevera, juguetes and avatar write no actualGame, so it is cleared between the two halves
        // to see what the button itself writes.
        PlayerPrefs.SetString("actualGame", "");
        House();
        home.ClickGame(button);
        Assert.Equal((scene, game), (Scene, PlayerPrefs.GetString("actualGame")));
    }

    [Fact]
    public void LockedGamesOpenNothingAndExitQuits()
    {
        Child();
        House();
        foreach (var name in new[] { "herramientas", "escoba", "juguetes", "papelera" }) Click(name);
        // With no unlock flags set, these objects and buttons open nothing.
        foreach (var button in new[] { 2, 3, 4, 6 }) home.ClickGame(button);
        Assert.Equal("House", Scene);
        Assert.False(Application.quitRequested);

        Click("exit");
        // The exit object asks to quit; ClickGame(8) does the same on a fresh house.
        Assert.True(Application.quitRequested);
        Application.Quit();
        Host.Reset();
        Child();
        House().ClickGame(8);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheCakeJustMadeIsShownOnce()
    {
        Child();
        PlayerPrefs.SetString("comida", "bizcocho");
        PlayerPrefs.SetString("nevera", "1");
        House();
        // bizcocho with nevera 1 plays the animation at the comida object and clears both keys, so
        // the cake is shown once.
        Assert.True(home.anim.activeSelf);
        Assert.Equal(home.comida.transform.position, home.anim.transform.position);
        Assert.Equal("", PlayerPrefs.GetString("comida"));
        Assert.Equal("", PlayerPrefs.GetString("nevera"));
    }

    [Fact]
    public void TheIntroShowsTheTitleAndTheMenusOpenTheGame()
    {
        PlayerPrefs.SetString("actualGame", "SortColor");
        var video = Make<PlayVideo>();
        video.rawimage = Make<RawImage>();
        video.title = Make<Text>();
        // Nine clips are given; SortColor picks clip6 and the title ORDENAR.
        video.videoToPlay = Enumerable.Range(0, 9).Select(i => new VideoClip { name = "clip" + i }).ToArray();
        Host.Frame();
        // VideoPlayer.Prepare sets isPrepared and a texture straight away, which is what lets the
        // raw image hold a texture after two frames.
        Host.Frame();
        Assert.Equal("ORDENAR", video.title.text);
        var player = video.GetComponent<VideoPlayer>();
        Assert.Equal("clip6", player.clip.name);
        Assert.True(player.isPlaying);
        Assert.NotNull(video.rawimage.texture);
        video.ClickContinue();
        Assert.Equal("SortColor", Scene);

        var choose = Make<ChooseDiff>();
        choose.text = Make<TextMesh>().gameObject;
        choose.hard = Obj("hard");
        Host.Frame();
        Assert.Equal("ORDENAR", choose.text.GetComponent<TextMesh>().text);
        // For SortColor the hard button is hidden.
        Assert.False(choose.hard.activeSelf);

        foreach (var (button, diff) in new[] { ("easy", 0), ("medium", 1), ("hard", 2) })
        {
            var go = Obj(button);
            go.AddComponent<ClickDifficult>().cd = choose;
            go.SendMessage("OnMouseDown");
            // Each button stores its difficulty, 0 to 2, and opens the game named in actualGame.
            Assert.Equal(("SortColor", diff), (Scene, PlayerPrefs.GetInt("gameDiff")));
        }
        var back = Obj("back");
        back.AddComponent<ClickDifficult>().cd = choose;
        back.SendMessage("OnMouseDown");
        // back returns to House.
        Assert.Equal("House", Scene);
    }

    [Theory]
    [InlineData("Shopping", "DE COMPRAS", false)]
    [InlineData("Puzzle", "PUZZLE", true)]
    [InlineData("SampleScene", "RECICLAR", true)]
    public void HardIsHiddenOnlyForSortingAndShopping(string game, string title, bool hardShown)
    {
        PlayerPrefs.SetString("actualGame", game);
        var video = Make<PlayVideo>();
        video.rawimage = Make<RawImage>();
        video.title = Make<Text>();
        // Null clips are enough here, as only the title and the hard button are checked.
        video.videoToPlay = new VideoClip[9];
        Host.Frame();
        var choose = Make<ChooseDiff>();
        choose.text = Make<TextMesh>().gameObject;
        choose.hard = Obj("hard");
        Host.Frame();
        Assert.Equal(title, choose.text.GetComponent<TextMesh>().text);
        Assert.Equal(hardShown, choose.hard.activeSelf);
        Assert.Equal(game, choose.getGame());
    }

    [Fact]
    public void TheSortingMenuPicksAGameAndQuitReturnsHome()
    {
        // Buttons 0, 1 and 2 store SortColor, SortSize and SortSerie and open DifficultChoose.
        var menu = Make<OrderType>();
        foreach (var (button, game) in new[] { (0, "SortColor"), (1, "SortSize"), (2, "SortSerie") })
        {
            menu.ClickPlay(button);
            Assert.Equal(("DifficultChoose", game), (Scene, PlayerPrefs.GetString("actualGame")));
        }
        menu = Make<OrderType>();
        menu.ClickExit();
        Assert.Equal("House", Scene);
        // Avatar is loaded first so ClickQuit's return to House is visible.
        SceneManager.LoadScene("Avatar");
        Make<ClickQuit>().gameObject.SendMessage("OnMouseDown");
        Assert.Equal("House", Scene);
    }
}
