using UnityEngine;

//Controla la activacion y desactivacion de categorias de vestimenta del avatar
public class AvatarCategories : MonoBehaviour
{
    // cantidad de accesorios para cada sector
    public GameObject[] hairs;
    public GameObject[] hats;
    public GameObject[] shirts;
    public GameObject[] trousers;
    public GameObject[] compl;

    //Colores de la piel
    public GameObject colors;

    //Pantalla blanca en el avatar
    public GameObject blank;

    //Objeto de la casa trasera
    public GameObject fondo;
    
    void Start()
    {
        // Every category starts hidden until an icon is clicked.
        DisableAll();
    }

    //Desactivará c/u de las prendas del avatar
    void DisableAll()
    {
        // Each array entry must be assigned, because every entry is switched on or off by index.
        for (int i = 0; i < hairs.Length; i++)
        {
            hairs[i].SetActive(false);
        }

        for (int i = 0; i < hats.Length; i++)
        {
            hats[i].SetActive(false);
        }

        for (int i = 0; i < shirts.Length; i++)
        {
            shirts[i].SetActive(false);
        }

        for (int i = 0; i < trousers.Length; i++)
        {
            trousers[i].SetActive(false);
        }

        for (int i = 0; i < compl.Length; i++)
        {
            compl[i].SetActive(false);
        }

        blank.SetActive(false);
        colors.SetActive(false);
        fondo.SetActive(false);
    }

    //Función que se hará cuando se da click al icono de una categoria
    public void ClickCategory(string name)
    {
        //Función switch para revisar que item se le ha dado click
        switch (name)
        {
            // Each case first hides everything, so only one category of items is visible at a
            // time.
            case "icon1":
                //Desactiva todo
                DisableAll();
                //Activa las prendas de cabello
                for (int i = 0; i < hairs.Length; i++)
                {
                    hairs[i].SetActive(true);
                }

                //Hace visible los colores de piel
                blank.SetActive(true);
                fondo.SetActive(true);
                // The skin and hair color panel appears only with the hair category; every other
                // category hides it.
                colors.SetActive(true);
                break;
            case "icon2":
                //Desactiva todo
                DisableAll();
                //Activa las prendas de camisas
                for (int i = 0; i < shirts.Length; i++)
                {
                    shirts[i].SetActive(true);
                }

                blank.SetActive(true);
                fondo.SetActive(true);
                colors.SetActive(false);
                break;
            case "icon3":
                //Desactiva todo
                DisableAll();
                //Activa las prendas de pantalones
                for (int i = 0; i < trousers.Length; i++)
                {
                    trousers[i].SetActive(true);
                }

                blank.SetActive(true);
                fondo.SetActive(true);
                colors.SetActive(false);
                break;
            case "icon4":
                //Desactiva todo
                DisableAll();
                //Activa las prendas de gorro
                for (int i = 0; i < hats.Length; i++)
                {
                    hats[i].SetActive(true);
                }

                blank.SetActive(true);
                fondo.SetActive(true);
                colors.SetActive(false);
                break;
            // Any name not matched above, including a renamed icon, shows the complements.
            default:
                //Desactiva todo
                DisableAll();
                //Activa el resto de accesorios
                for (int i = 0; i < compl.Length; i++)
                {
                    compl[i].SetActive(true);
                }

                blank.SetActive(true);
                fondo.SetActive(true);
                colors.SetActive(false);
                break;
        }
    }
}
