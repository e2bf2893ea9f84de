/*
 * Drives an admin's user-list screen. Start reads the admin's name from PlayerPrefs "usernameAd",
 * and GetUsers loads that admin's record and builds one button per name in its comma-separated
 * users string. Clicking a button stores that name as "username" and opens the Settings scene.
 * RegisterUser creates a new user record and appends its name to the admin's list, with
 * VerifyInput enabling the register button.
 */
using UnityEngine;
using Proyecto26;
using FullSerializer;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Models;

public class Teacher : MonoBehaviour
{
	public InputField nameField;
	public InputField passwordField;
	public Button register;
    public GameObject user;
    public GameObject black;
    public GameObject ok;
    public GameObject text;
    public GameObject warning;

    
    /// <summary>
    /// Key of the admin record whose users string is read and extended.
    /// </summary>
    private string username;
    private string[] users;
    private GameObject newUser;

    void Start()
    {
        black.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        Cursor.lockState = CursorLockMode.Confined;
        username = PlayerPrefs.GetString("usernameAd");
        GetUsers();
    }

    void Update()
    {

    }

    #region BUTTONS
    public void ClickExit()
    {
    	SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// The user name is taken from the clicked button's child text.
    /// </summary>
    public void ClickButton (GameObject go)
    {
    	PlayerPrefs.SetString("username", go.GetComponentInChildren<Text>().text);
    	SceneManager.LoadScene("Settings");
    }

    public void ClickOk ()
    {
        warning.SetActive(false);
        ok.SetActive(false);
    }
    

    #endregion

    #region DATABASE
    /// <summary>
    /// A successful GET means a record with that name exists, so only a warning is shown. In Catch,
    /// network or HTTP errors stop with a log, and any other failure is treated as the name being
    /// free.
    /// </summary>
    public void RegisterUser()
    {
        RestClient.Get<User>("https://game-db.example/" + nameField.text + ".json").Then(response =>
        {
            Debug.Log("El usuario ya existe");
            warning.SetActive(true);
            ok.SetActive(true);
            text.GetComponent<Text>().text = "EL USUARIO YA EXISTE";
        }).Catch(error =>
        {
            if (error is RequestException requestError && (requestError.IsNetworkError || requestError.IsHttpError))
            {
                Debug.Log("DATABASE ERROR " + error.Message);
                return;
            }
            User user = new User(nameField.text, passwordField.text);
            // This PUT and the admin list update below start together without waiting for each
            // other; only the admin list PUT leads to the Settings scene.
            RestClient.Put<Models.Post>("https://game-db.example/" + nameField.text + ".json", user) .Then(response =>
            {
                PlayerPrefs.SetString("username", nameField.text);
            }).Catch(error2 =>
            {
                Debug.Log("DATABASE ERROR " + error2.Message);
            });

            RestClient.Get<Admins>("https://game-db.example/" + username + ".json").Then(response =>
            {
                Admins admins = response;
                // Each name is stored with a trailing comma, and GetUsers skips the resulting
                // empty pieces.
                admins.users = admins.users + nameField.text +",";
                RestClient.Put<Models.Post>("https://game-db.example/" + username + ".json", admins) .Then(response2 =>
                {
                    PlayerPrefs.SetString("username", nameField.text);
                    SceneManager.LoadScene("Settings");
                }).Catch(error2 =>
                {
                    Debug.Log("DATABASE ERROR 2 "  + error2.Message);
                });
            }).Catch(error3 =>
            {
                Debug.Log("DATABASE ERROR" + error3.Message);
            });
        });
    }

    private void GetUsers()
    {
        RestClient.Get<Admins>("https://game-db.example/" + username + ".json").Then(response =>
        {
            Admins admins = response;
            if (admins.users != "")
            {
                // For example "a,b," splits into "a", "b" and "", and the empty last piece gets no
                // button.
                users = admins.users.Split(',');
                for (int i = 0; i < users.Length; i ++)
                {
                    if (users[i] != "")
                    {
                        // Copies of the template button are placed under the object tagged
                        // "scrollcontent", keeping their local layout.
                        newUser = Instantiate(this.user, this.user.transform.position, Quaternion.identity);
                        newUser.GetComponentInChildren<Text>().text = users[i];
                        newUser.transform.SetParent(GameObject.FindGameObjectWithTag("scrollcontent").transform, false);
                    }
                }
            }
            // The template itself is hidden so that only the copies show.
            this.user.SetActive(false);
            black.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            black.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
        }).Catch(error =>
        {
            // If the admin record cannot be loaded, the scene returns to Main.
            Debug.Log("El usuario no existe");
            SceneManager.LoadScene("Main");
        });
    }
    #endregion

    #region VALIDATION
    /// <summary>
    /// Requires at least 3 name characters and 8 password characters. Commas are refused because
    /// names are stored comma-separated, and / \ ? # % are refused because the name becomes part of
    /// the request URL.
    /// </summary>
    public void VerifyInput()
    {
        register.interactable = (nameField.text.Length > 2 && passwordField.text.Length >= 8 && !nameField.text.Contains(",") && nameField.text.IndexOfAny(new char[] { '/', '\\', '?', '#', '%' }) < 0);
    }
    #endregion
}
