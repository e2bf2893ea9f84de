using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a cooking choice when the object is clicked; the object's name decides which choice it is.
/// </summary>
public class ChooseCook : MonoBehaviour {

    public CookController cc; //reference to the father

    private List<int> ingredients;

	/// <summary>
	/// Reads the list again on every click, so it sees whatever CookController has loaded by then.
	/// </summary>
	void OnMouseDown() {
        ingredients = cc.GetIngredients();
        switch (this.name) {
            case "exit":
                SceneManager.LoadScene("House");
                break;
            case "bizcocho":
                //If the player has all the ingredients
                if (HasIngredient(4) && HasIngredient(5) && HasIngredient(6) && HasIngredient(8)) {
                    SceneManager.LoadScene("CookCake");
                }
                break;
        }
	}

    //Function that returns true if the index element(an ingredient) is greater than 0
    private bool HasIngredient(int index) {
        // The index must be below the list count; indexes follow CookController's fill order.
        return ingredients[index] > 0;
    }
}
