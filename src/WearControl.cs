/*
 * Builds the dressed avatar from copies of clicked items, keeping one live copy per slot: hair,
 * shirt, trousers, hat and four complements held in compl. Each setter destroys the slot's current
 * copy and clones the given object. It places the clone at a fixed offset from the avatar point
 * with its own z, turns off its BoxCollider2D and parents it under a holder found by tag. The
 * getters hand these copies, the hair color and the skin color to other code, while the ocuped
 * flags go through IsOcuped and SetOcuped. Start must run before any setter, since it creates
 * compl and ocuped.
 */
using UnityEngine;
using UnityEngine.UI;

public class WearControl : MonoBehaviour {

    //VARIABLES-------------
    private int num; //number of hats + number of complements
    /// <summary>
    /// Has eight entries once Start runs, num plus the four complement slots; SetHat clears index 3
    /// and SetComplement clears indexes 4 to 7.
    /// </summary>
    private bool[] ocuped; //bool array of hats + complements
    private Color skin;
    private GameObject hair;
    private GameObject hat;
    private GameObject shirt;
    private GameObject trouser;
    private GameObject[] compl;

    //-----------------------


    // Use this for initialization
    void Start() {
        // Both the complement count and the offset of the complement flags in ocuped come from
        // num, so changing it resizes compl and shifts those flags.
        num = 4;
        compl = new GameObject[num];
        skin = Color.white;

        //We charge the bool array an put all values to false
        ocuped = new bool[num + compl.Length];
        for (int i = 0; i < num; i++) {
            ocuped[i] = false;
        }

    }

    //GETTERS AND SETTERS
    public bool IsOcuped(int index) {
        return ocuped[index];
    }

    public void SetOcuped(int index, bool o) {
        ocuped[index] = o;
    }

    public void SetHair(GameObject h, Vector3 avatar) {
        if (hair != null) {
            Destroy(hair);
        }
        hair = Instantiate(h, h.transform.position, Quaternion.identity);
        // The clone has no parent yet, and SetParent with worldPositionStays false keeps local
        // values, so (avatar.x, avatar.y, -2) becomes an offset relative to the holder tagged
        // pelo.
        hair.transform.position = new Vector3(avatar.x, avatar.y, -2);
        // The copied source scale is likewise kept as the local scale under the holder.
        hair.transform.localScale = new Vector3(h.transform.localScale.x, h.transform.localScale.y, h.transform.localScale.z);
        hair.GetComponent<BoxCollider2D>().enabled = false; //No collider in the avatar part
        hair.transform.SetParent(GameObject.FindGameObjectWithTag("pelo").transform, false);
    }

    public void SetShirt(GameObject h, Vector3 avatar) {
        if (shirt != null) {
            Destroy(shirt);

        }
        shirt = Instantiate(h, h.transform.position, Quaternion.identity);
        // With the avatar at (0, 0), the shirt sits at (-2, -15, -3) under the camisa holder; the
        // other slots follow the same pattern with their own offsets.
        shirt.transform.position = new Vector3(avatar.x - 2, avatar.y - 15, -3);
        shirt.transform.localScale = new Vector3(h.transform.localScale.x, h.transform.localScale.y, h.transform.localScale.z);
        shirt.GetComponent<BoxCollider2D>().enabled = false; //No collider in the avatar part
        shirt.transform.SetParent(GameObject.FindGameObjectWithTag("camisa").transform, false);
    }

    public void SetTrousers(GameObject h, Vector3 avatar) {
        if (trouser != null) {
            Destroy(trouser);
        }
        trouser = Instantiate(h, h.transform.position, Quaternion.identity);
        trouser.transform.position = new Vector3(avatar.x, avatar.y - 80, -1);
        trouser.transform.localScale = new Vector3(h.transform.localScale.x, h.transform.localScale.y, h.transform.localScale.z);
        trouser.GetComponent<BoxCollider2D>().enabled = false; //No collider in the avatar part
        trouser.transform.SetParent(GameObject.FindGameObjectWithTag("pantalon").transform, false);
    }

    /// <summary>
    /// The current hat is destroyed first, so passing sombrero_1 acts as taking the hat off:
    /// nothing is cloned and flag 3 in ocuped is cleared instead.
    /// </summary>
    public void SetHat(GameObject h, Vector3 avatar) {
        //DESTROY IF IT EXISTS
        if (hat != null) {
            Destroy(hat);
        }
        //IF IT IS NOT A HAIR, INSTANTIATE
        if (h.name != "sombrero_1") {
            hat = Instantiate(h, h.transform.position, Quaternion.identity);
            // For an avatar at (0, 0), sombrero_6 lands at (30, 90, -4) and every other hat at
            // (-5, 115, -4).
            if (h.name == "sombrero_6") { //BAG HAT
                hat.transform.position = new Vector3(avatar.x + 30, avatar.y + 90, -4);
            }else {    
                hat.transform.position = new Vector3(avatar.x - 5, avatar.y + 115, -4);
            }
            hat.transform.localScale = new Vector3(h.transform.localScale.x, h.transform.localScale.y, h.transform.localScale.z);
            hat.GetComponent<BoxCollider2D>().enabled = false; //No collider in the avatar part
            hat.transform.SetParent(GameObject.FindGameObjectWithTag("sombrero").transform, false);
        }
        else {
            SetOcuped(3, false);
        }
    }

    public void SetGlasses(GameObject h, Vector3 avatar) {
        // compl[0] to compl[3] hold glasses, scarf, belt and shoes; all four share the complemento
        // holder and z -5 and differ only in offset.
        if (compl[0] != null) {
            Destroy(compl[0]);

        }
        compl[0] = Instantiate(h, h.transform.position, Quaternion.identity);
        compl[0].transform.position = new Vector3(avatar.x - 2, avatar.y + 80, -5);
        compl[0].transform.localScale = new Vector3(h.transform.localScale.x, h.transform.localScale.y, h.transform.localScale.z);
        compl[0].GetComponent<BoxCollider2D>().enabled = false; //No collider in the avatar part
        compl[0].transform.SetParent(GameObject.FindGameObjectWithTag("complemento").transform, false);
    }

    public void SetScarf(GameObject h, Vector3 avatar) {
        if (compl[1] != null) {
            Destroy(compl[1]);

        }
        compl[1] = Instantiate(h, h.transform.position, Quaternion.identity);
        compl[1].transform.position = new Vector3(avatar.x + 10, avatar.y + 6, -5);
        compl[1].transform.localScale = new Vector3(h.transform.localScale.x, h.transform.localScale.y, h.transform.localScale.z);
        compl[1].GetComponent<BoxCollider2D>().enabled = false; //No collider in the avatar part
        compl[1].transform.SetParent(GameObject.FindGameObjectWithTag("complemento").transform, false);
    }

    public void SetBelt(GameObject h, Vector3 avatar) {
        if (compl[2] != null) {
            Destroy(compl[2]);

        }
        compl[2] = Instantiate(h, h.transform.position, Quaternion.identity);
        compl[2].transform.position = new Vector3(avatar.x, avatar.y - 55, -5);
        compl[2].transform.localScale = new Vector3(h.transform.localScale.x, h.transform.localScale.y, h.transform.localScale.z);
        compl[2].GetComponent<BoxCollider2D>().enabled = false; //No collider in the avatar part
        compl[2].transform.SetParent(GameObject.FindGameObjectWithTag("complemento").transform, false);
    }

    public void SetShoes(GameObject h, Vector3 avatar) {
        if (compl[3] != null) {
            Destroy(compl[3]);

        }
        compl[3] = Instantiate(h, h.transform.position, Quaternion.identity);
        compl[3].transform.position = new Vector3(avatar.x, avatar.y - 140, -5);
        compl[3].transform.localScale = new Vector3(h.transform.localScale.x, h.transform.localScale.y, h.transform.localScale.z);
        compl[3].GetComponent<BoxCollider2D>().enabled = false; //No collider in the avatar part
        compl[3].transform.SetParent(GameObject.FindGameObjectWithTag("complemento").transform, false);
    }

    /// <summary>
    /// Strips every complement: each copy is destroyed and its flag num + i, indexes 4 to 7, is
    /// cleared, while the hat and clothing slots stay as they are.
    /// </summary>
    public void SetComplement() {
        for (int i = 0; i < compl.Length; i++) {
            Destroy(compl[i]);
            SetOcuped(num + i, false);
        }
    }

    public void ColourHair(Color color) {
        // Does nothing when no hair has been set.
        if(hair != null) {
            hair.GetComponent<Image>().color = color;
        }
    }

    /// <summary>
    /// Stores the color so GetColorSkin can return it later; skin stays white until this is first
    /// called.
    /// </summary>
    public void ColourSkin(Color color, GameObject avatar) {
        skin = color;
        avatar.GetComponent<Image>().color = color;
    }

    public GameObject GetHair() {
        return hair;
    }

    public Color GetHairColor() {
        if (GetHair() != null) {
            return hair.GetComponent<Image>().color;
        }
        else {
            // Black stands in as the hair color when no hair copy exists.
            return Color.black;
        }
    }

    public GameObject GetShirt() {
        return shirt;
    }

    public GameObject GetHat() {
        return hat;
    }

    public GameObject GetTrousers() {
        return trouser;
    }

    public Color GetColorSkin() {
        return skin;
    }

    /// <summary>
    /// Returns the live array, not a copy, so callers see the same slots the setters fill.
    /// </summary>
    public GameObject[] GetComplements() {
        return compl;
    }
}
