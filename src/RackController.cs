/*
 * Refills an ingredient rack slot to 10, makes its IngredientSlots re-check the amount and plays
 * the delivery sound. Express delivery does this at once, while normal delivery runs a coroutine
 * countdown first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RackController : MonoBehaviour
{
	public GameObject[] ingredientRacks;

	public void ExecuteNormalDelivery(int slotNumber)
	{
		CoroutineManager.StartCoroutine(StartNormalDelivery(slotNumber));
	}

	public void ExecuteExpressDelivery(int slotNumber)
	{
		ingredientRacks[slotNumber].GetComponent<IngredientSlots>().ingredientQuantity = 10;
		ingredientRacks[slotNumber].GetComponent<IngredientSlots>().checkIngredientAmount();
		AudioController.Play("delivery");
	}
	
	IEnumerator StartNormalDelivery (int slotNumber)
	{
		bool normalDeliveryIsRunning = true;
		// The check runs before the decrement and each pass waits one second, so the passes see 5,
		// 4, 3, 2, 1 and 0, and the refill lands after five waits.
		int deliveryTime = 5;
		while(normalDeliveryIsRunning)
		{
			if(deliveryTime <= 0)
			{
				normalDeliveryIsRunning = false;
				ingredientRacks[slotNumber].GetComponent<IngredientSlots>().ingredientQuantity = 10;
				ingredientRacks[slotNumber].GetComponent<IngredientSlots>().checkIngredientAmount();
				AudioController.Play("delivery");
			}
			deliveryTime--;
			yield return new CoroutineManager.WaitForSeconds(1f);
		}
	}
}
