/*
 * Runs one round of the shop game. GetDifficult loads the user record, sets diff to 0 or 1 from
 * the stored settings and progress, and either draws a random shopping list or hides the list for
 * a free-choice round. ShopControl items call increaseNum as they land; with diff 0 the third item
 * ends the round, with diff 1 ClickPay does. The chosen tags travel through the PlayerPrefs keys
 * product1..product5, either to the PayFood scene when pago is set or to StoreDifficult, which
 * updates the record and PUTs it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Models;
using Proyecto26;

public class ShopGeneral : MonoBehaviour 
{
	public GameObject[] products;
	public GameObject[] crosses;
	public Sprite[] sprites;
	public GameObject pay;
	public GameObject list;
	public GameObject score;
	public GameObject exit;
	public GameObject final;
	public GameObject ok;
	public GameObject black;

    public AudioSource correct;
    public AudioSource wrong;

	private int num; //cantidad de n|t completado,  o number of product, depende del tipo de compra
	/// <summary>
	/// Always 0 or 1 once GetDifficult succeeds; 0 is the list round and 1 the free-choice round.
	/// </summary>
	private int diff;

	/// <summary>
	/// Set when the fifth item lands in a diff 1 round; ShopControl then refuses more drops.
	/// </summary>
	private bool full;
	private string username;
	/// <summary>
	/// True when progress is counted by completions (n_comp); false when it is counted by best time
	/// (t_comp).
	/// </summary>
	private bool isNum;
	private bool pago;
	/// <summary>
	/// In a diff 1 round the list is empty at the start and collects the tags actually placed.
	/// </summary>
	private List<string> tags = new List<string>(); //contiene el tag de los productos a recoger
	/// <summary>
	/// True for 3.4 s while the final sound plays; during that time ClickExit does nothing.
	/// </summary>
	private bool win;
    /// <summary>
    /// Set after a successful save; ShopControl reads it through GetDone and stops dragging.
    /// </summary>
    private bool done;
	private float minTime;

    private int[] food;

    void Start ()
    {
        ok.SetActive(false);
        black.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        Cursor.lockState = CursorLockMode.Confined;

    	final.SetActive(false);
    	win = done = false;
    	username = PlayerPrefs.GetString("username");

        food = new int[9];
        for (int i = 0; i < food.Length; i ++) food[i] = 0;

        // Resets the five product keys that increaseNum and ClickPay fill later.
        PlayerPrefs.SetString("product1", null);
        PlayerPrefs.SetString("product2", null);
        PlayerPrefs.SetString("product3", null);
        PlayerPrefs.SetString("product4", null);
        PlayerPrefs.SetString("product5", null);
    	
        GetDifficult();
    }

    #region GET/INCREASE FOOD

    public List<string> getTags() { return tags; }
    public GameObject[] getCrosses() { return crosses; }
    public bool GetFull() { return full; }
    public int getNum() { return num; }
    public bool GetDone () { return done; }
    /// <summary>
    /// Called by ShopControl once per accepted item. With diff 0 the third item stores the three
    /// list products and ends the round; with diff 1 the tag is recorded and the fifth item sets
    /// full. Example: diff 1 with four items gives num 4, four tags, and full still false.
    /// </summary>
    public void increaseNum (string tag) 
	{ 
		num ++; 
		if (num == 3 && diff == 0)
		{
			PlayerPrefs.SetString("product1", products[0].tag);
			PlayerPrefs.SetString("product2", products[1].tag);
			PlayerPrefs.SetString("product3", products[2].tag);

			if (pago)
			{
				PlayerPrefs.SetInt("num", num);
				SceneManager.LoadScene("PayFood");
			} else StoreDifficult();

		}
		else 
		{
			if (diff != 0) 
			{
				tags.Add(tag);
				if (num == 5) full = true;
			}
			
		}

		
	}
	public AudioSource getCorrect() { return correct; }
    public AudioSource getWrong() { return wrong; }
    public void ClickExit () 
    { 
    	if (!win) SceneManager.LoadScene("House");
    }

    public int GetDiff() { return diff; }

    #endregion

    #region FINAL WINDOW

    /// <summary>
    /// Keeps win true while the final sound plays, then releases ClickExit.
    /// </summary>
    IEnumerator FinalWindow ()
    {
    	win = true;
    	final.GetComponent<AudioSource>().Play();
    	yield return new WaitForSeconds(3.4f);
    	win = false;
    }

    /// <summary>
    /// Hides the exit button and stops further dragging.
    /// </summary>
    private void MakeInactive ()
    {
    	exit.SetActive(false);
    	done = true;
    }
    #endregion

    #region BUTTONS 

    /// <summary>
    /// Does nothing while the cart is empty. Otherwise it copies tags[0..num-1] in order, so num 2
    /// sets only product1 and product2. The pay button is hidden in diff 0 rounds.
    /// </summary>
    public void ClickPay ()
    {
    	if (num > 0)
    	{
    		PlayerPrefs.SetString("product1", tags[0]);
	    	if (num > 1) PlayerPrefs.SetString("product2", tags[1]);
			if (num > 2) PlayerPrefs.SetString("product3", tags[2]);
			if (num > 3) PlayerPrefs.SetString("product4", tags[3]);
			if (num > 4) PlayerPrefs.SetString("product5", tags[4]);


			if (pago) 
			{
				PlayerPrefs.SetInt("num", num);
				SceneManager.LoadScene("PayFood");
			} else
    		{
    			StoreDifficult();
			}
    	} 
	}
    #endregion

    /// <summary>
    /// Re-reads the record and changes it in a single PUT; the final window appears only after that
    /// PUT succeeds.
    /// </summary>
    private void StoreDifficult() //store hechos/diff/db
    {
    	RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
        	User user = response;

        	// Count mode adds one completion. Time mode keeps the lower of the stored best and
        	// this round's time since scene load, with 0 treated as no record; for example a best
        	// of 120 and a round of 90 store 90.
        	if (isNum) user.n_comp ++;
        	else 
        	{
        		if (minTime == 0 || minTime > Time.timeSinceLevelLoad) minTime = Time.timeSinceLevelLoad;
        		user.t_comp = minTime;
    		}
    		user.comp_diff = diff;

    		// The integer Random.Range excludes its upper bound, so each == 0 test passes with
    		// chance 1 in 3. This first one grants one of five furniture flags, chosen by
    		// Random.Range(0, 5).
    		if (Random.Range(0, 3) == 0)
    		{
    			switch (Random.Range(0, 5))
    			{
    				case 0:
    					user.desk = true;
    					break;
    				case 1:
    					user.shelf = true;
    					break;
    				case 2:
    					user.vase = true;
    					break;
    				case 3:
    					user.lamp = true;
    					break;
    				default:
    					user.chair = true;
    					break;
    			}
    		}

    		if (Random.Range(0, 3) == 0)
    		{
    			user.paperbin = true;
    		}

    		if (Random.Range(0, 3) == 0)
    		{
    			user.broom = true;
    		}

    		if (Random.Range(0, 3) == 0)
    		{
    			user.toys = true;
    		}

    		// Adds 1 point for a list round and 2 for a free-choice round.
    		user.score += (diff + 1);

		    PlayerPrefs.SetString("nevera", "1");
    		// Reads keys product1..product5. Each known tag adds one to its inventory counter,
    		// with water counted in yogur and bread in sugar; any other value changes nothing.
    		for (int i = 1; i < 6; i ++)
    		{
    			if (PlayerPrefs.GetString("product" + i) != null)
    			{
    				switch (PlayerPrefs.GetString("product" + i))
    				{
    					case "orange":
    						user.orange ++;
    						break;
    			        case "meat":
                            user.meat ++;
                            break;
    			        case "lettuce":
                            user.lettuce ++;
                            break;
    			        case "chocolate":
                            user.chocolate ++;
                            break;
    			        case "egg":
    						user.egg ++;
    						break;
    			        case "water":
                            user.yogur ++;
                            break;
    			        case "flour":
                            user.flour ++;
                            break;
    			        case "cheese":
                            user.cheese ++;
                            break;
    			        case "bread":
                            user.sugar ++;
                            break;
    				}
    			}
    		}

        	RestClient.Put<Post>("https://game-db.example/" + username + ".json", user) .Then(response2 =>
            {
            	final.SetActive(true);
            	ok.SetActive(true);
            	score.GetComponent<Text>().text = (diff + 1).ToString();

            	MakeInactive();
            	StartCoroutine(FinalWindow());

            }).Catch(error2 =>
            {
            	Debug.Log("DATABASE ERROR 2 "  + error2.Message);
        	});
              
        }).Catch(error =>
        {
            	Debug.Log("DATABASE ERROR");
        });
    }

    /// <summary>
    /// On failure the player goes back to the House scene.
    /// </summary>
    private void GetDifficult() //obtener info de diff
    {
    	RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response =>
        {
        	User user = response;
        	diff = user.comp_diff;

        	// n1 decides the mode. If it is nonzero, diff is 1 once n_comp reaches n1, e.g. n1 3
        	// and n_comp 3. Otherwise the target is t1 minutes, and a stored best below t1*60
        	// seconds gives diff 1, e.g. t1 2 and t_comp 100. A stored 0 counts as no time.
        	if (user.n1 != 0)
        	{
        		isNum = true;
        		if (user.n_comp >= user.n1) diff = 1;
        		else diff = 0;
        	} else
        	{
        		isNum = false;
        		minTime = user.t_comp;
        		if (minTime < (user.t1 * 60) && minTime != 0) diff = 1;
        		else diff = 0;
        	}

        	pago = user.pago;

        	// Free-choice round: the list, the products and the crosses are all hidden.
        	if (diff != 0)
			{
				list.SetActive(false); 
				for (int i = 0; i < products.Length; i ++)
				{
					products[i].SetActive(false);
					crosses[i].SetActive(false);
					
				}
			}
			else 
			{
				pay.SetActive(false); 
				for (int i = 0; i < products.Length; i ++)
				{
					// Each slot draws independently from 0..8, so the same product can appear
					// twice on the list.
					int product = Random.Range(0, 9);
					products[i].GetComponent<Image>().sprite = sprites[product];
					switch (product)
					{
						case 0:
							products[i].tag = "meat";
						break;
						case 1:
							products[i].tag = "chocolate";
						break;
						case 2:
							products[i].tag = "orange";
						break;
						case 3:
							products[i].tag = "water";
						break;
						case 4:
							products[i].tag = "egg";
						break;
						case 5:
							products[i].tag = "bread";
						break;
						case 6:
							products[i].tag = "cheese";
						break;
						case 7:
							products[i].tag = "lettuce";
						break;
						default:
							products[i].tag = "flour";
						break;
					}

					tags.Add(products[i].tag);
					crosses[i].SetActive(false);
				}
			}

            // The overlay is lifted only after the round is set up.
            black.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            black.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
        }).Catch(error =>
        {
            	Debug.Log("DATABASE ERROR");
            	SceneManager.LoadScene("House");
        });
    }
}
