/*
 * Loads one user's settings record from a remote JSON store into UI toggles and input fields,
 * keeps the paired controls consistent while the user edits them, and writes the record back on
 * save. Start reads the username from PlayerPrefs and calls GetOptions, which fills each row of
 * the parallel number/time arrays from the matching nX/tX fields and then removes the black
 * overlay. PostSettings fetches the record again, overwrites only the settings fields and PUTs the
 * whole object back, so the record's other fields come from the fresh copy.
 */
using UnityEngine;
using Proyecto26;
using FullSerializer;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Models;
using System;

public class SettingsController : MonoBehaviour
{ 
	/// <summary>
	/// Parallel arrays indexed alike: entry i of toggleN, toggleT, inputN and inputT form one row.
	/// GetOptions and PostSettings map index 0 to 5 onto n0..n5/t0..t5, and any higher index onto
	/// n6/t6.
	/// </summary>
	public GameObject[] toggleN;
	public GameObject[] toggleT;
	public GameObject[] inputN;
	public GameObject[] inputT;
	public GameObject pago;
	public GameObject moneda;
	public GameObject ident;
	public GameObject par;
    public GameObject bordes;
    public GameObject repet;
    /// <summary>
    /// Full-screen overlay that is opaque while the record loads; only the success callback of
    /// GetOptions clears and hides it.
    /// </summary>
    public GameObject black;

    /// <summary>
    /// Record key, inserted into every request URL.
    /// </summary>
    private string username;
    
    void Start()
    {
        // Cover the screen and confine the cursor until the settings arrive; both are undone only
        // when GetOptions succeeds.
        black.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        Cursor.lockState = CursorLockMode.Confined;

        username = PlayerPrefs.GetString("username");
        GetOptions();
    }


    /// <summary>
    /// Handler for row i's number toggle. If it became on, the row switches to number mode; if it
    /// was turned off, the row switches to time mode, so turning one toggle off never leaves both
    /// off.
    /// </summary>
    public void QuitNumber (int i)
    {
    	if (toggleN[i].GetComponent<Toggle>().isOn) SetNumber(i);
    	else SetTime(i);
    }

    public void QuitTime (int i)
    {
    	if (toggleT[i].GetComponent<Toggle>().isOn) SetTime(i);
    	else SetNumber(i);
    }

    /// <summary>
    /// moneda depends on pago. With pago off, moneda is unchecked and locked; turning pago on only
    /// unlocks it and leaves it unchecked.
    /// </summary>
    public void SelectPago ()
    {
    	if (!pago.GetComponent<Toggle>().isOn) 
    	{
    		moneda.GetComponent<Toggle>().interactable = false;
    		moneda.GetComponent<Toggle>().isOn = false;
    	}
    	else moneda.GetComponent<Toggle>().interactable = true;
    }

    /// <summary>
    /// GetOptions sets the same two labels when it loads ident.
    /// </summary>
    public void SelectIdent ()
    {
    	if (ident.GetComponent<Toggle>().isOn) ident.GetComponentInChildren<Text>().text = "IDENTIFICACIÓN";
    	else ident.GetComponentInChildren<Text>().text = "ASOCIACIÓN";
    }

    /// <summary>
    /// Normalizes inputN[i] after editing. Empty text becomes "2", and so does any value outside
    /// 1..40. TryParse leaves value at 0 on text that is not a number, so "abc" also becomes "2",
    /// while "25" stays.
    /// </summary>
    public void CheckNumber (int i)
    {
    	if (inputN[i].GetComponent<InputField>().text == "") inputN[i].GetComponent<InputField>().text = "2";
    	
    	Int32.TryParse(inputN[i].GetComponent<InputField>().text, out int value); 

    	if (value < 1 || value > 40) inputN[i].GetComponent<InputField>().text = "2";
    }

    /// <summary>
    /// Same scheme with the range 1..15; for example "20" is reset to "2".
    /// </summary>
    public void CheckTime (int i)
    {
    	if (inputT[i].GetComponent<InputField>().text == "") inputT[i].GetComponent<InputField>().text = "2";
    	
    	Int32.TryParse(inputT[i].GetComponent<InputField>().text, out int value); 
    	
    	if (value < 1 || value > 15) inputT[i].GetComponent<InputField>().text = "2";
    }
    /// <summary>
    /// Range 1..6 with "3" as the default; for example "7" becomes "3".
    /// </summary>
    public void CheckPar ()
    {
    	if (par.GetComponent<InputField>().text == "") par.GetComponent<InputField>().text = "3";
    	
    	Int32.TryParse(par.GetComponent<InputField>().text, out int value); 
    	
    	if (value < 1 || value > 6) par.GetComponent<InputField>().text = "3";
    }

    #region METODOS PRIVADOS

    /// <summary>
    /// Number mode for row i: the time toggle goes off, the number toggle on, and only the number
    /// field stays editable.
    /// </summary>
    private void SetNumber (int i)
    {
    	toggleT[i].GetComponent<Toggle>().isOn = false;
    	toggleN[i].GetComponent<Toggle>().isOn = true;
    	inputT[i].GetComponent<InputField>().interactable = false;
		inputN[i].GetComponent<InputField>().interactable = true;
    }

    private void SetTime (int i)
    {
    	toggleN[i].GetComponent<Toggle>().isOn = false;
    	toggleT[i].GetComponent<Toggle>().isOn = true;
    	inputN[i].GetComponent<InputField>().interactable = false;
		inputT[i].GetComponent<InputField>().interactable = true;
    }
    #endregion

    public void ClickExit ()
    {
    	SceneManager.LoadScene("TeacherMain");
    }

    /// <summary>
    /// The scene changes only after PostSettings' PUT succeeds.
    /// </summary>
    public void ClickSave ()
    {
    	PostSettings();
    }

    #region DATABASE

    /// <summary>
    /// Shows one stored value. A 0 means this mode is unused, so the toggle goes off and the field
    /// shows "2" as a placeholder; any other n is shown with the toggle on. Example: n1 = 0 and t1
    /// = 5 give inputN[1] "2" unchecked and inputT[1] "5" checked. Interactable states are not
    /// changed here.
    /// </summary>
    private void WriteInput (GameObject input, GameObject toggle, int n)
    {
    	if (n == 0) 
    	{
    		input.GetComponent<InputField>().text = "2";
    		toggle.GetComponent<Toggle>().isOn = false;
    	} else 
    	{
    		input.GetComponent<InputField>().text = n.ToString();
    		toggle.GetComponent<Toggle>().isOn = true;
    	}
    }

    /// <summary>
    /// On success the UI is filled and then the screen is unlocked; on failure the scene returns to
    /// TeacherMain.
    /// </summary>
    private void GetOptions ()
    {
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
        	User user = response; 

        	for (int i = 0; i < inputN.Length; i ++)
        	{
        		
        		int x;
        		switch (i)
        		{
        			case 0:
        				x = user.n0;
        				break;
        			case 1:
        				x = user.n1;
        				break;
        			case 2:
        				x = user.n2;
        				break;
        			case 3:
        				x = user.n3;
        				break;
        			case 4:
        				x = user.n4;
        				break;
        			case 5:
        				x = user.n5;
        				break;
        			default:
        				x = user.n6;
        				break;
        		}
        		WriteInput(inputN[i], toggleN[i], x);
        	}

        	for (int i = 0; i < inputT.Length; i ++)
        	{
        		int x;
        		switch (i)
        		{
        			case 0:
        				x = user.t0;
        				break;
        			case 1:
        				x = user.t1;
        				break;
        			case 2:
        				x = user.t2;
        				break;
        			case 3:
        				x = user.t3;
        				break;
        			case 4:
        				x = user.t4;
        				break;
        			case 5:
        				x = user.t5;
        				break;
        			default:
        				x = user.t6;
        				break;
        		}
        		WriteInput(inputT[i], toggleT[i], x);
        	}

        	// pars is copied as plain text, without a toggle.
        	par.GetComponent<InputField>().text = user.pars.ToString();
        	pago.GetComponent<Toggle>().isOn = user.pago;
        	moneda.GetComponent<Toggle>().isOn = user.moneda;
        	ident.GetComponent<Toggle>().isOn = user.ident;
        	if (user.ident) ident.GetComponentInChildren<Text>().text = "IDENTIFICACIÓN";
    		else ident.GetComponentInChildren<Text>().text = "ASOCIACIÓN";

    		bordes.GetComponent<Toggle>().isOn = user.bordes;
    		repet.GetComponent<Toggle>().isOn = user.repet;


            // The overlay is lifted only after every field has been populated.
            black.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            black.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
        }).Catch(error =>
        {
            	Debug.Log("DATABASE ERROR");
            	SceneManager.LoadScene("TeacherMain");
        });
    }

    /// <summary>
    /// A GET comes before the PUT, so fields this screen does not touch (score, inventory, avatar,
    /// progress) are written back as they are stored.
    /// </summary>
    private void PostSettings ()
    {
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
        	User user = response;
	        for (int i = 0; i < inputN.Length; i ++)
        	{
        		// For row i the checked mode wins. Its parsed value is stored and the other field
        		// of the pair is set to 0, the value WriteInput reads back as unchecked. Example:
        		// toggleN[2] on with inputN[2] "10" stores n2 = 10 and t2 = 0.
        		if (toggleN[i].GetComponent<Toggle>().isOn) 
        		{
        			int n = Int32.Parse(inputN[i].GetComponent<InputField>().text);
        			switch (i)
	        		{
	        			case 0:
	        				user.n0 = n;
	        				user.t0 = 0;
	        				break;
	        			case 1:
	        				user.n1 = n;
	        				user.t1 = 0;
	        				break;
	        			case 2:
	        				user.n2 = n;
	        				user.t2 = 0;
	        				break;
	        			case 3:
	        				user.n3 = n;
	        				user.t3 = 0;
	        				break;
	        			case 4:
	        				user.n4 = n;
	        				user.t4 = 0;
	        				break;
	        			case 5:
	        				user.n5 = n;
	        				user.t5 = 0;
	        				break;
	        			default:
	        				user.n6 = n;
	        				user.t6 = 0;
	        				break;
	        		}


        		} else 
        		{
        			int t = Int32.Parse(inputT[i].GetComponent<InputField>().text);
        			switch (i)
	        		{
	        			case 0:
	        				user.n0 = 0;
	        				user.t0 = t;
	        				break;
	        			case 1:
	        				user.n1 = 0;
	        				user.t1 = t;
	        				break;
	        			case 2:
	        				user.n2 = 0;
	        				user.t2 = t;
	        				break;
	        			case 3:
	        				user.n3 = 0;
	        				user.t3 = t;
	        				break;
	        			case 4:
	        				user.n4 = 0;
	        				user.t4 = t;
	        				break;
	        			case 5:
	        				user.n5 = 0;
	        				user.t5 = t;
	        				break;
	        			default:
	        				user.n6 = 0;
	        				user.t6 = t;
	        				break;
	        		}
        		}
        		

        	}

        	user.pars = Int32.Parse(par.GetComponent<InputField>().text);
        	user.pago = pago.GetComponent<Toggle>().isOn;
        	user.moneda = moneda.GetComponent<Toggle>().isOn;
        	user.ident = ident.GetComponent<Toggle>().isOn;
        	user.moneda = moneda.GetComponent<Toggle>().isOn;
        	user.bordes = bordes.GetComponent<Toggle>().isOn;
        	user.repet = repet.GetComponent<Toggle>().isOn;

        	// Only a successful PUT leaves the screen; on failure the message is logged and the
        	// user stays here.
        	RestClient.Put<Models.Post>("https://game-db.example/" + username + ".json", user) .Then(response2 =>
            {
            	SceneManager.LoadScene("TeacherMain");
            }).Catch(error2 =>
            {
            	Debug.Log("DATABASE ERROR 2 "  + error2.Message);
        	});
              
        }).Catch(error =>
        {
            	Debug.Log("DATABASE ERROR");
        });
    }

    #endregion
}
