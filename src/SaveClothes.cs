using Models;
using Proyecto26;
using UnityEngine;
using UnityEngine.SceneManagement;

//clase para guardar la ropa y subir la infomración a la base de datos
public class SaveClothes : MonoBehaviour
{
    //Referencia a las etiquetas de la ropa
    public WearControl wc;
    
    //Se inicializa al presionar el botón guardar
    public void CallSave()
    {
        // The saved values are fixed-length prefixes of the GameObject names: 9 characters for
        // hair, 8 for shirt, 10 for hat and trousers, and 6 for complements. A shorter name throws
        // inside the callback, and nothing is written.
        ClothesSaved();
    }

    //Brinda la acción de volver a "Casa" al darle click en la puerta de formato 2D
    public void ClickExit()
    {
        SceneManager.LoadScene("House");
    }
    
    //Función que guarda la ropa a la base de datos
    private void ClothesSaved()
    {
        // Llamar al nombre del usuario
        string username = PlayerPrefs.GetString("username");
        
        /*ir a la base de datos y conseguir la informacon del usuario actual*/
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
            //Agregarle a la variable response todas las propiedades
            User user = response;

            //verificar si existe la etiqueta de hair
            if (wc.GetHair() != null)
            {
                //Agregar la propiedad de hair con su correspondiente instancia de GameObject
                user.hair = wc.GetHair().name.Substring(0,9);
                
            }
            else
            {
                //Dejar vacío si no tiene ninguna instancia de GameObject la etiqueta
                user.hair = "";
            }

            //Verificar si existe la etiqueta de la camisa
            if (wc.GetShirt() != null)
            {
                //Agregar la propiedad de la camisa con su correspondiente instancia de GameObject
                user.shirt = wc.GetShirt().name.Substring(0, 8);
            }
            else
            {
                //Dejar vacío si no tiene ninguna instancia de GameObject la etiqueta
                user.shirt = "";
            }

            //Verificar si existe la etiqueta del gorro
            if (wc.GetHat() != null)
            {
                //Agregar la propiedad de gorro con su correspondiente instancia de GameObject
                user.hat = wc.GetHat().name.Substring(0, 10);
            }
            else
            {
                //Dejar vacío si no tiene ninguna instancia de GameObject la etiqueta
                user.hat = "";
            }

            //Verificar si existe la etiqueta de los pantalones
            if (wc.GetTrousers() != null)
            {
                //Agregar la propiedad del pantalón con su correspondiente instancia de GameObject
                user.trousers = wc.GetTrousers().name.Substring(0, 10);
            }
            else
            {
                //Dejar vacío si no tiene ninguna instancia de GameObject la etiqueta
                user.trousers = "";
            }

            //agregar la propiedad del color del cabello
            user.haircolor_r = wc.GetHairColor().r;
            // Only r, g and b are stored; alpha is not saved for either color.
            user.haircolor_g = wc.GetHairColor().g;
            user.haircolor_b = wc.GetHairColor().b;

            //agregar la propiedad del color de la piel
            user.skincolor_r = wc.GetColorSkin().r;
            user.skincolor_g = wc.GetColorSkin().g;
            user.skincolor_b = wc.GetColorSkin().b;

            /// <summary>
            /// For para buscar los complementos
            /// </summary>
            for (int i = 0; i < wc.GetComplements().Length; i++)
            {
                ///<summary>
                /// Creamos una variable local que estará vacía, la cual se llenará con el nombre
                /// del complemento si existe y se dejará vacía si no encuentra la instancia.
                ///</summary>
                string local = "";

                // Slots 0 to 2 fill compl1 to compl3. Index 3, and any later index, falls to the
                // default case, reads slot 3 and writes compl4. An empty slot stores an empty
                // string.
                switch (i)
                {
                    case 0:
                        if (wc.GetComplements()[0] != null)
                        {
                            local = wc.GetComplements()[0].name.Substring(0, 6);
                        }

                        user.compl1 = local;

                        break;
                    case 1:
                        if (wc.GetComplements()[1] != null)
                        {
                            local = wc.GetComplements()[1].name.Substring(0, 6);
                        }

                        user.compl2 = local;
                        break;
                    case 2:
                        if (wc.GetComplements()[2] != null)
                        {
                            local = wc.GetComplements()[2].name.Substring(0, 6);
                        }

                        user.compl3 = local;
                        break;
                    default:
                        if (wc.GetComplements()[3] != null)
                        {
                            local = wc.GetComplements()[3].name.Substring(0, 6);
                        }

                        user.compl4 = local;
                        break;
                }
            }

            //actualizar los datos del usuario en la base de datos
            RestClient.Put<Post>("https://game-db.example/" + username + ".json", user).Then(response2 =>
            {
                // The scene changes only after the save succeeds.
                SceneManager.LoadScene("House");
            }).Catch(error2 =>
            {
                // On failure this only logs, so the player stays on this screen and can save
                // again.
                Debug.Log("DATABASE ERROR 2 " + error2.Message);
            });
        }).Catch(error =>
        {
            // If the read fails, nothing is written and the player stays here.
            Debug.Log("DATABASE ERROR " + error);
        });
    }
}
