/*
 * Registers an account: the name is the record key, and the account is written only when reading
 * that key fails with an error that is neither a network nor an HTTP error. VerifyInput keeps the
 * register button disabled until the name has at least three characters with none of / \ ? # % and
 * the password at least eight. On success the name is saved as "usernameAd" and the TeacherMain
 * scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;
using UnityEngine.SceneManagement;
using Proyecto26;

public class RegisterLogin : MonoBehaviour
{
    #region Fields
    public InputField nameField;
    public InputField passwordField;
    public Button register;
    public GameObject warning;
    public GameObject text;
    public GameObject ok;
    #endregion

    #region Methods
    public void CallRegister()
    {
        RegisterAdmin();
    }

    private void RegisterAdmin()
    {
            // A successful read means the name is taken, so the warning is shown and nothing is
            // written.
            RestClient.Get<Admins>("https://game-db.example/" + nameField.text + ".json").Then(response =>
            {
                Debug.Log("El usuario ya existe");
                warning.SetActive(true);
                text.GetComponent<Text>().text = "EL USUARIO YA EXISTE, ELIGE OTRO NOMBRE";
                ok.SetActive(true);

            }).Catch(error =>
            {
                // Network and HTTP failures stop here; any other error is taken to mean no record
                // exists and leads to creating one.
                if (error is RequestException requestError && (requestError.IsNetworkError || requestError.IsHttpError))
                {
                    Debug.Log("DATABASE ERROR " + error.Message);
                    return;
                }
                Admins admin = new Admins(nameField.text, passwordField.text);
                RestClient.Put<Models.Post>("https://game-db.example/" + nameField.text + ".json", admin).Then(response =>
                {
                    PlayerPrefs.SetString("usernameAd", nameField.text);
                    SceneManager.LoadScene("TeacherMain");
                }).Catch(error2 =>
                {
                    Debug.Log("DATABASE ERROR " + error2.Message);
                });

            });
        
    }

    public void VerifyInput()
    {
        // E.g. name "abc" with an eight-character password enables the button; the excluded
        // characters would change the request path built from the name.
        register.interactable= (nameField.text.Length > 2 && passwordField.text.Length >= 8 && nameField.text.IndexOfAny(new char[] { '/', '\\', '?', '#', '%' }) < 0);
    }

    #endregion



}
