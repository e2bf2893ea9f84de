/*
 * Makes a product image draggable into a shopping cart, with every rule read from the ShopGeneral
 * instance held in sg. When sg's diff is 0, a drop counts only if the item's tag is still on the
 * shopping list; otherwise any drop counts until the cart is full. An accepted item snaps to a
 * slot chosen by sg.getNum(), leaves a copy of itself at its starting place, and reports its tag
 * through increaseNum.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShopControl : MonoBehaviour, IDragHandler, IEndDragHandler
{
	public GameObject shoppingcart;
	public ShopGeneral sg;	
	
	/// <summary>
	/// Set once the item lands in the cart; after that, drags and drops on it are ignored.
	/// </summary>
	private bool inShop;
	private Vector3 foodInitialPos;
	private GameObject duplicate;

	void Start () 
	{
		foodInitialPos = transform.position;
	}

	public void OnDrag (PointerEventData eventData)
	{
		// Dragging also stops once ShopGeneral marks the round done.
		if (!inShop && !sg.GetDone()) 
		{
       		transform.position = Input.mousePosition;
		}
    }

    public void OnEndDrag (PointerEventData eventData)
	{
		if (!inShop)
		{ 
			if (sg.GetDiff() == 0) //compra
			{
				// A drop counts as in the cart within 115 units of the cart's centre.
				if (Vector3.Distance(transform.position, shoppingcart.transform.position) < 115f 
		    		&& sg.getTags().Contains(tag)) 
		        {
		        	// Slot offsets depend on how many items are already in the cart. For example,
		        	// the second item (num 1) lands 15 right of and 10 below the cart centre.
		        	if (sg.getNum() == 0) transform.position = shoppingcart.transform.position - new Vector3(35, 10, 0); //imanes
		        	else if (sg.getNum() == 1) transform.position = shoppingcart.transform.position - new Vector3(-15, 10, 0);
		        	else transform.position = shoppingcart.transform.position - new Vector3(25, -35, 0);

		        	// Marking the first matching list entry "Untagged" and showing its cross means
		        	// a second item with the same tag is rejected.
		        	int i = sg.getTags().IndexOf(tag);

		        	sg.getTags()[i] = "Untagged";
		        	sg.getCrosses()[i].SetActive(true);
		        	

		    		// The copy is parented to this item and moved back to the start, so the
		    		// product stays on offer where it began.
		    		duplicate = Instantiate(this.gameObject, transform); 
		    		duplicate.transform.position = foodInitialPos;

		    		inShop = true;
		    		sg.increaseNum(tag);
		    		sg.getCorrect().Play();

		        }
		        else //not found
		        {
		        	transform.position = foodInitialPos;
		        	Destroy(duplicate);
		        	sg.getWrong().Play();
		        }
			} else
			{
				// Free-choice round: any product is accepted until full is set, filling up to five
				// slots.
				if (Vector3.Distance(transform.position, shoppingcart.transform.position) < 115f && !sg.GetFull()) 
		        {
		        	if (sg.getNum() == 0) transform.position = shoppingcart.transform.position - new Vector3(35, 10, 0); //imanes
		        	else if (sg.getNum() == 1) transform.position = shoppingcart.transform.position - new Vector3(-15, 10, 0);
		        	else if (sg.getNum() == 2) transform.position = shoppingcart.transform.position - new Vector3(25, -35, 0);
		        	else if (sg.getNum() == 3) transform.position = shoppingcart.transform.position - new Vector3(-15, -35, 0);
		        	else transform.position = shoppingcart.transform.position - new Vector3(25, -55, 0);

		    		duplicate = Instantiate(this.gameObject, transform); 
		    		duplicate.transform.position = foodInitialPos;

		    		inShop = true;
		    		sg.increaseNum(tag);

		        }
		        else //not found
		        {
		        	transform.position = foodInitialPos;
		        	Destroy(duplicate);
		        }
			}
			
		}
			
		
 	}
}
