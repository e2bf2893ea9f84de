using UnityEngine;
using UnityEngine.SceneManagement;
using Proyecto26;
using System.Collections;

public class DragSize : MonoBehaviour
{
    //Posiciones donde se deben colocar las figuras objetivo
    public GameObject[] marks;
    //Primer grupo de juguetes
    public GameObject[] obj1;
    //Segundo grupo de juguetes
    public GameObject[] obj2;
    //Ejemplos a los que se compara
    public Sprite[] examples;
    //Grupo de sprites posibles con variantes
    public Sprite[] sprites;
    //Sprites aún sin cambiar
    public GameObject[] smalls;
    public GameObject exit;
    public GameObject final;
    public GameObject score;
    public GameObject ok;
    //Pantalla de carga
    public GameObject black;

    //Indices de los tipos que van a aparecer en la escena
    private int type;
    private int type2;
    //Variable usada en el contador de figuras colocadas
    private int total;
    //Dificultad del juego
    private int diff;
    //Cantidad de tipos de figuras
    private int num;
    //Variable que informará a total el contador máximo de figuras colocadas
    private int objs;
    //Posiciones des de donde sale y a donde debe llegar
    private Vector3[] initPos;
    //Comprueba si el juguete ha llegado correctamente por lo menos una vez a su destino y se ha contabilizado
    private bool[] correct;
    private string username;
    private float minTime;
    private string[] info;
    private bool isNum;
    private bool win;

    // Start is called before the first frame update
    void Start()
    {
        ok.SetActive(false);
        //Deja el fondo negro antes de acabar la carga
        black.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,1);
        Cursor.lockState = CursorLockMode.Locked;

        win = false;
        final.SetActive(false);
        num = examples.Length;
        username = PlayerPrefs.GetString("username");
        GetDifficult();
    }
    
    //Métodos que permiten arrastrar el juguete siempre y cuando no esté clocado ya en su destino
    public void drag0() {
        // A toy is locked once its position equals its mark, because drop snaps it exactly onto
        // the mark.
        if (obj1[0].transform.position!= marks[0].transform.position) {
            obj1[0].transform.position = Input.mousePosition;
        }
    }
    public void drag1() {
        if (obj1[1].transform.position!= marks[1].transform.position) {
            obj1[1].transform.position = Input.mousePosition;
        }
    }
    public void drag2() {
        // The drag handlers are not in order, so the index each one controls must match how the
        // scene's buttons are wired.
        if (obj2[1].transform.position!= marks[5].transform.position) {
            obj2[1].transform.position = Input.mousePosition;
        }
    }
    public void drag3() {
        if (obj2[0].transform.position!= marks[4].transform.position) {
            obj2[0].transform.position = Input.mousePosition;
        }
    }
    public void drag4() {
        if (obj1[3].transform.position!= marks[3].transform.position) {
            obj1[3].transform.position = Input.mousePosition;
        }
    }
    public void drag5() {
        if (obj1[2].transform.position!= marks[2].transform.position) {
            obj1[2].transform.position = Input.mousePosition;
        }
    }
    public void drag6() {
        if (obj2[3].transform.position!= marks[7].transform.position) {
            obj2[3].transform.position = Input.mousePosition;
        }
    }
    public void drag7() {
        if (obj2[2].transform.position!= marks[6].transform.position) {
            obj2[2].transform.position = Input.mousePosition;
        }
    }
    
    //Método que comprueba la posición del juguete
    public void drop() {
        for (int i=0; i<objs; i++) {
            //Si el juguete está lo suficientemente cerca de la posición deseada, lo colocará en éste mismo
            if (Vector3.Distance(obj1[i].transform.position, marks[i].transform.position) <50) {
                obj1[i].transform.position = marks[i].transform.position;
                marks[i].SetActive(false);
                //Contador +1 si el juguete ha estado su posición alguna vez
                if (correct[i]==false) {
                    total++;
                    correct[i]=true;
                    //Si se ha conseguido que todos los juguetes estén en su posición, pasará a actualizar la base de datos
                    if (total == objs*2) {
                        StoreDifficult();
                    }
                }
            } else {
                //Si no lo está, vuelve a su posición inicial
                obj1[i].transform.position = initPos[i];
            }
        }
    }

    public void drop2() {
        //Igual que yun objeto pero en el segundo grupo de figuras
        for (int i=0; i<objs; i++) {
            // obj2 uses the marks after obj2.Length, so this assumes obj2 and marks[0..] line up.
            // With 4 per group, obj2 toys use marks 4 to 7.
            if (Vector3.Distance(obj2[i].transform.position, marks[i+obj2.Length].transform.position) <50) {
                obj2[i].transform.position = marks[i+obj2.Length].transform.position;
                marks[i+obj2.Length].SetActive(false);
                // The correct and initPos entries for the second group sit after the first objs
                // entries.
                if (correct[i+objs]==false) {
                    total++;
                    correct[i+objs]=true;
                    //Si se ha conseguido que todos los juguetes estén en su posición, pasará a actualizar la base de datos
                    if (total == objs*2) {
                        StoreDifficult();
                    }
                }
            } else {
                obj2[i].transform.position = initPos[i+objs];
            }
        }
    }

    //Al clickar la salida, puedes volver a la casa, siempre y cuando no haya clickado antes el acabar
    public void ClickExit() {
        if (win==false) {
            SceneManager.LoadScene("House");
        }    
    }   

    IEnumerator FinalWindow() {
        win=true;
        //El tiempo no lo para justamente para poder llevarte a la casa antes de finalizar
        final.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(3.4f);
        //Vuelve a poder salir
        win=false;
    }
    

    //Método que hace desaparecer la salida
    private void MakeInactive() {
         exit.SetActive(false);
    }

    //Obtención de los datos de dificultad del juego
    private void GetDifficult() {
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response => {
            User user = response;
            //Diferentes dificultades de este juego
            diff = user.ord_diff;

            if (user.n6!=0) {
                isNum=true;
                if (user.n_ord>=user.n6) {
                    diff = 1;
                }
                else {
                    diff = 0;
                }
            }
            else {
                isNum=false;
                minTime = user.t_ord;
                //Si se hace en un tiempo reducido, aumenta la dificultad
                if (minTime<user.t6*60 && minTime!=0) {
                    diff = 1;                   
                }
                else {
                    diff = 0;
                }
            }

            if (diff==0) {
                //Si la dificultad es baja, desactiva parte de los objetos y marcas que no necesita
                objs = 2;
                obj1[2].SetActive(false);
                obj1[3].SetActive(false);
                obj2[2].SetActive(false);
                obj2[3].SetActive(false);
                marks[6].SetActive(false);
                marks[7].SetActive(false);
                marks[2].SetActive(false);
                marks[3].SetActive(false);
            }
            else {
                //Si la dificultad es media o alta, juega con los cuatro primeros objetos
                objs = 4;
            }

            // The arrays are sized here instead of in Start, because objs is only known after the
            // profile loads. A drop before loading would hit null arrays.
            initPos = new Vector3[objs*2];
            total = 0;
            correct = new bool[objs*2];

            //Selecciona el tipo aleatoriamente entre 0 y el ultimo sprite
            type = Random.Range(0, num);
            do {
                //Y el segundo tipo
                type2 = Random.Range(0, num);
                }
                //Nunca puede ser 2 figuras iguales
                while (type2==type);
            smalls[0].GetComponent<UnityEngine.UI.Image>().sprite = examples[type];
            smalls[1].GetComponent<UnityEngine.UI.Image>().sprite = examples[type2];

            for (int i=0; i<objs; i+=2) {
                //Asigna a cada figura su posición inicial y el sprite
                initPos[i] = obj1[i].transform.position;
                initPos[i+1] = obj1[i+1].transform.position;
                // This assumes sprites is laid out in blocks of num: block i holds the small
                // version and block i+1 the large one. With num 3, type 1 and i 2, the sprites are
                // 7 and 10.
                obj1[i].GetComponent<UnityEngine.UI.Image>().sprite = sprites[type+i*num];
                //+num para la variante grande
                obj1[i+1].GetComponent<UnityEngine.UI.Image>().sprite = sprites[type+i*num+num];
            }
            for (int i=0; i<objs; i+=2) {
                initPos[i+objs] = obj2[i].transform.position;
                initPos[i+objs+1] = obj2[i+1].transform.position;
                obj2[i].GetComponent<UnityEngine.UI.Image>().sprite = sprites[type2+i*num];
                obj2[i+1].GetComponent<UnityEngine.UI.Image>().sprite = sprites[type2+num+num*i];
            }
            
            //Cuando ya ha cargado, quita el fondo y puedes moverte con las mínimas teclas posibles
            black.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,0);
            black.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
            //En caso de error, vuelve a la casa
        }).Catch(error => {
            Debug.Log("DATABASE ERROR");
            SceneManager.LoadScene("House");
        });
    }

    //Método que actualiza la base de datos del juego
    private void StoreDifficult() {
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response => {
            User user = response;
            //El programa vio que te había iniciado el juego y lo actualiza
            if (isNum) {
                user.n_ord++;
            }
            else {
                //Si es menor de lo anterior, actualiza el tiempo récord
                if (minTime==0 || minTime>Time.timeSinceLevelLoad) {
                    minTime = Time.timeSinceLevelLoad;
                }
                user.t_ord = minTime;
            }
            user.ord_diff = diff;
            //1 de cada 3 partidas se obtiene un premio aleatorio (mueble o escoba)
            if (Random.Range(0,3)==0) {
                //Escoge cual será el objeto que se desbloqueará
                switch (Random.Range(0,5)) {
                    case 0:
                        user.desk=true;
                        break;
                    case 1:
                        user.shelf=true;
                        break;
                    case 2:
                        user.vase=true;
                        break;
                    case 3:
                        user.lamp=true;
                        break;
                    default:
                        user.chair=true;
                        break;
                }

            }
            user.paperbin=true;

            if (Random.Range(0,3)==0) {
                user.broom=true;
            }

            user.toys = false;
            //Suma los puntos con los que obtendrá más monedas
            user.score+=diff+1;
            RestClient.Put<Models.Post>("https://game-db.example/" + username + ".json", user).Then(response2 => {
                PlayerPrefs.SetString("gameCompleted", "order");
                final.SetActive(true);
                ok.SetActive(true);
                //Actualiza la cantidad de puntos conseguidos
                score.GetComponent<UnityEngine.UI.Text>().text = (diff+1).ToString();
                //Hace que la salida de la sala deje de aparecer
                MakeInactive();
                //Inicia la cuenta atrás final
                StartCoroutine(FinalWindow());
            })
            //Si hay algún error, debuguea
            .Catch(error2 => {
                Debug.Log("DATABASE ERROR 2 " + error2.Message);
            });
        }).Catch(error => {
            Debug.Log("DATABASE ERROR");
        });
    }
}
