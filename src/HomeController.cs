/* HOME CONTROLLER SCRIPT
 * 
 * Objetivos:
 * - Definir el interior de la casa
 * - Gestionar las clicables de la casa
 * - Definir los distintos sonidos e interacciones con la casa
 */
using Proyecto26;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeController : MonoBehaviour
{
    //TODOS LOS OBJETOS DE UNITY QUE SON CLICABLES Y QUE TIENEN QUE SER MOSTRADOS O NO
    public GameObject avatar, hair, shirt, hat, trousers, comida, paperbin, broom, toys, tools, spots, fridge, score, black, anim;
    /// <summary>
    /// compl holds the four accessory images filled from compl1 to compl4; repairs holds one image
    /// per furniture piece, indexed like moble from 0 to 4.
    /// </summary>
    public GameObject[] compl, repairs;

    private string[] clothes;
    private string username, gameCompleted;
    /// <summary>
    /// moble is the furniture index passed on to the puzzle, or -1 when no piece is marked for
    /// repair.
    /// </summary>
    private int index, moble;
    /// <summary>
    /// The unlock flags are, by index: 0 repair puzzle, 1 recycling bin, 2 memory broom, 3 toy
    /// ordering. ClickGame and SelectGame consult them before loading those games.
    /// </summary>
    private bool[] game;  

    void Start()
    {
        //INICIALIZAR
        black.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        // The black overlay starts opaque and the cursor stays confined until SetHome's response
        // clears both.
        Cursor.lockState = CursorLockMode.Confined;
        anim.SetActive(false);
        game = new bool[4];

        //PONEMOS LOS VALORES DE LOS OBJETOS A FALSO
        for (int i = 0; i < game.Length; i++)
        {
            game[i] = false;
        }

        //INICIALIZACIÓN DE VARIABLES
        clothes = new string[23];
        username = PlayerPrefs.GetString("username"); gameCompleted = PlayerPrefs.GetString("gameCompleted");

        //MIRAMOS SI HA VOLVIDO DEL COCINAR PARA PONER LA IMAGEN DE LA COMIDA HECHA
        if (PlayerPrefs.GetString("comida") != "" && PlayerPrefs.GetString("comida") != null)
        {
            // The dish named in comida is loaded from the Cook folder, and its alpha is raised so
            // the image shows. The animation is then placed on it for 1.5 s.
            comida.GetComponent<Image>().sprite = Resources.Load<Sprite>("Cook/" + PlayerPrefs.GetString("comida"));
            comida.GetComponent<Image>().color += new Color(0, 0, 0, 1);
            anim.transform.position = comida.transform.position;
            anim.SetActive(true);
            StartCoroutine("Animate");
        }

        //MIRAMOS SI HA IDO AL MINIJUEGO DE LA NEVERA PARA PONER LA IMAGEN DE NEVERA CON COMIDA
        if (PlayerPrefs.GetString("nevera") != null && PlayerPrefs.GetString("nevera") != "")
        {
            // Any non-empty nevera value switches to the filled fridge sprite; otherwise the empty
            // one is set.
            fridge.GetComponent<Image>().sprite = Resources.Load<Sprite>("Home/nevera_1");
        }
        else
        {
            fridge.GetComponent<Image>().sprite = Resources.Load<Sprite>("Home/nevera");
        }

        //VACIAMOS LOS PlayerPrefs DE COMIDA Y NEVERA
        PlayerPrefs.SetString("comida", null);
        // Both resets come after the reads above, so this visit's dish and fridge are drawn first.
        PlayerPrefs.SetString("nevera", null);

        // Set to -1 before the request starts, so GetIndex reports no furniture until SetHome's
        // response arrives.
        moble = -1;
        
        // SetHome returns at once; the house is drawn only when the request completes.
        SetHome();

    }

    //METODOS DE LA CLASE
    public string[] Clothes()
    {
        // Returns the live array, not a copy.
        return clothes;
    }
    public bool[] GetGame()
    {
        // Returns the live array, so readers see the flags SetHome sets after the response
        // arrives.
        return game;
    }
    public int GetIndex()
    {
        return moble;
    }

    /*
     * CORRUTINA PARA QUE SE MUESTRE LA IMAGEN DE LA ANIMACIÓN PERO DURANTE UN TIEMPO
     */
    IEnumerator Animate()
    {
        // After 1.5 s the effect is hidden; each caller first moves anim and activates it.
        yield return new WaitForSeconds(1.5f);
        anim.SetActive(false);
    }

    /*
     * MÉTODO PARA LA ELECCIÓN DE LOS DISTINTOS JUEGOS Y SI SON ACCESIBLES O NO
     */
    public void ClickGame(int game)
    {
        // The parameter game hides the field of the same name, so the unlock flags are read
        // through GetGame(). Cases 2, 3, 4 and 6 do nothing while their flag is false, although 2,
        // 3 and 6 still write actualGame first.
        switch (game)
        {
            case 0:
                PlayerPrefs.SetString("actualGame", "Shopping");
                SceneManager.LoadScene("DifficultChoose");
                break;
            case 1:
                SceneManager.LoadScene("CookChoose");
                break;
            case 2:
                PlayerPrefs.SetString("actualGame", "Puzzle");
                if (GetGame()[0])
                {
                    PlayerPrefs.SetInt("puzzleObject", GetIndex());
                    SceneManager.LoadScene("DifficultChoose");
                }
                break;
            case 3:
                PlayerPrefs.SetString("actualGame", "Memory");
                if (GetGame()[2])
                {
                    SceneManager.LoadScene("DifficultChoose");
                }
                break;
            case 4:
                if (GetGame()[3])
                {
                    SceneManager.LoadScene("OrderType");
                }
                break;
            case 5:
                PlayerPrefs.SetString("actualGame", "Animals");
                SceneManager.LoadScene("DifficultChoose");
                break;
            case 6:
                PlayerPrefs.SetString("actualGame", "SampleScene");
                if (GetGame()[1])
                {
                    SceneManager.LoadScene("DifficultChoose");
                }
                break;
            case 7:
                SceneManager.LoadScene("Avatar");
                break;
            case 8:
                Application.Quit();
                break;
        }
    }


    /*
     * MÉTODO PARA DIBUJAR UN OBJETO EN CONCRETO BASÁNDONOS EN EL VALOR QUE CONTIENE DATABASE
     */
    void SetHome()
    {
        // The user record is fetched by name. Everything in this block runs only when the response
        // arrives, and any failure goes to the Main scene.
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
            User user = response;
            
            // Only the first set flag in the order desk, shelf, vase, lamp, chair is chosen. With
            // vase and lamp both set, moble is 2.
            if (user.desk)
            {
                moble = 0;
            }
            else if (user.shelf)
            {
                moble = 1;
            }
            else if (user.vase)
            {
                moble = 2;
            }
            else if (user.lamp)
            {
                moble = 3;
            }
            else if (user.chair)
            {
                moble = 4;
            }

            if (moble != -1)
            {
                // Sprites are named by index, e.g. Home/2_r for the vase; the tools switch to
                // their _1 sprite to show the puzzle is open.
                repairs[moble].GetComponent<Image>().sprite = Resources.Load<Sprite>("Home/" + moble + "_r");
                tools.GetComponent<Image>().sprite = Resources.Load<Sprite>("Home/" + tools.name + "_1");
                game[0] = true;
            }

            if (user.paperbin)
            {
                paperbin.GetComponent<Image>().sprite = Resources.Load<Sprite>("Home/" + paperbin.name);
                game[1] = true;
            }

            /*
             * MÉTODO PARA DIBUJAR EL TERCER MINIJUEGO DE LA CASA, HACIENDO QUE CUANDO SE DIÉ EL VALOR DE MEMORIA COMPLETADO SE COLOQUE UN 
             * DETERMINADO SPRITE TANTO EN LA ESCOBA COMO EN LAS MANCHAS
             */
            if (user.broom)
            {
                // The spots are made visible by adding full alpha, while the broom takes its _1
                // sprite.
                spots.GetComponent<Image>().sprite = Resources.Load<Sprite>("Home/manchas");
                spots.GetComponent<Image>().color += new Color(0, 0, 0, 1);
                broom.GetComponent<Image>().sprite = Resources.Load<Sprite>("Home/" + broom.name + "_1");
                game[2] = true;
            }

            if (user.toys)
            {
                toys.GetComponent<Image>().sprite = Resources.Load<Sprite>("Home/" + toys.name + "_1");
                game[3] = true;
            }

            score.GetComponent<Text>().text = user.score.ToString();

            if (user.hair != "")
            {
                //Dibujamos avatar
                hair.GetComponent<Image>().sprite = Resources.Load<Sprite>("Avatar/" + user.hair);
                // Hair starts black, and the colour test below overrides it when any stored
                // channel is nonzero, so this order matters.
                hair.GetComponent<Image>().color = Color.black;
            }

            if (user.shirt != "")
            {
                //Dibujamos ropa
                shirt.GetComponent<Image>().sprite = Resources.Load<Sprite>("Avatar/" + user.shirt);
                shirt.GetComponent<Image>().color += new Color(0, 0, 0, 1);
            }

            // All three channels at 0 count as unset and keep the black.
            if (user.haircolor_r != 0 || user.haircolor_g != 0 || user.haircolor_b != 0)
            {
                hair.GetComponent<Image>().color = new Color(user.haircolor_r, user.haircolor_g, user.haircolor_b, 1);
            }

            if (user.hat != "")
            {
                hat.GetComponent<Image>().sprite = Resources.Load<Sprite>("Avatar/" + user.hat);
                hat.GetComponent<Image>().color += new Color(0, 0, 0, 1);
            }
            if(user.trousers != "")
            {
                trousers.GetComponent<Image>().sprite = Resources.Load<Sprite>("Avatar/" + user.trousers);
                trousers.GetComponent<Image>().color += new Color(0, 0, 0, 1);
            }
            if(user.compl1 != "")
            {
                compl[0].GetComponent<Image>().sprite = Resources.Load<Sprite>("Avatar/" + user.compl1);
                compl[0].GetComponent<Image>().color += new Color(0, 0, 0, 1);
            }
            if (user.compl2 != "")
            {
                compl[1].GetComponent<Image>().sprite = Resources.Load<Sprite>("Avatar/" + user.compl2);
                compl[1].GetComponent<Image>().color += new Color(0, 0, 0, 1);
            }
            if (user.compl3 != "")
            {
                compl[2].GetComponent<Image>().sprite = Resources.Load<Sprite>("Avatar/" + user.compl3);
                compl[2].GetComponent<Image>().color += new Color(0, 0, 0, 1);
            }
            if (user.compl4 != "")
            {
                compl[3].GetComponent<Image>().sprite = Resources.Load<Sprite>("Avatar/" + user.compl4);
                compl[3].GetComponent<Image>().color += new Color(0, 0, 0, 1);
            }
            // Skin is tinted only when the stored colour is not pure white (1, 1, 1).
            if(user.skincolor_r != 1 || user.skincolor_g != 1 || user.skincolor_b != 1)
            {
                avatar.GetComponent<Image>().color = new Color(user.skincolor_r, user.skincolor_g, user.skincolor_b, 1);
            }

            if (gameCompleted == "animals")
            {
                // The animals case uses a fixed local position. The other cases follow the object
                // tied to each finished game, and puzzle0 to puzzle4 match repairs by index.
                anim.transform.localPosition = new Vector3(202, -152, 0);
                anim.SetActive(true);
                StartCoroutine("Animate");
            }
            else if (gameCompleted == "memory")
            {
                anim.transform.position = spots.transform.position;
                anim.SetActive(true);
                StartCoroutine("Animate");
            }
            else if (gameCompleted == "order")
            {
                anim.transform.position = toys.transform.position;
                anim.SetActive(true);
                StartCoroutine("Animate");
            }
            else if (gameCompleted == "reciclar")
            {
                anim.transform.position = paperbin.transform.position;
                anim.SetActive(true);
                StartCoroutine("Animate");
            }
            else if (gameCompleted == "puzzle0")
            {
                anim.transform.position = repairs[0].transform.position;
                anim.SetActive(true);
                StartCoroutine("Animate");
            }
            else if (gameCompleted == "puzzle1")
            {
                anim.transform.position = repairs[1].transform.position;
                anim.SetActive(true);
                StartCoroutine("Animate");
            }
            else if (gameCompleted == "puzzle2")
            {
                anim.transform.position = repairs[2].transform.position;
                anim.SetActive(true);
                StartCoroutine("Animate");
            }
            else if (gameCompleted == "puzzle3")
            {
                anim.transform.position = repairs[3].transform.position;
                anim.SetActive(true);
                StartCoroutine("Animate");
            }
            else if (gameCompleted == "puzzle4")
            {
                anim.transform.position = repairs[4].transform.position;
                anim.SetActive(true);
                StartCoroutine("Animate");
            }
            
            
            // Cleared so the completion animation plays only once per finished game.
            PlayerPrefs.SetString("gameCompleted", "");

            // Only now is the overlay made transparent and removed and the cursor released, so the
            // house stays covered until its state is set.
            black.GetComponent<Image>().color = new Color(0,0,0,0);
            black.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
        }).Catch(error =>
        {
            // On failure the house is left for the Main scene.
            Debug.Log("DATABASE ERROR HOME " + error.Message);
            SceneManager.LoadScene("Main");
        });
    }
    
}
