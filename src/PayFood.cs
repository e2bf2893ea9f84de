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
    public List<GameObject> money;
    public Sprite[] sprites;
    private string[] articles;
    private int numMoney;
    private int numArticles;
    private int diff;
    private int total;
    private String username;
    private bool isNum;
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
        if (GetCoins() == GetPrice())
        {
            int i = GetNumArticles();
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
        string url = "https://game-db.example/" + username + ".json";
        RestClient.Get<User>(url).Then(response =>
        {
            User response2 = response;
            for (int i = 0; i < GetArticles().Length; i++)
            {
                if (GetArticles()[i] != null)
                {
                    switch (GetArticles()[i])
                    {
                        case "orange":
                            response2.orange = response2.orange + 1;
                            break;
                        case "meat":
                            response2.meat = response2.meat + 1;
                            break;
                        case "lettuce":
                            response2.lettuce = response2.lettuce + 1;
                            break;
                        case "chocolate":
                            response2.chocolate = response2.chocolate + 1;
                            break;
                        case "egg":
                            response2.egg = response2.egg + 1;
                            break;
                        case "water":
                            response2.yogur = response2.yogur + 1;
                            break;
                        case "flour":
                            response2.flour = response2.flour + 1;
                            break;
                        case "cheese":
                            response2.cheese = response2.cheese + 1;
                            break;
                        case "bread":
                            response2.sugar = response2.sugar + 1;
                            break;
                    }
                }
            }
            string url2 = "https://game-db.example/" + username + ".json";
            RestClient.Put<Models.Post>(url2, (response2)).Then(putResponse =>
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
        numArticles = index;
        Sprite sprite;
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
        AudioSource sound = final.GetComponent<AudioSource>();
        sound.Play();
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
        string url = "https://game-db.example/" + username + ".json";
        RestClient.Get<User>(url).Then(response =>
        {
            User response2 = response;
            if (isNum)
            {
                response2.n_comp = response2.n_comp + 1;
            }
            else
            {
                if (minTime == 0 || minTime > Time.timeSinceLevelLoad)
                    minTime = Time.timeSinceLevelLoad;
                response2.t_comp = minTime;
            }

            response2.comp_diff = diff;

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

            r = UnityEngine.Random.Range(0, 3);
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

            PlayerPrefs.SetString("nevera", "1");

            string url2 = "https://game-db.example/" + username + ".json";
            RestClient.Put<Models.Post>(url2, (response2)).Then(putResponse =>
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
        string url = "https://game-db.example/" + username + ".json";
        RestClient.Get<User>(url).Then(response =>
        {
            User response2 = response;
            diff = response2.comp_diff;

            if (response2.n1 != 0)
            {
                isNum = true;
                if (response2.n_comp >= response2.n1)
                    diff = 1;
                else
                    diff = 0;
            }
            else
            {
                isNum = false;
                minTime = response2.t_comp;
                if (minTime < response2.t1 * 60 && minTime != 0f)
                    diff = 1;
                else
                    diff = 0;
            }

            if (response2.moneda)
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

            articles = new string[5];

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

            FoodSprite(0);
            black.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            black.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
        }).Catch(error =>
        {
            Debug.Log("DATABASE ERROR");
            SceneManager.LoadScene("House");
        });
    }
}
