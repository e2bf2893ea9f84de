/*
 * A payment game: for each item on a shopping list the player selects coins adding up to the shown
 * price, then presses continue to move on. Start blanks the screen and calls GetDifficult, which
 * reads the user record, sets the level, loads up to five item names saved in PlayerPrefs and
 * shows the first one through FoodSprite. The selected amount arrives through SetCoins and
 * ClickContinue compares it with the price parsed back from the price label. After the last item
 * PostFood adds the bought items to the record, and only after that write succeeds StoreDifficult
 * updates counters, flags and score and shows the ending panel.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Proyecto26;

public class PayFood : MonoBehaviour

{
    public GameObject food;
    public GameObject button;
    public GameObject price;
    public GameObject exit;
    public GameObject final;
    public GameObject score;
    public GameObject black;
    public GameObject ok;
    /// <summary>
    /// GetDifficult hides money[4] and money[5] when the record has moneda off, so at least six
    /// coin objects are expected.
    /// </summary>
    public List<GameObject> money;
    public Sprite[] sprites;
    /// <summary>
    /// Five slots of item names; at level 0 slots 3 and 4 are never filled and stay null.
    /// </summary>
    private string[] articles;
    /// <summary>
    /// The amount currently selected, set from outside through SetCoins and compared with the
    /// price.
    /// </summary>
    private int numMoney;
    /// <summary>
    /// Index of the item currently shown, updated by FoodSprite.
    /// </summary>
    private int numArticles;
    private int diff;
    /// <summary>
    /// Number of items to pay for, read from the PlayerPrefs key "num".
    /// </summary>
    private int total;
    private String username;
    private bool isNum;
    /// <summary>
    /// When set, orange, water and bread get higher prices and all six coin objects stay visible.
    /// </summary>
    private bool moneda;
    private bool win;
    private float minTime;

    void Start()
    {
        black.GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        Cursor.lockState = CursorLockMode.Confined;
        win = false;
        final.SetActive(false);
        ok.SetActive(false);
        username = PlayerPrefs.GetString("username");
        GetDifficult();
    }

    public void ClickExit()
    {
        if (!win)
        {
            SceneManager.LoadScene("House");
        }
    }

    //comprobar cambio de cantidad de dinero correcto
    public void ClickContinue()
    {
        // Nothing happens unless the selected amount equals the price exactly.
        if (GetCoins() == GetPrice())
        {
            int i = GetNumArticles();
            // With total 3, items 0 and 1 each advance to the next item, and paying for item 2
            // hides the button and posts the purchase.
            if (i < GetTotal() - 1)
            {
                FoodSprite(i + 1);
            }
            else
            {
                button.SetActive(false);
                PostFood();
            }
        }
    }

    public bool GetWin()
    {
        return win;
    }

    public int GetTotal()
    {
        return total;
    }

    //post database
    private void PostFood()
    {
        // Adds one to a record counter for each non-null item name, then writes the record back;
        // StoreDifficult runs only after that write succeeds.
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
            User user = response;
            // Walks all five slots, so every filled slot is tallied; null slots are skipped.
            for (int i = 0; i < GetArticles().Length; i++)
            {
                if (GetArticles()[i] != null)
                {
                    switch (GetArticles()[i])
                    {
                        case "orange":
                            user.orange = user.orange + 1;
                            break;
                        case "meat":
                            user.meat = user.meat + 1;
                            break;
                        case "lettuce":
                            user.lettuce = user.lettuce + 1;
                            break;
                        case "chocolate":
                            user.chocolate = user.chocolate + 1;
                            break;
                        case "egg":
                            user.egg = user.egg + 1;
                            break;
                        // "water" is tallied in the yogur field and "bread" below in the sugar
                        // field.
                        case "water":
                            user.yogur = user.yogur + 1;
                            break;
                        case "flour":
                            user.flour = user.flour + 1;
                            break;
                        case "cheese":
                            user.cheese = user.cheese + 1;
                            break;
                        case "bread":
                            user.sugar = user.sugar + 1;
                            break;
                    }
                }
            }
            RestClient.Put<Models.Post>("https://game-db.example/" + username + ".json", user).Then(putResponse =>
            {
                StoreDifficult();
            }).Catch(error2 =>
            {
                Debug.Log("DATABASE ERROR 2 " + error2.Message);
            });
        }).Catch(error =>
        {
            Debug.Log("DATABASE ERROR");
        });
    }

    //Verifot las diferentes comidas y su precio
    public void FoodSprite(int index)
    {
        // Stores the index before showing the item; GetPrice later reads back the price text set
        // here.
        numArticles = index;
        Sprite sprite;
        // A name with no case, including null, falls to the default with sprites[7] and price 2;
        // sprites needs at least nine entries since flour uses sprites[8].
        switch (articles[index])
        {
            case "meat":
                sprite = sprites[0];
                price.GetComponent<Text>().text = "4";
                break;
            case "chocolate":
                sprite = sprites[1];
                price.GetComponent<Text>().text = "2";
                break;
            case "orange":
                sprite = sprites[2];
                // Price depends on moneda, e.g. orange costs 5 with it and 1 without.
                if (moneda)
                    price.GetComponent<Text>().text = "5";
                else
                    price.GetComponent<Text>().text = "1";
                break;
            case "water":
                sprite = sprites[3];
                if (moneda)
                    price.GetComponent<Text>().text = "6";
                else
                    price.GetComponent<Text>().text = "1";
                break;
            case "egg":
                sprite = sprites[4];
                price.GetComponent<Text>().text = "3";
                break;
            case "bread":
                sprite = sprites[5];
                if (moneda)
                    price.GetComponent<Text>().text = "4";
                else
                    price.GetComponent<Text>().text = "2";
                break;
            case "cheese":
                sprite = sprites[6];
                price.GetComponent<Text>().text = "3";
                break;
            case "flour":
                sprite = sprites[8];
                price.GetComponent<Text>().text = "3";
                break;
            default:
                sprite = sprites[7];
                price.GetComponent<Text>().text = "2";
                break;

        }

        food.GetComponent<Image>().sprite = sprite;
    }

    //musica
    IEnumerator FinalWindow()
    {
        win = true;
        final.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(3.4f);
        win = false;
    }

    private void MakeInactive()
    {
        exit.SetActive(false);
        button.SetActive(false);
        for (int i = 0; i < money.Count; i++)
        {
            money[i].SetActive(false);
        }
    }

    public int GetPrice()
    {
        // Parses the label text, so it must hold a plain integer or Int32.Parse throws.
        return Int32.Parse(price.GetComponent<Text>().text);
    }

    public int GetCoins()
    {
        return numMoney;
    }

    public void SetCoins(int m)
    {
        numMoney = m;
    }

    public int GetNumArticles()
    {
        return numArticles;
    }

    public string[] GetArticles()
    {
        return articles;
    }

    public bool getIsNum()
    {
        return isNum;
    }

    public bool getMoneda()
    {
        return moneda;
    }

    public float getMinTime()
    {
        return minTime;
    }

    public int getDiff()
    {
        return diff;
    }

    //db post y para final
    private void StoreDifficult()
    {
        // Same read-modify-write as PostFood: a fresh read, changes, then a write whose success
        // shows the ending panel; failures are only logged.
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
            User user = response;
            if (isNum)
            {
                user.n_comp = user.n_comp + 1;
            }
            else
            {
                // Keeps the smaller of the stored best time and the time since this scene loaded,
                // e.g. stored 0 and current 95 give 95.
                if (minTime == 0 || minTime > Time.timeSinceLevelLoad)
                    minTime = Time.timeSinceLevelLoad;
                user.t_comp = minTime;
            }

            user.comp_diff = diff;

            // One chance in three to set one of five flags, chosen uniformly.
            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                switch (UnityEngine.Random.Range(0, 5))
                {
                    case 0:
                        user.desk = true;
                        break;
                    case 1:
                        user.shelf = true;
                        break;
                    case 2:
                        user.vase = true;
                        break;
                    case 3:
                        user.lamp = true;
                        break;
                    case 4:
                        user.chair = true;
                        break;

                }
            }

            // paperbin, broom and toys each get an independent one-in-three chance.
            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                user.paperbin = true;
            }

            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                user.broom = true;
            }

            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                user.toys = true;
            }

            // Score rises by diff + 1, so 1 point at level 0 and 2 at level 1.
            user.score = user.score + diff + 1;

            // Set before the write is sent, so it stays set even if the write fails.
            PlayerPrefs.SetString("nevera", "1");

            RestClient.Put<Models.Post>("https://game-db.example/" + username + ".json", user).Then(putResponse =>
            {
                final.SetActive(true);
                ok.SetActive(true);
                score.GetComponent<Text>().text = (diff + 1).ToString();
                MakeInactive();
                StartCoroutine(FinalWindow());
            }).Catch(error2 =>
            {
                Debug.Log("DATABASE ERROR 2 " + error2.Message);
            });
        }).Catch(error =>
        {
            Debug.Log("DATABASE ERROR");
        });
    }

    //get difficult and activate components
    private void GetDifficult()
    {
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
            User user = response;
            diff = user.comp_diff;

            // Only levels 0 and 1 occur here: count mode reaches 1 at n1 completions, time mode
            // when the stored best is nonzero and under t1 minutes, e.g. t1 = 2 and a best of 100
            // seconds.
            if (user.n1 != 0)
            {
                isNum = true;
                if (user.n_comp >= user.n1)
                    diff = 1;
                else
                    diff = 0;
            }
            else
            {
                isNum = false;
                minTime = user.t_comp;
                if (minTime < user.t1 * 60 && minTime != 0f)
                    diff = 1;
                else
                    diff = 0;
            }

            // total comes from the same key either way; moneda only changes prices and which coins
            // are visible.
            if (user.moneda)
            {
                moneda = true;
                total = PlayerPrefs.GetInt("num");
            }
            else
            {
                money[4].SetActive(false);
                money[5].SetActive(false);
                total = PlayerPrefs.GetInt("num");
                moneda = false;
            }

            // Level 0 fills only the first three slots; the fourth and fifth products are loaded
            // only at level 1.
            articles = new string[5];

            // Selection and current item are reset before the first item is shown.
            numMoney = 0;
            numArticles = 0;

            articles[0] = PlayerPrefs.GetString("product1");
            if (PlayerPrefs.GetString("product2") != null)
                articles[1] = PlayerPrefs.GetString("product2");
            if (PlayerPrefs.GetString("product3") != null)
                articles[2] = PlayerPrefs.GetString("product3");
            if (PlayerPrefs.GetString("product4") != null && diff != 0)
                articles[3] = PlayerPrefs.GetString("product4");
            if (PlayerPrefs.GetString("product5") != null && diff != 0)
                articles[4] = PlayerPrefs.GetString("product5");

            // Shows the first item, then lifts the overlay and frees the cursor so input starts.
            FoodSprite(0);
            black.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            black.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
        }).Catch(error =>
        {
            Debug.Log("DATABASE ERROR");
            // A failed read returns to the House scene.
            SceneManager.LoadScene("House");
        });
    }
}
