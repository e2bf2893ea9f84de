/*
 * Flips one memory card face up when clicked, chooses its face sprite from the card's tag, and
 * hands the card to the shared MemoryControl. MemoryControl pairs the cards and later calls
 * BackCard to turn mismatched ones face down again. The isFlip flag keeps a face-up card from
 * being reported twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardControl : MonoBehaviour
{
    public MemoryControl mc;
    public Sprite[] sprites;
    private Sprite back;
    private bool isFlip;

    void Start()
    {
        // Whatever sprite the Image shows at start is kept as the card back, so BackCard can
        // restore it.
        back = GetComponent<Image>().sprite;
        isFlip = false;
    }

    public void ClickCard()
    {
        if (isFlip == false)
        {
            // Each known tag selects a fixed slot of sprites, so the array needs at least eight
            // entries; any other tag, such as "sponge", falls to slot 3.
            switch (tag)
            {
                case "vacuum":
                    GetComponent<Image>().sprite = sprites[0];
                    break;
                case "broom":
                    GetComponent<Image>().sprite = sprites[1];
                    break;
                case "mop":
                    GetComponent<Image>().sprite = sprites[2];
                    break;
                case "soap":
                    GetComponent<Image>().sprite = sprites[4];
                    break;
                case "bleach":
                    GetComponent<Image>().sprite = sprites[5];
                    break;
                case "picker":
                    GetComponent<Image>().sprite = sprites[6];
                    break;
                case "cloth":
                    GetComponent<Image>().sprite = sprites[7];
                    break;
                default:
                    GetComponent<Image>().sprite = sprites[3];
                    break;
            }
            // From difficulty 1 up, the face is tinted red; BackCard returns it to white under the
            // same test.
            if (mc.GetDiff() >= 1)
            {
                GetComponent<Image>().color = Color.red;
            }
            isFlip = true;
            mc.AddCard(this);
        }
    }

    public void BackCard()
    {
        GetComponent<Image>().sprite = back;
        if (mc.GetDiff() >= 1)
        {
            GetComponent<Image>().color = Color.white;
        }
        isFlip = false;
    }   
}
