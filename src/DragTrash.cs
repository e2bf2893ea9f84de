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
    public GameObject[] containers;
    public Sprite[] sprites;
    public GameObject points;
    private Vector3 trashInitialPos;
    private int currentscore = 0;
    private int index;
    private int aux;
    private int diff;
    private bool num;
    private bool win;
    public AudioSource correct;
    public AudioSource wrong;
    private String username;
    private float minTime;
    // Start is called before the first frame update
    void Start()
    {
        ok.SetActive(false);
        black.GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        Cursor.lockState = CursorLockMode.Confined;
        win = false;
        final.SetActive(false);
        username = PlayerPrefs.GetString("username");
        GetDifficult();
    }

    public void dragTrash()
    {
        trash.transform.position = Input.mousePosition;
    }

    public void dropTrash()
    {
        if (Vector3.Distance(trash.transform.position, containers[index % 4].transform.position) < 95f)
        {
            trash.transform.position = containers[index % 4].transform.position;
            do
            {
                aux = index;
                index = UnityEngine.Random.Range(0, 12);
            } while (aux == index);
            correct.Play();
            currentscore++;
            points.GetComponent<Text>().text = currentscore.ToString();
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

            if (diff != 0)
                trash.GetComponent<Image>().color = Color.red;

        }

        else
        {
            trash.transform.position = trashInitialPos;
            wrong.Play();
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
        AudioSource sound = final.GetComponent<AudioSource>();
        sound.Play();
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
        string url = "https://game-db.example/" + username + ".json";
        RestClient.Get<User>(url).Then(response =>
        {
            User response2 = response;

            if (num)
            {
                response2.n_rec = response2.n_rec + 1;
            }
            else
            {
                if (minTime == 0 || minTime > Time.timeSinceLevelLoad)
                    minTime = Time.timeSinceLevelLoad;
                response2.t_rec = minTime;
            }

            response2.rec_diff = diff;

            int r = UnityEngine.Random.Range(0, 3);
            if (r == 0)
            {
                int o = UnityEngine.Random.Range(0, 5);
                switch (o)
                {
                    case 0:
                        response2.desk = true;
                        break;
                    case 1:
                        response2.shelf = true;
                        break;
                    case 2:
                        response2.vase = true;
                        break;
                    case 3:
                        response2.lamp = true;
                        break;
                    case 4:
                        response2.chair = true;
                        break;

                }
            }
            response2.paperbin = false;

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
        string url = "https://game-db.example/" + username + ".json";
        RestClient.Get<User>(url).Then(response =>
        {
            User response2 = response;
            diff = response2.rec_diff;

            if (response2.n0 != 0)
            {
                num = true;
                if (response2.n_rec >= (response2.n0 * 2))
                {
                    diff = 2;
                    trash.GetComponent<Image>().color = Color.red;
                }
                else if (response2.n_rec >= response2.n0)
                {
                    diff = 1;
                    trash.GetComponent<Image>().color = Color.red;
                }
                else
                    diff = 0;
            }
            else
            {
                num = false;
                minTime = response2.t_rec;
                Debug.Log("Mintime: " + minTime);
                if (minTime < response2.t0 * 60 && diff >= 1 && minTime != 0f)
                {
                    diff = 2;
                    trash.GetComponent<Image>().color = Color.red;
                }
                else if (minTime < response2.t0 * 60 && minTime != 0f)
                {
                    diff = 1;
                    trash.GetComponent<Image>().color = Color.red;
                }
                else
                    diff = 0;
            }

            

            trashInitialPos = trash.transform.position;

            index = UnityEngine.Random.Range(0, 12);
            trash.GetComponent<Image>().sprite = sprites[index];

            if (diff != 0)
                trash.GetComponent<Image>().color = Color.red;

            black.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            black.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
        }).Catch(error =>
        {
            Debug.Log("DATABASE ERROR");
            black.SetActive(false);
            SceneManager.LoadScene("House");
        });
    }
}
