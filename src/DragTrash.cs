/*
 * A drag-and-drop sorting game: the player drags one trash image onto one of four containers, and
 * each correct drop brings a new random image until ten points are reached. Start blacks out the
 * screen and confines the cursor, then GetDifficult reads the user record, sets the level and the
 * first image, and lifts the overlay, so play begins only after that callback. dropTrash checks
 * the image against containers[index % 4], so the twelve sprites map onto the containers in a
 * repeating cycle of four. On the tenth point StoreDifficult reads the record again, updates
 * counters, level, random flags and score, writes it back, then shows the final panel and runs
 * FinalWindow.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Proyecto26;

public class DragTrash : MonoBehaviour
{
    public GameObject trash;
    public GameObject final;
    public GameObject exit;
    public GameObject score;
    public GameObject black;
    public GameObject ok;
    /// <summary>
    /// Four containers are expected: sprite i belongs to containers[i % 4], e.g. sprite 6 goes to
    /// container 2 and sprite 9 to container 1.
    /// </summary>
    public GameObject[] containers;
    /// <summary>
    /// Needs at least twelve entries, since indices are drawn from 0 to 11.
    /// </summary>
    public Sprite[] sprites;
    public GameObject points;
    /// <summary>
    /// Captured in GetDifficult once the record arrives; the image returns here after every drop,
    /// right or wrong.
    /// </summary>
    private Vector3 trashInitialPos;
    private int currentscore = 0;
    private int index;
    private int lastIndex;
    /// <summary>
    /// Level 0, 1 or 2: any nonzero level tints the trash red, and level 2 also makes a wrong drop
    /// cost a point.
    /// </summary>
    private int diff;
    /// <summary>
    /// True when the record uses a completion-count threshold (n0 nonzero) rather than a time
    /// threshold.
    /// </summary>
    private bool isNum;
    /// <summary>
    /// Raised by FinalWindow while the ending music plays, and ClickExit does nothing during that
    /// time.
    /// </summary>
    private bool win;
    public AudioSource correct;
    public AudioSource wrong;
    private String username;
    /// <summary>
    /// Best completion time in seconds from the record; 0 means no time has been stored yet.
    /// </summary>
    private float minTime;
    // Start is called before the first frame update
    void Start()
    {
        ok.SetActive(false);
        // The opaque black overlay hides the board until GetDifficult's callback makes it
        // transparent and hides it.
        black.GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        Cursor.lockState = CursorLockMode.Confined;
        win = false;
        final.SetActive(false);
        // The username is the key in the record URL for both reads and the final write.
        username = PlayerPrefs.GetString("username");
        GetDifficult();
    }

    public void dragTrash()
    {
        // Sets the image to the mouse's screen position on each call, so it follows the pointer
        // while dragging.
        trash.transform.position = Input.mousePosition;
    }

    public void dropTrash()
    {
        // A drop counts as correct within 95 units of the matching container; e.g. with index 9
        // the check uses containers[1].
        if (Vector3.Distance(trash.transform.position, containers[index % 4].transform.position) < 95f)
        {
            trash.transform.position = containers[index % 4].transform.position;
            // Redraws until the new index differs from the previous one, so the same sprite never
            // appears twice in a row.
            do
            {
                lastIndex = index;
                index = UnityEngine.Random.Range(0, 12);
            } while (lastIndex == index);
            correct.Play();
            currentscore++;
            points.GetComponent<Text>().text = currentscore.ToString();
            // The tenth correct drop ends the round: the trash is destroyed and the result stored,
            // and the return skips the sprite swap below.
            if (currentscore >= 10)
            {
                Destroy(trash);
                StoreDifficult();
                return;
            }
            else
            {
                trash.GetComponent<Image>().sprite = sprites[index];
                trash.transform.position = trashInitialPos;
            }

            // Reapplies the red tint after the sprite swap for levels 1 and 2.
            if (diff != 0)
                trash.GetComponent<Image>().color = Color.red;

        }

        else
        {
            trash.transform.position = trashInitialPos;
            wrong.Play();
            // Only level 2 takes a point for a wrong drop, and the score stops at zero.
            if ( diff == 2 && currentscore > 0)
            {
                currentscore--;
                points.GetComponent<Text>().text = currentscore.ToString();
            }
        }
    }

    public void ClickExit()
    {
        if (!win)
        {
            SceneManager.LoadScene("House");
        }
    }

    //reproducir musica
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
        points.SetActive(false);
    }

    private void StoreDifficult()
    {
        // Reads the record afresh before changing it; the final panel appears only after the write
        // succeeds, and either failure is only logged.
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
            User user = response;

            if (isNum)
            {
                user.n_rec = user.n_rec + 1;
            }
            else
            {
                // Keeps the smaller of the stored best time and the time since this scene loaded,
                // e.g. a stored 85 and a current 70 give 70.
                if (minTime == 0 || minTime > Time.timeSinceLevelLoad)
                    minTime = Time.timeSinceLevelLoad;
                user.t_rec = minTime;
            }

            user.rec_diff = diff;

            // One chance in three to set one of the five flags desk, shelf, vase, lamp or chair,
            // picked uniformly.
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
            // paperbin is cleared on every win here, while broom and toys may only be set.
            user.paperbin = false;

            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                user.broom = true;
            }

            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                user.toys = true;
            }

            // Score rises by diff + 1, e.g. 3 points at level 2; the same value is shown on the
            // final panel.
            user.score = user.score + diff + 1;

            RestClient.Put<Models.Post>("https://game-db.example/" + username + ".json", user).Then(putResponse =>
            {
                // Stores which game was just completed under "gameCompleted" before the final
                // panel appears.
                PlayerPrefs.SetString("gameCompleted", "reciclar");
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

    private void GetDifficult()
    {
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
            User user = response;
            diff = user.rec_diff;

            // Count mode: with n0 = 3, three recorded completions give level 1 and six give level
            // 2.
            if (user.n0 != 0)
            {
                isNum = true;
                if (user.n_rec >= (user.n0 * 2))
                {
                    diff = 2;
                    trash.GetComponent<Image>().color = Color.red;
                }
                else if (user.n_rec >= user.n0)
                {
                    diff = 1;
                    trash.GetComponent<Image>().color = Color.red;
                }
                else
                    diff = 0;
            }
            else
            {
                isNum = false;
                minTime = user.t_rec;
                Debug.Log("Mintime: " + minTime);
                // Time mode: a stored best under t0 minutes raises the level, reaching 2 only if
                // the stored rec_diff was already at least 1; a zero time means nothing recorded
                // and gives level 0.
                if (minTime < user.t0 * 60 && diff >= 1 && minTime != 0f)
                {
                    diff = 2;
                    trash.GetComponent<Image>().color = Color.red;
                }
                else if (minTime < user.t0 * 60 && minTime != 0f)
                {
                    diff = 1;
                    trash.GetComponent<Image>().color = Color.red;
                }
                else
                    diff = 0;
            }

            

            // Read here, after the record arrives, and not in Start.
            trashInitialPos = trash.transform.position;

            // The first sprite is drawn only once the level is known, so the tint below matches
            // it.
            index = UnityEngine.Random.Range(0, 12);
            trash.GetComponent<Image>().sprite = sprites[index];

            if (diff != 0)
                trash.GetComponent<Image>().color = Color.red;

            black.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            black.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
        }).Catch(error =>
        {
            // A failed read abandons the game and returns to the House scene.
            Debug.Log("DATABASE ERROR");
            black.SetActive(false);
            SceneManager.LoadScene("House");
        });
    }
}
