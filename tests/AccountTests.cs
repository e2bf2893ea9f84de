// Registering a teacher and logging in, on the Main scene's objects.
using Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives registration and login on a Main screen that is rebuilt for each call. MainScreen makes
/// the name and password fields, the button, the admin toggle, the warning, the label and the ok
/// object, and Register or LogIn wires them into a RegisterLogin or Login component. The fields
/// always hold the latest screen, so a test reads warning, text, ok and the fields after a call,
/// and a second LogIn replaces them. Each call that reaches the database is followed by Host.Settle
/// before scenes, PlayerPrefs or records are checked.
/// </summary>
public class AccountTests : World
{
    InputField nameField, passwordField;
    Button button;
    Toggle admin;
    GameObject warning, text, ok;

    void MainScreen(string name, string password, bool asAdmin = false)
    {
        nameField = Make<InputField>("name");
        passwordField = Make<InputField>("password");
        button = Make<Button>("button");
        admin = Make<Toggle>("admin");
        // warning and ok are made with false, so finding them active later shows that the
        // component turned them on.
        warning = Obj("warning", false);
        text = Label();
        ok = Obj("ok", false);
        nameField.text = name;
        passwordField.text = password;
        // The toggle chooses the path: on, the name is checked as a teacher; off, as a child.
        admin.isOn = asAdmin;
    }

    RegisterLogin Register(string name, string password)
    {
        MainScreen(name, password);
        var r = Make<RegisterLogin>();
        r.nameField = nameField; r.passwordField = passwordField; r.register = button;
        r.warning = warning; r.text = text; r.ok = ok;
        // One frame runs before returning, so the component's first frame is over before a test
        // calls CallRegister or VerifyInput.
        Host.Frame();
        return r;
    }

    Login LogIn(string name, string password, bool asAdmin)
    {
        // Main is loaded first so Scene reads Main unless the login itself moves on; a test that
        // logs in twice would otherwise start its second login in House or TeacherMain.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
        MainScreen(name, password, asAdmin);
        var l = Make<Login>();
        l.nameField = nameField; l.passwordField = passwordField; l.login = button; l.isAdmin = admin;
        l.warning = warning; l.text = text; l.ok = ok;
        Host.Frame();
        l.CallLogin();
        Host.Settle();
        return l;
    }

    [Fact]
    public void RegisteringATeacherWritesAnAdminRecordAndOpensTeacherMain()
    {
        // NewName gives a name with no stored record, which AnUnknownNameIsRefused relies on.
        string name = NewName("profe");
        var r = Register(name, "password1");
        r.CallRegister();
        Host.Settle();

        Assert.Equal("TeacherMain", Scene);
        Assert.Equal(name, PlayerPrefs.GetString("usernameAd"));
        var record = Record(name);
        Assert.True(record.isAdmin);
        Assert.Equal("password1", record.password);
        // A new teacher starts with an empty users list.
        Assert.Equal("", AdminRecord(name).users);
    }

    [Fact]
    public void ATakenNameIsRefused()
    {
        // Child returns the name of a stored child record, so registering it as a teacher
        // collides.
        string name = Child();
        var r = Register(name, "password1");
        r.CallRegister();
        Host.Settle();

        Assert.Equal("Main", Scene);
        Assert.True(warning.activeSelf && ok.activeSelf);
        Assert.Equal("EL USUARIO YA EXISTE, ELIGE OTRO NOMBRE", TextOf(text));
        Assert.False(Record(name).isAdmin);
    }

    /// <summary>
    /// The rows pin the limits: a 2-letter name fails and 3 passes, a 7-character password fails
    /// and 8 passes, and a '/' in the name fails even with a good password; both components keep
    /// the same rule.
    /// </summary>
    [Theory]
    [InlineData("ab", "password1", false)]
    [InlineData("abc", "passwor", false)]
    [InlineData("abc", "password", true)]
    [InlineData("ana/password", "password", false)]
    public void VerifyInputNeedsANameOver2WithoutPathCharactersAndAPasswordOf8(string name, string password, bool enabled)
    {
        Register(name, password).VerifyInput();
        Assert.Equal(enabled, button.interactable);

        var l = Make<Login>();
        l.nameField = nameField; l.passwordField = passwordField; l.login = button;
        // The button is first set the other way, so the check shows that Login.VerifyInput set it,
        // not the earlier RegisterLogin call.
        button.interactable = !enabled;
        l.VerifyInput();
        Assert.Equal(enabled, button.interactable);
    }

    // The lookup fails (the database can't be reached) while the teacher's record is there.
    [Fact]
    public void AFailedLookupRegistersNothing()
    {
        string name = NewName("profe");
        Store(name, new Admins(name, "password1"));
        var r = Register(name, "password2");
        string database = System.Environment.GetEnvironmentVariable("FIREBASE_DATABASE_EMULATOR_HOST");
        // Port 1 on the loopback address leaves the database unreachable while CallRegister runs;
        // the old value is put back right after, so the checks below and later tests reach the
        // database again.
        System.Environment.SetEnvironmentVariable("FIREBASE_DATABASE_EMULATOR_HOST", "127.0.0.1:1");
        r.CallRegister();
        System.Environment.SetEnvironmentVariable("FIREBASE_DATABASE_EMULATOR_HOST", database);
        Host.Settle();

        Assert.Equal("Main", Scene);
        // password1 still stored shows the failed lookup did not write the record with password2.
        Assert.Equal("password1", AdminRecord(name).password);
    }

    [Fact]
    public void AChildLogsInToTheHouseAndATeacherToTeacherMain()
    {
        string child = Child();
        LogIn(child, "password1", false);
        Assert.Equal("House", Scene);
        Assert.Equal(child, PlayerPrefs.GetString("username"));

        string teacher = NewName("profe");
        Store(teacher, new Admins(teacher, "password2"));
        LogIn(teacher, "password2", true);
        Assert.Equal("TeacherMain", Scene);
        Assert.Equal(teacher, PlayerPrefs.GetString("usernameAd"));
    }

    [Theory]
    [InlineData(false, "wrong-pass", "CONTRASEÑA INCORRECTA")]
    [InlineData(true, "wrong-pass", "CONTRASEÑA INCORRECTA")]
    [InlineData(true, "password1", "¡NO ERES UN ADMINISTRADOR!")]
    public void AWrongPasswordOrAChildAsAdminShowsTheWarning(bool asAdmin, string password, string warningText)
    {
        string child = Child();
        // Only the wrong-password teacher row stores an Admins record under the child's name, so
        // that login gets as far as the password; the last row has none, so the right password is
        // refused as not an administrator.
        if (asAdmin && password == "wrong-pass") Store(child, new Admins(child, "password1"));
        var l = LogIn(child, password, asAdmin);

        Assert.Equal("Main", Scene);
        Assert.True(warning.activeSelf && ok.activeSelf);
        Assert.Equal(warningText, TextOf(text));
        // A wrong password also clears the password field.
        if (password == "wrong-pass") Assert.Equal("", passwordField.text);

        l.ClickOk();
        Assert.False(warning.activeSelf || ok.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnUnknownNameIsRefused(bool asAdmin)
    {
        LogIn(NewName("nadie"), "password1", asAdmin);
        Assert.Equal("Main", Scene);
        Assert.Equal("¡EL USUARIO NO EXISTE!", TextOf(text));
    }

    [Fact]
    public void ATeacherLoggingInAsAChildIsRefused()
    {
        string teacher = NewName("profe");
        Store(teacher, new Admins(teacher, "password1"));
        // A name stored only as Admins is refused on the child path.
        LogIn(teacher, "password1", false);
        Assert.Equal("Main", Scene);
        Assert.Equal("¡NO ERES UN USUARIO!", TextOf(text));
    }

    // Every script uses the one database, so a teacher registered here can log in, register a
    // child on the teacher's page, and that child can log in.
    [Fact]
    public void ATeacherRegisteredHereRegistersAChildWhoCanLogIn()
    {
        string teacher = NewName("profe");
        Register(teacher, "password1").CallRegister();
        Host.Settle();
        LogIn(teacher, "password1", true);
        Assert.Equal("TeacherMain", Scene);

        string child = NewName("nino");
        var page = Make<Teacher>();
        page.nameField = Make<InputField>(); page.passwordField = Make<InputField>(); page.register = Make<Button>();
        page.user = Label("entry"); page.black = Picture("black");
        page.ok = Obj("ok"); page.text = Label(); page.warning = Obj("warning");
        // The object tagged scrollcontent is made before Host.Settle, so it already exists during
        // the page's first frames.
        Obj("content").tag = "scrollcontent";
        Host.Settle();
        page.nameField.text = child;
        page.passwordField.text = "password3";
        page.RegisterUser();
        Host.Settle();
        // A successful registration on the teacher page opens Settings.
        Assert.Equal("Settings", Scene);

        LogIn(child, "password3", false);
        Assert.Equal("House", Scene);
        Assert.Equal(child, PlayerPrefs.GetString("username"));
    }
}
