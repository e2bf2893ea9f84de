using UnityEngine;

//Controla los iconos y activa o desactiva sus respectivas prendas
public class CategoryControl : MonoBehaviour
{
    /// <summary>
    /// The icon sends its own GameObject name, so icons must be named icon1 to icon4 to reach those
    /// cases.
    /// </summary>
    public AvatarCategories ac;
    
    //Activa o desactiva las prendas según el nombre del icono
    public void ClickMode()
    {
        // Envia el nombre del icono al que se le hace click
        ac.ClickCategory(name);
    }
}
