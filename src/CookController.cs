using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Proyecto26;
using Models;
using System.Text;
using System;

public class CookController : MonoBehaviour {

    public GameObject[] ingredient;
    public GameObject black;

    private List<int> ingredients; //Array of integers with all the ingredients. [0] -> Orange, [1] -> Meat...

    private string username;

    // Use this for initialization
    void Start() {
        //The screens disapear for a smoother start
        black.GetComponent<Image>().color = new Color32(0, 0, 0, 255);
        // The cursor stays locked until the ingredient reply arrives; ObtainIngredients unlocks
        // it.
        Cursor.lockState = CursorLockMode.Locked;
        ingredients = new List<int>();

        username = PlayerPrefs.GetString("username");

        //In this scene the neverita is not opened
        PlayerPrefs.SetString("nevera", null);

        ObtainIngredients();
    }
    /*-------------------- BUTTONS ------------------*/
    public void ClickExit() {
        SceneManager.LoadScene("House");
    }

    public void ClickReceta() {
        // Indexes 4, 5, 6 and 8 are egg, yogur, flour and sugar in ObtainIngredients' fill order,
        // and the cake needs all four.
        if (HasIngredient(4) && HasIngredient(5) && HasIngredient(6) && HasIngredient(8)) {
            // DifficultChoose reads actualGame to know which scene to load after the level is
            // chosen.
            PlayerPrefs.SetString("actualGame", "CookCake");
            SceneManager.LoadScene("DifficultChoose");
        }
    }
    /*-----------------------------------------------*/

    /*Function ObtainIngredients() This function use the library RestClient to get the data of the firebase db.
     * When it gets an response we change the property of the gameObject ingredient depending the value of the response.
     * If the ingredient has a value of 0 -> black. If the ingredient has a value greater than 0 -> actual color
     */
    private void ObtainIngredients() {
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response => {
            User userResponse = response;
            // One entry is added for each ingredient object, so the list order matches the
            // ingredient array. Every index from 8 up gets sugar through the default case.
            for(int i = 0; i < ingredient.Length; i++) {
                //We charge the array ingredientes with the data of the firebase db
                int aux = 0;
                switch (i) {
                    case 0:
                        aux = userResponse.orange;
                        break;
                    case 1:
                        aux = userResponse.meat;
                        break;
                    case 2:
                        aux = userResponse.lettuce;
                        break;
                    case 3:
                        aux = userResponse.chocolate;
                        break;
                    case 4:
                        aux = userResponse.egg;
                        break;
                    case 5:
                        aux = userResponse.yogur;
                        break;
                    case 6:
                        aux = userResponse.flour;
                        break;
                    case 7:
                        aux = userResponse.cheese;
                        break;
                    default:
                        aux = userResponse.sugar;
                        break;
                }
                // Added in loop order, so ingredients[i] is the value just added.
                ingredients.Add(aux);

                //If the integer of the ingredients array i = 0 then paint the gameObject black
                if (ingredients[i] == 0) {
                    ingredient[i].GetComponent<Image>().color = Color.black;
                }

                /*When we get all the conections we disapear the initial screens and add the action of getting the mouse
                 * to the local character in order to play.
                 */
                black.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                // Runs on every pass of the loop, but only the first pass changes anything.
                black.SetActive(false);
                Cursor.lockState = CursorLockMode.None;
            }
        })
        .Catch(error => {
            Debug.Log("DATABASE ERROR");
            // Any request failure sends the player back to House.
            SceneManager.LoadScene("House");
        });
    }

    //Function that returns true if the index element(an ingredient) is greater than 0
    private bool HasIngredient(int index) {
        return ingredients[index] > 0;
    }

    //Getter
    public List<int> GetIngredients() {
        // Returns the live list, not a copy, so callers see entries added later.
        return ingredients;
    }
}
