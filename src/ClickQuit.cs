using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Needs a collider on the object, since OnMouseDown only fires on colliders.
/// </summary>
public class ClickQuit : MonoBehaviour {
    //When clicked the button or the cookie return to the main menu
    void OnMouseDown() {
        SceneManager.LoadScene("House");
    }
}
