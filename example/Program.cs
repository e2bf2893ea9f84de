// The start: plays the host for the Main scene (Login and RegisterLogin with their fields, the admin
// toggle, the buttons and the warning panel). It registers the teacher named on the command line,
// then logs in as that teacher, and prints what the screen shows after each.
// Usage: dotnet run --project example -- NAME [PASSWORD]
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: Example NAME [PASSWORD]");
            return 2;
        }
        string name = args[0], password = args.Length > 1 ? args[1] : "password1";

        var main = new MainScreen(name, password);
        var register = main.screen.AddComponent<RegisterLogin>();
        register.nameField = main.name; register.passwordField = main.password; register.register = main.button;
        register.warning = main.warning; register.text = main.text; register.ok = main.ok;
        register.VerifyInput();
        if (main.button.interactable) register.CallRegister();
        Host.Settle();
        Console.WriteLine("Register: " + main.Shows());

        main = new MainScreen(name, password);
        var login = main.screen.AddComponent<Login>();
        login.nameField = main.name; login.passwordField = main.password; login.login = main.button;
        login.isAdmin = main.admin; login.warning = main.warning; login.text = main.text; login.ok = main.ok;
        login.VerifyInput();
        if (main.button.interactable) login.CallLogin();
        Host.Settle();
        Console.WriteLine("Log in: " + main.Shows());
        return 0;
    }

    // The objects of the Main scene that Login and RegisterLogin use.
    class MainScreen
    {
        public GameObject screen, warning, text, ok;
        public InputField name, password;
        public Button button;
        public Toggle admin;

        public MainScreen(string user, string pass)
        {
            SceneManager.LoadScene("Main");
            screen = new GameObject("Main");
            name = new GameObject("name").AddComponent<InputField>();
            password = new GameObject("password").AddComponent<InputField>();
            button = new GameObject("button").AddComponent<Button>();
            admin = new GameObject("admin").AddComponent<Toggle>();
            warning = new GameObject("warning");
            text = new GameObject("text");
            text.AddComponent<Text>();
            ok = new GameObject("ok");
            warning.SetActive(false);
            ok.SetActive(false);
            name.text = user;
            password.text = pass;
            admin.isOn = true;
            Host.Frame();
        }

        public string Shows()
        {
            if (SceneManager.GetActiveScene().name != "Main") return SceneManager.GetActiveScene().name;
            if (warning.activeSelf) return text.GetComponent<Text>().text;
            return "Main (the button is disabled: a name over 2 characters and a password of 8 or more)";
        }
    }
}
