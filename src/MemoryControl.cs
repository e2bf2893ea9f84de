/*
 * Runs the memory card game. On start it reads the player's record to pick a difficulty and pair
 * count, hides unused cards and deals shuffled tag pairs onto the rest. CardControl reports each
 * flipped card through AddCard, which checks pairs and turns mismatches back after a pause. Once
 * every pair is found, it writes progress and random house unlocks back to the database. A black
 * overlay covers the screen while loading and is raised again, transparent, during the mismatch
 * pause.
 */
using Proyecto26;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MemoryControl : MonoBehaviour
{
    public List<GameObject> cards;
    public GameObject final, score, exit, black, ok;

    /// <summary>
    /// cardsFront counts matched cards out of total, which is twice par; diff is the 0–2 difficulty
    /// read by every card.
    /// </summary>
    private int cardsFront, diff, total, par;
    private CardControl first_card, second_card;
    private List<string> tags;
    private string username;
    /// <summary>
    /// minTime holds the best completion time in seconds; isNum selects count-based difficulty over
    /// time-based difficulty.
    /// </summary>
    private float minTime;
    private bool isNum, win;

    void Start()
    {
        black.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        Cursor.lockState = CursorLockMode.Confined;
        final.SetActive(false);
        ok.SetActive(false);
        win = false;
        username = PlayerPrefs.GetString("username");
        GetDifficult();
    }

    /// <summary>
    /// Ignored while win is set, so the player cannot leave during the victory sound.
    /// </summary>
    public void ClickExit()
    {
        if (!win)
        {
            SceneManager.LoadScene("House");
        }
    }

    /// <summary>
    /// A card cannot arrive twice in a row, because CardControl only calls this while it is face
    /// down. Both slots are cleared after the second card, so the next click starts a new pair
    /// while WaitCards handles a mismatch.
    /// </summary>
    public void AddCard(CardControl card)
    {
        if (first_card == null)
        {
            first_card = card;
        }
        else
        {
            second_card = card;
            if (first_card.CompareTag(second_card.tag))
            {
                cardsFront += 2;
                // Example: par 4 gives total 8, and the fourth match brings cardsFront to 8 and
                // saves the result.
                if (cardsFront >= total)
                {
                    StoreDifficult();
                }
            }
            else
            {
                StartCoroutine(WaitCards(first_card, second_card));
            }
            first_card = null;
            second_card = null;
        }
    }

    /*
     * CORRUTINA PARA QUE CUANDO YA LE ESTEN DADO A LAS CARTAS SE ESPERE DETERMINADO TIEMPO PÀRA PONER CARTAS NUEVAS
     */
    IEnumerator WaitCards(CardControl f, CardControl s)
    {
        NoClick();
        yield return new WaitForSeconds(1.5f);
        f.BackCard();
        s.BackCard();
        GoClick();
    }

    /*
     * MÉTODO DONDE SE HACE UN SHUFFLE DEL PARAMETRO CARDS
     */ 
    List<GameObject> Shuffle(List<GameObject> list)
    {
        // Each position swaps with a random equal or later one. Random.Range with ints excludes
        // the upper bound, so for 4 items i = 0 draws 0 to 3. The list is shuffled in place.
        for (int i = 0; i < list.Count; i++)
        {
            GameObject temp = list[i];
            int randomIndex = Random.Range(i, list.Count);
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }
        return list;
    }

    /*
     * MÉTODO DONDE HACEMOS UN SHUFFLE DE TAGS, SE USA PARA RELLENAR TAMBIÉN CARDS
     */ 
    List<string> Shuffle2(List<string> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            string temp = list[i];
            int randomIndex = Random.Range(i, list.Count);
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }
        return list;
    }

    public int GetDiff()
    {
        return diff;
    }

    /*
     * CORRUTINA PARA CUANDO COMPLETE EL JUGADOR EL MINIJUEGO Y SE MUESTRE EL FINAL, TIENE QUE ESPERAR LA DURACIÓN DEL AUDIO PARA 
     * PODER VOLVER DE SUS PASOS
     */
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
    }

    public bool GetWin()
    {
        return win;
    }

    /*
     * MÉTODO PARA ALMACENAR AL JUGADOR EN LA DATABASE ATENDIENDO A SI SE HA HECHO EN MENOS DE X TIEMPO O NO
     */
    void StoreDifficult()
    {
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
            User user = response;
            if (isNum)
            {
                user.n_mem++;
            }
            else
            {
                // A stored time of 0 counts as no record, so the first finish always sets it and
                // later finishes keep the lower time. Time.timeSinceLevelLoad measures from this
                // scene's load.
                if (minTime == 0 || minTime > Time.timeSinceLevelLoad)
                {
                    minTime = Time.timeSinceLevelLoad;
                }
                user.t_mem = minTime;
            }
            user.mem_diff = diff;
            // Random.Range(0,3) yields 0, 1 or 2, so this is a one-in-three chance of marking one
            // of five furniture pieces for repair.
            if(Random.Range(0,3) == 0)
            {
                switch(Random.Range(0,5))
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
            user.paperbin = true;
            // Clearing broom locks this game in the house until the flag is set again, and
            // paperbin unlocks the recycling game.
            user.broom = false;
            if (Random.Range(0, 3) == 0)
            {
                user.toys = true;
            }
            user.score += diff + 1;

            RestClient.Put<Models.Post>("https://game-db.example/" + username + ".json", user).Then(response2 =>
                {
                    // The house scene reads this to play its animation over the spots.
                    PlayerPrefs.SetString("gameCompleted", "memory");
                    final.SetActive(true);
                    ok.SetActive(true);
                    score.GetComponent<Text>().text = (diff + 1).ToString();
                    MakeInactive();
                    StartCoroutine("FinalWindow");
                }).Catch(error2 =>
                {
                    Debug.Log("DATABASE ERROR 2 " + error2.Message);
                }
            );
        }).Catch(error =>
        {
            Debug.Log("DATABASE ERROR");
        });
    }

    /*
     * MÉTODO PARA COGER LA DEFICULTAD DEL MINIJUEGO Y COLOCAR LAS CARTAS
     *  
     * - Diff 0 -> fácil
     * - Diff 1 -> medio, las cartas giradas se muestran en rojo
     * - Diff 2 -> difícil, las cartas giradas se muestran en rojo
     */ 
    void GetDifficult()
    {
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
            User user = response;
            diff = user.mem_diff;
            // Example with n2 = 3: n_mem of 6 or more gives diff 2, 3 to 5 gives 1, and below 3
            // gives 0.
            if (user.n2 != 0)
            {
                isNum = true;
                if (user.n_mem >= 2 * user.n2)
                {
                    diff = 2;
                }
                else if ((user.n_mem < 2 * user.n2) && (user.n_mem >= user.n2))
                {
                    diff = 1;
                }
                else
                {
                    diff = 0;
                }
            }
            else
            {
                isNum = false;
                minTime = user.t_mem; 
                // t2 is in minutes and is compared in seconds. With t2 = 2, a best time of 90 s
                // raises diff to 1, or to 2 if the stored diff was already 1 or more. A zero time
                // means no finish yet and gives 0.
                if (minTime < user.t2 * 60 && diff >= 1 && minTime != 0)
                {
                    diff = 2;
                }
                else if (minTime < user.t2 * 60 && minTime != 0)
                {
                    diff = 1;
                }
                else
                {
                    diff = 0;
                }
            }

            par = user.pars;
            total = par * 2;
            // Cards past the first total slots are switched off, so the layout must hold at least
            // twice pars cards.
            for(int i = cards.Count - 1; i>=total; i--)
            {
                cards[i].SetActive(false);
            }
            tags = new List<string>(new string[] { "vacuum", "broom", "mop", "sponge", "bleach", "soap", "picker","cloth" });
            cardsFront = 0;
            // GetRange copies the first total cards into a new list, and only that copy is
            // shuffled. Each of the first par cards shares a tag with the card par places later:
            // with par 3, cards 0 and 3, 1 and 4, and 2 and 5 pair.
            List<GameObject> cs = Shuffle(cards.GetRange(0,total));
            List<string> tags1 = Shuffle2(tags);
            for (int i = 0; i < par; i++)
            {
                cs[i].tag = tags1[i];
                cs[i + total / 2].tag = tags1[i];
            }
            black.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            black.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
        }).Catch(error =>
        {
            Debug.Log("DATABASE ERROR");
            SceneManager.LoadScene("House");
        });
    }

    public void NoClick()
    {
        black.SetActive(true);
        // The overlay is turned on with a transparent white, so the cards stay visible while it is
        // up.
        black.GetComponent<Image>().color = new Color(1, 1, 1, 0);
    }

    public void GoClick()
    {
        black.SetActive(false);
    }
}
