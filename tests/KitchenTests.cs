// The kitchen and the cake.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks the kitchen and the cake game. Kitchen builds a CookController with nine ingredient
/// pictures, blacking out those the child's record lacks; the recipe or the bizcocho object opens
/// the cake only when egg, yogur, flour and sugar are all there. Cake builds an EggCookControl
/// whose six letter labels start as HUEVOS, with six letter options and six boxes. Word, Hidden and
/// Option read its state so a test can spell each word by clicking the right letters.
/// </summary>
public class KitchenTests : World
{
    CookController kitchen;

    CookController Kitchen()
    {
        kitchen = Make<CookController>();
        kitchen.ingredient = Enumerable.Range(0, 9).Select(i => Picture("ingredient" + i)).ToArray();
        kitchen.black = Picture("black");
        Host.Settle();
        return kitchen;
    }

    void ChooseCake()
    {
        var cake = Obj("bizcocho");
        cake.AddComponent<ChooseCook>().cc = kitchen;
        cake.SendMessage("OnMouseDown");
    }

    [Fact]
    public void WithEveryIngredientTheCakeOpens()
    {
        Child(u => { u.egg = 1; u.yogur = 2; u.flour = 1; u.sugar = 1; u.meat = 3; });
        Kitchen();
        var black = kitchen.ingredient.Select(i => i.GetComponent<Image>().color.r == 0).ToArray();
        // Indices 4, 5, 6 and 8 are egg, yogur, flour and sugar, as the theory below shows, and
        // all are in colour here; a black picture has a red channel of 0.
        Assert.Equal(new[] { true, false, true, true, false, false, false, true, false }, black);
        Assert.False(kitchen.black.activeSelf);

        kitchen.ClickReceta();
        Assert.Equal("DifficultChoose", Scene);
        // The recipe opens the difficulty menu with CookCake as the game.
        Assert.Equal("CookCake", PlayerPrefs.GetString("actualGame"));

        // A new kitchen is built for the bizcocho path, since the recipe has moved the scene.
        Kitchen();
        ChooseCake();
        Assert.Equal("CookCake", Scene);
    }

    [Theory]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(8)]
    public void AMissingIngredientKeepsTheCakeClosed(int missing)
    {
        Child(u => { u.egg = missing == 4 ? 0 : 1; u.yogur = missing == 5 ? 0 : 1; u.flour = missing == 6 ? 0 : 1; u.sugar = missing == 8 ? 0 : 1; });
        Kitchen();
        kitchen.ClickReceta();
        ChooseCake();
        // With one ingredient missing, neither call changes the scene.
        Assert.Equal("Main", Scene);

        var exit = Obj("exit");
        exit.AddComponent<ChooseCook>().cc = kitchen;
        exit.SendMessage("OnMouseDown");
        Assert.Equal("House", Scene);
    }

    [Fact]
    public void AnUnknownChildGoesBackToTheHouse()
    {
        PlayerPrefs.SetString("username", NewName("nadie"));
        Kitchen();
        // A username with no record sends the kitchen back to House.
        Assert.Equal("House", Scene);
    }

    EggCookControl cake;

    EggCookControl Cake()
    {
        cake = Make<EggCookControl>();
        // Each label holds one letter of HUEVOS; later words reuse these six labels.
        cake.letters = "HUEVOS".Select((c, i) => { var l = Label("letter" + i); l.GetComponent<Text>().text = c.ToString(); return l; }).ToList();
        cake.options = Enumerable.Range(0, 6).Select(i => Make<LetterClick>("option" + i)).Select(o => { o.ec = cake; o.gameObject.AddComponent<Text>(); return o.gameObject; }).ToList();
        cake.boxes = Enumerable.Range(0, 6).Select(i => Picture("box" + i)).ToArray();
        cake.box = new Sprite { name = "box" }; cake.selecBox = new Sprite { name = "selected" };
        cake.mezcla = new Sprite(); cake.yogur = new Sprite(); cake.azucar = new Sprite(); cake.harina = new Sprite();
        cake.horno = new Sprite(); cake.bizcocho = new Sprite();
        cake.food = Picture("food"); cake.bol = Picture("bol"); cake.enhorno = Picture("enhorno");
        cake.final = Sound(); cake.magic = Label("magic"); cake.exit = Obj("exit"); cake.black = Picture("black"); cake.ok = Obj("ok");
        Host.Settle();
        return cake;
    }

    /// <summary>
    /// Only active labels count, so five-letter YOGUR reads from five.
    /// </summary>
    string Word => string.Concat(cake.letters.Where(l => l.activeSelf).Select(l => TextOf(l)));
    /// <summary>
    /// A blank to fill is an active label whose Text is switched off.
    /// </summary>
    int Hidden => cake.letters.Count(l => l.activeSelf && !l.GetComponent<Text>().enabled);
    /// <summary>
    /// Option picks the first option that is, or is not, the letter wanted next, skipping empty
    /// options.
    /// </summary>
    LetterClick Option(bool right) => cake.options.Select(o => o.GetComponent<LetterClick>())
        .First(o => (o.GetComponent<Text>().text == cake.GetActualLetter()) == right && o.GetComponent<Text>().text != "");

    // Timed: the games played are not counted, and no best time is stored yet (0).
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SpellingEachWordBakesTheCakeAndSaves(bool timed)
    {
        string child = Child(u => { u.egg = 2; u.yogur = 1; u.flour = 1; u.sugar = 1; if (timed) { u.n4 = 0; u.t_coc = 0; } });
        Cake();
        var words = new System.Collections.Generic.List<string>();
        for (int word = 0; word < 4; word++)
        {
            words.Add(Word);
            // On easy, three letters of each word are blank, and every option is a letter of that
            // word.
            Assert.Equal(3, Hidden);
            Assert.All(cake.options, o => Assert.Contains(TextOf(o), Word));
            for (int letter = 0; letter < 3; letter++) Option(true).ClickLetter();
        }
        Assert.Equal(new[] { "HUEVOS", "YOGUR", "HARINA", "AZUCAR" }, words);
        Assert.True(cake.enhorno.activeSelf);
        // The oven shows after the last word; the result is saved after 2 seconds and Host.Settle.
        Host.Wait(2);
        Host.Settle();

        var record = Record(child);
        // One of each ingredient is used: egg goes from 2 to 1 and the rest to 0, and comida is
        // set to bizcocho for the house.
        Assert.Equal((1, 0, 0, 0), (record.egg, record.yogur, record.flour, record.sugar));
        // Untimed and timed differ as in the animal test: n_coc 1 with t_coc 999999, or n_coc 0
        // with a time above 0.
        Assert.Equal((timed ? 0 : 1, 0, 1), (record.n_coc, record.coc_diff, record.score));
        Assert.True(timed ? record.t_coc > 0 : record.t_coc == 999999);
        Assert.Equal("bizcocho", PlayerPrefs.GetString("comida"));
        Assert.True(cake.final.activeSelf && cake.ok.activeSelf);
        Assert.False(cake.exit.activeSelf);
        Assert.Equal("1", TextOf(cake.magic));
    }

    [Fact]
    public void AWrongLetterRevealsNothing()
    {
        Child();
        Cake();
        string actual = cake.GetActualLetter();
        var highlighted = cake.boxes.Single(b => b.GetComponent<Image>().sprite == cake.selecBox);
        Option(false).ClickLetter();
        Assert.Equal(3, Hidden);
        Assert.Equal(actual, cake.GetActualLetter());
        // A wrong letter keeps the blanks, the wanted letter and the highlighted box.
        Assert.Same(cake.selecBox, highlighted.GetComponent<Image>().sprite);

        Option(true).ClickLetter();
        Assert.Equal(2, Hidden);
    }

    [Fact]
    public void OnHardEveryLetterIsHidden()
    {
        Child(u => { u.n4 = 1; u.n_coc = 2; });
        Cake();
        // n_coc 2 is hard: all six letters of HUEVOS are blank.
        Assert.Equal(6, Hidden);
    }
}
