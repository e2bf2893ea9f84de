/*
 * Shows a looping, silent tutorial clip for the game named under "actualGame", then loads that
 * game's scene when continue is pressed. Start maps the scene name to a display title and clip
 * index, saves the title as "titleGame", and starts the Video coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Proyecto26;

public class PlayVideo : MonoBehaviour
{
    public RawImage rawimage;
    /// <summary>
    /// Nine clips are expected, in the order of the indices 0 to 8 chosen in Start.
    /// </summary>
    public VideoClip[] videoToPlay;
    public Text title;

    private VideoPlayer videoplayer;
    private string game;
    private int video;
    // Start is called before the first frame update
    void Start()
    {
        game = PlayerPrefs.GetString("actualGame");

        // A name with no case leaves the title text unchanged and video at 0, so the first clip
        // plays.
        switch (game)
        {
            case "Shopping":
                title.text = "DE COMPRAS";
                video = 0;
                break;
            case "CookCake":
                title.text = "COCINANDO";
                video = 1;
                break;
            case "Puzzle":
                title.text = "PUZZLE";
                video = 2;
                break;
            case "Memory":
                title.text = "DE LIMPIEZA";
                video = 3;
                break;
            case "Animals":
                title.text = "ANIMALES";
                video = 4;
                break;
            case "SampleScene":
                title.text = "RECICLAR";
                video = 5;
                break;
            case "SortColor":
                title.text = "ORDENAR";
                video = 6;
                break;
            case "SortSize":
                title.text = "ORDENAR";
                video = 7;
                break;
            case "SortSerie":
                title.text = "ORDENAR";
                video = 8;
                break;
                
        }

        PlayerPrefs.SetString("titleGame", title.text);
        StartCoroutine(Video());
    }

    /// <summary>
    /// Adds a VideoPlayer at runtime and waits one frame at a time until Prepare finishes, since
    /// the texture is only hooked to the RawImage after that.
    /// </summary>
    IEnumerator Video()
    {
        videoplayer = gameObject.AddComponent<VideoPlayer>();
        videoplayer.playOnAwake = false;

        videoplayer.isLooping = true;

        videoplayer.source = VideoSource.VideoClip;

        // Sound from the clip is disabled.
        videoplayer.audioOutputMode = VideoAudioOutputMode.None;

        videoplayer.clip = videoToPlay[video];

        videoplayer.Prepare();

        while (!videoplayer.isPrepared)
        {

            yield return null;
        }

        rawimage.texture = videoplayer.texture;
        videoplayer.Play();
    }

    public void ClickContinue()
    {
        // Reads the key again and loads the scene with exactly that name.
        game = PlayerPrefs.GetString("actualGame");
        SceneManager.LoadScene(game);
    }

}
