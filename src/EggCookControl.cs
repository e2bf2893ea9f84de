using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Proyecto26;
using Models;
using System.Text;
using System;

/// <summary>
/// Letter-filling minigame for the cake. For each ingredient, some letters of its word are hidden
/// and must be picked in left-to-right order from the option buttons. The ingredients counter
/// drives the stages: 1 yogur, 2 harina, 3 azucar, 4 oven, 5 store the result.
/// </summary>
public class EggCookControl : MonoBehaviour {

    //VARIABLES ---------------
    //The letter and their boxes
    public List<GameObject> letters; 
    public List<GameObject> options; 
    public GameObject[] boxes; 

    //THE SPRITES, THE FOOD AND ALL THE IMAGES WE NEED
    public Sprite box;
    public Sprite selecBox;   
    public Sprite mezcla; 
    public Sprite yogur;
    public Sprite azucar; 
    public Sprite harina;
    public Sprite horno; 
    public Sprite bizcocho; 
    public GameObject food; 
    public GameObject bol; 
    public GameObject enhorno; 
    public GameObject final; 

    //The victory title and the buttons exit and ok
    public GameObject magic;       
    public GameObject exit;
    public GameObject black;
    public GameObject ok;

    private List<int> answers;
    private int min; //position of the actual letter
    private int rand2; // the other three random options
    private int rand3;
    private int rand4;
    private int corrects; //the correct letters so far
    private int ingredients; //number of ingredients done
    private int voidLetters; //number of void letters needed to win
    private int diff;
    private string username;
    private bool isNum;
    private bool win;
    private float minTime;
    // Use this for initialization
    void Start() {
        ok.SetActive(false);
        black.GetComponent<Image>().color = new Color32(0, 0, 0, 255);
        Cursor.lockState = CursorLockMode.Locked;
        win = false; //Game is not won
        username = PlayerPrefs.GetString("username");
        final.SetActive(false); //There are two final screen(victory) and we tour first true it for a delay time
        enhorno.SetActive(false);

        // The first word is set up only after the level arrives from the database; until then the
        // cursor stays locked and the black screen covers the scene.
        GetDifficult();
    }

    //Function that returns the actual letters we need
    public string GetActualLetter() {
        // min is the lowest still-hidden position, so the expected letter is always the leftmost
        // hidden one.
        return letters[min].GetComponent<Text>().text;
    }

    //Function that charges when a right letter is selected
    public void NextLetter() {
        // voidLetters is one less than the number of hidden letters, because the last correct pick
        // takes the else branch. For example, easy hides 3 letters with voidLetters 2.
        if (corrects < voidLetters) { //If there are still hidden letters
            //We put all the parameters to their initial situation
            letters[min].GetComponent<Text>().enabled = true;
            boxes[min].GetComponent<Image>().sprite = box;
            // Remove(min) removes the value min, not the item at position min.
            answers.Remove(min);

            //We take the letter whats minor
            min = Minimum(answers);
            boxes[min].GetComponent<Image>().sprite = selecBox;

            corrects++;
            
        }
        else { //If we have already written all the hidden letters

            //We put all the parameters to their initial situation
            letters[min].GetComponent<Text>().enabled = true;
            boxes[min].GetComponent<Image>().sprite = box;

            //We put the bol to his initial situation. Small mix
            bol.GetComponent<Image>().sprite = mezcla;

            // The stage advances before NextIngredient reads it.
            ingredients++;
            NextIngredient();
        }
    }

    /*It go to the next ingredient. The ingredients order is the folowing: 1)Yogur 2)Flour 3)Sugar 4)Oven
     * 
     */
    private void NextIngredient() {
        //We put the number of voidletters depending the difficult
        if (diff == 0) {
            // These values are for easy and medium; hard is recomputed from the word length
            // further down.
            voidLetters = 2;
        }
        else if (diff == 1) {
            voidLetters = 3;
        }
        else {
            voidLetters = 5;
        }
        //We put all the parameters to their initial situation
        answers = new List<int>();
        corrects = 0;

        switch (ingredients) {
            case 1: //yogur
                food.GetComponent<Image>().sprite = yogur;
                //The name of the first letters
                letters[0].GetComponent<Text>().text = "Y";
                letters[1].GetComponent<Text>().text = "O";
                letters[2].GetComponent<Text>().text = "G";
                letters[3].GetComponent<Text>().text = "U";
                letters[4].GetComponent<Text>().text = "R";
                //We put inactive the sixth letter because this word has only 5 letters
                letters[5].SetActive(false);
                boxes[5].SetActive(false);
                letters[5].GetComponent<Text>().text = "";
                break;
            case 2: //harina
                food.GetComponent<Image>().sprite = harina;
                //The name of the second letters
                letters[0].GetComponent<Text>().text = "H";
                letters[1].GetComponent<Text>().text = "A";
                letters[2].GetComponent<Text>().text = "R";
                letters[3].GetComponent<Text>().text = "I";
                letters[4].GetComponent<Text>().text = "N";
                //We activate the sixth letter again
                letters[5].SetActive(true);
                letters[5].GetComponent<Text>().text = "A";
                boxes[5].SetActive(true);
                break;
            case 3: //sugar
                food.GetComponent<Image>().sprite = azucar;
                //The last ingredient. Azucar
                letters[0].GetComponent<Text>().text = "A";
                letters[1].GetComponent<Text>().text = "Z";
                letters[2].GetComponent<Text>().text = "U";
                letters[3].GetComponent<Text>().text = "C";
                letters[4].GetComponent<Text>().text = "A";
                // The sixth letter is still active from the harina stage.
                letters[5].GetComponent<Text>().text = "R";
                break;
            case 4: //oven. When the oven is selected we change the food picture to something that we have in the scene. All with their actual color
                enhorno.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                enhorno.GetComponent<Image>().sprite = Resources.Load<Sprite>("Cook/enelhorno");
                enhorno.SetActive(true);
                // InOven raises the stage and calls this method again after two seconds; the lines
                // after this switch still run now.
                StartCoroutine(InOven());
                break;
            // Stage 0 keeps whatever letters the scene already holds.
            case 0:
                break;
            default: //Win situation. We don't have more ingredients
                // Reached at stage 5, after the oven; the rest of this method still runs.
                StoreDifficult();
                break;
        }

        int cont = letters.Count;
        // Yogur has five letters, so its last slot is left out of the picks. For example, 6 slots
        // give positions 0 to 4.
        if (food.GetComponent<Image>().sprite == horno || food.GetComponent<Image>().sprite == yogur) {
            cont--; //because we do not have the sixth letter
        }
        if (diff == 2) {
            // Hard hides every position, and voidLetters stays one below that count; for azucar,
            // cont 6 gives 5.
            voidLetters = cont - 1;
        }
        // Random.Range with ints excludes the upper bound, so values run from 0 to cont-1.
        answers.Add(UnityEngine.Random.Range(0, cont)); //chose a random letter to be hided
        //Three random options that is no repeated as the first option. The correct answer is the other one that not to be repeated
        do {
            // Redrawn until it differs from the earlier picks. cont must exceed the number of
            // picks (3 on easy, 4 on medium), or the loop cannot finish.
            rand2 = UnityEngine.Random.Range(0, cont);
        } while (answers[0] == rand2);
        answers.Add(rand2);

        do {
            rand3 = UnityEngine.Random.Range(0, cont);
        } while (answers[0] == rand3 || answers[1] == rand3);
        answers.Add(rand3);
        //Medium mode has 4 letters
        if (diff == 1) {
            do {
                rand4 = UnityEngine.Random.Range(0, cont);
            } while (answers[0] == rand4 || answers[1] == rand4 || answers[2] == rand4);
            answers.Add(rand4);
        }
        //Hard has all the letters. We´ve done easy and medium selecting random, here we just select all of them. No repeated.
        else if(diff == 2) {
            // The random picks are dropped; hard hides positions 0 to cont-1.
            answers.Clear();
            for (int i = 0; i < cont; i++) {
                answers.Add(i);
            }
        }

        // The highlight goes to the leftmost hidden slot, which is the first letter expected.
        min = Minimum(answers); //We get the min letter to highlight the box
        boxes[min].GetComponent<Image>().sprite = selecBox;

        //Shuffle the options
        options = Shuffle(options);

        //We give the value of the letter to the option
        for (int i = 0; i < options.Count; i++) {
            // options[i] takes letters[i] after the shuffle, so each letter of the word, hidden or
            // not, appears once on a random button. letters needs at least as many entries as
            // options. On yogur the sixth slot is blank, so one button shows no letter.
            options[i].GetComponentInChildren<Text>().text = letters[i].GetComponent<Text>().text;
        }
        //Hide the letters
        for (int i = 0; i < answers.Count; i++) {
            // Only the Text is disabled; GetActualLetter still reads the hidden letter.
            letters[answers[i]].GetComponent<Text>().enabled = false;
        }
    }

    /*We dont have click to exit because it is a win situation. We need a pause for see the animation.
     * When the time has passed clickok works again
     */
    IEnumerator FinalWindow() {
        // While win is true, ClickOk ignores clicks, so the 3.4 s victory sound cannot be cut
        // short.
        win = true;
        final.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(3.4f);
        win = false;
    }

    private void MakeInactive() {
        exit.SetActive(false);
    }

    /// <summary>
    /// Fisher–Yates in place: each slot swaps with a random slot at or after it, itself included.
    /// Changes and returns the same list.
    /// </summary>
    private List<GameObject> Shuffle(List<GameObject> list) {
        for (int i = 0; i < list.Count; i++) {
            GameObject aux = list[i];
            int rand = UnityEngine.Random.Range(i, list.Count);
            list[i] = list[rand];
            list[rand] = aux;
        }
        return list;
    }

    //Return the minor number in the array
    private int Minimum(List<int> array) {
        // The start value is above any slot index; an empty list returns 999.
        int min = 999;
        for (int i = 0; i < array.Count; i++) {
            if (array[i] < min) {
                min = array[i];
            }
        }
        return min;
    }

    /*---------------- BUTTONS ----------------*/
    public void ClickExit() {
        SceneManager.LoadScene("House");
    }

    public void ClickOk() {
        //This activated only when the player win. It´s used for second time in victory screen
        if (!win) {
            SceneManager.LoadScene("House");
        }
    }
    /*---------------------------------------*/

    /*I´ve made a delay and deactive the cursor for 2 seconds. This is very important because the player
     * cant press the letter in the middle del animation.
    */

    IEnumerator InOven() {
        Cursor.lockState = CursorLockMode.Locked;
        yield return new WaitForSeconds(2);
        Cursor.lockState = CursorLockMode.None;
        // Moves on to stage 5, which stores the result.
        ingredients++;
        NextIngredient();
    }

    /*Function StoreDifficult() This function use the library RestClient to get the data of the firebase db.
    * The function we use after is PUT, because we update the db.
    */
    private void StoreDifficult() {
        // The user record is read, edited here and sent back whole with Put.
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response => {
            User userResponse = response;

            // isNum comes from GetDifficult: count mode raises n_coc, time mode keeps the best
            // time.
            if (isNum) {
                userResponse.n_coc++;
            }
            else {
                // 0 means no time stored yet, so the first finish always sets it; after that only
                // a faster run replaces it. For example, stored 40.0 and this run 35.2 give 35.2.
                if (minTime == 0 || minTime > Time.timeSinceLevelLoad) {
                    minTime = Time.timeSinceLevelLoad;
                }
                userResponse.t_coc = minTime;
            }
            // Read back in time mode, where reaching hard needs a stored level of at least 1.
            userResponse.coc_diff = diff;

            //We give a data to special furnitures
            switch (UnityEngine.Random.Range(0, 2)) {
            case 0:
                switch (UnityEngine.Random.Range(0, 5)) {
                    case 0:
                        userResponse.desk = true;
                        break;
                    case 1:
                        userResponse.shelf = true;
                        break;
                    case 2:
                        userResponse.vase = true;
                        break;
                    case 3:
                        userResponse.lamp = true;
                        break;
                    default:
                        userResponse.chair = true;
                        break;
                }
                break;
            }
            
            // Independent draws: paperbin and toys 1 in 3, broom 1 in 2.
            switch (UnityEngine.Random.Range(0, 3)) {
                case 0:
                    userResponse.paperbin = true;
                    break;
            }
            switch (UnityEngine.Random.Range(0, 2)) {
                case 0:
                    userResponse.broom = true;
                    break;
            }
            switch (UnityEngine.Random.Range(0, 3)) {
                case 0:
                    userResponse.toys = true;
                    break;
            }

            // The score gains 1, 2 or 3 for easy, medium and hard.
            userResponse.score += diff+1;

            //We use the ingredients
            userResponse.egg--;
            userResponse.yogur--;
            userResponse.flour--;
            userResponse.sugar--;

            //---
            RestClient.Put<Models.Post>("https://game-db.example/" + username + ".json", userResponse).Then(response2 => {
                // The victory screen shows only after the write succeeds; on failure only a log
                // line is written.
                final.SetActive(true);
                ok.SetActive(true);
                magic.GetComponent<Text>().text = (diff+1).ToString();
                MakeInactive();

                //We save in the player pref the name of the food for the final scene
                PlayerPrefs.SetString("comida", "bizcocho");

                StartCoroutine(FinalWindow());
            })
            .Catch(error2 => {
                Debug.Log("DATABASE ERROR 2 "+ error2.Message);
            });
        })
        .Catch(error => {
            Debug.Log("DATABASE ERROR");
        });
    }

    /*Function GetDifficult() This function use the library RestClient to get the data of the firebase db.
     * Depending the values of the db the difficult could reach 3 levels. 
     */
    private void GetDifficult() {
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response => {
            User userResponse = response;

            diff = userResponse.coc_diff;
            // A nonzero n4 selects count mode, where the level rises with finished cakes compared
            // to n4. For example, with n4 3, n_coc 6 or more gives hard and 3 to 5 gives medium.
            if (userResponse.n4 != 0) {
                isNum = true;
                if (userResponse.n_coc >= 2 * userResponse.n4) {
                    diff = 2;
                }
                else if (userResponse.n_coc >= userResponse.n4) {
                    diff = 1;
                }
                else {
                    diff = 0;
                }
            }
            else {
                isNum = false;
                // Time mode: t4 is multiplied by 60 to compare with the stored seconds, so t4 2
                // sets a 120 s limit. A stored time of 0 means none yet and gives easy. Hard needs
                // a fast time and a stored level of at least 1.
                minTime = userResponse.t_coc;
                if (minTime < userResponse.t4 * 60 && diff >= 1 && minTime != 0) {
                    diff = 2;
                }
                else if (minTime < userResponse.t4 * 60 && minTime != 0) {
                    diff = 1;
                }
                else {
                    diff = 0;
                }
            }

            //Start the game
            NextIngredient();

            //Disapear the initial screens that we had
            black.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
            black.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
        })
        .Catch(error => {
            // On a read failure the minigame is left and nothing is stored.
            Debug.Log("DATABASE ERROR");
            SceneManager.LoadScene("House");
        });
    }
}
