using UnityEngine;
using UnityEngine.SceneManagement;

public class OrderType : MonoBehaviour {
    //Método que retorna a la casa
    public void ClickExit() {
        SceneManager.LoadScene("House");
    }

    //Método que inicia el juego depenguiendo is el botón clicado
    public void ClickPlay(int game) {
        switch (game) {
            case 0:
                PlayerPrefs.SetString("actualGame", "SortColor");
                break;
            case 1:
                PlayerPrefs.SetString("actualGame", "SortSize");
                break;
            case 2:
                PlayerPrefs.SetString("actualGame", "SortSerie");
                break;
        }
        SceneManager.LoadScene("DifficultChoose");
    }
}
