using UnityEngine;
using UnityEngine.SceneManagement;
using Proyecto26;
using System.Collections;

public class DragSerie : MonoBehaviour
{
    //Marcas de las piezas colocadas
    public GameObject[] marks;
    //Ejemplos de la siguiente pieza de la serie
    public GameObject[] examples;
    //Colores posibles de los huevecillos
    public Sprite[] sprites;
    //Huevecillos a interactuar
    public GameObject[] obj;
    public GameObject exit;
    public GameObject final;
    public GameObject score;
    public GameObject black;
    public GameObject ok;

    //Posibles tipos de huevecillo que se pueden obtener
    private int type;
    private int type2;
    private int type3;
    //Variable usada para el contador de juguetes colocados en la serie
    private int total;
    //Dificultad del juego
    private int diff;
    //Cantidad de huevecillos de cada tipo
    private int objs;
    //Marcas que han hecho aparición (o son obligatorias)
    private int mark;
    //Posición inicial de los huevecillos
    private Vector3[] initPos;
    //Ha sido colocado alguna vez el huevecillo en la marca correcta
    private bool[] correct;
    //La marca está ocupada
    private bool[] ocupedMark;
    private string username;
    private float minTime;
    private bool isNum;
    private bool repet;
    private bool win;

    //Usadas para calcular la distancia
    private float dist;

    // Start is called before the first frame update
    void Start()
    {
        ok.SetActive(false);
        //Deja el fondo negro antes de acabar la carga
        black.GetComponent<UnityEngine.UI.Image>().color = new Color(0,0,0,1);
        Cursor.lockState = CursorLockMode.Locked;
        win = false;
        final.SetActive(false);
        username = PlayerPrefs.GetString("username");
        initPos = new Vector3[obj.Length];
        correct = new bool[obj.Length];
        GetDifficult();
    }

    //Método que devuelve la etiqueta del huevecillo por su número aleatorio asignado
    public string SetTag(int index) {
        switch (index) {
            case 0:
                return "blue";
            case 1:
                return "yellow";
            case 2:
                return "red";
            case 3:
                return "green";
            default:
                return "purple";
        }
    }
    
    //Método que permite arrastrar los huevecillos por parámetro si estos no han sido correctamente clocados
    public void DragObject(int i) {
        if (!correct[i]) {
            obj[i].transform.position = Input.mousePosition;
        }
    } 
    
    //Método que compueba la distancia del objeto con su marca y lo empareja si es necesario
    public void DropSerie(int i) {
        if (!correct[i]) {
            Vector3 dif = obj[i].transform.localPosition;
            for (int j=0; j<mark; j++) {
                dist = Vector3.Distance(dif, marks[j].transform.localPosition);
                // A drop only snaps to an active mark that is free and whose tag equals the
                // piece's colour tag. Only the first mark entries are checked.
                if (dist<50 && !ocupedMark[j] && marks[j].CompareTag(obj[i].tag)) {
                    obj[i].transform.position = marks[j].transform.position;
                    marks[j].SetActive(false);
                    correct[i]=true;
                    ocupedMark[j]=true;
                    //Suma una pieza de la serie al contador
                    total++;
                    break;
                 }
                //Si no están correctamente alineados, vuelve a su posición
                 obj[i].transform.position = initPos[i];
            }

            //Cuando ya se han colcado todos los  huevecillos se actualiza la base de datos
            if (total==objs) {
                StoreDifficult();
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
            repet=user.repet;
            if (diff==0) {
                //Si la dificultad es baja hay un ejemplo menos de la siguiente pieza de la serie
                examples[2].SetActive(false);
                // Low difficulty uses marks 0 to 3 as two alternating pairs. The higher level
                // hides mark 0 and uses marks 1 to 6 as two triples.
                ocupedMark = new bool[4];
                //La dificultad baja tiene 2 huevecillos diferentes nada más en lugar de 3, por lo que estas posiciones y huevecillos no se necesitan
                //Además se desactivan los ojetos y marcas no utilizados
                obj[4].SetActive(false);
                obj[5].SetActive(false);
                marks[4].SetActive(false);
                marks[5].SetActive(false);
                marks[6].SetActive(false);
                objs = 4;
                mark = 4;
            }
            else {
                //Si la dificultad es alta, hay que colocar una pieza más que cuando la dificultad es baja
                marks[0].SetActive(false);
                ocupedMark = new bool[7];
                objs = 6;
                mark = 7;
            }

            total=0;
            //Selección aleatoria de los tipos de huevecillos que aparecerá
            type = Random.Range(0, 5);
            do {
                type2 = Random.Range(0, 5);               
            }
            //Nunca pueden ser los mismos y en caso contrario, ejecuta el bucle de nuevo
            while (type2==type);
            // A third colour is only needed above low difficulty.
            if (diff != 0) {
                do {
                    type3 = Random.Range(0, 5);
                    if (type3!= type && type3!=type2) {
                        break;
                    }
                }
                //Si es repetido puede lograr repetir el mismo huevecillo, de lo contrario, no
                while (repet==false);
            }
            //Asignación del color de los huevecillos usados y las marcas para ord_com
            examples[0].GetComponent<UnityEngine.UI.Image>().sprite = sprites[type];
            examples[1].GetComponent<UnityEngine.UI.Image>().sprite = sprites[type2];
            if (diff!=0) {
                //En caso de que sea media o alta, hay un tercer ejemplo de la siguiente pieza en la serie
                examples[2].GetComponent<UnityEngine.UI.Image>().sprite = sprites[type3];
            }
            // This assumes obj holds three groups of obj.Length divided by 3 pieces. With 6
            // pieces, i is 0 and 1, the second colour uses pieces 2 and 3, and the third uses
            // pieces 4 and 5.
            for (int i=0; i<obj.Length/3; i++) {
                initPos[i] = obj[i].transform.position;
                initPos[i+obj.Length/3] = obj[i+obj.Length/3].transform.position;
                //Asignación de los sprites de los huevecillos en los primeros dos grupos de la escena
                obj[i].GetComponent<UnityEngine.UI.Image>().sprite = sprites[type];
                obj[i].tag = SetTag(type);
                obj[i+obj.Length/3].GetComponent<UnityEngine.UI.Image>().sprite = sprites[type2];
                obj[i+obj.Length/3].tag = SetTag(type2);

                correct[i]=false;
                ocupedMark[i]=false;
                correct[i+obj.Length/3]=false;
                // The mark index uses marks.Length / 3, not the piece count. With 7 marks that
                // gives 2, so the reset hits marks 2 and 3 here and 4 and 5 below.
                ocupedMark[i+marks.Length/3]=false;

                if (diff!=0) {
                    //Además, se debe asignar el tercer sprite en caso de necesitarse
                    initPos[i+obj.Length/3+2] = obj[i+obj.Length/3+2].transform.position;
                    obj[i+obj.Length/3+2].GetComponent<UnityEngine.UI.Image>().sprite = sprites[type3];
                    obj[i+obj.Length/3+2].tag = SetTag(type3);

                    correct[i+obj.Length/3+2]=false;
                    ocupedMark[i+marks.Length/3+2]=false;
                }
            }
            //Se asigna la etiqueta a las dos marcas adyacentes en la serie: "3 -> [1]2 1 [1]2" o "1 [2]1 2 [2]1 2 [2]"

            if (diff==0) {
                //En dificultad baja
                for (int i=0; i<objs; i+=2) {
                    marks[i].tag = SetTag(type);
                    marks[i+1].tag = SetTag(type2);
                }
            }
            else {
                //En dificultad media y alta
                for (int i=1; i<objs; i+=3) {
                    marks[i].tag = SetTag(type);
                    marks[i+1].tag = SetTag(type2);
                    marks[i+2].tag = SetTag(type3);
                }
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
