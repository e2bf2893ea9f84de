/*
 * Starts a minigame when this object's collider is clicked, choosing by the object's name the same
 * scenes and PlayerPrefs keys as HomeController.ClickGame. The locked games read unlock flags that
 * HomeController fills only after its database response. Until then, the tools, broom, toys and
 * bin do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectGame : MonoBehaviour
{
    public HomeController hc;


    private void OnMouseDown()
    { 
        switch (name)
        {
            case "puerta":
                PlayerPrefs.SetString("actualGame", "Shopping");
                SceneManager.LoadScene("DifficultChoose");
                break;
            case "nevera":
                SceneManager.LoadScene("CookChoose");
                break;
            case "herramientas":
                PlayerPrefs.SetString("actualGame", "Puzzle");
                if (hc.GetGame()[0])
                {
                    // The flag checked above is set only together with a furniture index, so -1 is
                    // not passed here once the house has loaded.
                    PlayerPrefs.SetInt("puzzleObject", hc.GetIndex());
                    SceneManager.LoadScene("DifficultChoose");
                }
                break;
            case "escoba":
                PlayerPrefs.SetString("actualGame", "Memory");
                if (hc.GetGame()[2])
                {
                    SceneManager.LoadScene("DifficultChoose");
                }
                break;
            case "juguetes":
                if (hc.GetGame()[3])
                {
                    SceneManager.LoadScene("OrderType");
                }
                break;
            case "gato":
                PlayerPrefs.SetString("actualGame", "Animals");
                SceneManager.LoadScene("DifficultChoose");
                break;
            case "papelera":
                PlayerPrefs.SetString("actualGame", "SampleScene");
                if (hc.GetGame()[1])
                {
                    SceneManager.LoadScene("DifficultChoose");
                }
                break;
            case "avatar":
                SceneManager.LoadScene("Avatar");
                break;
            case "exit":
                Application.Quit();
                break;
        }
    }
    
}
