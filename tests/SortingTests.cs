// Sorting by colour, by size, and completing the series.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Covers three sorting games that save under "order" and swap toys true to false and paperbin
/// false to true.
/// </summary>
public class SortingTests : World
{
    static Sprite[] Sprites(int n) => Enumerable.Range(0, n).Select(i => new Sprite { name = "sprite" + i }).ToArray();

    /// <summary>
    /// A picture placed at a world point, used for pieces and targets.
    /// </summary>
    static GameObject At(string name, float x, float y)
    {
        var go = Picture(name);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// The (10, 10) offset puts the pointer inside the target.
    /// </summary>
    static void Mouse(GameObject over) => Input.mousePosition = over.transform.position + new Vector3(10, 10, 0);

    // Timed: the games played are not counted (n6 0), and no best time is stored yet (0).
    static string Child(bool timed) => Child(u => { u.toys = true; u.paperbin = false; if (timed) { u.n6 = 0; u.t_ord = 0; } });

    /// <summary>
    /// Settles first so the end-of-game save has happened before the record is read.
    /// </summary>
    void AssertSaved(string child, GameObject final, GameObject ok, GameObject exit, bool timed)
    {
        Host.Settle();
        var record = Record(child);
        Assert.Equal((timed ? 0 : 1, timed ? 30f : 999999f, 0, 1), (record.n_ord, record.t_ord, record.ord_diff, record.score));
        Assert.True(record.paperbin);
        Assert.False(record.toys);
        Assert.Equal("order", PlayerPrefs.GetString("gameCompleted"));
        Assert.True(final.activeSelf && ok.activeSelf);
        Assert.False(exit.activeSelf);
    }

    DragColor colour;

    /// <summary>
    /// Five toys along y 0 at x 0 to 400 and five chests along y 500, with ten sprites to choose
    /// from.
    /// </summary>
    DragColor Colour()
    {
        colour = Make<DragColor>();
        colour.obj = Enumerable.Range(0, 5).Select(i => At("toy" + i, 100 * i, 0)).ToList();
        colour.baules = Enumerable.Range(0, 5).Select(i => At("chest" + i, 100 * i, 500)).ToList();
        colour.sprites = Sprites(10);
        colour.exit = Obj("exit"); colour.final = Sound(); colour.score = Label("score");
        colour.ok = Obj("ok"); colour.black = Picture("black");
        Host.Settle();
        return colour;
    }

    /// <summary>
    /// The test's rule for a toy's chest is its sprite index modulo 5: sprite7 gives chest2.
    /// </summary>
    GameObject ChestOf(int toy) =>
        colour.baules[System.Array.IndexOf(colour.sprites, colour.obj[toy].GetComponent<Image>().sprite) % 5];

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EachToyInTheChestOfItsColourSaves(bool timed)
    {
        string child = Child(timed);
        Colour();
        // Only four chests and the first three toys are in play, and each toy's chest is among the
        // active ones.
        Assert.Equal(4, colour.baules.Count(b => b.activeSelf));
        Assert.False(colour.obj[3].activeSelf || colour.obj[4].activeSelf);
        Assert.All(Enumerable.Range(0, 3), i => Assert.True(ChestOf(i).activeSelf));

        var wrong = colour.baules.First(b => b.activeSelf && b != ChestOf(0));
        Mouse(wrong);
        colour.drag0();
        colour.drop();
        // A toy dropped on the wrong chest goes back to its start and stays visible.
        Assert.Equal(new Vector3(0, 0, 0), colour.obj[0].transform.position);
        Assert.True(colour.obj[0].activeSelf);

        Host.Frame(30);
        for (int i = 0; i < 3; i++)
        {
            Mouse(ChestOf(i));
            // SendMessage calls drag0, drag1 or drag2 by name, picking the toy for index i.
            colour.gameObject.SendMessage("drag" + i);
            colour.drop();
            Assert.False(colour.obj[i].activeSelf);
        }
        AssertSaved(child, colour.final, colour.ok, colour.exit, timed);
    }

    DragSize size;

    /// <summary>
    /// Eight marks along y 500, two rows of four pieces along y 0, and two small example pictures.
    /// </summary>
    DragSize Size()
    {
        size = Make<DragSize>();
        size.marks = Enumerable.Range(0, 8).Select(i => At("mark" + i, 100 * i, 500)).ToArray();
        size.obj1 = Enumerable.Range(0, 4).Select(i => At("first" + i, 100 * i, 0)).ToArray();
        size.obj2 = Enumerable.Range(0, 4).Select(i => At("second" + i, 100 * i + 400, 0)).ToArray();
        size.examples = Sprites(3);
        size.sprites = Sprites(12);
        size.smalls = new[] { Picture("small0"), Picture("small1") };
        size.exit = Obj("exit"); size.final = Sound(); size.score = Label("score");
        size.ok = Obj("ok"); size.black = Picture("black");
        Host.Settle();
        return size;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EachToyOnItsMarkSavesOnce(bool timed)
    {
        string child = Child(timed);
        Size();
        // The third piece of the first row and the seventh mark are not in play.
        Assert.False(size.obj1[2].activeSelf || size.marks[6].activeSelf);
        Assert.NotSame(size.smalls[0].GetComponent<Image>().sprite, size.smalls[1].GetComponent<Image>().sprite);

        // A drop on mark 1 sends the first piece back to (0, 0, 0).
        Mouse(size.marks[1]);
        size.drag0();
        size.drop();
        Assert.Equal(new Vector3(0, 0, 0), size.obj1[0].transform.position);

        Mouse(size.marks[0]); size.drag0(); size.drop();
        Assert.Equal(size.marks[0].transform.position, size.obj1[0].transform.position);
        // Once placed on mark 0, a later drag0 does not move the piece.
        Mouse(size.marks[3]); size.drag0();
        Assert.Equal(size.marks[0].transform.position, size.obj1[0].transform.position);

        Mouse(size.marks[1]); size.drag1(); size.drop();
        // The second row's pieces are dropped with drop2 on marks 4 and 5; the game must not end
        // before the last one.
        Mouse(size.marks[4]); size.drag3(); size.drop2();
        Assert.False(size.final.activeSelf);
        Host.Frame(30);
        Mouse(size.marks[5]); size.drag2(); size.drop2();
        AssertSaved(child, size.final, size.ok, size.exit, timed);

        // An extra drop after the win must not save again: the score stays 1.
        size.drop();
        Host.Settle();
        Assert.Equal(1, Record(child).score);
    }

    DragSerie serie;

    /// <summary>
    /// Seven marks along y 500, three examples, six egg pieces along y 0 and five colour sprites.
    /// </summary>
    DragSerie Serie()
    {
        serie = Make<DragSerie>();
        serie.marks = Enumerable.Range(0, 7).Select(i => At("mark" + i, 100 * i, 500)).ToArray();
        serie.examples = Enumerable.Range(0, 3).Select(i => Picture("example" + i)).ToArray();
        serie.sprites = Sprites(5);
        serie.obj = Enumerable.Range(0, 6).Select(i => At("egg" + i, 100 * i, 0)).ToArray();
        serie.exit = Obj("exit"); serie.final = Sound(); serie.score = Label("score");
        serie.black = Picture("black"); serie.ok = Obj("ok");
        Host.Settle();
        return serie;
    }

    void Place(int piece, GameObject mark)
    {
        Mouse(mark);
        serie.DragObject(piece);
        serie.DropSerie(piece);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EachPieceOnAMarkOfItsColourCompletesTheSeriesOnce(bool timed)
    {
        string child = Child(timed);
        Serie();
        // The first four marks alternate the colours of pieces 0 and 2, as A B A B.
        Assert.Equal(new[] { serie.obj[0].tag, serie.obj[2].tag, serie.obj[0].tag, serie.obj[2].tag }, serie.marks.Take(4).Select(m => m.tag));
        Assert.NotEqual(serie.obj[0].tag, serie.obj[2].tag);

        // Mark 1 holds the other colour, so piece 0 goes back and the mark stays visible.
        Place(0, serie.marks[1]);
        Assert.Equal(new Vector3(0, 0, 0), serie.obj[0].transform.position);
        Assert.True(serie.marks[1].activeSelf);

        Host.Frame(30);
        var used = new System.Collections.Generic.List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            // Picks the first of the four marks with the piece's colour not yet used, so each mark
            // is filled once.
            var mark = serie.marks.Take(4).First(m => m.tag == serie.obj[i].tag && !used.Contains(m));
            used.Add(mark);
            Place(i, mark);
            Assert.Equal(mark.transform.position, serie.obj[i].transform.position);
            Assert.False(mark.activeSelf);
        }
        AssertSaved(child, serie.final, serie.ok, serie.exit, timed);

        // A drop after the win must not save again.
        serie.DropSerie(0);
        Host.Settle();
        Assert.Equal(1, Record(child).score);
    }

    [Fact]
    public void OnMediumAThirdColourIsPlayed()
    {
        // Medium level: mark 0 is hidden, a third example and piece 5 appear, and marks 1 to 6
        // repeat the colours of pieces 0, 2 and 4 twice.
        Child(u => { u.n_ord = 2; u.repet = false; });
        Serie();
        Assert.False(serie.marks[0].activeSelf);
        Assert.True(serie.examples[2].activeSelf && serie.obj[5].activeSelf);
        var colours = new[] { serie.obj[0].tag, serie.obj[2].tag, serie.obj[4].tag };
        Assert.Equal(3, colours.Distinct().Count());
        Assert.Equal(colours.Concat(colours), serie.marks.Skip(1).Select(m => m.tag));
    }
}
