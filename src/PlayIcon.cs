using System.Collections;
using UnityEngine;

// Controls the sound of each animal
public class PlayIcon : MonoBehaviour
{
    // Controlador de animales
    public AnimalController ac;
    public AudioSource[] sounds;

    //Si el controller tiene el audio seleccionado
    public void ClickAudio()
    {
        // Only the sound category (3) plays audio. sounds is indexed by animal number, 0 to 4.
        if (ac.getRand() == 3)
        {
            StartCoroutine(PlaySound());
        }
    }

    //Reproducir el audio correspondiente para el icono que se toco
    IEnumerator PlaySound()
    {
        ac.NoClick();
        sounds[ac.GetIndex(0)].Play();
        // Clicks stay blocked for 5.5 s while the clip plays.
        yield return new WaitForSeconds(5.5f);
        ac.GoClick();
    }
}
