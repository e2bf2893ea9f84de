using UnityEngine;
using UnityEngine.SceneManagement;

//Script que se encarga de cambiarle el color o la ropa al avatar 
public class WearAvatar : MonoBehaviour
{
    //Referencia al prefab del avatar
    //El cual se le colocaran las prendas correspondientes.
    public GameObject avatar;

    //Referencia a las etiquetas de la ropa
    public WearControl wc;

    //Función que se llama al dar click a una prenda
    public void ClickCloth()
    {
        ///Switch case para cada etiqueta
        ///<summary>
        ///Hay dos casos especiales, los cuales son exit (salida al diorama en 2D)
        ///y los actions (cambio de color)
        ///</summary>
        switch (tag)
        {
            //SOMBRERO
            case "hat":
                // Behavior depends on this GameObject's tag; any tag not listed here does nothing.
                // SetOcuped slots are 0 hair, 1 shirt, 2 trousers, 3 hat, 4 glasses, 5 scarf, 6
                // belt and 7 shoes. Under the haircolor and skincolor tags, the color is chosen by
                // an exact name match: an unmatched name gets green hair or the last skin tone.
                wc.SetOcuped(3, true);
                wc.SetHat(gameObject, avatar.transform.localPosition);
                break;
            //CAMISA
            case "shirt":
                wc.SetShirt(gameObject, avatar.transform.localPosition);
                wc.SetOcuped(1, true);
                break;
            //PANTALONES
            case "trousers":
                wc.SetTrousers(gameObject, avatar.transform.localPosition);
                wc.SetOcuped(2, true);
                break;
            //GAFAS
            case "glasses":
                wc.SetGlasses(gameObject, avatar.transform.localPosition);
                wc.SetOcuped(4, true);
                break;
            //BUFANDA
            case "scarf":
                wc.SetScarf(gameObject, avatar.transform.localPosition);
                wc.SetOcuped(5, true);
                break;
            //CINTURON
            case "belt":
                wc.SetBelt(gameObject, avatar.transform.localPosition);
                wc.SetOcuped(6, true);
                break;
            //ZAPATILLAS
            case "shoes":
                wc.SetShoes(gameObject, avatar.transform.localPosition);
                wc.SetOcuped(7, true);
                break;
            //PELO
            case "hair":
                wc.SetHair(gameObject, avatar.transform.localPosition);
                wc.SetOcuped(0, true);
                break;
            //ETIQUETA COMPLEMENTO
            case "complement":
                //Llamar a la función de el complemento
                wc.SetComplement();
                // Complements mark no slot here and pass no avatar position.
                break;
            //ETIQUETA SALIDA
            case "exit":
                //Redireccionar al diorama 2D de la "Casa"
                SceneManager.LoadScene("House");
                break;
            //ETIQUETA DE CAMBIO DE COLOR DEL CABELLO
            case "haircolor":
                //Si el objeto se llama "black"
                if (name == "black")
                {
                    //Cambiarle de color el cabello a negro
                    wc.ColourHair(Color.black);
                }
                //Si el objeto se llama "blond"
                else if (name == "blond")
                { //Cambiarle de color el cabello a rubio
                    // Names are compared exactly, so a renamed color object silently falls to the
                    // last branch.
                    wc.ColourHair(new Color(0.6415445f, 0.6698113f, 0.2116856f, 1));
                }
                //Si el objeto se llama "marron"
                else if (name == "marron")
                {
                    //Cambiarle de color el cabello a café claro
                    wc.ColourHair(new Color(0.6226415f, 0.4113286f, 0.1909042f, 1));
                }
                //Si el objeto se llama "orange"
                else if (name == "orange")
                {
                    //Cambiarle de color el cabello a naranja
                    wc.ColourHair(new Color(0.8113208f, 0.5383492f, 0.1645603f, 1));
                }
                //Si el objeto se llama "gray"
                else if (name == "gray")
                {
                    //Cambiarle de color el cabello a gris
                    wc.ColourHair(Color.grey);
                }
                //Si el objeto se llama "marron2"
                else if (name == "marron2")
                {
                    //Cambiarle de color el cabello a café obscuro
                    wc.ColourHair(new Color(0.3490566f, 0.2318562f, 0.110315f, 1));
                }
                //Si el objeto se llama "red"
                else if (name == "red")
                {
                    //Cambiarle el cabello a color rojo absoluto
                    wc.ColourHair(Color.red);
                }
                //Si el objeto se llama "blue"
                else if (name == "blue")
                {
                    //Cambiarle el cabello a color azul absoluto
                    wc.ColourHair(Color.blue);
                }
                else
                {
                    //Cambiarle el cabello a verde absoluto
                    wc.ColourHair(Color.green);
                }

                break;
            //ETIQUETA PARA CAMBIO DE COLOR DE LA PIEL
            case "skincolor":
                //Si el objeto se llama "skin1"
                if (name == "skin1")
                {
                    //Cambiarle la tez a más clara
                    wc.ColourSkin(new Color(0.8867924f, 0.8117551f, 0.5981666f, 1), avatar);
                }
                //Si el objeto se llama "skin2"
                else if (name == "skin2")
                {
                    //Cambiarle la tez a clara
                    wc.ColourSkin(new Color(0.8018868f, 0.6788265f, 0.3290762f, 1), avatar);
                }
                //Si el objeto se llama "skin3"
                else if (name == "skin3")
                {
                    //Cambiarle la tez a neutra
                    wc.ColourSkin(new Color(0.6132076f, 0.4899153f, 0.135947f, 1), avatar);
                }
                //Si el objeto se llama "skin4"
                else if (name == "skin4")
                {
                    //Cambiarle la tez a más obscura
                    wc.ColourSkin(new Color(0.3396226f, 0.2792897f, 0.1041296f, 1), avatar);
                }
                //Si el objeto se llama "skin5"
                else if (name == "skin5")
                {
                    //Cambiarle la tez a obscura
                    wc.ColourSkin(new Color(0.254717f, 0.2034061f, 0.03484337f, 1), avatar);
                }
                else
                {
                    //Cambiarle la tez a media
                    wc.ColourSkin(new Color(0.735849f, 0.7296073f, 0.2742079f, 1), avatar);
                }

                break;
        }
    }
}
