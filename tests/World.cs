// Test helper: each test starts from an empty world (no objects, no preferences, the clock at zero),
// builds only the objects its script uses, and reads records from the database the stand-in's
// RestClient is pointed at (FIREBASE_DATABASE_EMULATOR_HOST).
using System;
using System.Linq;
using Models;
using Proyecto26;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    protected World() => Host.Reset();
    public void Dispose() => Host.Reset();

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static string NewName(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

    protected static string Url(string name) => "https://game-db.example/" + name + ".json";

    // A GameObject that carries a component of type T (as a scene's object would).
    protected static T Make<T>(string name = null) where T : Component, new() =>
        new GameObject(name ?? typeof(T).Name).AddComponent<T>();

    protected static GameObject Obj(string name = "object", bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        return go;
    }

    // An object with a Text, as the scripts' labels and warning texts.
    protected static GameObject Label(string name = "text")
    {
        var go = new GameObject(name);
        go.AddComponent<Text>();
        return go;
    }

    protected static GameObject Picture(string name = "image")
    {
        var go = new GameObject(name);
        go.AddComponent<Image>();
        return go;
    }

    protected static GameObject Sound(string name = "final")
    {
        var go = new GameObject(name);
        go.AddComponent<AudioSource>();
        return go;
    }

    protected static string TextOf(GameObject go) => go.GetComponent<Text>().text;

    // The house's objects that HomeController shows, not started yet.
    protected static HomeController Home()
    {
        var home = Make<HomeController>();
        home.avatar = Picture("avatar"); home.hair = Picture("hair"); home.shirt = Picture("shirt");
        home.hat = Picture("hat"); home.trousers = Picture("trousers"); home.comida = Picture("comida");
        home.paperbin = Picture("papelera"); home.broom = Picture("escoba"); home.toys = Picture("juguetes");
        home.tools = Picture("herramientas"); home.spots = Picture("spots"); home.fridge = Picture("nevera");
        home.score = Label("score"); home.black = Picture("black"); home.anim = Obj("anim");
        home.compl = Enumerable.Range(0, 4).Select(i => Picture("compl" + i)).ToArray();
        home.repairs = Enumerable.Range(0, 5).Select(i => Picture("repair" + i)).ToArray();
        return home;
    }

    protected static User Record(string name)
    {
        User user = null;
        RestClient.Get<User>(Url(name)).Then(r => user = r).Catch(e => { });
        Host.Settle();
        return user;
    }

    protected static Admins AdminRecord(string name)
    {
        Admins admin = null;
        RestClient.Get<Admins>(Url(name)).Then(a => admin = a).Catch(e => { });
        Host.Settle();
        return admin;
    }

    protected static void Store(string name, object record)
    {
        Exception error = null;
        RestClient.Put<Post>(Url(name), record).Then(r => { }).Catch(e => error = e);
        Host.Settle();
        Assert.Null(error);
    }

    // A child's record with User's defaults, changed by the test, and PlayerPrefs "username" naming it.
    protected static string Child(Action<User> change = null)
    {
        string name = NewName("nino");
        var user = new User(name, "password1");
        change?.Invoke(user);
        Store(name, user);
        PlayerPrefs.SetString("username", name);
        return name;
    }
}
