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
    private Vector3[] positions;
    private String username;
    public static bool win;
    private float minTime;
    private bool isNum;
    private bool bordes;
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
            if(Mathf.Abs(picture[i].transform.rotation.z - 0f) > thresh)
            {
                atZero = false;
                break;
            }
        }

        return atZero;
    }

    private bool checkPosition(GameObject[] picture)
    {
        bool mid = true;

        for (int i = 0; i < picture.Length; i++)
        {
            if (Vector3.Distance(picture[i].transform.localPosition, positions[i]) > 30f)
            {
                mid = false;
                break;
            }
        }

        return mid;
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
        AudioSource sound = final.GetComponent<AudioSource>();
        sound.Play();
        yield return new WaitForSeconds(3.4f);
        wins = false;
    }

    private void MakeInactive()
    {
        exit.SetActive(false);
    }

    private void StoreDifficult()
    {
        string url = "https://game-db.example/" + username + ".json";
        RestClient.Get<User>(url).Then(response =>
        {
            User response2 = response;

            if (isNum)
            {
                response2.n_puzzle = response2.n_puzzle + 1;
            }
            else
            {
                if (minTime == 0 || minTime > Time.timeSinceLevelLoad)
                    minTime = Time.timeSinceLevelLoad;
                response2.t_puzzle = minTime;
            }

            response2.puzzle_diff = diff;

            int o = PlayerPrefs.GetInt("puzzleObject");
            switch (o)
            {
                case 0:
                    response2.desk = false;
                    break;
                case 1:
                    response2.shelf = false;
                    break;
                case 2:
                    response2.vase = false;
                    break;
                case 3:
                    response2.lamp = false;
                    break;
                default:
                    response2.chair = false;
                    break;
            }

            int r = UnityEngine.Random.Range(0, 3);
            if (r == 0)
            {
                response2.paperbin = true;
            }

            r = UnityEngine.Random.Range(0, 3);
            if (r == 0)
            {
                response2.broom = true;
            }

            r = UnityEngine.Random.Range(0, 3);
            if (r == 0)
            {
                response2.toys = true;
            }

            response2.score = response2.score + diff + 1;

            string url2 = "https://game-db.example/" + username + ".json";
            RestClient.Put<Models.Post>(url2, (response2)).Then(putResponse =>
            {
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
        string url = "https://game-db.example/" + username + ".json";
        RestClient.Get<User>(url).Then(response =>
        {
            User response2 = response;
            diff = response2.puzzle_diff;

            if (response2.n3 != 0)
            {
                isNum = true;
                if (response2.n_puzzle >= (response2.n3 * 2))
                    diff = 2;
                else if (response2.n_puzzle >= response2.n3)
                    diff = 1;
                else
                    diff = 0;
            }
            else
            {
                isNum = false;
                minTime = response2.t_puzzle;
                if (minTime < response2.t3 * 60 && diff >= 1 && minTime != 0f)
                    diff = 2;
                else if (minTime < response2.t3 * 60 && minTime != 0f)
                    diff = 1;
                else
                    diff = 0;
            }

            bordes = response2.bordes;

            int obj = PlayerPrefs.GetInt("puzzleObject");

            UnityEngine.Object[] aux;

            if (bordes)
            {
                aux = UnityEngine.Resources.LoadAll("Puzzle/b" + obj);
            }
            else
            {
                aux = UnityEngine.Resources.LoadAll("Puzzle/" + obj);
            }
            win = false;


            for (int i = 0; i < pictures.Length; i++)
            {
                pictures[i].GetComponent<Image>().sprite = (Sprite)aux[i + 1];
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
            SceneManager.LoadScene("House");
        });
    }

    float thresh = 0.01f;
}
