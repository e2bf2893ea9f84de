using System.Collections;
using System.Collections.Generic;
using Models;
using Proyecto26;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Controls the questions of the animal game
public class AnimalController : MonoBehaviour
{
    //Para puntos y panel de la torre
    public GameObject points;
    public GameObject final;
    //Texto con los puntos ganados en la partida
    public GameObject magic;
    //Para mostrar el boton de la puerta
    public GameObject exit;
    //Panel negro, cuando se activa no se puede dar click a nada
    public GameObject black;
    //Boton para salir en el panel de arriba
    public GameObject ok;

    /*Tipo de categoria: comida, habitat, juguetes, sonidos*/
    //Array de imagenes para cada tipo de categoria
    public Sprite[] food;
    public Sprite[] habitat;
    public Sprite[] toys;
    public Sprite play;

    //Array de gameobjects, tiene cada uno de los 5 animales
    public GameObject[] pets;
    //Array de gameobjects, los paneles de preguntas de cada animal
    public GameObject[] question;

    /*Tipo de variables*/
    private Sprite sp_qst; //imagen q sera la pregunta

    private int rand; //numero aleatorio que dice la categoria
    private int numCorrects; //controla los aciertos de preguntas, va subiendo
    private int diff; //Dificultad de la partida
    private int max; //numero de aciertos para terminar la partida
    private int cardsFront; //carta hacia el frente
    private int questions; //numero de preguntas por partida

    private int[] index; //Aux controla los animales de las preguntas actuales

    private List<int> animals; //referencias a cada animal, 0 = dog, 1=cat, 2=fish, 3=bird, 4=bunny
    private List<int> categories; //lista de referencias a las categorias

    private Vector3[] positions; //por si eliminamos un animal, reacomodar los animales en la pantalla

    private bool ident; 
    private bool isNum;
    private bool win; //mientras se muestra el panel de victoria no se puede salir

    //AnimalCard es un script que realiza cada carta
    private AnimalCard first_card; //para ver si dos cartas son iguales
    private AnimalCard second_card;

    private string username;
    private float minTime;

    // Start is called before the first frame update
    void Start()
    {

        ok.SetActive(false);
        exit.SetActive(false);
        // The opaque cover hides the setup until GetDifficult's response arrives. It is cleared,
        // and the cursor freed, only if that request succeeds.
        black.GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        //Bloqueamos el cursor mientras se prepara el juego
        Cursor.lockState = CursorLockMode.Locked;
        win = false;
        username = PlayerPrefs.GetString("username");
        final.SetActive(false);
        cardsFront = 0;

        //Reacomodar los animales en la pantalla
        positions = new Vector3[4];
        positions[0] = new Vector3(-350f, -154f, -1f);
        positions[1] = new Vector3(-130f, -154f, -1f);
        positions[2] = new Vector3(100f, -154f, -1f);
        positions[3] = new Vector3(330f, -154f, -1f);

        //Array donde se guardan las referencias de los animales, en un principio siempre tendra 0, 1, 2, 3, 4
        animals = new List<int>(new int[] { 0, 1, 2, 3, 4 });
        categories = new List<int>(new int[] { 0, 1, 2, 3 });

        // Difficulty, mode and the first question all come from this asynchronous request; until
        // it returns, index is null and no question exists.
        GetDifficult();
    }

    //Metodo de control de preguntas
    public void NewQuestion()
    {
        //Al usuario responder una pregunta correctamente, suma 1 a los puntos
        numCorrects++;

        /*Si los puntos son igual al maximo de la partida, llamar al metodo StoreDifficult()
          que almacena el nivel de dificultad*/
        if (numCorrects == max)
        {
            // Reaching max ends the game with no new question. Counting starts at -1, so with max
            // 5 the game ends after five correct answers.
            StoreDifficult();
        }
        /*Si los puntos no son igual al maximo de dificultad*/
        else
        {
            for (int i = 0; i < questions; i++)
            {
                //Si la preguntas se establece por el identificador generar categoria pregunta - ident == true
                if (ident == true)
                {
                    // The int Random.Range excludes its upper bound, so every remaining category
                    // can be drawn, including sound (3).
                    rand = categories[Random.Range(0, (categories.Count))]; //random entre las categorias q queden
                }
                else //Si no es identificador no se escoge la ultima categoria restante
                {
                    // The upper bound Count - 1 leaves out the last remaining category, because
                    // the int Random.Range excludes its upper bound. With {0,1,2,3} only food,
                    // habitat or toys are drawn; with {0,2,3} after a removal, only 0 or 2.
                    rand = categories[Random.Range(0, (categories.Count) - 1)]; //random entre las categorias q queden, sin la ultima
                }

                //Seleccionar un animal para la pregunta
                index[i] = animals[Random.Range(0, (animals.Count))]; //genera un animal random para hacer la pregunta

                //Selecciona de la respectiva categoria la imagen de la pregunta
                switch (rand)
                {
                    //Se le asigna la posicion del animal 
                    case 0:
                        sp_qst = food[index[i]];
                        break;
                    case 1:
                        sp_qst = habitat[index[i]];
                        break;
                    case 2:
                        sp_qst = toys[index[i]];
                        break;
                    case 3:
                        sp_qst = play;
                        break;
                }
                //al panel de preguntas le cambia la sprite
                question[animals[i]].GetComponent<Image>().sprite = sp_qst;
                question[animals[i]].tag = getAnimal(i); //le asigna a la card la respetiva etiqueta del animal
            }
        }
    }

    //es llamado de la animalCard para saber que animal corresponde a la pregunta
    public string getAnimal(int i) {

        //dependiendo del indice sera el animal de la pregunta
        switch (index[i]) {
            case 0: //asigna si es un perrito el animal
                return "dog";
            case 1://asigna si es gatico
                return "cat";
            case 2://asigna si es pececito
                return "fish";
            case 3://asigna si es pajaro
                return "bird";
            default://asigna si es conejo
                return "bunny";
        }

    }
    //para el modo de juego de voltear cartas
    public void AddAnimal(AnimalCard animal) /*Se le llama una vez por cada carta volteada*/
    {
        //Si la primera carta esta vacia
        if (first_card == null)
        {
            //Asignar la carta a la primera carta
            first_card = animal;
        }
        //Si ya no esta vacia
        else
        {
            //Asignar la carta a la segunda carta
            second_card = animal;
            //Si ambas cartas tienen las mismas etiquetas
            if (first_card.CompareTag(second_card.tag))
            {
                //Si solo una de las dos cartas es respuesta 
                if ((first_card.Answer() == true && second_card.Answer() == false) || (first_card.Answer() == false && second_card.Answer() == true))
                {
                    //Sumar las cartas frente
                    cardsFront++;

                    //TERMINO DEL JUEGO, SE MUESTRA LA TORRE
                    if (cardsFront >= animals.Count)
                    {
                        //Almacenar dificultad
                        StoreDifficult();
                    }
                    //SI EL JUEGO SIGUE
                    else
                    {
                        // A match needs equal tags and exactly one answer card. cardsFront counts
                        // matched pairs, and the game ends when it reaches the number of animals
                        // in play, 4 at difficulty 0.
                        StartCoroutine(WaitCorrect(first_card, second_card));
                    }
                }
                else
                {
                    // Equal tags with both or neither being answer cards is not a match, so both
                    // cards turn back.
                    StartCoroutine(WaitCards(first_card, second_card));
                }
            }
            //Si las cartas no coinciden
            else
            {
                StartCoroutine(WaitCards(first_card, second_card));
            }

            //Devuelve ambas referencias a su estado inicial
            first_card = null;
            // The coroutines above have already run NoClick and hold their own card references, so
            // clearing here starts a fresh pair.
            second_card = null;
        }
    }

    //Bloquea los clics, espera y devuelve ambas cartas hacia abajo
    IEnumerator WaitCards(AnimalCard f, AnimalCard s)
    {
        NoClick();
        // For 1.5 s both cards stay visible while the blocker keeps out further flips.
        yield return new WaitForSeconds(1.5f);
        f.BackCard();
        s.BackCard();
        GoClick();
    }

    IEnumerator WaitCorrect(AnimalCard f, AnimalCard s)
    {
        NoClick();
        yield return new WaitForSeconds(1.5f);
        // Only the non-answer card turns back; the answer card of a matched pair stays green.
        if (f.Answer() == false)
        {
            f.BackCard();
        }
        else
        {
            s.BackCard();
        }
        GoClick();
    }

    //retorna el indice del animal
    public int GetIndex(int i)
    {
        return index[i];
    }

    //retorna la categoria de la pregunta actual
    public int getRand()
    {
        return rand;
    }
    //click que sale del juego, no funciona mientras se muestra la victoria
    public void ClickExit()
    {
        if (!win)
        {
            SceneManager.LoadScene("House");
        }
    }

    //Subir los puntos desde AnimalCard
    public void UpdatePoints()
    {
        points.GetComponent<Text>().text = numCorrects.ToString(); //actualiza los puntos en el panel superior para mostrar cuantos puntos se tienen
    }

    //Mientras vaya respondiendo preguntas incorrectamente los puntos iran bajando hasta llegar a 0
    public void DownPoints()
    {
        // Points drop only at difficulty 2 and never go below zero.
        if (diff == 2 && numCorrects > 0)
        {
            numCorrects--;
            //actualiza los puntos en el panel superior para mostrar cuantos puntos se tienen
            points.GetComponent<Text>().text = numCorrects.ToString();
        }
    }


    //Retorna la dificultad del juego
    public int GetDiff()
    {
        return diff;
    }

    //Retorna si el modo de juego es de identificador
    public bool GetIdent()
    {
        return ident;
    }


    //Panel de la torre de advertencia que se ganó el juego
    IEnumerator FinalWindow()
    {
        //La torre estara un tiempo y luego se podra dar click a salir
        win = true;
        final.GetComponent<AudioSource>().Play();
        // For 3.4 s win is true and ClickExit is ignored.
        yield return new WaitForSeconds(3.4f);
        win = false;
    }

    //Desactivar la salida, los puntos, los animales y sus respectivas preguntas
    void MakeInactive()
    {
        exit.SetActive(false);
        points.SetActive(false);

        // This loop runs to pets.Length but also indexes question, so question needs at least as
        // many entries as pets.
        for (int i = 0; i < pets.Length; i++)
        {
            pets[i].SetActive(false);
            question[i].SetActive(false);
        }
    }

    //Activa el panel transparente que bloquea los clics
    public void NoClick()
    {
        black.SetActive(true);
        // The panel stays active but fully transparent, so it catches every click while the cards
        // stay visible.
        black.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
    }

    //Desactiva el panel que bloquea los clics
    public void GoClick()
    {
        black.SetActive(false);
    }

    //Almacenar la dificultad de la partida luego de terminarla y aumentar un nivel de dificultad si se ha cumplido lo requerido
    private void StoreDifficult()
    {
        //Obtener datos de dificultad
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
            //Asignar los datos a la variable  user para modificarlos luego
            User user = response;
            //Verificar si la actividad se mide por numero de completions
            if (isNum)
            {
                //Aumentar numero de completions
                user.n_ani = user.n_ani + 1;
            }
            else
            {
                //Escoger el menor tiempo e ingresarlo
                if (minTime == 0 || minTime > Time.timeSinceLevelLoad)
                {
                    // Only the best time is kept, and 0 means none has been stored yet. The time
                    // counts from scene load, including the setup wait.
                    minTime = Time.timeSinceLevelLoad;
                }

                user.t_ani = minTime;
            }

            //Guardar la dificultad a la que estuvo el usuario
            user.ani_diff = diff;

            //Escoger aleatoriamente si se desbloquea un objeto o no
            if (Random.Range(0, 3) == 0)
            {
                //Escoger aleatoriamente el objeto que se libera para estar en la casa
                switch (Random.Range(0, 5))
                {
                    // Range(0, 3) == 0 gives a one-in-three chance of a furniture unlock. Range(0,
                    // 5) then picks one of five items evenly, with 4 going to chair.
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
                    default:
                        user.chair = true;
                        break;
                }
            }

            // Each of these three items rolls its own one-in-three chance, independent of the
            // furniture roll.
            if (Random.Range(0, 3) == 0)
            {
                user.paperbin = true;
            }

            if (Random.Range(0, 3) == 0)
            {
                user.broom = true;
            }

            if (Random.Range(0, 3) == 0)
            {
                user.toys = true;
            }

            //Sumar los puntos correspondientes al progreso del usuario
            user.score = user.score + diff + 1;

            //Guardar los nuevos datos en la base de datos
            RestClient.Put<Post>("https://game-db.example/" + username + ".json", user).Then(
                response2 =>
                {
                    //Mostrar victoria en el panel
                    final.SetActive(true);
                    ok.SetActive(true);
                    // The score rises by diff + 1 and the same amount is shown here, so difficulty
                    // 2 adds 3.
                    magic.GetComponent<Text>().text = (diff + 1).ToString();
                    PlayerPrefs.SetString("gameCompleted", "animals");
                    MakeInactive();
                    StartCoroutine(FinalWindow());
                }).Catch(error2 =>
            {
                // If the save fails, the player returns to House with no win shown and nothing
                // stored.
                Debug.Log("DATABASE ERROR 2 " + error2.Message);
                SceneManager.LoadScene("House");
            });
        }).Catch(error =>
        {
            Debug.Log("DATABASE ERROR");
            SceneManager.LoadScene("House");
        });
    }

    /*Obtener la dificultad del usuario en esta actividad*/
    private void GetDifficult()
    {
        //Obtener datos de la base de datos
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
            User user = response;
            //Dificultad guardada del usuario
            diff = user.ani_diff;

            //Si la actividad se mide por numero de completions
            if (user.n5 != 0)
            {
                isNum = true;
                //Segundo nivel de dificultad
                if (user.n_ani >= 2 * user.n5)
                {
                    // For example, with n5 = 3, an n_ani of 6 or more gives 2, 3 to 5 gives 1, and
                    // below 3 gives 0. An n5 of 0 switches to time mode instead.
                    diff = 2;
                }
                //Primer nivel de dificultad si el usuario no ha podido cubrir el segundo nivel, pero si ha realizado n5
                else if (user.n_ani >= user.n5)
                {
                    diff = 1;
                }
                //Nivel inicial
                else
                {
                    diff = 0;
                }
            }
            //Si la actividad se mide por un tiempo minimo
            else
            {
                isNum = false;
                minTime = user.t_ani;

                Debug.Log("Mintime: " + minTime);
                //NIvel 2 de dificultad
                if (minTime < user.t5 * 60f && diff >= 1 && minTime != 0)
                {
                    // t5 is multiplied by 60 to compare against seconds. With t5 = 2, a best time
                    // under 120 s gives 1, or 2 if the stored difficulty was already 1 or more. A
                    // minTime of 0 means no time is recorded, so the level stays at 0.
                    diff = 2;
                }
                //NIvel 1 de dificultad
                else if (minTime < user.t5 * 60f && minTime != 0)
                {
                    diff = 1;
                }
                //Nivel inicial
                else
                {
                    diff = 0;
                }
            }

            //Saber si es pregunta de identificador o pregunta de audio
            if (user.ident != true)
            {
                //Si no es de identificador es pregunta de audio
                ident = false;
            }
            else
            {
                //Si es de identificador
                ident = true;
            }

            //Si el usuario no ha alcanzado el primer nivel de dificultad
            if (diff == 0)
            {
                //Elige un animal al azar para no ser escogido (no inlcuir en las preguntas)
                int rand = Random.Range(0, animals.Count);
                //Eliminamos la referencia del animal 
                animals.Remove(rand);
                //Eliminamos una referencia de la lista de categorías
                categories.Remove(Random.Range(0, categories.Count));

                //Ocultar el animal en el juego
                pets[rand].SetActive(false);
                //Ocultar el panel de pregunta del animal en juego
                question[rand].SetActive(false);

                //Ajustar posicion de los animales activos
                for (int i = 0; i < animals.Count; i++)
                {
                    //Ajustar posiciones para no dejar un espacio en blanco
                    pets[animals[i]].transform.localPosition = positions[i];
                    //Si es el modo de juego de identificador
                    if (ident)
                    {
                        //Las preguntas se colocan encima de su animal
                        question[animals[i]].transform.localPosition =
                            positions[i] + new Vector3(0f, 156f, 0f);
                    }
                }

                //La cantidad de preguntas que debe completar el usuario
                max = 5;
            }
            else
            {
                // Above, Remove takes a value, not a position. This works because the lists still
                // hold 0-4 and 0-3 in order, so a random position is also a present value.
                // Difficulty 0 drops one animal and one category and needs 5 correct answers;
                // difficulties 1 and 2 keep everything and need 10.
                max = 10;
            }

            //Si es pregunta de identificador 
            if (ident)
            {
                //Ajustar la pregunta en la posición de objetivo
                question[animals[0]].transform.localPosition = new Vector3(-19f, 86f, -1f);
                // Identification mode keeps one centered panel, the one for animals[0], and hides
                // the rest, so questions is 1.
                for (int i = 1; i < animals.Count; i++)
                {
                    question[animals[i]].SetActive(false);
                }

                //La cantidad de preguntas que aparecen en partida
                questions = 1;
            }
            else
            {
                //Desactivamos los puntos para que no aparezca un contador de puntaje y revele la respuesta correcta
                points.SetActive(false);
                // Flip mode uses one question panel per animal in play, so the point counter is
                // hidden.
                questions = animals.Count;
            }

            //Generamos un arreglo de enteros del tamaño de los paneles de preguntas
            index = new int[question.Length];

            //Se empieza en -1 para que la primera pregunta deje los puntos en 0
            numCorrects = -1;
            //Generar la primera pregunta
            NewQuestion();

            //Ocultar una pantalla negra que nos estaba ayudando a realizar los ajustes del juego
            black.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            // The cover is cleared and the cursor freed only after the first question is in place.
            black.SetActive(false);
            //Mostrar el botón de salida y liberar el cursor
            exit.SetActive(true);
            Cursor.lockState = CursorLockMode.None;
        }).Catch(error =>
        {
            // Any read failure sends the player back to House.
            Debug.Log("DATABASE ERROR" + error.Message);
            SceneManager.LoadScene("House");
        });
    }
}
