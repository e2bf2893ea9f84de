/*
 * Moves the coin between its starting local position and a fixed slot chosen by its number, and
 * keeps the shared PayFood coin count in step. The first click places the coin and adds its value.
 * The next click sends it back and subtracts the same value, so a placed coin is counted only
 * once.
 */
using UnityEngine;

public class CoinClick : MonoBehaviour
{
    public PayFood pf;
    private bool inZone;
    private Vector3 initPos;
    private Vector3 pos;

    // Start is called before the first frame update
    void Start()
    {
        inZone = false;
        // The starting position is saved here so that a second click can return the coin to where
        // it was placed in the scene.
        initPos = transform.localPosition;
    }

    //Método que mueve la moneda depeendiendo de la cadida seleccionada
    public void ClickCoin(int moneda) {
        if (inZone==false) {
            switch (moneda) {
                case 1:
                    pos = new Vector3(-12, -101, -1);
                    pf.SetCoins(pf.GetCoins()+1);
                    break;
                case 2:
                    pos = new Vector3(119, -101, -1);
                    pf.SetCoins(pf.GetCoins()+1);
                    break;
                case 3:
                    pos = new Vector3(-12, -195, -1);
                    pf.SetCoins(pf.GetCoins()+1);
                    break;
                case 4:
                    pos = new Vector3(119, -195, -1);
                    pf.SetCoins(pf.GetCoins()+1);
                    break;
                // Coins 5 and 6 are worth two, so placing coin 5 when the count is 3 raises it to
                // 5.
                case 5:
                    pos = new Vector3(264, -101, -1);
                    pf.SetCoins(pf.GetCoins()+2);
                    break;
                case 6:
                    pos = new Vector3(264, -195, -1);
                    pf.SetCoins(pf.GetCoins()+2);
                    break;
                default:
                    break;
            }
            transform.localPosition = pos;
            inZone=true;
        }
        else {
            transform.localPosition = initPos;
            inZone=false;
            // This mirrors the values added above: 2 for coins 5 and 6, and 1 for the others.
            switch (moneda) {
                case 5:
                    pf.SetCoins(pf.GetCoins()-2);
                    break;
                case 6:
                    pf.SetCoins(pf.GetCoins()-2);
                    break;
                default:
                    pf.SetCoins(pf.GetCoins()-1);
                    break;
            }
        }
    }
    
}
