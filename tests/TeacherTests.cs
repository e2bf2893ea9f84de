// The teacher's page and a child's settings.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Covers the teacher's child list, child registration and the per-child settings page.
/// </summary>
public class TeacherTests : World
{
    Teacher page;
    GameObject content;

    /// <summary>
    /// The teacher name is written to preferences before the page is created; the entry template
    /// carries a child label, and the content object is tagged so it can be found by tag.
    /// </summary>
    Teacher TeacherPage(string teacher)
    {
        PlayerPrefs.SetString("usernameAd", teacher);
        page = Make<Teacher>();
        page.nameField = Make<InputField>(); page.passwordField = Make<InputField>(); page.register = Make<Button>();
        page.user = Obj("entry");
        Label("entry text").transform.SetParent(page.user.transform, false);
        page.black = Picture("black");
        page.ok = Obj("ok", false); page.text = Label(); page.warning = Obj("warning", false);
        content = Obj("content");
        content.tag = "scrollcontent";
        Host.Settle();
        return page;
    }

    /// <summary>
    /// Stores a teacher under a fresh name with a comma-separated child list that ends in a comma.
    /// </summary>
    string Teacher(string users)
    {
        string name = NewName("profe");
        var admin = new Admins(name, "password1") { users = users };
        Store(name, admin);
        return name;
    }

    [Fact]
    public void ThePageListsTheTeachersChildren()
    {
        // The trailing comma gives two entries, not three.
        TeacherPage(Teacher("ana,luis,"));

        var entries = content.transform.children.Select(t => t.gameObject).ToList();
        Assert.Equal(new[] { "ana", "luis" }, entries.Select(e => e.GetComponentInChildren<Text>().text));
        // Entries are clones of the template, which itself is hidden.
        Assert.All(entries, e => Assert.Equal("entry(Clone)", e.name));
        Assert.False(page.user.activeSelf);
        Assert.False(page.black.activeSelf);

        // Clicking an entry stores that child as the username and opens Settings.
        page.ClickButton(entries[1]);
        Assert.Equal("luis", PlayerPrefs.GetString("username"));
        Assert.Equal("Settings", Scene);
    }

    [Fact]
    public void AnUnknownTeacherGoesBackToMain()
    {
        TeacherPage(NewName("nadie"));
        Assert.Equal("Main", Scene);
        // Reloads TeacherMain so the next Main check reflects ClickExit, not the earlier redirect.
        SceneManager.LoadScene("TeacherMain");
        TeacherPage(Teacher("")).ClickExit();
        Assert.Equal("Main", Scene);
    }

    [Fact]
    public void RegisterUserWritesTheChildAndAddsItToTheTeacher()
    {
        string teacher = Teacher("ana,");
        TeacherPage(teacher);
        string child = NewName("nino");
        page.nameField.text = child;
        page.passwordField.text = "password2";
        page.RegisterUser();
        Host.Settle();

        Assert.Equal("Settings", Scene);
        var record = Record(child);
        Assert.Equal("password2", record.password);
        Assert.False(record.isAdmin);
        // A new child gets these default values: n4 of 2, t_puzzle of 999999, and pago and repet
        // on.
        Assert.Equal(2, record.n4);
        Assert.Equal(999999f, record.t_puzzle);
        Assert.True(record.pago && record.repet);
        // The child's name is added to the teacher's list with its own trailing comma.
        Assert.Equal("ana," + child + ",", AdminRecord(teacher).users);
    }

    [Fact]
    public void RegisterUserRefusesATakenName()
    {
        string child = Child(u => u.score = 5);
        TeacherPage(Teacher(""));
        page.nameField.text = child;
        page.passwordField.text = "password2";
        page.RegisterUser();
        Host.Settle();

        Assert.Equal("Main", Scene);
        Assert.True(page.warning.activeSelf && page.ok.activeSelf);
        Assert.Equal("EL USUARIO YA EXISTE", TextOf(page.text));
        // The existing record is left unchanged by the refused registration.
        Assert.Equal(5, Record(child).score);
        page.ClickOk();
        Assert.False(page.warning.activeSelf || page.ok.activeSelf);
    }

    /// <summary>
    /// As these cases show, a two-letter name, a seven-letter password, a comma or a slash keeps
    /// the button disabled.
    /// </summary>
    [Theory]
    [InlineData("abc", "password", true)]
    [InlineData("a,bc", "password", false)]
    [InlineData("a/bc", "password", false)]
    [InlineData("ab", "password", false)]
    [InlineData("abc", "passwor", false)]
    public void VerifyInputAlsoRefusesACommaAndPathCharacters(string name, string password, bool enabled)
    {
        TeacherPage(Teacher(""));
        page.nameField.text = name;
        page.passwordField.text = password;
        page.VerifyInput();
        Assert.Equal(enabled, page.register.interactable);
    }

    SettingsController settings;

    /// <summary>
    /// Seven controls named name0 to name6, one per game row.
    /// </summary>
    static GameObject[] Many<T>(string name) where T : Component, new() =>
        Enumerable.Range(0, 7).Select(i => Make<T>(name + i).gameObject).ToArray();

    static InputField Field(GameObject go) => go.GetComponent<InputField>();
    static Toggle Switch(GameObject go) => go.GetComponent<Toggle>();

    SettingsController Settings()
    {
        settings = Make<SettingsController>();
        settings.toggleN = Many<Toggle>("toggleN"); settings.toggleT = Many<Toggle>("toggleT");
        settings.inputN = Many<InputField>("inputN"); settings.inputT = Many<InputField>("inputT");
        settings.pago = Make<Toggle>("pago").gameObject; settings.moneda = Make<Toggle>("moneda").gameObject;
        settings.ident = Make<Toggle>("ident").gameObject;
        Label("ident text").transform.SetParent(settings.ident.transform, false);
        settings.par = Make<InputField>("par").gameObject;
        settings.bordes = Make<Toggle>("bordes").gameObject; settings.repet = Make<Toggle>("repet").gameObject;
        settings.black = Picture("black");
        Host.Settle();
        return settings;
    }

    [Fact]
    public void SettingsShowTheRecordAndSaveTheChanges()
    {
        // Row 0 has no count but a time of 3, so it shows the default count 2 with the time switch
        // on; row 3 has a count of 5 and the count switch on.
        string child = Child(u => { u.n0 = 0; u.t0 = 3; u.n3 = 5; u.pars = 4; u.ident = false; u.bordes = false; });
        Settings();

        Assert.Equal("2", Field(settings.inputN[0]).text);
        Assert.False(Switch(settings.toggleN[0]).isOn);
        Assert.Equal("3", Field(settings.inputT[0]).text);
        Assert.True(Switch(settings.toggleT[0]).isOn);
        Assert.Equal("5", Field(settings.inputN[3]).text);
        Assert.True(Switch(settings.toggleN[3]).isOn);
        Assert.False(Switch(settings.toggleT[3]).isOn);
        Assert.Equal("4", Field(settings.par).text);
        Assert.True(Switch(settings.pago).isOn && Switch(settings.moneda).isOn && Switch(settings.repet).isOn);
        Assert.False(Switch(settings.ident).isOn || Switch(settings.bordes).isOn);
        Assert.Equal("ASOCIACIÓN", settings.ident.GetComponentInChildren<Text>().text);
        Assert.False(settings.black.activeSelf);

        // Switching row 3 to time turns its count switch off and locks its count field.
        Switch(settings.toggleT[3]).isOn = true;
        settings.QuitTime(3);
        Assert.False(Switch(settings.toggleN[3]).isOn);
        Assert.False(Field(settings.inputN[3]).interactable);
        Field(settings.inputT[3]).text = "7";
        Switch(settings.toggleN[0]).isOn = true;
        settings.QuitNumber(0);
        Assert.False(Switch(settings.toggleT[0]).isOn);
        Field(settings.inputN[0]).text = "12";
        // Turning payment off also unticks and locks moneda.
        Switch(settings.pago).isOn = false;
        settings.SelectPago();
        Assert.False(Switch(settings.moneda).isOn || Switch(settings.moneda).interactable);
        Switch(settings.ident).isOn = true;
        settings.SelectIdent();
        Assert.Equal("IDENTIFICACIÓN", settings.ident.GetComponentInChildren<Text>().text);
        Field(settings.par).text = "6";
        settings.ClickSave();
        Host.Settle();

        Assert.Equal("TeacherMain", Scene);
        var record = Record(child);
        // The switched-off field of each row is saved as 0.
        Assert.Equal((12, 0), (record.n0, record.t0));
        Assert.Equal((0, 7), (record.n3, record.t3));
        Assert.Equal(6, record.pars);
        Assert.False(record.pago || record.moneda);
        Assert.True(record.ident);
    }

    /// <summary>
    /// As these cases show: empty, 0 and 41 fall back to 2, 2 and 3; the count accepts 16, the time
    /// accepts 7 but not 16, and the pairs accept 1 but not 7.
    /// </summary>
    [Theory]
    [InlineData("", "2", "2", "3")]
    [InlineData("0", "2", "2", "3")]
    [InlineData("41", "2", "2", "3")]
    [InlineData("16", "16", "2", "3")]
    [InlineData("7", "7", "7", "3")]
    [InlineData("1", "1", "1", "1")]
    public void AnEmptyOrOutOfRangeFieldGetsItsDefault(string typed, string number, string time, string pairs)
    {
        Child();
        Settings();
        Field(settings.inputN[2]).text = typed;
        settings.CheckNumber(2);
        Field(settings.inputT[2]).text = typed;
        settings.CheckTime(2);
        Field(settings.par).text = typed;
        settings.CheckPar();
        Assert.Equal((number, time, pairs), (Field(settings.inputN[2]).text, Field(settings.inputT[2]).text, Field(settings.par).text));
    }

    [Fact]
    public void SettingsOfAnUnknownChildGoBackToTeacherMain()
    {
        // A username with no record sends the page back to TeacherMain.
        PlayerPrefs.SetString("username", NewName("nadie"));
        Settings();
        Assert.Equal("TeacherMain", Scene);
    }
}
