/*
 * Confirms a purchase once the placed coins match the current price, stepping PayFood through its
 * articles one at a time. After the last article, it hides itself and adds one unit per bought
 * item to the user's stored record. That record is fetched and written back over REST, using the
 * username kept in PlayerPrefs.
 */
using UnityEngine;
using Proyecto26;

public class ContinueMoney : MonoBehaviour
{
    public PayFood pf;
    public CoinClick[] cc;
    string username;
    int[] food;

    // Start is called before the first frame update
    void Start()
    {
        // The username forms the record path for both the Get and the Put calls.
        username = PlayerPrefs.GetString("username");
        food = new int[9];
        for (int i =0; i<food.Length; i++) {
            food[i]=0;
        }
    }
    
    //Método que comprueba cuantos alimentos va a comprar y los suma y los persiste en la base de datos
    private void OnMouseDown() {
        // Only an exact match continues. With too many or too few coins, a click does nothing.
        if (pf.GetCoins()==pf.GetPrice()) {
            int numArt = pf.GetNumArticles();
            // numArt is the current article index. With a total of 3, indices 0 and 1 move on to
            // the next food sprite, and index 2 finishes the purchase.
            if (numArt<(pf.GetTotal()-1)) {
                pf.FoodSprite(numArt+1);
            }
            else {
                // Deactivating first stops later clicks on this object from starting a second
                // update.
                gameObject.SetActive(false);
                PostFood();
            }
        }
    }
    private void PostFood() {
        // The whole user is fetched, its counters are raised locally, and then the full object is
        // sent back by the Put below.
        RestClient.Get<User>("https://game-db.example/" + username + ".json").Then(response => {
            User user = response;
            for (int i=0;i<pf.GetArticles().Length; i++) {
                // Null entries are skipped, and unrecognised names fall to the default case and
                // change nothing.
                if (pf.GetArticles()[i]!=null) {
                    switch (pf.GetArticles()[i]) {
                        
                        case "orange":
                            user.orange+=1;
                            break;
                        case "meat":
                            user.meat+=1;
                            break;
                        case "lettuce":
                            user.lettuce+=1;
                            break;
                        case "chocolate":
                            user.chocolate+=1;
                            break;
                        case "egg":
                            user.egg+=1;
                            break;
                        case "water":
                            user.yogur+=1;
                            break;
                        case "flour":
                            user.flour+=1;
                            break;
                        case "cheese":
                            user.cheese+=1;
                            break;
                        case "bread":
                            user.sugar+=1;
                            break;
                        default:
                            break;

                        
                    }
                }
            }
            RestClient.Put<Models.Post>("https://game-db.example/" + username + ".json", user).Then(response2 => {

            })
            .Catch(error2 => {
                // A failed write is only logged, and the object stays hidden.
                Debug.Log("DATABASE ERROR 2 " + error2.Message);
            });
        }).Catch(error => {
            // A failed read is also only logged, with no retry.
            Debug.Log("DATABASE ERROR");
        });
    }
}
