using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//Contenido de las tarjetas del juego
public class AnimalCard : MonoBehaviour
{
    //Referencia al controlador de animales
    public AnimalController ac;
    //Efecto de sonido si se acierta y si se falla
    public AudioSource correct;
    public AudioSource wrong;

    //Controla si la carta esta a la vista del jugador
    private bool isFlip;
    //Controla si la carta actual es la respuesta correcta
    private bool isAnswer;

    void Start()
    {
        //Al inicio de la partida la carta esta por debajo, no se ve
        isFlip = false;
        //Si la carta no tiene ninguna etiqueta asignada, esta es la respuesta correcta
        if (CompareTag("Untagged"))
        {
            // The tag is read once in Start, so a card untagged at that moment stays an answer
            // card even if its tag changes later.
            isAnswer = true;
        }
    }

    //Metodo que se llama cuando se le da click a la carta
    public void ClickAnimal()
    {
        /*si el modo de juego no es identificador (ident es false),
        aqui hace el efecto de voltear la carta*/
        if (ac.GetIdent() == false)
        {
            //Cuando la carta no se esta viendo, la voltea
            if (isFlip == false)
            {
                // A face-up card ignores further clicks until BackCard resets isFlip.
                GetComponent<Image>().color = Color.green;
                isFlip = true;
                // The controller pairs this card with the next flipped card.
                ac.AddAnimal(this);
            }
        }
        else
        {
            //Si la etiqueta de la carta es la del animal de la pregunta
            if (CompareTag(ac.getAnimal(0)) && isAnswer == false)
            {
                //Cambia su color a verde
                GetComponent<Image>().color = Color.green;

                //CorrectAnswer() sube los puntos y genera una nueva pregunta
                StartCoroutine(CorrectAnswer());
            }
            //Si el animal no es correcto, reducir los puntos
            else
            {
                // In identification mode, clicking an answer card neither scores nor costs points.
                if (isAnswer == false)
                {
                    //Llamar a DownPoints() para reducir los puntos
                    ac.DownPoints();
                }
            }
        }
    }

    //Metodo que se llama luego de dos cartas (ac.AddAnimal(this)), devuelve la carta hacia abajo
    public void BackCard()
    {
        //Retorna la carta a su color inicial
        GetComponent<Image>().color = Color.white;
        //La retorna a su estado inicial
        isFlip = false;
    }

    //Metodo que devuelve el booleano de isAnswer
    public bool Answer()
    {
        return isAnswer;
    }

    //Metodo que retorna el color original de la carta, agrega los puntos y establece nueva pregunta.
    IEnumerator CorrectAnswer()
    {
        //Bloquea los clics mientras se espera
        ac.NoClick();
        // Clicks stay blocked for 1.2 s so the correct card shows green before the next question
        // replaces it.
        yield return new WaitForSeconds(1.2f);
        //Al animal correcto se le cambia el color a blanco
        GetComponent<Image>().color = Color.white;
        //Llama a NewQuestion() que establece la nueva pregunta
        ac.NewQuestion();
        //Llama a UpdatePoints() que muestra los puntos actuales
        ac.UpdatePoints();
        //Llama a GoClick() que vuelve a permitir los clics
        ac.GoClick();
    }
}
