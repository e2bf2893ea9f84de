/*
 * Checks a typed name and password against a record fetched from the game database under that
 * name, and the toggle chooses between a player lookup and an admin lookup. A match stores the
 * name in PlayerPrefs and loads the house or teacher scene. Otherwise a warning panel with a
 * message is shown until ClickOk hides it. VerifyInput enables the login button only for
 * acceptable input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Proyecto26;
using Models;

public class Login : MonoBehaviour
{
    public InputField nameField;
    public InputField passwordField;
    public Button login;
    public Toggle isAdmin;
    public GameObject ok, warning, text;

    /*
     * MÉTODO PARA PROBAR CUALQUIER DE LOS DOS LOGIN, TANTO PARA EL JUGADOR COMO PARA EL ADMINISTRADOR
     */
    public void CallLogin()
    {
        // Cleared at every login so the house shows no completion animation left over from before.
        PlayerPrefs.SetString("gameCompleted", "");
        if (isAdmin.isOn)
            LoginAdmin();
        else
            LoginUser();
    }

    public void ClickOk()
    {
        ok.SetActive(false);
        warning.SetActive(false);
    }

    /*
     * MÉTODO DONDE SE COMPERBARÁ LOS DATOS INTRODUCIDOS POR EL JUGADOR 
     */
    void LoginUser()
    {
        // Any failed request lands in Catch, which reports the user as missing.
        RestClient.Get<User>("https://game-db.example/" + nameField.text + ".json").Then(response =>
        {
            User user = response;
            // An admin record is turned away here; admins log in with the toggle on.
            if (user.IsAdmin() == false)
            {
                if (passwordField.text == user.GetPassword())
                {
                    Debug.Log("Login successful");
                    PlayerPrefs.SetString("username",nameField.text);
                    SceneManager.LoadScene("House");
                }
                else
                {
                    warning.SetActive(true);
                    text.GetComponent<Text>().text = "CONTRASEÑA INCORRECTA";
                    ok.SetActive(true);
                    // The password is cleared after a mismatch, while the name is kept for another
                    // try.
                    passwordField.text = "";
                }
            }
            else
            {
                warning.SetActive(true);
                text.GetComponent<Text>().text = "¡NO ERES UN USUARIO!";
                ok.SetActive(true);
                Debug.Log("¡No eres un usuario!");
            }
        }).Catch(error =>
        {
            warning.SetActive(true);
            text.GetComponent<Text>().text = "¡EL USUARIO NO EXISTE!";
            ok.SetActive(true);
            Debug.Log("El usuario no existe");
        });
    }

    /*
     * MÉTODO DONDE SE COPMPROBARÁ LOS DATOS INTRODUCIDOS POR EL ADMINISTRADOR
     */
    void LoginAdmin()
    {
        RestClient.Get<Admins>("https://game-db.example/" + nameField.text + ".json").Then(response =>
        {
            Admins admin = response;
            if (admin.IsAdmin() == true)
            {
                if (passwordField.text == admin.GetPassword())
                {
                    Debug.Log("Login successful");
                    // Admins are stored under usernameAd, separate from the player's username key.
                    PlayerPrefs.SetString("usernameAd", nameField.text);
                    SceneManager.LoadScene("TeacherMain");
                }
                else
                {
                    Debug.Log("Contraseña incorrecta");
                    warning.SetActive(true);
                    text.GetComponent<Text>().text = "CONTRASEÑA INCORRECTA";
                    ok.SetActive(true);
                    passwordField.text = "";
                }
            }
            else
            {
                warning.SetActive(true);
                text.GetComponent<Text>().text = "¡NO ERES UN ADMINISTRADOR!";
                ok.SetActive(true);
                Debug.Log("¡No eres un administrador!");
            }
        }).Catch(error =>
        {
            warning.SetActive(true);
            text.GetComponent<Text>().text = "¡EL USUARIO NO EXISTE!";
            ok.SetActive(true);
            Debug.Log("El usuario no existe");
        });
    }

    //MÉTODO PARA VERIFICAR LA ENTRADA DE DATOS EN LOS CAMPOS DE LOGIN 
    public void VerifyInput()
    {
        // For example, name "ana" with an eight-character password enables the button, while "an"
        // does not. The excluded characters carry meaning in URLs, and the name is placed into the
        // request path.
        login.interactable = nameField.text.Length > 2 && passwordField.text.Length >= 8 && nameField.text.IndexOfAny(new char[] { '/', '\\', '?', '#', '%' }) < 0;
    }
}
