/*
 * Each clickable object is told apart by its name and stores difficulty 0, 1 or 2 under gameDiff
 * in PlayerPrefs. It then loads the scene that ChooseDiff read at start, and any other name
 * returns to House.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClickDifficult : MonoBehaviour {
    public ChooseDiff cd;
    private void OnMouseDown() {
        switch (this.name) {
            case "easy":
                PlayerPrefs.SetInt("gameDiff", 0);
                SceneManager.LoadScene(cd.getGame());
                break;
            case "medium":
                PlayerPrefs.SetInt("gameDiff", 1);
                SceneManager.LoadScene(cd.getGame());
                break;
            case "hard":
                PlayerPrefs.SetInt("gameDiff", 2);
                SceneManager.LoadScene(cd.getGame());
                break;
            default:
                SceneManager.LoadScene("House");
                break;
        }
    }
}
