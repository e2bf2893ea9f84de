// Shopping, and paying for what was bought.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Covers the shop, where items are dragged into a cart, and the till, where coins pay for each
/// article.
/// </summary>
public class ShopTests : World
{
    /// <summary>
    /// The shelf order is also the sprite order for shop and till, so sprite index 0 is "meat" and
    /// item i stands at x = 100 * i.
    /// </summary>
    static readonly string[] Shelf = { "meat", "chocolate", "orange", "water", "egg", "bread", "cheese", "lettuce", "flour" };

    ShopGeneral shop;
    GameObject cart;

    /// <summary>
    /// Three list pictures with their crosses and nine shelf items, each item wired to the cart at
    /// (500, 300) and to the shop.
    /// </summary>
    ShopGeneral Shop()
    {
        shop = Make<ShopGeneral>();
        shop.products = Enumerable.Range(0, 3).Select(i => Picture("product" + i)).ToArray();
        shop.crosses = Enumerable.Range(0, 3).Select(i => Obj("cross" + i)).ToArray();
        shop.sprites = Shelf.Select(s => new Sprite { name = s }).ToArray();
        shop.pay = Obj("pay"); shop.list = Obj("list"); shop.score = Label("score"); shop.exit = Obj("exit");
        shop.final = Sound(); shop.ok = Obj("ok"); shop.black = Picture("black");
        shop.correct = Make<AudioSource>("correct"); shop.wrong = Make<AudioSource>("wrong");
        cart = Obj("cart");
        cart.transform.position = new Vector3(500, 300, 0);
        for (int i = 0; i < Shelf.Length; i++)
        {
            var item = Make<ShopControl>(Shelf[i]);
            // Tag and name both equal the shelf word; Drag finds items by tag.
            item.tag = Shelf[i];
            item.transform.position = new Vector3(100 * i, 0, 0);
            item.shoppingcart = cart;
            item.sg = shop;
        }
        Host.Settle();
        return shop;
    }

    // Drags a shelf item that is still on the shelf (the item, or the copy left in its place) into the cart.
    ShopControl Drag(string tag)
    {
        // First throws if no active item with that tag is left at y 0, which is how an over-full
        // cart or a missing copy would show up.
        var item = GameObject.all.Where(g => g.tag == tag && g.activeInHierarchy)
            .Select(g => g.GetComponent<ShopControl>())
            .First(s => s != null && s.transform.position.y == 0);
        // Aims the pointer inside the cart before both drag callbacks; the event data is not
        // needed, so null is passed.
        Input.mousePosition = cart.transform.position + new Vector3(20, 20, 0);
        item.OnDrag(null);
        item.OnEndDrag(null);
        return item;
    }

    // Timed: the games played are not counted, and no best time is stored yet (0).
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ShoppingFromTheListCrossesItOffAndSaves(bool timed)
    {
        // pago false keeps the game on this scene instead of going to the till.
        string child = Child(u => { u.pago = false; if (timed) { u.n1 = 0; u.t_comp = 0; } });
        Shop();
        Assert.False(shop.pay.activeSelf);
        Assert.False(shop.black.activeSelf);
        // The list order from getTags must match the tags set on the three product pictures.
        var listed = shop.getTags().ToList();
        Assert.Equal(listed, shop.products.Select(p => p.tag));

        var missing = Shelf.First(t => !listed.Contains(t));
        var stray = Drag(missing);
        // An item not on the list goes back to its own shelf spot, plays the wrong sound and is
        // not counted.
        Assert.Equal(new Vector3(100 * System.Array.IndexOf(Shelf, missing), 0, 0), stray.transform.position);
        Assert.True(shop.wrong.isPlaying);
        Assert.Equal(0, shop.getNum());

        // These 30 frames are the time the timed run expects to be stored.
        Host.Frame(30);
        foreach (var tag in listed) Drag(tag);
        Assert.All(shop.crosses, c => Assert.True(c.activeSelf));
        Host.Settle();

        var record = Record(child);
        Assert.Equal((timed ? 0 : 1, timed ? 30f : 999999f, 0, 1), (record.n_comp, record.t_comp, record.comp_diff, record.score));
        // Record fields differ from shelf tags: water is counted in yogur and bread in sugar.
        Assert.Equal(listed.Count(t => t == "egg"), record.egg);
        Assert.Equal(listed.Count(t => t == "water"), record.yogur);
        Assert.Equal(listed.Count(t => t == "bread"), record.sugar);
        // The nine food counters must add up to 3, one for each listed item.
        Assert.Equal(3, record.orange + record.meat + record.lettuce + record.chocolate + record.egg + record.yogur + record.flour + record.cheese + record.sugar);
        Assert.True(shop.final.activeSelf && shop.ok.activeSelf);
        Assert.False(shop.exit.activeSelf);
        Assert.Equal("1", TextOf(shop.score));
        Assert.Equal("1", PlayerPrefs.GetString("nevera"));
    }

    [Fact]
    public void WithPaymentTheListGoesToTheTill()
    {
        // A default child goes to the till: filling the list loads PayFood and leaves num and
        // product1 to product3 in list order.
        Child();
        Shop();
        var listed = shop.getTags().ToList();
        foreach (var tag in listed) Drag(tag);
        Assert.Equal("PayFood", Scene);
        Assert.Equal(3, PlayerPrefs.GetInt("num"));
        Assert.Equal(listed, new[] { "product1", "product2", "product3" }.Select(PlayerPrefs.GetString));
    }

    [Fact]
    public void FreeShoppingTakesUpToFiveProductsAndPays()
    {
        // Two games already played switch to free shopping, with no list and a pay button shown.
        string child = Child(u => { u.pago = false; u.n_comp = 2; });
        Shop();
        Assert.False(shop.list.activeSelf);
        Assert.True(shop.pay.activeSelf);
        // Paying with an empty cart must not finish the game.
        shop.ClickPay();
        Host.Settle();
        Assert.False(shop.final.activeSelf);

        // The second egg comes from the copy left on the shelf; the sixth item, cheese, finds the
        // cart full at five and goes back to x 600.
        foreach (var tag in new[] { "egg", "egg", "flour", "bread", "meat", "cheese" }) Drag(tag);
        Assert.True(shop.GetFull());
        Assert.Equal(5, shop.getNum());
        Assert.Equal(new Vector3(600, 0, 0), GameObject.all.First(g => g.name == "cheese").transform.position);
        shop.ClickPay();
        Host.Settle();

        var record = Record(child);
        // cheese stays 0 because it was refused; bread again counts into sugar.
        Assert.Equal((2, 1, 1, 1, 0), (record.egg, record.flour, record.sugar, record.meat, record.cheese));
        Assert.Equal((3, 1, 2), (record.n_comp, record.comp_diff, record.score));
        Assert.Equal("2", TextOf(shop.score));
    }

    PayFood till;
    List<CoinClick> coins;
    /// <summary>
    /// The coin numbers the test believes are on the tray, kept in step with ClickCoin's toggle.
    /// </summary>
    readonly HashSet<int> placed = new HashSet<int>();

    /// <summary>
    /// Writes the article list to the same preferences the shop writes before creating PayFood,
    /// then adds six coins numbered 1 to 6.
    /// </summary>
    PayFood Till(params string[] articles)
    {
        for (int i = 0; i < articles.Length; i++) PlayerPrefs.SetString("product" + (i + 1), articles[i]);
        PlayerPrefs.SetInt("num", articles.Length);
        till = Make<PayFood>();
        till.food = Picture("food"); till.button = Obj("continue"); till.price = Label("price");
        till.exit = Obj("exit"); till.final = Sound(); till.score = Label("score"); till.black = Picture("black");
        till.ok = Obj("ok");
        till.sprites = Shelf.Select(s => new Sprite { name = s }).ToArray();
        coins = Enumerable.Range(1, 6).Select(i => Make<CoinClick>("coin" + i)).ToList();
        coins.ForEach(c => c.pf = till);
        till.money = coins.Select(c => c.gameObject).ToList();
        Host.Settle();
        return till;
    }

    void Click(int coin)
    {
        // Coin numbers are 1-based; Remove returns false for a coin not yet on the tray, which is
        // then added, so each click toggles it.
        coins[coin - 1].ClickCoin(coin);
        if (!placed.Remove(coin)) placed.Add(coin);
    }

    // Takes back every coin on the tray, then places coins worth the sum.
    void Pay(int sum)
    {
        // Iterates a copy, since Click changes the set while the loop runs.
        foreach (var coin in placed.ToList()) Click(coin);
        // Greedy: the two coins worth 2 first, then the four worth 1, skipping hidden coins;
        // Pay(3) places coin 5 then coin 1, and Pay(6) places coins 5, 6, 1 and 2.
        foreach (var coin in new[] { 5, 6, 1, 2, 3, 4 })
        {
            int value = coin >= 5 ? 2 : 1;
            if (sum >= value && coins[coin - 1].gameObject.activeSelf) { Click(coin); sum -= value; }
        }
        // Fails the test when the visible coins cannot make the sum.
        Assert.Equal(0, sum);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PayingTheExactPriceOfEachArticleAddsTheFoodAndSaves(bool timed)
    {
        string child = Child(u => { if (timed) { u.n1 = 0; u.t_comp = 0; } });
        Till("meat", "water", "bread");
        // The first article is meat, expected at price 4 and shown with sprite 0.
        Assert.Equal("4", TextOf(till.price));
        Assert.Same(till.sprites[0], till.food.GetComponent<Image>().sprite);

        // Three coins for a price of 4 leave the article unpaid; four then pass and the next
        // price, for water, is 6.
        Pay(3);
        till.ClickContinue();
        Assert.Equal(0, till.GetNumArticles());
        Pay(4);
        till.ClickContinue();
        Assert.Equal(1, till.GetNumArticles());
        Assert.Equal("6", TextOf(till.price));
        Pay(6);
        till.ClickContinue();
        Assert.Equal("4", TextOf(till.price));
        Pay(4);
        Host.Frame(30);
        till.ClickContinue();
        Assert.False(till.button.activeSelf);
        Host.Settle();

        var record = Record(child);
        // water counts into yogur and bread into sugar, one each.
        Assert.Equal((1, 1, 1, 0), (record.meat, record.yogur, record.sugar, record.egg));
        Assert.Equal((timed ? 0 : 1, timed ? 30f : 999999f, 1), (record.n_comp, record.t_comp, record.score));
        Assert.True(till.final.activeSelf && till.ok.activeSelf);
        Assert.False(till.exit.activeSelf || till.button.activeSelf);
        // Every coin is hidden once the last article is paid.
        Assert.All(coins, c => Assert.False(c.gameObject.activeSelf));
    }

    [Fact]
    public void WithoutCoinsOfTwoTheTillAsksForTheProductsBought()
    {
        // moneda false hides coins 5 and 6, so Pay uses only coins worth 1.
        string child = Child(u => { u.moneda = false; u.n_comp = 2; });
        Till("orange", "chocolate");
        Assert.False(coins[4].gameObject.activeSelf || coins[5].gameObject.activeSelf);
        Assert.Equal("1", TextOf(till.price));
        Pay(1); till.ClickContinue();
        Pay(2); till.ClickContinue();
        Host.Settle();

        var record = Record(child);
        Assert.Equal((1, 1, 0, 3), (record.orange, record.chocolate, record.lettuce, record.n_comp));
        Assert.True(till.final.activeSelf);
    }

    [Fact]
    public void ACoinClickedAgainIsTakenBack()
    {
        Child();
        Till("meat");
        var start = coins[4].transform.localPosition;
        // Coin 5 is worth 2 and coin 1 is worth 1, so the tray holds 3.
        coins[4].ClickCoin(5);
        coins[0].ClickCoin(1);
        Assert.Equal(3, till.GetCoins());
        Assert.NotEqual(start, coins[4].transform.localPosition);
        // Clicking coin 5 again takes its 2 off the tray and returns it to where it started.
        coins[4].ClickCoin(5);
        Assert.Equal(1, till.GetCoins());
        Assert.Equal(start, coins[4].transform.localPosition);
        coins[0].ClickCoin(1);
        Assert.Equal(0, till.GetCoins());
    }

    [Fact]
    public void ContinueMoneyChecksTheSumAndAddsTheFood()
    {
        string child = Child();
        Till("cheese", "lettuce");
        // ContinueMoney gets the till and the same coins; the frame lets it start before it is
        // clicked.
        var next = Make<ContinueMoney>("continue");
        next.pf = till;
        next.cc = coins.ToArray();
        Host.Frame();

        // Two coins do not pay the cheese; three do, and two then pay the lettuce.
        Pay(2);
        next.gameObject.SendMessage("OnMouseDown");
        Assert.Equal(0, till.GetNumArticles());
        Pay(3);
        next.gameObject.SendMessage("OnMouseDown");
        Assert.Equal(1, till.GetNumArticles());
        Pay(2);
        next.gameObject.SendMessage("OnMouseDown");
        Host.Settle();

        var record = Record(child);
        Assert.Equal((1, 1, 0), (record.cheese, record.lettuce, record.n_comp));
    }
}
