// The animals, in identification and in association mode.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Exercises the animal game. Animals builds an AnimalController with five pet cards tagged by
/// animal name, five untagged question cards, hint sprites named after their kind and animal, and a
/// PlayIcon holding one sound per animal. Answers are given with ClickAnimal, and Host.Wait lets
/// the game's delayed reactions happen before the score, colours or saved record are checked. Child
/// sets record fields the game reads, such as n5, n_ani and ident, and Record reads back what it
/// saved.
/// </summary>
public class AnimalTests : World
{
    /// <summary>
    /// The order matters: a sound is found by the asked animal's index here, and pets[0] is the
    /// dog.
    /// </summary>
    static readonly string[] Names = { "dog", "cat", "fish", "bird", "bunny" };

    AnimalController game;
    AnimalCard[] pets, questions;
    PlayIcon icon;

    /// <summary>
    /// Names come out as "food dog", "habitat cat" and so on, so a shown sprite can be checked by
    /// its prefix.
    /// </summary>
    static Sprite[] Sprites(string kind) => Names.Select(n => new Sprite { name = kind + " " + n }).ToArray();

    AnimalCard Card(string name, string tag)
    {
        var card = Make<AnimalCard>(name);
        card.gameObject.AddComponent<Image>();
        // Questions get no tag here; the game sets the first question's tag to the animal it asks.
        if (tag != null) card.tag = tag;
        card.ac = game;
        card.correct = Make<AudioSource>(); card.wrong = Make<AudioSource>();
        return card;
    }

    AnimalController Animals()
    {
        game = Make<AnimalController>();
        game.points = Label("points"); game.final = Sound(); game.magic = Label("magic");
        game.exit = Obj("exit"); game.black = Picture("black"); game.ok = Obj("ok");
        game.food = Sprites("food"); game.habitat = Sprites("habitat"); game.toys = Sprites("toys");
        game.play = new Sprite { name = "play" };
        pets = Names.Select(n => Card(n, n)).ToArray();
        questions = Names.Select(n => Card("question " + n, null)).ToArray();
        game.pets = pets.Select(p => p.gameObject).ToArray();
        game.question = questions.Select(q => q.gameObject).ToArray();
        icon = Make<PlayIcon>("icon");
        icon.ac = game;
        icon.sounds = Names.Select(n => Make<AudioSource>("sound " + n)).ToArray();
        Host.Settle();
        return game;
    }

    AnimalCard Pet(string animal) => pets.Single(p => p.CompareTag(animal));

    // Timed: the games played are not counted, and no best time is stored yet (0).
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RightAnswersScoreAndTheLastSaves(bool timed)
    {
        string child = Child(u => { if (timed) { u.n5 = 0; u.t_ani = 0; } });
        Animals();
        // With the default record, four of the five pets and one question are shown.
        Assert.Equal(4, pets.Count(p => p.gameObject.activeSelf));
        Assert.Equal(1, questions.Count(q => q.gameObject.activeSelf));
        Assert.True(game.exit.activeSelf);

        for (int answered = 0; answered < 5; answered++)
        {
            string asked = game.getAnimal(0);
            Assert.True(Pet(asked).gameObject.activeSelf);
            Assert.Equal(asked, questions[0].tag);
            icon.ClickAudio();
            var sound = icon.sounds[System.Array.IndexOf(Names, asked)];
            // Index 3 of getRand is the play hint (food, habitat, toys, play), and only then does
            // the icon play the animal's sound; the 5.6 second wait is given only in that case.
            Assert.Equal(game.getRand() == 3, sound.isPlaying);
            if (sound.isPlaying) Host.Wait(5.6f);

            // A wrong animal leaves the score as it was: empty before the first right answer, then
            // the count so far.
            Pet(Names.First(n => n != asked && Pet(n).gameObject.activeSelf)).ClickAnimal();
            Assert.Equal(answered == 0 ? "" : answered.ToString(), TextOf(game.points));
            Pet(asked).ClickAnimal();
            // After 1.3 seconds the point shows; the fifth answer is not checked here because the
            // end of the game hides the score.
            Host.Wait(1.3f);
            if (answered < 4) Assert.Equal((answered + 1).ToString(), TextOf(game.points));
        }
        Host.Settle();

        var record = Record(child);
        // Untimed, n_ani becomes 1, ani_diff 0 and score 1, with t_ani 999999; timed, n_ani stays
        // 0 and t_ani gets a time above 0.
        Assert.Equal((timed ? 0 : 1, 0, 1), (record.n_ani, record.ani_diff, record.score));
        Assert.True(timed ? record.t_ani > 0 : record.t_ani == 999999);
        Assert.Equal("animals", PlayerPrefs.GetString("gameCompleted"));
        Assert.True(game.final.activeSelf && game.ok.activeSelf);
        Assert.False(game.exit.activeSelf || game.points.activeSelf);
    }

    [Fact]
    public void AnEasyGameWithoutTheDogShowsTheQuestion()
    {
        Child();
        // With seed 14 the draw leaves out the dog and shows the second question.
        Random.InitState(14);
        Animals();
        Assert.False(pets[0].gameObject.activeSelf);
        Assert.True(questions[1].gameObject.activeSelf);
        Assert.StartsWith(new[] { "food", "habitat", "toys", "play" }[game.getRand()], questions[1].GetComponent<Image>().sprite.name);
        Pet(game.getAnimal(0)).ClickAnimal();
        Host.Wait(1.3f);
        Assert.Equal("1", TextOf(game.points));
    }

    [Fact]
    public void WithAllFiveAnimalsTheBunnyIsAskedToo()
    {
        // n5 1 with n_ani 1 shows all five pets; nine answers give the bunny its chances to be
        // asked.
        Child(u => { u.n5 = 1; u.n_ani = 1; });
        Animals();
        Assert.Equal(5, pets.Count(p => p.gameObject.activeSelf));
        var asked = new HashSet<string>();
        for (int answered = 0; answered < 9; answered++)
        {
            asked.Add(game.getAnimal(0));
            Pet(game.getAnimal(0)).ClickAnimal();
            Host.Wait(1.3f);
        }
        Assert.Contains("bunny", asked);
    }

    [Fact]
    public void OnHardAWrongAnimalTakesAPoint()
    {
        Child(u => { u.n5 = 1; u.n_ani = 2; });
        Animals();
        Pet(game.getAnimal(0)).ClickAnimal();
        Host.Wait(1.3f);
        Assert.Equal("1", TextOf(game.points));
        string asked = game.getAnimal(0);
        Pet(Names.First(n => n != asked)).ClickAnimal();
        // On hard a wrong animal takes a point, and the score does not drop below 0.
        Assert.Equal("0", TextOf(game.points));
        Pet(Names.First(n => n != asked)).ClickAnimal();
        Assert.Equal("0", TextOf(game.points));
    }

    [Fact]
    public void InAssociationModeMatchingPairsStayAndTheLastSaves()
    {
        string child = Child(u => u.ident = false);
        Animals();
        var asked = questions.Where(q => q.gameObject.activeSelf).ToArray();
        // In association mode four questions show at once and the score is hidden.
        Assert.Equal(4, asked.Length);
        Assert.False(game.points.activeSelf);

        var other = pets.First(p => p.gameObject.activeSelf && !p.CompareTag(asked[0].tag));
        asked[0].ClickAnimal();
        other.ClickAnimal();
        Host.Wait(1.6f);
        // A mismatched pair goes back to white after 1.6 seconds; a matching pair turns green.
        Assert.Equal(Color.white, asked[0].GetComponent<Image>().color);
        Assert.Equal(Color.white, other.GetComponent<Image>().color);

        foreach (var question in asked)
        {
            question.ClickAnimal();
            Pet(question.tag).ClickAnimal();
            Host.Wait(1.6f);
            Assert.Equal(Color.green, question.GetComponent<Image>().color);
        }
        Host.Settle();

        var record = Record(child);
        // Finishing the last pair saves n_ani 1 and score 1.
        Assert.Equal((1, 1), (record.n_ani, record.score));
        Assert.True(game.final.activeSelf);
    }
}
