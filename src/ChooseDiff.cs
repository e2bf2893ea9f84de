/*
 * Reads the chosen game scene and its display title from PlayerPrefs on start, shows the title,
 * hides the hard button for two titles, and gives the scene name to click handlers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChooseDiff : MonoBehaviour {
    private string actualGame;
    private string title;

    public GameObject text;
    public GameObject hard;
    // Use this for initialization
    void Start() {
        actualGame = PlayerPrefs.GetString("actualGame");
        title = PlayerPrefs.GetString("titleGame");
        text.GetComponent<TextMesh>().text = title;
        if(title == "ORDENAR" || title == "DE COMPRAS") {
            hard.SetActive(false);
        }
    }

    public string getGame() {
        return actualGame;
    }
}
