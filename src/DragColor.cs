using UnityEngine;
using UnityEngine.SceneManagement;
using Proyecto26;
using System.Collections;
using System.Collections.Generic;

public class DragColor : MonoBehaviour
{
    //List con los 5 juguetes para arrastrar
    public List<GameObject> obj;
    //List con los 5 baúles
    public List<GameObject> baules;

    public Sprite[] sprites;
    public GameObject exit;
    public GameObject final;
    public GameObject score;
    public GameObject ok;
    public GameObject black;

    private int[] index;
    private bool[] correct;
    private int total;
    private int diff;
    private int objs;
    private Vector3[] initPos;
    private string username;
    private float minTime;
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
        username = PlayerPrefs.GetString("username");
        objs = 5;
        // The arrays are sized by the list, but only the first objs entries are filled in
        // GetDifficult.
        index = new int[obj.Count];
        correct = new bool[obj.Count];
        initPos = new Vector3[obj.Count];
        total = 0;
        GetDifficult();
    }
    
    //Métodos que permiten arrastrar los juguetes
    public void drag0() {obj[0].transform.position = Input.mousePosition;}
    public void drag1() {obj[1].transform.position = Input.mousePosition;}
    public void drag2() {obj[2].transform.position = Input.mousePosition;}
    public void drag3() {obj[3].transform.position = Input.mousePosition;}
    public void drag4() {obj[4].transform.position = Input.mousePosition;}
    
    //Metodo que comprueba la posición del juguete
    public void drop() {
        //Comprueba cada juguete con su baúl correspondiente, si están suficientemente cerca, lo colocará en el baúl
        //En caso contrario, volverá a su posición inicial
        for (int i=0; i<obj.Count; i++) {
            // A toy only counts when dropped near the chest at index modulo the chest count, so
            // sprite indices above the chest count wrap back onto the first chests.
            if (Vector3.Distance(obj[i].transform.position, baules[index[i]%baules.Count].transform.position) < 50) {
                // The toy is hidden instead of snapped into place, so it can no longer be dragged
                // and cannot be counted again.
                obj[i].SetActive(false);
                //Contador +1 si el juguete ha estado en su posición alguna vez
                if (correct[i]==false) {
                    total++;
                    correct[i]=true;
                }              
              }
              else {
                  obj[i].transform.position = initPos[i];
              }
        }

        //Si se ha conseguido que todos los juguetes estén en su posición, pasará a actualizar la base de datos
        if (total==objs) {
            StoreDifficult();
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
        // win blocks ClickExit only while the closing sound plays for 3.4 seconds.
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
            
            // A non-zero n6 switches progression to a count of games played; otherwise the best
            // time t_ord is compared against t6 minutes.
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
            //Primer número aleatorio para escoger el baúl con el juguete que no debe cambiar sus dimensiones
            int rand = Random.Range(0, baules.Count);
            if (diff==0) {
                //En dificultad baja hay 3 juguetes y baúles como máximo
                //Los juguetes y baúles que no se necesitan se desactivan
                baules[rand].SetActive(false);
                obj[3].SetActive(false);
                obj[4].SetActive(false);
                objs = 3;
            }
            
            
            for (int i=0; i<objs; i++) {
                initPos[i] = obj[i].transform.position;
                //Se asignan juguetes aleatorios, pero al principio no se puede colocar el juguete en su baúl correspondiente
                    if (diff==0) {
                        do {
                            //En dificultad baja, el número que no se puede clocar es el mismo, y por posición + la mitad de la serie
                            index[i] = Random.Range(0, sprites.Length);
                        }
                        while (index[i]==rand || index[i]==rand+sprites.Length/2);
                        
                    }
                  else {
                      //Para la media y la alta
                      index[i] = Random.Range(0, sprites.Length);
                  }
                  // Sprites are drawn at random, so two toys can share a sprite and more than one
                  // toy can go to the same chest.
                  obj[i].GetComponent<UnityEngine.UI.Image>().sprite = sprites[index[i]];         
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
        // The profile is read again right before writing, so the PUT sends the latest fields from
        // the server plus this game's changes.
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
            // The bin is unlocked every time, unlike the furniture above and the broom below,
            // which each have a one in three chance.
            user.paperbin=true;

            if (Random.Range(0,3)==0) {
                user.broom=true;
            }

            user.toys = false;
            //Suma los puntos con los que obtendrá más monedas
            user.score+=diff+1;
            RestClient.Put<Models.Post>("https://game-db.example/" + username + ".json", user).Then(response2 => {
                // Every sort game marks itself as "order", so the house cannot tell which sort
                // game was finished.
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
