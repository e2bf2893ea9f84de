/*
 * A nine-piece picture puzzle where, depending on the level, pieces must be turned upright, moved
 * into a three-by-three grid, or both. Start blanks the screen, builds the grid positions and
 * calls GetDifficult, which reads the record, sets the level, loads the piece sprites from
 * Resources and lays out the pieces. Update checks the level's win condition each frame until the
 * static win flag is set, then StoreDifficult saves progress and shows the ending. TouchRotate
 * pieces read the level, grid positions and win flag through the public getters.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Proyecto26;

public class PuzzleControl : MonoBehaviour
{
    public GameObject[] pictures;
    public GameObject model;
    public GameObject final;
    public GameObject score;
    public GameObject exit;
    public GameObject black;
    public GameObject ok;
    public Sprite[] objects;
    private int diff;
    /// <summary>
    /// Target local positions of the nine cells, row by row from top-left, about 160 units apart;
    /// piece i belongs at positions[i].
    /// </summary>
    private Vector3[] positions;
    private String username;
    /// <summary>
    /// Static, so shared by every instance; TouchRotate reads it through getWin to stop dragging
    /// and turning once solved.
    /// </summary>
    public static bool win;
    private float minTime;
    private bool isNum;
    private bool bordes;
    /// <summary>
    /// Separate from win: held only while the ending music plays, blocking ClickExit.
    /// </summary>
    private bool wins;

    // Start is called before the first frame update
    void Start()
    {
        black.GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        Cursor.lockState = CursorLockMode.Confined;
        wins = false;
        ok.SetActive(false);
        final.SetActive(false);
        username = PlayerPrefs.GetString("username");
        positions = new Vector3[9];
        positions[0] = new Vector3(-153f, 156f, -1);
        positions[1] = new Vector3(9f, 156f, -1);
        positions[2] = new Vector3(169, 156f, -1);
        positions[3] = new Vector3(-153f, -4f, -1);
        positions[4] = new Vector3(9, -4, -1);
        positions[5] = new Vector3(169, -4, -1);
        positions[6] = new Vector3(-153f, -164, -1);
        positions[7] = new Vector3(9, -164, -1);
        positions[8] = new Vector3(169, -164, -1);
        GetDifficult();
    }

    // Update is called once per frame
    void Update()
    {
        if (!win)
        {
            //check contstraints
            if (checkZero(pictures) && diff == 0)
            {
                win = true;
                StoreDifficult();
            }
            else if (checkPosition(pictures) && diff == 1)
            {
                for (int i = 0; i < pictures.Length; i++)
                {
                    pictures[i].transform.localPosition = positions[i];
                }
                win = true;
                StoreDifficult();
            }
            else if (checkZero(pictures) && checkPosition(pictures) && diff == 2)
            {
                for (int i = 0; i < pictures.Length; i++)
                {
                    pictures[i].transform.localPosition = positions[i];
                }
                win = true;
                StoreDifficult();
            }
        }
    }

    public void ClickExit()
    {
        if (!wins)
        {
            SceneManager.LoadScene("House");
        }
    }

    public bool GetWins()
    {
        return wins;
    }

    public bool getWin()
    {
        return win;
    }

    private bool checkZero(GameObject[] picture)
    {
        bool atZero = true;

        for(int i = 0; i < picture.Length; i++)
        {
            // Uses the z component of the rotation quaternion: upright gives 0, while turns of 90,
            // 180 or 270 degrees give about 0.71, 1 or 0.71 in magnitude, all far above thresh.
            if(Mathf.Abs(picture[i].transform.rotation.z) > thresh)
            {
                atZero = false;
                break;
            }
        }

        return atZero;
    }

    private bool checkPosition(GameObject[] picture)
    {
        bool inPlace = true;

        for (int i = 0; i < picture.Length; i++)
        {
            // Each piece i must be within 30 units of positions[i], so the order of pictures fixes
            // which cell is correct.
            if (Vector3.Distance(picture[i].transform.localPosition, positions[i]) > 30f)
            {
                inPlace = false;
                break;
            }
        }

        return inPlace;
    }

    public int GetDiff()
    {
        return diff;
    }

    public Vector3 GetPosition(int index)
    {
        return positions[index];
    }


    //music
    IEnumerator FinalWindow()
    {
        wins = true;
        final.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(3.4f);
        wins = false;
    }

    private void MakeInactive()
    {
        exit.SetActive(false);
    }

    private void StoreDifficult()
    {
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
            User user = response;

            if (isNum)
            {
                user.n_puzzle = user.n_puzzle + 1;
            }
            else
            {
                // Keeps the smaller of the stored best time and the time since this scene loaded.
                if (minTime == 0 || minTime > Time.timeSinceLevelLoad)
                    minTime = Time.timeSinceLevelLoad;
                user.t_puzzle = minTime;
            }

            user.puzzle_diff = diff;

            // Clears the flag matching the puzzle object: 0 desk, 1 shelf, 2 vase, 3 lamp, and any
            // other value chair.
            switch (PlayerPrefs.GetInt("puzzleObject"))
            {
                case 0:
                    user.desk = false;
                    break;
                case 1:
                    user.shelf = false;
                    break;
                case 2:
                    user.vase = false;
                    break;
                case 3:
                    user.lamp = false;
                    break;
                default:
                    user.chair = false;
                    break;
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

            user.score = user.score + diff + 1;

            RestClient.Put<Models.Post>("https://game-db.example/" + username + ".json", user).Then(putResponse =>
            {
                // E.g. object 2 stores "puzzle2" as the completed game.
                PlayerPrefs.SetString("gameCompleted", "puzzle" + PlayerPrefs.GetInt("puzzleObject"));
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
            Debug.Log("DATABASE ERROR puzzle");
        });
    }

    private void GetDifficult()
    {
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
            User user = response;
            diff = user.puzzle_diff;

            if (user.n3 != 0)
            {
                isNum = true;
                // Count mode: with n3 = 4, four completions give level 1 and eight give level 2.
                if (user.n_puzzle >= (user.n3 * 2))
                    diff = 2;
                else if (user.n_puzzle >= user.n3)
                    diff = 1;
                else
                    diff = 0;
            }
            else
            {
                isNum = false;
                minTime = user.t_puzzle;
                // Time mode: a nonzero best under t3 minutes gives level 1, or 2 if the stored
                // puzzle_diff was already at least 1.
                if (minTime < user.t3 * 60 && diff >= 1 && minTime != 0f)
                    diff = 2;
                else if (minTime < user.t3 * 60 && minTime != 0f)
                    diff = 1;
                else
                    diff = 0;
            }

            bordes = user.bordes;

            int obj = PlayerPrefs.GetInt("puzzleObject");

            UnityEngine.Object[] pieces;

            // The bordered set loads from "Puzzle/b" plus the object number, the other from
            // "Puzzle/" plus the number.
            if (bordes)
            {
                pieces = UnityEngine.Resources.LoadAll("Puzzle/b" + obj);
            }
            else
            {
                pieces = UnityEngine.Resources.LoadAll("Puzzle/" + obj);
            }
            // The static flag keeps its value across scene loads, so it is reset here before play.
            win = false;


            for (int i = 0; i < pictures.Length; i++)
            {
                // Uses pieces[i + 1], skipping the first loaded asset, so each folder needs at
                // least ten assets and the cast throws on any that is not a Sprite.
                pictures[i].GetComponent<Image>().sprite = (Sprite)pieces[i + 1];
                // Level 0 places pieces in their cells, level 1 clears their rotation, level 2
                // keeps both the random rotation and the starting position.
                if (diff == 0)
                    pictures[i].transform.localPosition = positions[i];
                else if (diff == 1)
                    pictures[i].transform.rotation = Quaternion.identity;
            }

            model.GetComponent<Image>().sprite = objects[obj];
            
            black.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            black.SetActive(false);
            Cursor.lockState = CursorLockMode.None;


        }).Catch(error =>
        {
            Debug.Log("DATABASE ERROR" + error.Message);
            // A failed read returns to the House scene.
            SceneManager.LoadScene("House");
        });
    }

    /// <summary>
    /// Tolerance for checkZero on the quaternion's z component.
    /// </summary>
    float thresh = 0.01f;
}
