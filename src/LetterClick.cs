using UnityEngine;
using UnityEngine.UI;

public class LetterClick : MonoBehaviour {
    //This script is in the boxes of options(the bottom boxes)
    public EggCookControl ec; //Reference

    //To check if we click a correct letter
    public void ClickLetter() {
        Debug.Log("fdfddfdf");
        // The button text must match the expected letter exactly; a wrong pick does nothing.
        if (GetComponentInChildren<Text>().text.Equals(ec.GetActualLetter())) {
            ec.NextLetter();
        }
    }
}
