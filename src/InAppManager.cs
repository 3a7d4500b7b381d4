using UnityEngine;
using InAppPurchase;

/// <summary>
/// Asks the device's store for the game's products and reports every answer through
/// EventsManager, where the shops listen. Product numbers 1 to 5 are the three diamond packs,
/// the removal of ads and the New York chapter, in that order.
/// </summary>
public class InAppManager : SingletonMonoBehaviour<InAppManager>
{
	private string[] productIDs = { "diamonds_10", "diamonds_30", "diamonds_50", "remove_ads", "chapter_newyork" };
	private bool hasQueried = false;

	/// <summary>
	/// True once the store has answered the product query, so the shops ask only once.
	/// </summary>
	public bool GetQueryStatus()
	{
		return hasQueried;
	}

	public void TryQueryInventory()
	{
		Store.QueryInventory(productIDs, OnQueryFinished);
	}

	/// <summary>
	/// productEnum counts from 1, as the shops number their products.
	/// </summary>
	public void TryPurchase(int productEnum)
	{
		Store.Purchase(productIDs[productEnum - 1], OnPurchased, EventsManager.IAPFail);
	}

	/// <summary>
	/// Each restored product is reported as a purchase, so the shops grant it again.
	/// </summary>
	public void TryRestorePurchase()
	{
		Store.RestorePurchases(OnRestored);
	}

	private void OnQueryFinished(IAPProduct[] products)
	{
		hasQueried = true;
		foreach (IAPProduct product in products)
		{
			product.productEnum = System.Array.IndexOf(productIDs, product.productId) + 1;
		}
		EventsManager.QueryInventory(products);
	}

	private void OnPurchased(string productID)
	{
		EventsManager.IAPSuccessful(productID, System.Array.IndexOf(productIDs, productID) + 1);
	}

	private void OnRestored(string[] restoredIDs)
	{
		foreach (string productID in restoredIDs)
		{
			OnPurchased(productID);
		}
		EventsManager.RestoreFinished(restoredIDs.Length + " purchases restored");
	}
}
