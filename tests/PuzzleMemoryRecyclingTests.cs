// The puzzle, memory and recycling.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds one game from the World helpers, seeds a child record with Child, drives the
/// game through its public click, drag and drop methods and Host frame steps, then reads the stored
/// record back with Record and checks it.
/// </summary>
public class PuzzleMemoryRecyclingTests : World
{
    PuzzleControl puzzle;
    TouchRotate[] pieces;
    GameObject board;

    /// <summary>
    /// Builds a nine-piece puzzle whose pieces sit in a row under a board centred at (512, 384);
    /// Host.Settle runs only after every reference is assigned, so the game's start-up sees a
    /// complete scene.
    /// </summary>
    PuzzleControl Puzzle()
    {
        // The tests expect this index to pick the model sprite "object2" from objects and to be
        // saved as the completion key "puzzle2".
        PlayerPrefs.SetInt("puzzleObject", 2);
        puzzle = Make<PuzzleControl>();
        board = Obj("board");
        board.transform.position = new Vector3(512, 384, 0);
        pieces = Enumerable.Range(0, 9).Select(i =>
        {
            var piece = Make<TouchRotate>("piece" + i);
            piece.gameObject.AddComponent<Image>();
            piece.transform.SetParent(board.transform, false);
            // Local x runs from -400 for piece 0 to -240 for piece 8, all at y -300, well away
            // from the slots the game lays out.
            piece.transform.localPosition = new Vector3(-400 + 20 * i, -300, -1);
            // Every piece reports back to the same PuzzleControl, which is what lets getWin see
            // all nine.
            piece.pc = puzzle;
            return piece;
        }).ToArray();
        puzzle.pictures = pieces.Select(p => p.gameObject).ToArray();
        puzzle.model = Picture("model"); puzzle.final = Sound(); puzzle.score = Label("score");
        puzzle.exit = Obj("exit"); puzzle.black = Picture("black"); puzzle.ok = Obj("ok");
        // Five object sprites, so index 2 from the preference is in range.
        puzzle.objects = Enumerable.Range(0, 5).Select(i => new Sprite { name = "object" + i }).ToArray();
        Host.Settle();
        return puzzle;
    }

    /// <summary>
    /// Compares the z component of the rotation quaternion, not an angle: a quarter turn about z
    /// gives about 0.71 and half a turn gives 1, so only a rotation near zero counts as upright.
    /// </summary>
    static bool Upright(TouchRotate piece) => Mathf.Abs(piece.transform.rotation.z) <= 0.01f;

    /// <summary>
    /// Moves the fake mouse first, because the piece reads the pointer position on both drag and
    /// drop.
    /// </summary>
    void DragTo(TouchRotate piece, Vector3 world)
    {
        Input.mousePosition = world;
        piece.DragPiece();
        piece.DropPiece();
    }

    // Timed: the games played are not counted, and no best time is stored yet (0).
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TurningEveryPieceUprightMendsTheFurniture(bool timed)
    {
        // Both vase and bordes start true; vase must end false once the puzzle is won.
        string child = Child(u => { u.vase = true; u.bordes = true; if (timed) { u.n3 = 0; u.t_puzzle = 0; } });
        Puzzle();
        Assert.Equal("1", puzzle.pictures[0].GetComponent<Image>().sprite.name);
        Assert.Equal("object2", puzzle.model.GetComponent<Image>().sprite.name);
        Assert.Equal(puzzle.GetPosition(4), pieces[4].transform.localPosition);
        Assert.All(pieces, p => Assert.False(Upright(p)));

        // A drag to an arbitrary point leaves piece 0 on its slot, as the next assertion expects.
        DragTo(pieces[0], new Vector3(10, 10, 0));
        Assert.Equal(puzzle.GetPosition(0), pieces[0].transform.localPosition);
        foreach (var piece in pieces.Skip(1))
            while (!Upright(piece)) piece.ClickPiece();
        // One frame with piece 0 still turned must not count as a win.
        Host.Frame();
        Assert.False(puzzle.getWin());
        // The timed run expects 30 as the stored time, matching these 30 frames before the last
        // piece is turned upright.
        Host.Frame(30);
        while (!Upright(pieces[0])) pieces[0].ClickPiece();
        // Lets the win sequence finish before the record is read back.
        Host.Settle();

        var record = Record(child);
        Assert.False(record.vase);
        // Untimed: one game counted and t_puzzle left at 999999; timed: no game counted and time
        // 30; in both, difficulty stays 0 and score becomes 1.
        Assert.Equal((timed ? 0 : 1, timed ? 30f : 999999f, 0, 1), (record.n_puzzle, record.t_puzzle, record.puzzle_diff, record.score));
        Assert.Equal("puzzle2", PlayerPrefs.GetString("gameCompleted"));
        Assert.True(puzzle.final.activeSelf && puzzle.ok.activeSelf);
        Assert.False(puzzle.exit.activeSelf);
    }

    [Fact]
    public void OnMediumEachPieceIsDraggedToItsPlace()
    {
        // Two games already played; after this game n_puzzle is 3 and puzzle_diff is 1.
        string child = Child(u => { u.vase = true; u.n_puzzle = 2; });
        Puzzle();
        // Here pieces start upright and a click does not turn them.
        Assert.All(pieces, p => Assert.True(Upright(p)));
        pieces[3].ClickPiece();
        Assert.True(Upright(pieces[3]));

        var start = pieces[5].transform.position;
        // A drop far off the board sends the piece back to its exact starting world position.
        DragTo(pieces[5], new Vector3(2000, 100, 0));
        Assert.Equal(start, pieces[5].transform.position);
        // A drop on the board centre, far from the piece's own slot, does not snap it into place,
        // so the game is not won.
        DragTo(pieces[5], board.transform.position);
        Assert.NotEqual(puzzle.GetPosition(5), pieces[5].transform.localPosition);
        Host.Frame();
        Assert.False(puzzle.getWin());

        foreach (var piece in pieces)
        {
            // "piece" is five characters long, so "piece7" yields 7.
            int index = int.Parse(piece.name.Substring(5));
            // The board is neither rotated nor scaled, so board position plus the slot's local
            // position is the slot in world space; the (12, -12) offset checks that a near miss
            // still snaps exactly onto the slot.
            DragTo(piece, board.transform.position + puzzle.GetPosition(index) + new Vector3(12, -12, 0));
            Assert.Equal(puzzle.GetPosition(index), piece.transform.localPosition);
        }
        Host.Settle();

        var record = Record(child);
        Assert.Equal((3, 1, 2, false), (record.n_puzzle, record.puzzle_diff, record.score, record.vase));
        Assert.Equal("2", TextOf(puzzle.score));
    }

    MemoryControl memory;
    CardControl[] cards;

    MemoryControl Memory()
    {
        memory = Make<MemoryControl>();
        // Eight faces for twelve cards; the test expects that only some cards are dealt.
        var sprites = Enumerable.Range(0, 8).Select(i => new Sprite { name = "face" + i }).ToArray();
        cards = Enumerable.Range(0, 12).Select(i =>
        {
            var card = Make<CardControl>("card" + i);
            // Each card starts on the "back" sprite, which the assertions use to tell a face-down
            // card.
            card.gameObject.AddComponent<Image>().sprite = new Sprite { name = "back" };
            card.mc = memory;
            card.sprites = sprites;
            return card;
        }).ToArray();
        memory.cards = cards.Select(c => c.gameObject).ToList();
        memory.final = Sound(); memory.score = Label("score"); memory.exit = Obj("exit");
        memory.black = Picture("black"); memory.ok = Obj("ok");
        Host.Settle();
        return memory;
    }

    [Fact]
    public void MatchingEveryPairCleansTheHouse()
    {
        // With three pairs, six cards are expected to be dealt; winning must swap broom true to
        // false and paperbin false to true.
        string child = Child(u => { u.pars = 3; u.broom = true; u.paperbin = false; });
        Memory();
        var dealt = cards.Where(c => c.gameObject.activeSelf).ToArray();
        Assert.Equal(6, dealt.Length);
        // Each tag occurs exactly twice among the dealt cards, so a shared tag marks a pair.
        Assert.All(dealt.GroupBy(c => c.tag), g => Assert.Equal(2, g.Count()));

        var first = dealt[0];
        // A card from a different pair, to force a mismatch.
        var other = dealt.First(c => c.tag != first.tag);
        first.ClickCard();
        other.ClickCard();
        Assert.NotEqual("back", other.GetComponent<Image>().sprite.name);
        // After 1.6 seconds both cards of the mismatch must be face down again.
        Host.Wait(1.6f);
        Assert.Equal("back", first.GetComponent<Image>().sprite.name);
        Assert.Equal("back", other.GetComponent<Image>().sprite.name);

        // Clicks each pair's two cards in turn, including the pair of the first card, which
        // therefore ends face up.
        foreach (var pair in dealt.GroupBy(c => c.tag))
        {
            pair.First().ClickCard();
            pair.Last().ClickCard();
        }
        Host.Settle();
        Assert.NotEqual("back", first.GetComponent<Image>().sprite.name);

        var record = Record(child);
        Assert.Equal((1, 0, 1), (record.n_mem, record.mem_diff, record.score));
        Assert.False(record.broom);
        Assert.True(record.paperbin);
        Assert.Equal("memory", PlayerPrefs.GetString("gameCompleted"));
        Assert.True(memory.final.activeSelf && memory.ok.activeSelf);
        Assert.False(memory.exit.activeSelf);
    }

    DragTrash recycling;

    /// <summary>
    /// The trash starts at (500, 100) and the four bins stand at x 0, 200, 400 and 600, y 600, far
    /// apart enough that a drop lands on one bin only.
    /// </summary>
    DragTrash Recycling()
    {
        recycling = Make<DragTrash>();
        recycling.trash = Picture("trash");
        recycling.trash.transform.position = new Vector3(500, 100, 0);
        recycling.containers = Enumerable.Range(0, 4).Select(i => { var c = Obj("bin" + i); c.transform.position = new Vector3(200 * i, 600, 0); return c; }).ToArray();
        recycling.sprites = Enumerable.Range(0, 12).Select(i => new Sprite { name = "item" + i }).ToArray();
        recycling.final = Sound(); recycling.exit = Obj("exit"); recycling.score = Label("score");
        recycling.black = Picture("black"); recycling.ok = Obj("ok"); recycling.points = Label("points");
        recycling.correct = Make<AudioSource>("correct"); recycling.wrong = Make<AudioSource>("wrong");
        Host.Settle();
        return recycling;
    }

    /// <summary>
    /// The test's rule for the correct bin is the current sprite's index modulo 4: item6 gives 6 %
    /// 4 = 2, so bin2.
    /// </summary>
    GameObject RightBin() =>
        recycling.containers[System.Array.IndexOf(recycling.sprites, recycling.trash.GetComponent<Image>().sprite) % 4];

    void Drop(GameObject bin)
    {
        // The (30, 30) offset places the pointer inside the bin rather than at its corner.
        Input.mousePosition = bin.transform.position + new Vector3(30, 30, 0);
        recycling.dragTrash();
        recycling.dropTrash();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TenItemsInTheRightBinEmptyThePaperbin(bool timed)
    {
        string child = Child(u => { u.paperbin = true; if (timed) { u.n0 = 0; u.t_rec = 0; } });
        Recycling();
        // Nine correct drops; each must send the trash back to its start for the next item, and
        // the points label reaches 9.
        for (int i = 0; i < 9; i++)
        {
            Drop(RightBin());
            Assert.Equal(new Vector3(500, 100, 0), recycling.trash.transform.position);
        }
        Assert.Equal("9", TextOf(recycling.points));
        // The 30 frames before the tenth drop are the time the timed run expects to be stored.
        Host.Frame(30);
        Drop(RightBin());
        Host.Settle();

        Assert.True(recycling.trash == null);
        var record = Record(child);
        Assert.False(record.paperbin);
        Assert.Equal((timed ? 0 : 1, timed ? 30f : 999999f, 0, 1), (record.n_rec, record.t_rec, record.rec_diff, record.score));
        Assert.Equal("reciclar", PlayerPrefs.GetString("gameCompleted"));
        Assert.True(recycling.final.activeSelf && recycling.ok.activeSelf);
        // The points label is hidden once the game ends.
        Assert.False(recycling.exit.activeSelf || recycling.points.activeSelf);
    }

    [Theory]
    [InlineData(0, "1")]
    [InlineData(2, "0")]
    public void AWrongBinSendsTheItemBackAndOnHardLosesAPoint(int timesPlayed, string points)
    {
        // With n_rec 0 the correct drop's point stays; with n_rec 2 the wrong drop takes it away,
        // leaving "0".
        Child(u => { u.n0 = 1; u.n_rec = timesPlayed; });
        Recycling();
        Drop(RightBin());
        // RightBin is evaluated again here, so "wrong" is judged against the item shown after the
        // first drop.
        var wrong = recycling.containers.First(c => c != RightBin());
        Drop(wrong);
        Assert.Equal(new Vector3(500, 100, 0), recycling.trash.transform.position);
        Assert.True(recycling.wrong.isPlaying);
        Assert.Equal(points, TextOf(recycling.points));
    }
}
